using System;
using System.IO;
using System.Configuration;
using System.Linq;
using System.Text;
using Microsoft.Office.Interop.Excel;
using SolleVex;

namespace SolleVex
{
    /// <summary>
    /// This is a helper class for Excel. It contains static methods that improve some of the functionality 
    /// of the Excel API
    /// </summary>
    public class ExcelUtility
    {
        /// <summary>
        /// Gets the last row in the worksheet
        /// </summary>
        /// <param name="worksheet"></param>
        /// <returns></returns>
        public static int GetLastRow(Microsoft.Office.Interop.Excel.Worksheet worksheet)
        {
            var range = worksheet.UsedRange;
            var lastCell = range
                                                     .SpecialCells(XlCellType.xlCellTypeLastCell, Type.Missing);
            return lastCell.Row;
        }

        /// <summary>
        /// Gets the last column in the worksheet
        /// </summary>
        public static int GetLastColumn(Microsoft.Office.Interop.Excel.Worksheet worksheet)
        {
            var range = worksheet.UsedRange;
            var lastCell = range
                                                     .SpecialCells(XlCellType.xlCellTypeLastCell, Type.Missing);
            return lastCell.Column;
        }

        /// <summary>
        /// Returns the 1-based index of the first column whose header in row 1 matches columnName,
        /// ignoring case, or -1 if none matches. The scan runs to the last used column.
        /// </summary>
        public static int GetExcelColumnbyHeader(Microsoft.Office.Interop.Excel.Worksheet worksheet, string columnName)
        {
            var columnIndex = -1;
            int columnCount = GetLastColumn(worksheet);
            Microsoft.Office.Interop.Excel.Range headerRow = (Microsoft.Office.Interop.Excel.Range)worksheet.Rows[1];
            for (int i = 1; i <= columnCount; i++)
            {
                Console.Write((object)((Microsoft.Office.Interop.Excel.Range)headerRow.Columns[i]).Value);
                if(Convert.ToString((object)((Microsoft.Office.Interop.Excel.Range)headerRow.Columns[i]).Value).ToUpper() == columnName.ToUpper())
                {
                    columnIndex = i;
                    break;
                }
            }
            return columnIndex;
        }

        /// <summary>
        /// Gets the Excel column index given the column letter 
        /// </summary>
        /// <param name="columnLetter"></param>
        /// <returns></returns>
        public static int GetExcelColumnIndex(string columnLetter)
        {
            // Reads the letters as base 26 with A=1 to Z=26 and no zero digit. Example: "AB" gives
            // 1*26 + 2 = 28. Only uppercase A to Z give valid results.
            return columnLetter.ToCharArray()
                .Select(c => c - 'A' + 1)
                .Reverse()
                .Select((v, i) => v * (int)Math.Pow(26, i))
                .Sum();
        }
        /// <summary>
        /// Gets the Excel column letter given the column index 
        /// </summary>
        /// <param name="colIndex"></param>
        /// <returns></returns>
        public static string GetExcelColumnLetter(int colIndex)
        {
            var dividend = colIndex;
            var columnName = String.Empty;
            var modulo = 0;

            // Zero or negative input never enters the loop and returns an empty string.
            while (dividend > 0)
            {
                // Subtracting one first maps 1 to 26 onto A to Z, because the scheme has no zero
                // digit. Example: 28 gives modulo 1 ("B"), then (28-1)/26 = 1 gives "A", so the
                // result is "AB".
                modulo = (dividend - 1) % 26;
                columnName = Convert.ToChar(65 + modulo).ToString() + columnName;
                dividend = (dividend - modulo) / 26;
            }

            return columnName;
        }
        /// <summary>
        /// Checks the excel sheet to ensure that all cells given the last column/row have data. Excel does some formatting every so
        /// oftern that would result in empty cells being inadvertently picked up by the AL code.
        /// </summary>
        /// <param name="workSheet"></param>
        /// <param name="excludeLastColumn"></param>
        public static void CheckForEmptyData(ReferenceUpdateDataPacket referenceUpdateDataPacket, Microsoft.Office.Interop.Excel.Worksheet workSheet, bool excludeLastColumn = false)
        {
            int columnCount = GetLastColumn(workSheet);
            int rowCount = GetLastRow(workSheet);

            // When excludeLastColumn is true, the final used column is left out of the check.
            columnCount = excludeLastColumn ? columnCount - 1 : columnCount;

            var range = workSheet.Rows[rowCount];
            // Clear the empty cells in range

            for (int i = 1; i <= rowCount; i++)
            {
                var row = workSheet.Rows[i];
                for (int j = 1; j <= columnCount; j++)
                {
                    // Cells that hold a non-blank value are skipped. Null and whitespace-only
                    // cells go on to the checks below.
                    if (!(row.Columns[j].Value == null || row.Columns[j].Value.ToString().Trim() == String.Empty))
                    {
                        continue;
                    }

                    // A blank cell in the user group column stops the whole scan with an
                    // exception. Cells written to "" before this point keep that value.
                    if (referenceUpdateDataPacket.UsingUserGroups && referenceUpdateDataPacket.UserGroupColumnPosition == j) 
                    {
                        var userGroupColumnLetter = GetExcelColumnLetter(j);
                        throw new InvalidOperationException(String.Format("Row: {0}, Column: {1} in worksheet {2} {3} ", i, userGroupColumnLetter, workSheet.Name, " is the User Group cell and must have a value. Please enter a value in this cell to proceed."));
                    }
                    // Whitespace-only and null cells are overwritten with an empty string.
                    row.Columns[j].Value = "";
                }
            }
        }

        /// <summary>
        /// Returns true if the worksheet exists
        /// </summary>
        /// <param name="workSheetName"></param>
        /// <returns></returns>
        public static bool WorkSheetExists(string workSheetName)
        {
            var workBook = Globals.ThisAddIn.Application.ActiveWorkbook;
            bool result = false;
            for (int i = 1; i <= workBook.Worksheets.Count; i++)
            {
                // Sheet names are compared ignoring case, matching how Excel treats names as
                // unique.
                if (workBook.Worksheets[i].Name.ToUpper() == workSheetName.ToUpper())
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Takes the excel file and creates a worksheet depending on the name passed in
        /// </summary>
        /// <param name="workSheetName">name of the worksheet to be created</param>
        /// <returns>The created excel worksheet</returns>
        public static Microsoft.Office.Interop.Excel.Worksheet CreateWorkSheet(string workSheetName, bool hidden=false)
        {
            var workBook = Globals.ThisAddIn.Application.ActiveWorkbook;

            Microsoft.Office.Interop.Excel.Worksheet workSheet = null;
            try
            {
                // The new sheet is always added after the current last sheet.
                workSheet = (Microsoft.Office.Interop.Excel.Worksheet)workBook.Worksheets.Add(After: workBook.Worksheets[workBook.Worksheets.Count]);
            }
            catch (Exception)
            {
            }
            // The name is trimmed to 31 characters and invalid characters are replaced first. Two
            // inputs that end up the same after cleaning will clash on the second call.
            workSheet.Name = CreateValidWorksheetName(workSheetName);

            if (hidden)
            {
                // xlSheetVeryHidden keeps the sheet out of Excel's Unhide dialog; only code can
                // make it visible again.
                workSheet.Visible = Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVeryHidden;
            }
            return workSheet;
        }

        /// <summary>
        /// Loads the configuration file outside the Microsoft 
        /// Office Paths
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static System.Configuration.Configuration LoadLocalConfigurationFile(string fileName)
        {
            var fileMap = new ExeConfigurationFileMap();

            // The path is resolved against the add-in's AppDomain base directory, not the Office
            // install folder or the process working directory.
            fileMap.ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);

            // ConfigurationUserLevel.None opens only this mapped file, with no per-user config
            // layered over it.
            return ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
        }

        /// <summary>
        /// Clears the data of a worksheet inside the current Excel workbook
        /// </summary>
        /// <param name="workSheetName"></param>
        public static void ClearWorkSheetData(string workSheetName)
        {
            if (!WorkSheetExists(workSheetName))
            {
                return;
            }

            var workBook = Globals.ThisAddIn.Application.ActiveWorkbook;
            var workSheet = workBook.Worksheets[workSheetName];
            var lastCell = GetLastCellRC(workSheetName);
            var firstCell = GetFirstCellRC(workSheetName);
            // Clear out the worksheet of existing data
            workSheet.Range[firstCell, lastCell].Clear();
        }

        /// <summary>
        /// Gets the first cell used in a worksheet based on its name
        /// </summary>
        /// <param name="workSheetName"></param>
        /// <returns></returns>
        public static string GetFirstCellRC(string workSheetName)
        {
            var workBook = Globals.ThisAddIn.Application.ActiveWorkbook;
            var usedRange = workBook.Worksheets[workSheetName].UsedRange;
            var row = usedRange.Row;
            var col = usedRange.Column;
            var colLetter = GetExcelColumnLetter(col);
            return String.Format("{0}{1}", colLetter, row.ToString());
        }

        /// <summary>
        /// Gets the last cell being used in a worksheet based on its name
        /// </summary>
        /// <param name="workSheetName"></param>
        /// <returns></returns>
        public static string GetLastCellRC(string workSheetName)
        {
            var workBook = Globals.ThisAddIn.Application.ActiveWorkbook;
            var workSheet = workBook.Worksheets[workSheetName];

            var colLetter = GetExcelColumnLetter(GetLastColumn(workSheet));
            var rowLetter = GetLastRow(workSheet);
            return String.Format("{0}{1}", colLetter, rowLetter.ToString());
        }
        /// <summary>
        /// Checks for invalid characters when creating a worksheetname
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string CreateValidWorksheetName(string name)
        {
            // remove bad characters

            StringBuilder sb;
            // Excel caps worksheet names at 31 characters, so longer names are cut to their first
            // 31.
            if (name.Length > Configuration.WorksheetConfigurationStoreConstants.EXCEL_SPREADSHEET_NAME_MAX)
            {
                sb = new StringBuilder(name, 0, Configuration.WorksheetConfigurationStoreConstants.EXCEL_SPREADSHEET_NAME_MAX, Configuration.WorksheetConfigurationStoreConstants.EXCEL_SPREADSHEET_NAME_MAX);
            }
            else
            {
                sb = new StringBuilder(name);
            }
            for (int i = 0; i < sb.Length; i++)
            {
                // These are the characters Excel refuses in sheet names. Each one becomes '_', so
                // the length stays the same.
                if ((sb[i] == ':') || (sb[i] == '\\') || (sb[i] == '/') || (sb[i] == '?') || (sb[i] == '*') || (sb[i] == '[') || (sb[i] == ']'))
                {
                    sb[i] = '_';
                }
            }
            return sb.ToString();
        }
    }

}
