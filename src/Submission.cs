using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace SolleVex
{
    /// <summary>
    /// One submission of the submissions response, with the rows it is flattened into. Rows and
    /// Columns start as empty lists; the import adds to Rows as it walks Sections.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class Submission
    {
        private int id;
        private int formId;
        private int version;
        /// <summary>
        /// Number of ResponseGroups elements below the sections.
        /// </summary>
        private int depth;
        private string department;
        private string formName;
        private string status;
        /// <summary>
        /// CreationDate and DeviceDate hold text in the "MM/dd/yyyy HH:mm:ss" format; the import
        /// parses CreationDate back with that format as UTC.
        /// </summary>
        private string creationDate;
        private string deviceDate;
        private string userName;
        private string firstName;
        private string lastName;
        private string responseId;
        /// <summary>
        /// Null when the response has no SubmissionNumber element.
        /// </summary>
        private string submissionNo;
        private List<XElement> sections;
        private List<Row> rows = new List<Row>();
        private List<Column> columns = new List<Column>();

        public int Id { get => id; set => id = value; }
        public int FormId { get => formId; set => formId = value; }
        public int Version { get => version; set => version = value; }
        public int Depth { get => depth; set => depth = value; }
        public string Department { get => department; set => department = value; }
        public string FormName { get => formName; set => formName = value; }
        public string Status { get => status; set => status = value; }
        public string CreationDate { get => creationDate; set => creationDate = value; }
        public string DeviceDate { get => deviceDate; set => deviceDate = value; }
        public string UserName { get => userName; set => userName = value; }
        public string FirstName { get => firstName; set => firstName = value; }
        public string LastName { get => lastName; set => lastName = value; }
        public string ResponseId { get => responseId; set => responseId = value; }
        public string SubmissionNo { get => submissionNo; set => submissionNo = value; }
        public List<XElement> Sections { get => sections; set => sections = value; }
        public List<Row> Rows { get => rows; set => rows = value; }
        public List<Column> Columns { get => columns; set => columns = value; }

        /// <summary>
        /// The text for the Submission Number column: SubmissionNo, or "" when the response had
        /// no number. The writer skips cells whose data is "" but would fail on null, so this
        /// never returns null.
        /// </summary>
        public string getFinalSubmissionNo()
        {
            return submissionNo ?? "";
        }
    }
}
