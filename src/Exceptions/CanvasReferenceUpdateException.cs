namespace SolleVex.Exceptions
{
    /// <summary>
    /// Represents an exception class that occurs when update references of work sheets.
    /// </summary>
    internal class CanvasReferenceUpdateException : CanvasException
    {
        /// <summary>
        /// All three location fields are nullable, and null means that part of the location was not
        /// known when the error was raised.
        /// </summary>
        private string workSheetName;
        private int? row;
        private int? column;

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
            // The row is stored as given, without any range check against the sheet's bounds.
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

        /// <summary>
        /// Initializes a new instance of the CanvasReferenceUpdateException class with a specified error message and column number and row number.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="workSheetName">keeps a work sheet name that occurs the error.</param>
        /// <param name="row">keeps the row number that occurs error in the work sheet.</param>
        /// <param name="column">keeps the column number that occurs error in the work sheet.</param>
        public CanvasReferenceUpdateException(string message, string workSheetName = null, int? row = null, int? column = null)
            : base(message)
        {
            // With only a message given, the sheet name, row and column all stay null until a
            // catcher sets them.
            this.workSheetName = workSheetName;
            this.row = row;
            this.column = column;
        }
    }
}
