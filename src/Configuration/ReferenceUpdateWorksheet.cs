using System.Collections.Generic;

namespace SolleVex.Configuration
{
    /// <summary>
    /// One worksheet of a reference update request. The name, user group, append and action
    /// settings come from ReferenceUpdateBase; this adds the data set and the column names.
    /// </summary>
    public class ReferenceUpdateWorksheet : ReferenceUpdateBase
    {
        private string dataSet;
        private bool dataSetSet = false;
        private List<string> columns = new List<string>();

        public string DataSet
        {
            get { return dataSet; }
            set
            {
                // Same rule as UserGroup: only null clears DataSetSet.
                if (value == null)
                {
                    dataSetSet = false;
                    dataSet = null;
                }
                else
                {
                    dataSetSet = true;
                    dataSet = value;
                }
            }
        }

        public bool DataSetSet { get { return dataSetSet; } }

        /// <summary>
        /// No setter: callers add the column names to this one list, which always exists.
        /// </summary>
        public List<string> Columns
        {
            get { return columns; }
        }
    }
}
