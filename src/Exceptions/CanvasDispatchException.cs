namespace SolleVex.Exceptions
{
    /// <summary>
    /// Represents an exception class that occurs when dispatching data from Excel to SelriTec.
    /// </summary>
    internal class CanvasDispatchException : CanvasException
    {
        /// <summary>
        /// Each location field is null when the error isn't tied to that part of the sheet, so
        /// readers must check HasValue before using it.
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
            // A null row means the error concerns the whole sheet or dispatch rather than one row.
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
        /// Initializes a new instance of the CanvasDispatchException class with a specified error message and column number and row number.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="workSheetName">keeps a work sheet name that occurs the error.</param>
        /// <param name="row">keeps the row number that occurs error in the work sheet.</param>
        /// <param name="column">keeps the column number that occurs error in the work sheet.</param>
        public CanvasDispatchException(string message, string workSheetName = null, int? row = null, int? column = null)
            : base(message)
        {
            // Every location argument defaults to null, so a dispatch error can be raised with
            // only a message and filled in later through the setters.
            this.workSheetName = workSheetName;
            this.row = row;
            this.column = column;
        }
    }
}
