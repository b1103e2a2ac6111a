/*
 * Holds a name, an identifier, an integer position and a header-written flag in private fields,
 * exposed through plain get/set properties that store any value, null included, without checks.
 */
using System;

namespace SolleVex
{
    public class Column
    {
        string name;
        string columnID;
        /// <summary>
        /// Defaults to 0, and the Pos setter accepts any int, negatives included.
        /// </summary>
        int pos;
        /// <summary>
        /// Starts false, as a bool field does, until HeaderWritten is set.
        /// </summary>
        bool headerWritten;

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        public string ColumnID
        {
            get
            {
                return columnID;
            }

            set
            {
                columnID = value;
            }
        }
        public int Pos
        {
            get
            {
                return pos;
            }

            set
            {
                pos = value;
            }
        }
        public Boolean HeaderWritten
        {
            get
            {
                return headerWritten;
            }

            set
            {
                headerWritten = value;
            }
        }
    }
}
