// Stand-in for Excel's Sheets collection (Microsoft Excel's object model) written for this project,
// not Microsoft's interop assembly. Workbook.Worksheets and Workbook.Sheets both return it.

using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Gives the workbook's sheet list a collection view: indexing finds a sheet by name or 1-based
    /// position, Add inserts a new sheet and makes it active, and enumeration walks a copy of the
    /// list.
    /// </summary>
    public class Sheets : IEnumerable
    {
        private readonly Workbook workbook;

        internal Sheets(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public int Count => workbook.SheetList.Count;

        // A sheet by name (case-insensitive) or by 1-based position; anything else throws, as Excel.
        public dynamic this[object Index]
        {
            get
            {
                if (Index is string name)
                {
                    Worksheet found = workbook.SheetList.Find(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
                    if (found == null)
                    {
                        throw ExcelErrors.BadIndex();
                    }
                    return found;
                }
                int position;
                try
                {
                    position = Convert.ToInt32(Index, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    throw ExcelErrors.BadIndex();
                }
                if (position < 1 || position > workbook.SheetList.Count)
                {
                    throw ExcelErrors.BadIndex();
                }
                return workbook.SheetList[position - 1];
            }
        }

        // Adds one worksheet named "SheetN" before or after the given sheet (before the active
        // sheet when neither is given) and makes it the active sheet, as Excel does.
        public dynamic Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            // Excel's Add also takes a number of sheets to add and a sheet type, but here passing
            // either one throws NotSupportedException.
            if (!IsOmitted(Count) || !IsOmitted(Type))
            {
                throw new NotSupportedException("The Excel stand-in adds one plain worksheet at a time.");
            }
            int position;
            if (!IsOmitted(Before))
            {
                position = IndexOf(Before);
            }
            else if (!IsOmitted(After))
            {
                position = IndexOf(After) + 1;
            }
            else
            {
                position = workbook.ActiveSheet == null ? 0 : workbook.SheetList.IndexOf(workbook.ActiveSheet);
            }
            int n = workbook.SheetList.Count + 1;
            while (workbook.SheetList.Exists(s => string.Equals(s.Name, "Sheet" + n, StringComparison.OrdinalIgnoreCase)))
            {
                n++;
            }
            Worksheet sheet = new Worksheet(workbook, "Sheet" + n);
            workbook.SheetList.Insert(position, sheet);
            workbook.ActiveSheet = sheet;
            return sheet;
        }

        public IEnumerator GetEnumerator()
        {
            return workbook.SheetList.ToArray().GetEnumerator();
        }

        private int IndexOf(object sheet)
        {
            int index = sheet is Worksheet ws ? workbook.SheetList.IndexOf(ws) : -1;
            if (index < 0)
            {
                throw ExcelErrors.Refused("Add method of Sheets class failed: the given sheet is not in this workbook.");
            }
            return index;
        }

        private static bool IsOmitted(object argument)
        {
            return argument == null || argument is Missing;
        }
    }
}
