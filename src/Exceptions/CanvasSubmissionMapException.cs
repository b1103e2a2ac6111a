namespace SolleVex.Exceptions
{
    /// <summary>
    /// Represents an exception for mapping values from excel to form.
    /// </summary>
    internal class CanvasSubmissionMapException : CanvasException
    {
        /// <summary>
        /// The location fields mirror the submission exception so that catch blocks can report the
        /// failing cell in the same way.
        /// </summary>
        private string workSheetName;
        private int? row;
        private int? column;

        /// <summary>
        /// Initializes a new instance of the CanvasSubmissionMapException class with a specified error message and column number and row number.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="workSheetName">keeps a work sheet name that occurres the error.</param>
        /// <param name="row">keeps the row number that occurs error in the work sheet.</param>
        /// <param name="column">keeps the column number that occurs error in the work sheet.</param>
        public CanvasSubmissionMapException(string message, string workSheetName = null, int? row = null, int? column = null)
            : base(message)
        {
            this.workSheetName = workSheetName;
            this.row = row;
            this.column = column;
        }

        /// <summary>
        /// Gets or sets work sheet name that occurs the error.
        /// </summary>
        public string WorkSheetName
        {
            get { return this.workSheetName; }
            set { this.workSheetName = value; }
        }

        /// <summary>
        /// Gets or sets the row number in work sheet.
        /// </summary>
        public int? Row
        {
            // A null row or column means the failing cell could not be pinned down while mapping.
            get { return this.row; }
            set { this.row = value; }
        }

        /// <summary>
        /// Gets or sets the column number in work sheet.
        /// </summary>
        public int? Column
        {
            get { return this.column; }
            set { this.column = value; }
        }
    }
}
