namespace SolleVex.Exceptions
{
    /// <summary>
    /// Represents an exception class that occurs when submitting a form.
    /// </summary>
    internal class CanvasSubmissionException : CanvasException
    {
        /// <summary>
        /// The location is optional; a null field means that coordinate was not known where the
        /// exception was thrown.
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
            // The row is not checked here; any int, including zero or a negative value, is kept as
            // given.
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
        /// Initializes a new instance of the CanvasSubmissionException class with a specified error message and column number and row number.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="workSheetName">keeps a work sheet name that occurres the error.</param>
        /// <param name="row">keeps the row number that occurs error in the work sheet.</param>
        /// <param name="column">keeps the column number that occurs error in the work sheet.</param>
        public CanvasSubmissionException(string message, string workSheetName = null, int? row = null, int? column = null)
            : base(message)
        {
            // Omitted arguments stay null, so a caller may throw with only a message and a catcher
            // can set WorkSheetName, Row or Column as it rethrows.
            this.workSheetName = workSheetName;
            this.row = row;
            this.column = column;
        }
    }
}
