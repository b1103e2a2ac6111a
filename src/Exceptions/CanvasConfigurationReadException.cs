namespace SolleVex.Exceptions
{
    /// <summary>
    /// Represents an exception class that occurs when reading a configuration from Excel.
    /// </summary>
    internal class CanvasConfigurationReadException : CanvasException
    {
        /// <summary>
        /// There is no sheet name field, so the message must say which sheet the configuration came
        /// from.
        /// </summary>
        private int? row;
        private int? column;

        /// <summary>
        /// Gets or sets the row number in work sheet.
        /// </summary>
        public int? Row
        {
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
        /// Initializes a new instance of the CanvasConfigurationReadException class with a specified error message and column number and row number.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="row">keeps the row number that occurs error in the work sheet.</param>
        /// <param name="column">keeps the column number that occurs error in the work sheet.</param>
        public CanvasConfigurationReadException(string message, int? row = null, int? column = null)
            : base(message)
        {
            // Both coordinates default to null, so a read error may name a row, a column, both, or
            // neither.
            this.row = row;
            this.column = column;
        }
    }
}
