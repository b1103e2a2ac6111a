/*
 * Writes application settings into an Excel worksheet as rows of name and value. write() clears
 * the sheet, moves the cursor back to row 1, column 1, and writes three settings in a fixed order.
 * Each writeConfigurationProperty overload puts the name in the cursor's column and the value in
 * the column to its right, then moves down one row. The overloads share the cursor fields, so the
 * order of the calls decides the layout.
 */
using Microsoft.Office.Interop.Excel;
using System;

namespace SolleVex.Configuration
{
    internal class WorksheetApplicationSettingsStoreWriter
    {
        private ApplicationSettings appSettings;
        private Worksheet applicationSettingsWorkSheet;
        /// <summary>
        /// Together these form a 1-based cursor, matching Excel's Cells indexing. currentLevel is
        /// the column for names, and values go to currentLevel + 1.
        /// </summary>
        private int currentRow = 1;
        private int currentLevel = 1;

        public WorksheetApplicationSettingsStoreWriter(ApplicationSettings applicationSettings, Worksheet worksheet)
        {
            appSettings = applicationSettings;
            applicationSettingsWorkSheet = worksheet;
        }

        /// <summary>
        /// Switches the writer to a new settings object and sheet before a full write, so later
        /// calls to write() with no arguments use these.
        /// </summary>
        public void write(ApplicationSettings applicationSettings, Worksheet worksheet)
        {
            appSettings = applicationSettings;
            applicationSettingsWorkSheet = worksheet;
            write();
        }

        public void write()
        {
            // Clearing first stops rows from an earlier, longer write from staying below the new
            // rows. Resetting the cursor makes every write start at cell A1.
            clearCurrentSheet();

            currentRow = 1;
            currentLevel = 1;

            // Last Submissions
            writeConfigurationProperty("LastSubmissionRetrieved", appSettings.LastSubmissionReceived.ToString(), true);
            // Each call takes the next row, so rows 1, 2 and 3 follow the order of these calls.
            writeConfigurationProperty("LastSubmissionAppSelected", appSettings.LastSubmissionAppSelected, true);
            writeConfigurationProperty("LastSubmissionMapSelected", appSettings.LastSubmissionMapSelected, true);
        }

        protected void clearCurrentSheet()
        {
            if (applicationSettingsWorkSheet != null)
            {
                // ClearContents removes the values and leaves the cell formatting.
                applicationSettingsWorkSheet.Cells.ClearContents();
            }
        }

        /// <summary>
        /// Leaves a row empty by moving the cursor without writing anything.
        /// </summary>
        protected void writeConfigurationBlankLine()
        {
            currentRow++;
        }
        /// <summary>
        /// Writes a row that holds only a name, with nothing in the value column.
        /// </summary>
        protected void writeConfigurationProperty(string name)
        {
            ((Microsoft.Office.Interop.Excel.Range)applicationSettingsWorkSheet.Cells[currentRow, currentLevel]).Value2 = "'" + name;
            currentRow++;
        }

        /// <summary>
        /// A leading apostrophe makes Excel keep the entry as text, so a value like "00123" is not
        /// turned into 123. When hasBeenSet is false, no row is used and the next property takes
        /// this row.
        /// </summary>
        protected void writeConfigurationProperty(string name, string value, bool hasBeenSet = true)
        {
            if (hasBeenSet)
            {
                ((Microsoft.Office.Interop.Excel.Range)applicationSettingsWorkSheet.Cells[currentRow, currentLevel]).Value2 = "'" + name;
                ((Microsoft.Office.Interop.Excel.Range)applicationSettingsWorkSheet.Cells[currentRow, currentLevel + 1]).Value2 = "'" + value;
                currentRow++;
            }
        }

        protected void writeConfigurationProperty(string name, int? value, bool hasBeenSet = true)
        {
            if (hasBeenSet)
            {
                ((Microsoft.Office.Interop.Excel.Range)applicationSettingsWorkSheet.Cells[currentRow, currentLevel]).Value2 = "'" + name;
                ((Microsoft.Office.Interop.Excel.Range)applicationSettingsWorkSheet.Cells[currentRow, currentLevel + 1]).Value2 = value;
                currentRow++;
            }
        }

        protected void writeConfigurationProperty(string name, DateTime value, bool hasBeenSet = true)
        {
            if (hasBeenSet)
            {
                ((Microsoft.Office.Interop.Excel.Range)applicationSettingsWorkSheet.Cells[currentRow, currentLevel]).Value2 = name;
                ((Microsoft.Office.Interop.Excel.Range)applicationSettingsWorkSheet.Cells[currentRow, currentLevel + 1]).Value2 = value;
                currentRow++;
            }
        }

        protected void writeConfigurationProperty(string name, bool? value, bool hasBeenSet = true)
        {
            if (hasBeenSet)
            {
                ((Microsoft.Office.Interop.Excel.Range)applicationSettingsWorkSheet.Cells[currentRow, currentLevel]).Value2 = name;
                ((Microsoft.Office.Interop.Excel.Range)applicationSettingsWorkSheet.Cells[currentRow, currentLevel + 1]).Value2 = value;
                currentRow++;
            }
        }
    }
}
