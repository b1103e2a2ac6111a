using System.Collections.Generic;
using SolleVex.Configuration;

namespace SolleVex
{
    /// <summary>
    /// Working copy of a submission import request (first worksheet only), made so that the
    /// import does not depend on the request object while it runs. Columns and Parameters start
    /// as empty lists that the import fills.
    /// </summary>
    public class SubmissionImportPacket
    {
        private string worksheetName;
        private string mapSheetName;
        private string application;
        private ApplicationRequestHistory applicationRequestHistory;
        private bool adHoc;
        private bool continueFromLast;
        private bool append;
        private List<Classes.SubmissionImportPacketColumn> columns = new List<Classes.SubmissionImportPacketColumn>();
        private List<SubmissionParamaterField> parameters = new List<SubmissionParamaterField>();
        private int formID;
        private SubmissionImportRequestDateRange dateRange;
        private SubmissionImportRequestSecondsRange secondsRange;
        private SubmissionImportRequestDateRange displayDateRange;
        private int? maxSubmissions;
        private string searchApplication;

        public string WorksheetName { get => worksheetName; set => worksheetName = value; }

        /// <summary>
        /// Null when the import is not mapped.
        /// </summary>
        public string MapSheetName { get => mapSheetName; set => mapSheetName = value; }
        public string Application { get => application; set => application = value; }
        public ApplicationRequestHistory ApplicationRequestHistory { get => applicationRequestHistory; set => applicationRequestHistory = value; }
        public bool AdHoc { get => adHoc; set => adHoc = value; }
        public bool ContinueFromLast { get => continueFromLast; set => continueFromLast = value; }
        public bool Append { get => append; set => append = value; }
        public List<Classes.SubmissionImportPacketColumn> Columns { get => columns; set => columns = value; }

        /// <summary>
        /// Query parameters of the submissions request; the field names are the query keys.
        /// </summary>
        public List<SubmissionParamaterField> Parameters { get => parameters; set => parameters = value; }
        public int FormID { get => formID; set => formID = value; }
        public SubmissionImportRequestDateRange DateRange { get => dateRange; set => dateRange = value; }
        public SubmissionImportRequestSecondsRange SecondsRange { get => secondsRange; set => secondsRange = value; }

        /// <summary>
        /// The range shown in the Start Date and End Date columns: the request's seconds range.
        /// </summary>
        public SubmissionImportRequestDateRange DisplayDateRange { get => displayDateRange; set => displayDateRange = value; }
        public int? MaxSubmissions { get => maxSubmissions; set => maxSubmissions = value; }
        public string SearchApplication { get => searchApplication; set => searchApplication = value; }
    }
}
