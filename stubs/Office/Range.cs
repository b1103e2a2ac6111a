// Stand-in for Excel's Range (Microsoft Excel's object model) written for this project, not
// Microsoft's interop assembly.

using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Microsoft.Office.Interop.Excel
{
    // As in Excel, a range got from Rows counts, indexes and enumerates rows, one got from Columns
    // does so with columns, and any other range with cells.
    internal enum RangeKind
    {
        Cells,
        Rows,
        Columns
    }

    public class Range : IEnumerable
    {
        private const double StandardColumnWidth = 8.43;

        private readonly int top;
        private readonly int left;
        private readonly int bottom;
        private readonly int right;
        private readonly RangeKind kind;

        internal Range(Worksheet worksheet, int top, int left, int bottom, int right, RangeKind kind)
        {
            Worksheet = worksheet;
            this.top = top;
            this.left = left;
            this.bottom = bottom;
            this.right = right;
            this.kind = kind;
        }

        internal Worksheet Worksheet { get; }

        internal int LastRow => bottom;

        internal int LastColumn => right;

        private int Height => bottom - top + 1;

        private int Width => right - left + 1;

        public int Row => top;

        public int Column => left;

        public Range Cells => new Range(Worksheet, top, left, bottom, right, RangeKind.Cells);

        public Range Rows => new Range(Worksheet, top, left, bottom, right, RangeKind.Rows);

        public Range Columns => new Range(Worksheet, top, left, bottom, right, RangeKind.Columns);

        public Range EntireColumn => new Range(Worksheet, 1, left, Worksheet.MaxRows, right, RangeKind.Columns);

        // Excel's Count is an int and overflows on a whole sheet of cells.
        public int Count
        {
            get
            {
                long count = kind == RangeKind.Rows ? Height : kind == RangeKind.Columns ? Width : (long)Height * Width;
                if (count > int.MaxValue)
                {
                    throw ExcelErrors.Refused("Overflow: the range holds more cells than Count can give.");
                }
                return (int)count;
            }
        }

        // [row, column] is the cell at that 1-based offset from the top-left corner (the row
        // defaults to 1 when it is Type.Missing). [i] alone is the i-th row of a Rows range, the
        // i-th column of a Columns range, or else the i-th cell counting along the rows. Setting
        // it sets the cell's Value, as Excel's default property does.
        public dynamic this[object RowIndex, object ColumnIndex = null]
        {
            get { return Resolve(RowIndex, ColumnIndex); }
            set { Resolve(RowIndex, ColumnIndex).Value = (object)value; }
        }

        // Single cells are read; a value, format or width written to a larger range goes to every
        // cell (or column) of it.
        public dynamic Value
        {
            get { return SingleCell()?.GetValue(); }
            // An array assigned to a multi-cell range goes whole to each cell, where SetValue
            // throws a type mismatch. Excel instead spreads the array's elements over the cells.
            set { object newValue = value; ForEachCell(cell => cell.SetValue(newValue)); }
        }

        public dynamic Value2
        {
            get { return SingleCell()?.Value; }
            set { object newValue = value; ForEachCell(cell => cell.SetValue(newValue)); }
        }

        /// <summary>
        /// Text here ignores the column width. Excel shows a number too wide for its column as
        /// ####.
        /// </summary>
        public dynamic Text => SingleCell()?.GetText() ?? "";

        public dynamic NumberFormat
        {
            get { return SingleCell()?.Format ?? "General"; }
            set
            {
                string format = Convert.ToString((object)value, CultureInfo.InvariantCulture);
                ForEachCell(cell => cell.Format = string.IsNullOrEmpty(format) || format == "General" ? null : format);
            }
        }

        // The width shared by all the range's columns, or null when they differ, as in Excel.
        public dynamic ColumnWidth
        {
            get
            {
                var widths = Enumerable.Range(left, Width).Select(c => Worksheet.ColumnWidths.TryGetValue(c, out double w) ? w : StandardColumnWidth).Distinct().ToList();
                return widths.Count == 1 ? (object)widths[0] : null;
            }
            set
            {
                double width = Convert.ToDouble((object)value, CultureInfo.InvariantCulture);
                for (int c = left; c <= right; c++)
                {
                    Worksheet.ColumnWidths[c] = width;
                }
            }
        }

        public Comment Comment => SingleCell()?.Comment;

        // Excel refuses a second comment on a cell.
        public Comment AddComment(object Text = null)
        {
            SingleCell();
            CellData cell = GetOrAddCell(top, left);
            if (cell.Comment != null)
            {
                throw ExcelErrors.Refused("AddComment method of Range class failed: the cell already has a comment.");
            }
            cell.Comment = new Comment(Text == null || Text is Missing ? "" : Convert.ToString(Text, CultureInfo.InvariantCulture));
            return cell.Comment;
        }

        // Only xlCellTypeLastCell: the cell at the last used row and last used column of the sheet.
        public Range SpecialCells(XlCellType Type, object Value = null)
        {
            if (Type != XlCellType.xlCellTypeLastCell)
            {
                throw new NotSupportedException("The Excel stand-in supports only SpecialCells(xlCellTypeLastCell).");
            }
            var used = Worksheet.UsedBounds();
            return new Range(Worksheet, used.Bottom, used.Right, used.Bottom, used.Right, RangeKind.Cells);
        }

        // Removes values, number formats and comments.
        public void Clear()
        {
            foreach (var key in StoredKeys())
            {
                Worksheet.CellStore.Remove(key);
            }
        }

        // Removes values only; number formats and comments stay.
        public void ClearContents()
        {
            foreach (var key in StoredKeys())
            {
                CellData cell = Worksheet.CellStore[key];
                cell.SetValue(null);
                if (cell.IsEmpty)
                {
                    Worksheet.CellStore.Remove(key);
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            if (kind == RangeKind.Rows)
            {
                for (int r = top; r <= bottom; r++)
                {
                    yield return new Range(Worksheet, r, left, r, right, RangeKind.Rows);
                }
            }
            else if (kind == RangeKind.Columns)
            {
                for (int c = left; c <= right; c++)
                {
                    yield return new Range(Worksheet, top, c, bottom, c, RangeKind.Columns);
                }
            }
            else
            {
                for (int r = top; r <= bottom; r++)
                {
                    for (int c = left; c <= right; c++)
                    {
                        yield return new Range(Worksheet, r, c, r, c, RangeKind.Cells);
                    }
                }
            }
        }

        private Range Resolve(object rowIndex, object columnIndex)
        {
            if (IsOmitted(columnIndex))
            {
                int i = ToIndex(rowIndex);
                if (kind == RangeKind.Rows)
                {
                    return Area(top + i - 1, left, top + i - 1, right, RangeKind.Rows);
                }
                if (kind == RangeKind.Columns)
                {
                    return Area(top, left + i - 1, bottom, left + i - 1, RangeKind.Columns);
                }
                int rowOffset = (int)Math.Floor((i - 1) / (double)Width);
                int columnOffset = i - 1 - rowOffset * Width;
                return Area(top + rowOffset, left + columnOffset, top + rowOffset, left + columnOffset, RangeKind.Cells);
            }
            int row = top + (IsOmitted(rowIndex) ? 1 : ToIndex(rowIndex)) - 1;
            int column = left + ToIndex(columnIndex) - 1;
            return Area(row, column, row, column, RangeKind.Cells);
        }

        private Range Area(int areaTop, int areaLeft, int areaBottom, int areaRight, RangeKind areaKind)
        {
            if (areaTop < 1 || areaLeft < 1 || areaBottom > Worksheet.MaxRows || areaRight > Worksheet.MaxColumns)
            {
                throw ExcelErrors.Refused("The index points outside the worksheet.");
            }
            return new Range(Worksheet, areaTop, areaLeft, areaBottom, areaRight, areaKind);
        }

        private CellData SingleCell()
        {
            if (top != bottom || left != right)
            {
                // Excel returns a two-dimensional array for Value or Value2 of a larger range;
                // this stub throws instead, and also throws for Text, NumberFormat and Comment of
                // such a range.
                throw new NotSupportedException("The Excel stand-in reads Value, Value2, Text, NumberFormat and Comment of single cells only.");
            }
            return Worksheet.CellStore.TryGetValue((top, left), out CellData cell) ? cell : null;
        }

        private CellData GetOrAddCell(int row, int column)
        {
            if (!Worksheet.CellStore.TryGetValue((row, column), out CellData cell))
            {
                cell = new CellData();
                Worksheet.CellStore[(row, column)] = cell;
            }
            return cell;
        }

        private void ForEachCell(Action<CellData> change)
        {
            for (int r = top; r <= bottom; r++)
            {
                for (int c = left; c <= right; c++)
                {
                    CellData cell = GetOrAddCell(r, c);
                    try
                    {
                        change(cell);
                    }
                    finally
                    {
                        if (cell.IsEmpty)
                        {
                            Worksheet.CellStore.Remove((r, c));
                        }
                    }
                }
            }
        }

        private (int Row, int Column)[] StoredKeys()
        {
            return Worksheet.CellStore.Keys.Where(k => k.Row >= top && k.Row <= bottom && k.Column >= left && k.Column <= right).ToArray();
        }

        private static bool IsOmitted(object index)
        {
            return index == null || index is Missing;
        }

        private static int ToIndex(object index)
        {
            try
            {
                // Only numeric indexes are taken here. Excel also accepts a column letter such as
                // "A" as the column index.
                return Convert.ToInt32(index, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                throw ExcelErrors.Refused("The stand-in takes numeric cell indexes only, not '" + index + "'.");
            }
        }
    }
}
