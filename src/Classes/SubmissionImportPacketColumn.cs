/*
 * Holds one column's version, ID, name, label and position, copied from a worksheet request column
 * when built.
 */
using System;
using SolleVex.Configuration;
using log4net;
using System.Windows.Forms;

namespace SolleVex.Classes
{
    public class SubmissionImportPacketColumn
    {
        private int appVersion;
        /// <summary>
        /// The empty-string defaults are always replaced by the constructor, so these fields are
        /// null only if the request column supplies null.
        /// </summary>
        private String columnID = "";
        private String columnName = "";
        private String label = "";
        private int columnPosition = 1;

        /// <summary>
        /// reqColumn must not be null, or the first read throws NullReferenceException.
        /// </summary>
        public SubmissionImportPacketColumn (SubmissionImportRequestWorksheetColumn reqColumn)
        {
            AppVersion = reqColumn.AppVersion;
            ColumnID = reqColumn.ColumnID;
            ColumnName = reqColumn.ColumnName;
            Label = reqColumn.Label;
            ColumnPosition = reqColumn.ColumnPosition;
        }

        public int AppVersion
        {
            get { return this.appVersion; }
            set { this.appVersion = value; }
        }

        public string ColumnID { get => columnID; set => columnID = value; }
        public string ColumnName { get => columnName; set => columnName = value; }
        public string Label { get => label; set => label = value; }
        public int ColumnPosition { get => columnPosition; set => columnPosition = value; }
    }
}
