/*
 * Holds a column name with its integer position, plus a flag and a sub-element name that the
 * constructor lets callers omit.
 */
namespace SolleVex.UserForms
{
    internal struct ColumnAndPos
    {
        public string columnName;
        public int columnPos;
        public bool subInfo;
        public string subElementName;

        public ColumnAndPos(string columnName, int columnPos, bool subInfo = false,
                            string subElementName = "")
        {
            this.columnName = columnName;
            this.columnPos = columnPos;
            this.subInfo = subInfo;
            this.subElementName = subElementName;
        }
    }

}
