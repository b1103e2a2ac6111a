/*
 * Keeps one request-history record per application name and request type in a dictionary, and
 * mirrors each record onto a row of a very hidden worksheet in the workbook. Activate creates that
 * worksheet, while Load finds an existing one and reads its rows back into the dictionary.
 * setRequestHistory adds a record and writes it to its row. InActivate deletes the worksheet and
 * empties the dictionary. Activate or Load must run before any save, since saving writes through
 * the worksheet field they set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;

namespace SolleVex.Configuration
{
    public class ApplicationRequestsHistory : IApplicationSetting
    {
        private Workbook currentWorkbook;
        private Worksheet applicationRequestsHistoryWorksheet;
        /// <summary>
        /// The key pairs application name with request type, so each pair has at most one stored
        /// record.
        /// </summary>
        private Dictionary<Tuple<String, ApplicationRequestHistory.REQUEST_TYPE>, ApplicationRequestHistory> requestHistories = new Dictionary<Tuple<string, ApplicationRequestHistory.REQUEST_TYPE>, ApplicationRequestHistory>();
        private bool isActivated;

        public ApplicationRequestsHistory(Workbook currentWorkbook)
        {
            this.currentWorkbook = currentWorkbook;
        }

        public Workbook CurrentWorkbook
        {
            get
            {
                return currentWorkbook;
            }
            set
            {
                currentWorkbook = value;
            }
        }

        // This adds the history for a given applicationName and request type pair and saves it
        public void setRequestHistory(ApplicationRequestHistory requestHistory)
        {
            // If the pair is already stored, the existing entry stays in the dictionary, yet the
            // record passed in is what gets written to the sheet.
            Tuple<String, ApplicationRequestHistory.REQUEST_TYPE> key = new Tuple<string, ApplicationRequestHistory.REQUEST_TYPE>(requestHistory.ApplicationName, requestHistory.RequestType);
            if (!requestHistories.ContainsKey(key)) {
                requestHistories.Add(key, requestHistory);   
            }
            saveRequestHistory(requestHistory);
        }

        public ApplicationRequestHistory getRequestHistory(String applicationName, ApplicationRequestHistory.REQUEST_TYPE requestType)
        {
            
            Tuple<String, ApplicationRequestHistory.REQUEST_TYPE> key = new Tuple<string, ApplicationRequestHistory.REQUEST_TYPE>(applicationName, requestType);
            if (requestHistories.ContainsKey(key))
            {
                return requestHistories[key];
            }
            return null;
        }

        /// <summary>
        /// Column numbers in the order each worksheet row holds a record, starting at column 1.
        /// </summary>
        private enum REQUEST_HISTORY_COLUMNS
        {
            APPLICATION_NAME = 1,
            REQUEST_TYPE = 2,
            LAST_END_SECOND = 3,
            LAST_RESPONSE_ID = 4
        }

        private void saveRequestHistory(ApplicationRequestHistory requestHistory)
        {
            // A StorageRow of 0 means the record has no row yet, so it takes the dictionary count.
            // For example, with two rows loaded and a third record just added, the count is 3 and
            // the record goes to row 3, right after the others.
            if (requestHistory.StorageRow == 0)
            {
                requestHistory.StorageRow = requestHistories.Count;
            }

            // Uses the worksheet field, which only Load (when the sheet exists) or Activate sets.
            Range row = applicationRequestsHistoryWorksheet.Rows[requestHistory.StorageRow];
            row.Cells[REQUEST_HISTORY_COLUMNS.APPLICATION_NAME].Value = requestHistory.ApplicationName;
            ((Range)row.Cells[REQUEST_HISTORY_COLUMNS.REQUEST_TYPE]).Value2 = requestHistory.RequestType;
            ((Range)row.Cells[REQUEST_HISTORY_COLUMNS.LAST_END_SECOND]).Value2 = requestHistory.LastEndSecond;
            row.Cells[REQUEST_HISTORY_COLUMNS.LAST_RESPONSE_ID].Value = requestHistory.LastResponseID;
        }

        // Searches for worksheet with the correct name
        // Loads up the stored request histories
        public void Load()
        {
            // When no sheet of that name exists, nothing is read and the dictionary is left as it
            // was.
            if(DoesRequestsHistoryWorksheetExist()){
                applicationRequestsHistoryWorksheet = currentWorkbook.Worksheets["CanvasAppReqsHistWorksheet"];           
                loadRequestHistories();
            }
        }

        // Calls the method to create a new Worksheet 
        public void Activate()
        {
            createDefaultApplicationRequestsHistoryWorkSheet();
        }

        // Creates the worksheet, and hides it from the user 
        private void createDefaultApplicationRequestsHistoryWorkSheet()
        {
            // The new sheet goes after the current last sheet, then gets the name that Load and
            // InActivate look for.
            applicationRequestsHistoryWorksheet = currentWorkbook.Worksheets.Add(After: currentWorkbook.Worksheets[currentWorkbook.Worksheets.Count]);
            applicationRequestsHistoryWorksheet.Name = "CanvasAppReqsHistWorksheet";
            
            hideWorkSheet(applicationRequestsHistoryWorksheet);
        }

        public void InActivate()
        {
            // The sheet is removed before the dictionary is cleared, so afterwards no records
            // remain in memory or in the workbook.
            RemoveAppReqsHisotryWorkSheet("CanvasAppReqsHistWorksheet");
            requestHistories.Clear();            
        }

        private void RemoveAppReqsHisotryWorkSheet(string worksheetName)
        {            
            try
            {
                // Turning alerts off stops Excel from asking for confirmation on Delete; they
                // are turned back on whatever happens.
                this.currentWorkbook.Application.DisplayAlerts = false;
                // Walks the sheets from last to first, comparing names case-insensitively, and
                // deletes only the first match.
                for (Int32 i = currentWorkbook.Worksheets.Count; i > 0; i--)
                {
                    Worksheet worksheetToRemove = currentWorkbook.Worksheets[i];
                    if (worksheetToRemove.Name.ToUpper() == worksheetName.ToUpper())
                    {
                        worksheetToRemove.Visible = XlSheetVisibility.xlSheetHidden;
                        worksheetToRemove.Delete();
                        break;
                    };
                }
                // The field is reset only when the loop finishes; any exception is swallowed and
                // leaves it set.
                applicationRequestsHistoryWorksheet = null;
            }
            catch (Exception)
            {}            
            finally
            {
                this.currentWorkbook.Application.DisplayAlerts = true;
            }
        }

        private void loadRequestHistories()
        {
            // Clearing first makes a reload replace the dictionary contents instead of merging
            // with them.
            requestHistories.Clear();
            int i=1;
            while (true)
            {
                // Starts at one and increments by one until the application name is empty
                Range row = applicationRequestsHistoryWorksheet.Rows[i];
                String applicationName = row.Cells[REQUEST_HISTORY_COLUMNS.APPLICATION_NAME].Value;
                // Reading stops at the first row whose name cell is empty, so rows after a blank
                // row are not loaded.
                if (applicationName == null || applicationName == "")
                {
                    break;
                }
                ApplicationRequestHistory history = new ApplicationRequestHistory();
                history.ApplicationName = applicationName;
                history.RequestType = (ApplicationRequestHistory.REQUEST_TYPE)row.Cells[REQUEST_HISTORY_COLUMNS.REQUEST_TYPE].Value2;
                history.LastEndSecond = (long)row.Cells[REQUEST_HISTORY_COLUMNS.LAST_END_SECOND].Value2;
                // A blank response cell, saved before any submission came, reads back as "".
                history.LastResponseID = Convert.ToString((object)row.Cells[REQUEST_HISTORY_COLUMNS.LAST_RESPONSE_ID].Value);
                // Remembering the row lets later saves of this record overwrite it in place
                // instead of taking a new row.
                history.StorageRow = i;
                
                Tuple<String, ApplicationRequestHistory.REQUEST_TYPE> key = new Tuple<String, ApplicationRequestHistory.REQUEST_TYPE>(history.ApplicationName, history.RequestType);

                // Add throws if two rows hold the same name and request type.
                requestHistories.Add(key, history);
                i++;
            }
        }
                
        private void hideWorkSheet(Worksheet workSheet)
        {
            workSheet.Visible = XlSheetVisibility.xlSheetVeryHidden;
        }

        public Boolean DoesRequestsHistoryWorksheetExist()
        {
            Boolean doesExist = false;
            foreach(Worksheet worksheet in currentWorkbook.Worksheets)
            { 
                // Names are compared in upper case, and the loop returns true at the first match;
                // with no match the result stays false.
                doesExist = (worksheet.Name.ToUpper()).Equals(("CanvasAppReqsHistWorksheet").ToUpper());
                if (doesExist)
                {
                    return doesExist;
                }                
            }
            return doesExist;
        }

        /// <summary>
        /// The flag is only stored here; Activate and InActivate do not change it.
        /// </summary>
        public Boolean IsActivated
        {
            get
            {
                return isActivated;
            }
            set
            {
                isActivated = value;
            }
        }        
    }
}
