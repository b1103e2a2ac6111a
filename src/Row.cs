/*
 * Holds a row's cells and an integer position as a plain mutable holder exposed to COM.
 */
namespace SolleVex
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class Row
    {
        /// <summary>
        /// Starts empty, so Cells reads non-null until a caller assigns null.
        /// </summary>
        private List<Cell> cells = new List<Cell>();
        private int position;

        // Properties
        public List<Cell> Cells
        {
            get { return this.cells; }
            set { this.cells = value; }
        }

        public int Position
        {
            get { return this.position; }
            set { this.position = value; }
        }
    }
}
