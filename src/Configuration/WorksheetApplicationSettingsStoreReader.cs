/*
 * Reads application settings from an Excel worksheet laid out as name/value rows: the name sits in
 * column currentLevel, which stays 1 in this class, and the value in the column to its right.
 * read() walks down from currentRow, skipping blank name cells and stopping after a long blank
 * run; each known name stores its value into the ApplicationSettings object and moves one row
 * down, while an unknown name throws CanvasConfigurationReadException with the row and level. The
 * cell helpers catch any exception from the Excel call and return null, so unreadable cells look
 * like empty ones.
 */
using System;

using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using SolleVex.Exceptions;
using System.Security.Cryptography;
using SolleVex.Configuration;
using Microsoft.Office.Core;

namespace SolleVex.Configuration
{
    internal class WorksheetApplicationSettingsStoreReader
    {
        private ApplicationSettings applicationSettings;
        private Microsoft.Office.Interop.Excel.Worksheet applicationSettingsWorkSheet;

        /// <summary>
        /// Both counters are 1-based to match Excel's Cells indexing; currentRow only moves
        /// forward, and reading a new sheet starts it again at row 1.
        /// </summary>
        private int currentRow = 1;
        private int currentLevel = 1;

        private string tempString;
        private bool? tempBoolean;
        private int? tempInt;

        private string lastAppSelected;
        private string lastMapSelected;

        /// <summary>
        /// Only stores the settings object and sheet; nothing is read until read() is called.
        /// </summary>
        public WorksheetApplicationSettingsStoreReader(ApplicationSettings applicationSettings, Microsoft.Office.Interop.Excel.Worksheet worksheet)
        {
            this.applicationSettings = applicationSettings;
            this.applicationSettingsWorkSheet = worksheet;
        }

        /// <summary>
        /// Lets one reader be reused; without the rewind a second pass would begin on the blank row
        /// where the first stopped.
        /// </summary>
        public void read(ApplicationSettings applicationSettings, Microsoft.Office.Interop.Excel.Worksheet worksheet)
        {
            this.applicationSettings = applicationSettings;
            this.applicationSettingsWorkSheet = worksheet;
            this.currentRow = 1;
            read();
        }

        public void read()
        {
            int emptyRowIterationCount = 0;
            string configurationPropertyName = null;

            Int64 InteropLastSubmissionReceived = 0;
   
            while (true)
            {
                configurationPropertyName = readName();

                if (configurationPropertyName == null)
                {
                    // after a long run of consecutive empty rows, the end of the settings is reached
                    if (emptyRowIterationCount > 100)
                    {
                        // Returns on the 102nd consecutive blank row: 101 blanks raise the counter
                        // to 101, and the next one passes the check; currentRow is left on that
                        // row.
                        return;
                    }

                    emptyRowIterationCount++;
                    this.currentRow++;
                    continue;
                }

                // Any non-empty name resets the count, so gaps of up to 101 blank rows between
                // settings are skipped.
                emptyRowIterationCount = 0;

                switch (configurationPropertyName)
                {
                    
                    case WorkSheetApplicationSettingsConstants.APP_SETTING_LAST_SUBMISSION_RETRIEVED:
                            tempInt = this.readInt();

                            // A cell holding the key text, or none, reads as null and so as 0.
                            InteropLastSubmissionReceived = Convert.ToInt64(tempInt);

                            this.applicationSettings.LastSubmissionReceived = InteropLastSubmissionReceived;

                            // Each case advances currentRow itself; a case without this step would
                            // read the same name again on every pass and never end.
                            this.currentRow++;
                        break;
                    case WorkSheetApplicationSettingsConstants.APP_SETTING_LAST_SUBMISSION_APP_SELECTED:
                            
                            this.lastAppSelected = readString();
                         
                            // A missing value, or a cell that repeats the setting's own name, is
                            // stored as an empty string, so LastSubmissionAppSelected is never set
                            // to null here.
                            if(this.lastAppSelected == null || this.lastAppSelected.Equals(WorkSheetApplicationSettingsConstants.APP_SETTING_LAST_SUBMISSION_APP_SELECTED))

                                lastAppSelected = string.Empty;
                            
                            this.applicationSettings.LastSubmissionAppSelected = this.lastAppSelected;

                            this.currentRow++;
                        break;
                    
                    case WorkSheetApplicationSettingsConstants.APP_SETTING_LAST_SUBMISSION_MAP_SELECTED:

                            this.lastMapSelected = readString();

                            // Same rule as for the application: null or the key's own text becomes
                            // an empty string.
                            if (this.lastMapSelected == null || this.lastMapSelected.Equals(WorkSheetApplicationSettingsConstants.APP_SETTING_LAST_SUBMISSION_MAP_SELECTED))

                                this.lastMapSelected = string.Empty;

                            this.applicationSettings.LastSubmissionMapSelected = this.lastMapSelected;

                            this.currentRow++;

                        break;
                    default:
                        // An unknown name ends the whole read; settings stored from earlier rows
                        // stay in applicationSettings.
                        throw new CanvasConfigurationReadException("Invalid Application Setting Property:" + configurationPropertyName, currentRow, currentLevel);
                }
            }
        }

        /// <summary>
        /// Throws when the value is null; any value, including 0, passes.
        /// </summary>
        protected void readComplete(int? lastSubmissionReceived)
        {
            if(lastSubmissionReceived==null){
                throw new CanvasConfigurationReadException(WorkSheetApplicationSettingsConstants.APPSETTING_READ_EXCEPTION_MISSING_LAST_RETRIEVED_SUBMISSION, null, null);
            }
        }

        /// <summary>
        /// Reads the displayed text of the name column; an empty string, a null, or any exception
        /// from the call all give null, which read() treats as a blank row.
        /// </summary>
        protected string readName()
        {
            string value = null;

            try
            {
                value = ((Microsoft.Office.Interop.Excel.Range)this.applicationSettingsWorkSheet.Cells[this.currentRow, this.currentLevel]).Text;
            }
            catch (Exception)
            {
                value = null;
            }

            if (value == null || value.Length == 0)
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// Same as readString() but for an explicit 1-based column; rowContainsHigherLevelName uses
        /// it to scan the columns left of the current level.
        /// </summary>
        protected string readString(int column)
        {
            string value = null;

            try
            {
                value = ((Microsoft.Office.Interop.Excel.Range)this.applicationSettingsWorkSheet.Cells[this.currentRow, column]).Text;
            }
            catch (Exception)
            {
                value = null;
            }

            if (value == null || value.Length == 0)
            {
                return null;
            }

            return value;
        }

        protected string readString()
        {
            string value = null;

            try
            {
                value = ((Microsoft.Office.Interop.Excel.Range)this.applicationSettingsWorkSheet.Cells[this.currentRow, this.currentLevel + 1]).Text;
            }
            catch (Exception)
            {
                value = null;
            }

            if (value == null || value.Length == 0)
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// An empty cell gives null; a cell value that cannot become bool? throws inside the try
        /// and also gives null.
        /// </summary>
        protected bool? readBoolean()
        {
            Nullable<bool> value = null;

            try
            {
                value = ((Microsoft.Office.Interop.Excel.Range)this.applicationSettingsWorkSheet.Cells[this.currentRow, this.currentLevel + 1]).Value2;
            }
            catch (Exception)
            {
                value = null;
            }

            return value;
        }

        protected int? readInt()
        {
            Nullable<int> value = null;

            try
            {
                // Value2 gives a double for numeric cells and a string for text, such as the
                // writer's; Convert.ToInt32 handles both. An empty cell, or text that is not a
                // number, gives null.
                object cellValue = ((Microsoft.Office.Interop.Excel.Range)this.applicationSettingsWorkSheet.Cells[this.currentRow, this.currentLevel + 1]).Value2;
                // Convert.ToInt32 rounds ties to even, so 2.5 gives 2 and 3.5 gives 4; values
                // outside the int range throw and become null.
                if (cellValue != null)
                {
                    value = Convert.ToInt32(cellValue);
                }
            }
            catch (Exception)
            {
                value = null;
            }

            return value;
        }

        /// <summary>
        /// Checks columns 1 to currentLevel - 1 for any non-empty text; with currentLevel at 1 the
        /// loop body never runs and the result is false.
        /// </summary>
        protected bool rowContainsHigherLevelName()
        {
            for (int currentColumn = 1; currentColumn < this.currentLevel; currentColumn++)
            {
                this.tempString = this.readString(currentColumn);

                if (tempString != null)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
