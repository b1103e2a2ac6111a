// Stand-in for Excel's Worksheet (Microsoft Excel's object model) written for this project, not
// Microsoft's interop assembly.

using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet
    {
        internal const int MaxRows = 1048576;
        internal const int MaxColumns = 16384;

        // Only cells holding a value, a number format or a comment are stored.
        internal readonly Dictionary<(int Row, int Column), CellData> CellStore = new Dictionary<(int Row, int Column), CellData>();
        internal readonly Dictionary<int, double> ColumnWidths = new Dictionary<int, double>();

        private readonly Workbook workbook;
        private string name;
        private XlSheetVisibility visible = XlSheetVisibility.xlSheetVisible;

        internal Worksheet(Workbook workbook, string name)
        {
            this.workbook = workbook;
            this.name = name;
            Range = new RangeIndexer(this);
            Hyperlinks = new Hyperlinks(this);
        }

        // Excel refuses empty names, names over 31 characters, the characters : \ / ? * [ ] and a
        // name another sheet of the workbook already has (ignoring case).
        public string Name
        {
            get { return name; }
            set
            {
                if (string.IsNullOrEmpty(value) || value.Length > 31 || value.IndexOfAny(new[] { ':', '\\', '/', '?', '*', '[', ']' }) >= 0
                    || workbook.SheetList.Exists(s => s != this && string.Equals(s.Name, value, StringComparison.OrdinalIgnoreCase)))
                {
                    throw ExcelErrors.Refused("Cannot rename sheet '" + name + "' to '" + value + "': the name is invalid or already taken.");
                }
                name = value;
            }
        }

        // A workbook keeps at least one visible sheet, so hiding the last one throws, as in Excel.
        public XlSheetVisibility Visible
        {
            get { return visible; }
            set
            {
                if (value != XlSheetVisibility.xlSheetVisible && visible == XlSheetVisibility.xlSheetVisible && VisibleSheetCount() == 1)
                {
                    throw ExcelErrors.Refused("Unable to set the Visible property of the Worksheet class: a workbook must keep one visible sheet.");
                }
                visible = value;
                if (value != XlSheetVisibility.xlSheetVisible && workbook.ActiveSheet == this)
                {
                    workbook.ActiveSheet = NearestVisibleSheet();
                }
            }
        }

        // Deletes without asking (Excel asks unless DisplayAlerts is false); the last visible sheet
        // cannot be deleted.
        public void Delete()
        {
            if (visible == XlSheetVisibility.xlSheetVisible && VisibleSheetCount() == 1)
            {
                throw ExcelErrors.Refused("Delete method of Worksheet class failed: a workbook must keep one visible sheet.");
            }
            if (workbook.ActiveSheet == this)
            {
                workbook.ActiveSheet = NearestVisibleSheet();
            }
            workbook.SheetList.Remove(this);
        }

        public void Activate()
        {
            if (visible != XlSheetVisibility.xlSheetVisible)
            {
                throw ExcelErrors.Refused("Activate method of Worksheet class failed: the sheet is hidden.");
            }
            workbook.ActiveSheet = this;
        }

        public void Select()
        {
            if (visible != XlSheetVisibility.xlSheetVisible)
            {
                throw ExcelErrors.Refused("Select method of Worksheet class failed: the sheet is hidden.");
            }
            workbook.ActiveSheet = this;
        }

        public Range Cells => new Range(this, 1, 1, MaxRows, MaxColumns, RangeKind.Cells);

        public Range Rows => new Range(this, 1, 1, MaxRows, MaxColumns, RangeKind.Rows);

        public Range Columns => new Range(this, 1, 1, MaxRows, MaxColumns, RangeKind.Columns);

        // Excel's Range is a property with arguments, written ws.Range["A1"] or ws.Range["A1", "C3"].
        public RangeIndexer Range { get; }

        // The smallest block holding every cell with a value or a comment (number formats alone do
        // not count here, unlike Excel); A1 on an empty sheet.
        public Range UsedRange
        {
            get
            {
                var (top, left, bottom, right) = UsedBounds();
                return new Range(this, top, left, bottom, right, RangeKind.Cells);
            }
        }

        public Hyperlinks Hyperlinks { get; }

        internal (int Top, int Left, int Bottom, int Right) UsedBounds()
        {
            var used = CellStore.Where(entry => entry.Value.IsUsed).Select(entry => entry.Key).ToList();
            if (used.Count == 0)
            {
                return (1, 1, 1, 1);
            }
            return (used.Min(k => k.Row), used.Min(k => k.Column), used.Max(k => k.Row), used.Max(k => k.Column));
        }

        // The sheet Excel activates when the active one goes: the next visible one, else the one before.
        private Worksheet NearestVisibleSheet()
        {
            int index = workbook.SheetList.IndexOf(this);
            return workbook.SheetList.Skip(index + 1).FirstOrDefault(s => s.visible == XlSheetVisibility.xlSheetVisible)
                ?? workbook.SheetList.Take(index).LastOrDefault(s => s.visible == XlSheetVisibility.xlSheetVisible);
        }

        private int VisibleSheetCount()
        {
            return workbook.SheetList.Count(s => s.visible == XlSheetVisibility.xlSheetVisible);
        }
    }

    // Gives Worksheet.Range its Excel form: Range[Cell1] or Range[Cell1, Cell2], each an A1-style
    // address ("B2", "$B$2", "A1:C3") or a Range; the result spans both.
    public class RangeIndexer
    {
        private readonly Worksheet sheet;

        internal RangeIndexer(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public Range this[object Cell1, object Cell2 = null]
        {
            get
            {
                var first = Bounds(Cell1);
                var second = Cell2 == null || Cell2 is System.Reflection.Missing ? first : Bounds(Cell2);
                return new Range(sheet, Math.Min(first.Top, second.Top), Math.Min(first.Left, second.Left),
                    Math.Max(first.Bottom, second.Bottom), Math.Max(first.Right, second.Right), RangeKind.Cells);
            }
        }

        private (int Top, int Left, int Bottom, int Right) Bounds(object cell)
        {
            if (cell is Range range && range.Worksheet == sheet)
            {
                return (range.Row, range.Column, range.LastRow, range.LastColumn);
            }
            string[] parts = (cell as string ?? "").Split(':');
            if (parts.Length > 2)
            {
                throw ExcelErrors.Refused("Method 'Range' of object '_Worksheet' failed: bad address '" + cell + "'.");
            }
            var a = Address(parts[0], cell);
            var b = parts.Length == 2 ? Address(parts[1], cell) : a;
            return (Math.Min(a.Row, b.Row), Math.Min(a.Column, b.Column), Math.Max(a.Row, b.Row), Math.Max(a.Column, b.Column));
        }

        private static (int Row, int Column) Address(string text, object cell)
        {
            string s = text.Replace("$", "").Trim().ToUpperInvariant();
            int i = 0;
            int column = 0;
            while (i < s.Length && s[i] >= 'A' && s[i] <= 'Z' && column <= Worksheet.MaxColumns)
            {
                column = column * 26 + (s[i] - 'A' + 1);
                i++;
            }
            if (i == 0 || i == s.Length || !int.TryParse(s.Substring(i), out int row) || !char.IsDigit(s[i])
                || row < 1 || row > Worksheet.MaxRows || column > Worksheet.MaxColumns)
            {
                throw ExcelErrors.Refused("Method 'Range' of object '_Worksheet' failed: bad address '" + cell + "'.");
            }
            return (row, column);
        }
    }
}
