namespace SolleVex
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// One value of a row. Column may be null, as for the Department cell when departments are
    /// disabled; the writer skips cells whose Data is "".
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class Cell
    {
        private string data;
        private string type;
        private Column column;

        public string Data
        {
            get { return this.data; }
            set { this.data = value; }
        }

        /// <summary>
        /// The response type upper-cased by the reader (e.g. "GPS", "SIGNATURE"); null when the
        /// cell does not come from a response.
        /// </summary>
        public string Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public Column Column
        {
            get { return this.column; }
            set { this.column = value; }
        }
    }
}
