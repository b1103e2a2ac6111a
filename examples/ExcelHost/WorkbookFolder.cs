// The host's file format: a workbook is a folder with one CSV file a sheet, "<sheet name>.csv", and
// sheets.txt listing the sheets in order, each with its visibility ("Name<TAB>xlSheetVisible").
// Without sheets.txt every CSV file is a visible sheet, in name order. Values are typed as Excel
// types what is entered; a leading apostrophe keeps the rest as text. A sheet's cell comments are kept in
// comments/<sheet name>.csv, a record of row, column and text each.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CsvHelper;
using CsvHelper.Configuration;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelHost
{
    /// <summary>
    /// Open and Save work as a pair through the static loaded list: each Open appends the names of
    /// the sheets it read, and Save deletes the files of any of those names no longer in the
    /// workbook, so Save only removes files of sheets that an Open in this process read.
    /// </summary>
    internal static class WorkbookFolder
    {
        private const string SheetList = "sheets.txt";
        private const string CommentFolder = "comments";

        /// <summary>
        /// Parses the month-first formats and the AM/PM designator of the "tt" formats, so dates
        /// read the same whatever culture the machine uses.
        /// </summary>
        private static readonly CultureInfo EnteredCulture = CultureInfo.GetCultureInfo("en-US");

        /// <summary>
        /// Only text matching one of these patterns exactly is entered as a date; Save writes dates
        /// back in the first or third pattern, so they read back as dates.
        /// </summary>
        private static readonly string[] DateFormats =
        {
            "yyyy-MM-dd", "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss", "M/d/yyyy", "M/d/yyyy H:mm", "M/d/yyyy H:mm:ss", "M/d/yyyy h:mm tt", "M/d/yyyy h:mm:ss tt",
        };

        /// <summary>
        /// With no header record the first CSV line is row 1, and keeping blank lines as records
        /// keeps each later line on its own sheet row.
        /// </summary>
        private static readonly CsvConfiguration Csv = new CsvConfiguration(CultureInfo.InvariantCulture) { HasHeaderRecord = false, IgnoreBlankLines = false };

        // The sheets read from the folder, so that Save removes the files of sheets deleted since.
        private static readonly List<string> loaded = new List<string>();

        public static Excel.Workbook Open(Excel.Application excel, string folder)
        {
            // Lets a folder that does not exist yet open as a new workbook; with neither
            // sheets.txt nor CSV files the sheet list is empty.
            Directory.CreateDirectory(folder);
            string listPath = Path.Combine(folder, SheetList);
            // Each entry is a sheet name and a visibility member name; blank lines of sheets.txt
            // are skipped, and without the list the CSV files are ordered by path, ignoring case.
            List<string[]> sheets = File.Exists(listPath)
                ? File.ReadAllLines(listPath).Where(line => line.Length > 0).Select(line => line.Split('\t')).ToList()
                : Directory.GetFiles(folder, "*.csv").OrderBy(path => path, StringComparer.OrdinalIgnoreCase)
                    .Select(path => new[] { Path.GetFileNameWithoutExtension(path), nameof(Excel.XlSheetVisibility.xlSheetVisible) }).ToList();

            // A new workbook already has one worksheet, which takes the first entry, so further
            // sheets are only added from the second entry on; with an empty list it keeps that
            // sheet as it is.
            Excel.Workbook workbook = new Excel.Workbook(excel, Path.GetFileName(folder));
            Excel.Worksheet sheet = workbook.Worksheets[1];
            for (int i = 0; i < sheets.Count; i++)
            {
                if (i > 0)
                {
                    // Adding after the sheet just filled keeps the workbook order the same as the
                    // list order.
                    sheet = workbook.Worksheets.Add(After: sheet);
                }
                sheet.Name = sheets[i][0];
                Read(sheet, Path.Combine(folder, sheets[i][0] + ".csv"));
                ReadComments(sheet, Path.Combine(folder, CommentFolder, sheets[i][0] + ".csv"));
                loaded.Add(sheets[i][0]);
            }
            for (int i = 0; i < sheets.Count; i++)
            {
                // Visibility is set in a second pass, once every sheet exists, so no sheet is
                // hidden while it is the only sheet; the member name is parsed, e.g.
                // "xlSheetHidden".
                workbook.Worksheets[i + 1].Visible = (Excel.XlSheetVisibility)Enum.Parse(typeof(Excel.XlSheetVisibility), sheets[i][1]);
            }
            return workbook;
        }

        public static void Save(Excel.Workbook workbook, string folder)
        {
            // The snapshot serves both writing and the test for sheets deleted since Open.
            List<Excel.Worksheet> sheets = workbook.Worksheets.Cast<Excel.Worksheet>().ToList();
            foreach (Excel.Worksheet sheet in sheets)
            {
                Write(sheet, Path.Combine(folder, sheet.Name + ".csv"));
                WriteComments(sheet, Path.Combine(folder, CommentFolder, sheet.Name + ".csv"));
            }
            // Names are compared ignoring case, so a sheet renamed only in case counts as kept,
            // and on a case-insensitive file system its file, just written under the new name, is
            // not deleted.
            foreach (string gone in loaded.Where(name => !sheets.Any(sheet => string.Equals(sheet.Name, name, StringComparison.OrdinalIgnoreCase))))
            {
                File.Delete(Path.Combine(folder, gone + ".csv"));
                if (File.Exists(Path.Combine(folder, CommentFolder, gone + ".csv")))
                {
                    File.Delete(Path.Combine(folder, CommentFolder, gone + ".csv"));
                }
            }
            // Written last, in workbook order; the enum's ToString gives the member name that Open
            // parses back.
            File.WriteAllLines(Path.Combine(folder, SheetList), sheets.Select(sheet => sheet.Name + "\t" + sheet.Visible));
        }

        private static void Read(Excel.Worksheet sheet, string path)
        {
            // A listed sheet without a CSV file opens empty.
            if (!File.Exists(path))
            {
                return;
            }
            using (StreamReader reader = new StreamReader(path))
            using (CsvParser csv = new CsvParser(reader, Csv))
            {
                for (int row = 1; csv.Read(); row++)
                {
                    string[] fields = csv.Record;
                    for (int column = 1; column <= fields.Length; column++)
                    {
                        // Empty fields leave the cell empty instead of storing "".
                        if (fields[column - 1].Length > 0)
                        {
                            sheet.Cells[row, column].Value2 = Entered(fields[column - 1]);
                        }
                    }
                }
            }
        }

        private static void Write(Excel.Worksheet sheet, string path)
        {
            Excel.Range used = sheet.UsedRange;
            // The bounds are the last used row and column, counted from 1: a used range starting
            // at row 3 with 4 rows gives rows = 6, so leading empty rows and columns are written
            // as empty fields and Read puts each value back in its cell.
            int rows = used.Row + used.Rows.Count - 1;
            int columns = used.Column + used.Columns.Count - 1;
            using (StreamWriter writer = new StreamWriter(path))
            using (CsvWriter csv = new CsvWriter(writer, Csv))
            {
                for (int row = 1; row <= rows; row++)
                {
                    for (int column = 1; column <= columns; column++)
                    {
                        // Value, unlike Value2, gives dates as DateTime, which AsEntered writes in
                        // a date pattern.
                        csv.WriteField(AsEntered(sheet.Cells[row, column].Value));
                    }
                    csv.NextRecord();
                }
            }
        }

        private static void ReadComments(Excel.Worksheet sheet, string path)
        {
            if (!File.Exists(path))
            {
                return;
            }
            using (StreamReader reader = new StreamReader(path))
            using (CsvParser csv = new CsvParser(reader, Csv))
            {
                while (csv.Read())
                {
                    // Each record is row, column and comment text, as WriteComments writes them.
                    sheet.Cells[int.Parse(csv.Record[0]), int.Parse(csv.Record[1])].AddComment(csv.Record[2]);
                }
            }
        }

        // No file is left for a sheet without comments.
        private static void WriteComments(Excel.Worksheet sheet, string path)
        {
            Excel.Range used = sheet.UsedRange;
            List<string[]> comments = new List<string[]>();
            // Scans the same range as Write, from A1 to the used range's last row and column.
            for (int row = 1; row <= used.Row + used.Rows.Count - 1; row++)
            {
                for (int column = 1; column <= used.Column + used.Columns.Count - 1; column++)
                {
                    Excel.Comment comment = sheet.Cells[row, column].Comment;
                    if (comment != null)
                    {
                        comments.Add(new[] { row.ToString(CultureInfo.InvariantCulture), column.ToString(CultureInfo.InvariantCulture), comment.text });
                    }
                }
            }
            // The old file is removed first, so a sheet whose comments were all deleted leaves no
            // file behind.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            if (comments.Count == 0)
            {
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (StreamWriter writer = new StreamWriter(path))
            using (CsvWriter csv = new CsvWriter(writer, Csv))
            {
                foreach (string[] comment in comments)
                {
                    foreach (string field in comment)
                    {
                        csv.WriteField(field);
                    }
                    csv.NextRecord();
                }
            }
        }

        // A date is entered as a date; the stand-in types the rest (numbers, TRUE/FALSE, apostrophe).
        private static object Entered(string text)
        {
            // With DateTimeStyles.None, surrounding spaces make the text fail to match and stay a
            // string.
            return DateTime.TryParseExact(text, DateFormats, EnteredCulture, DateTimeStyles.None, out DateTime date) ? (object)date : text;
        }

        // What one would enter to get the value back; text that would be typed otherwise gets an apostrophe.
        private static string AsEntered(object value)
        {
            // Each case gives text that Read and Entered turn back into the same value.
            switch (value)
            {
                case null:
                    return "";
                case bool flag:
                    return flag ? "TRUE" : "FALSE";
                case DateTime date:
                    // A midnight time is written as date only, e.g. in the "yyyy-MM-dd" pattern,
                    // which reads back as the same midnight value.
                    return date.ToString(date.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                case double number:
                    // "R" gives a string that parses back to the same double.
                    return number.ToString("R", CultureInfo.InvariantCulture);
                default:
                    string text = value.ToString();
                    // Text that would read back as a number, a boolean, a date, or with its
                    // leading apostrophe removed gets an apostrophe: text "42" is saved as "'42"
                    // and "'x" as "''x", so each reads back as the original text.
                    bool typedOtherwise = text.StartsWith("'") || text.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || text.Equals("FALSE", StringComparison.OrdinalIgnoreCase)
                        || double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _) || Entered(text) is DateTime;
                    return typedOtherwise ? "'" + text : text;
            }
        }
    }
}
