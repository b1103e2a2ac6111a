using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SolleVex
{
    /// <summary>
    /// Working copy of one reference update worksheet, with the header columns and data rows read
    /// from the sheet and the XML built from them. Columns and Rows start as empty lists that the
    /// upload fills.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ReferenceUpdateDataPacket : ReferenceUpdateBase
    {
        private List<Column> columns = new List<Column>();
        private List<Row> rows = new List<Row>();
        private string xmlTransform;
        /// <summary>
        /// 1-based sheet column of the user group column; 0 until set.
        /// </summary>
        private int userGroupColumnPosition;
        private bool usingUserGroups;

        public List<Column> Columns
        {
            get { return this.columns; }
            set { this.columns = value; }
        }

        public List<Row> Rows
        {
            get { return this.rows; }
            set { this.rows = value; }
        }

        /// <summary>
        /// The XML posted for this worksheet, declaration included.
        /// </summary>
        public string XmlTransform
        {
            get { return this.xmlTransform; }
            set { this.xmlTransform = value; }
        }

        public int UserGroupColumnPosition
        {
            get { return this.userGroupColumnPosition; }
            set { this.userGroupColumnPosition = value; }
        }

        /// <summary>
        /// When true, a blank cell at UserGroupColumnPosition fails the empty-data check.
        /// </summary>
        public bool UsingUserGroups
        {
            get { return this.usingUserGroups; }
            set { this.usingUserGroups = value; }
        }
    }
}
