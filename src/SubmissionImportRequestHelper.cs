using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Office.Interop.Excel;
using log4net;
using log4net.Repository.Hierarchy;
using SolleVex.Configuration;
using SolleVex.Classes;
using SolleVex.Exceptions;
using SolleVex.UserForms;
using System.Threading.Tasks;

namespace SolleVex
{
    public class SubmissionImportRequestHelper
    {
        SolleVex.COM.SubmissionImportRequest sir;
        private CancellationTokenSource cancellation;
        CanvasSubmissionData canvasSubmissionData = new CanvasSubmissionData();

        string callbackFunctionName = "";

        int submissionInfoColumnsCount;
        int submissionInfoTagCol;

        public SubmissionImportRequestHelper()
        {

        }

        /// <summary>
        /// Copies the late-bound COM request into a typed object, validates it, builds the
        /// configuration request and runs the import. The result is always returned in sir, with
        /// ResultCode 0 on success, 1 for a bad map sheet, and 2 or 3 for API failures. A
        /// validation failure or a missing form returns whatever isValid/getForm set.
        /// </summary>
        public async Task<SolleVex.COM.SubmissionImportRequest> RunSubmissionImportRequest(dynamic comSir, bool verifyAppNameAgainstCanvas = false)
        {
            sir = new SolleVex.COM.SubmissionImportRequest();

            sir.MapSheetName = comSir.MapSheetName;
            sir.AppName = comSir.AppName;
            sir.StartDate = comSir.StartDate;
            sir.EndDate = comSir.EndDate;
            sir.Append = comSir.Append;
            sir.AdHoc = comSir.AdHoc;
            sir.ContinueFromLast = comSir.ContinueFromLast;

            // Make sure everything is valid.
            if (!sir.isValid(verifyAppNameAgainstCanvas))
                return sir;

            // Create the request to pass in to CanvasSubmissionData.
            SolleVex.Configuration.SubmissionImportRequest submissionImportRequest;

            SubmissionRequestStats stats;

            try
            {
				stats = new SubmissionRequestStats();
				stats.StartStopWatch();

                // Populate the request.
                submissionImportRequest = new SolleVex.Configuration.SubmissionImportRequest();
                SubmissionImportRequestWorksheet submissionWorksheet = new SolleVex.Configuration.SubmissionImportRequestWorksheet();

                // Populate fields from COM object.
                submissionImportRequest.Application = sir.AppName;
                submissionImportRequest.AdHoc = sir.AdHoc;
                submissionImportRequest.ContinueFromLast = sir.ContinueFromLast;

                // Attempt to get continuation history.
                ApplicationRequestHistory history = CanvasApplication.ApplicationRequestsHistory.getRequestHistory(
                    submissionImportRequest.Application,
                    ApplicationRequestHistory.REQUEST_TYPE.SUBMISSION);

                // We didn't find a history.
                if (history == null)
                    history = new ApplicationRequestHistory(
                        submissionImportRequest.Application,
                        ApplicationRequestHistory.REQUEST_TYPE.SUBMISSION,
                        0);

                // Set the app history for the request.
                submissionImportRequest.ApplicationRequestHistory = history;

                // Find the analytic form we want to use.
                CanvasForm form = sir.getForm();

                // getForm returning null ends the request without setting a result here; any code
                // or message comes from getForm itself.
                if (form == null)
                    return sir;

                submissionImportRequest.FormID = form.Id;

                // Populate worksheet configuration.
                if (sir.MapSheetName == null)
                {
                    // If there is no mapping sheet, then the only submission property
                    // we track is version.

                    // We want to keep the worksheet name to 31 or our API call will
                    // never be retrievable and will endlessly loop.
                    submissionWorksheet.WorksheetName = sir.AppName.Length > WorksheetConfigurationStoreConstants.EXCEL_SPREADSHEET_NAME_MAX ? sir.AppName.Substring(0, WorksheetConfigurationStoreConstants.EXCEL_SPREADSHEET_NAME_MAX) : sir.AppName;

                    submissionImportRequest.Worksheets.Add(submissionWorksheet);
                }
                else
                {
                    // We want to keep the worksheet name to 31 or our API call will
                    // never be retrievable and will endlessly loop.
                    submissionWorksheet.WorksheetName = sir.AppName.Length > WorksheetConfigurationStoreConstants.EXCEL_SPREADSHEET_NAME_MAX ? sir.AppName.Substring(0, WorksheetConfigurationStoreConstants.EXCEL_SPREADSHEET_NAME_MAX) : sir.AppName;
                    submissionWorksheet.MapSheetName = sir.MapSheetName;


					  submissionImportRequest.Worksheets.Add(submissionWorksheet);

                        try
                        {
                            LoadRequestWorksheetColumnsFromMapSheet(submissionWorksheet);
                        }
                        catch (CanvasSubmissionMapException mapException)
                        {
                            if (mapException.Column.HasValue)
                            {
                                sir.ResultCode = (int)COM.SubmissionImportRequest.RESULT.INVALID_REQUEST;
                                sir.ResultMessage = String.Format("Invalid Submission Map Sheet ({0}-{1}:{2}): {3}  ",
                                    mapException.WorkSheetName, mapException.Column, mapException.Row, mapException.Message); }
                            else
                            {
                                sir.ResultCode = (int)COM.SubmissionImportRequest.RESULT.INVALID_REQUEST;
                                sir.ResultMessage = String.Format("Invalid Submission Map Sheet ({0}): {1}  ",
                                    mapException.WorkSheetName, mapException.Message);
                            }

                            return sir;
                        }

                }

                // For non-continuation we will just handle second ranges from the code.
                if (sir.ContinueFromLast == false)
                {
                    // Get dates.
                    DateTime startDate = sir.StartDate;
                    DateTime endDate = sir.EndDate;

                    // Populate second ranges.
                    submissionImportRequest.SecondsRange = new SubmissionImportRequestSecondsRange();
                    submissionImportRequest.SecondsRange.StartSeconds = UnixTimeUtility.ConvertToUnixTimestamp(startDate);
                    // The end date is widened by 59 seconds so that the whole final minute is
                    // included. Example: an end of 10:30:00 gives an end second of 10:30:59.
                    submissionImportRequest.SecondsRange.EndSeconds = UnixTimeUtility.ConvertToUnixTimestamp(endDate) + 59;
                } else
                {
                    // We have to populate the selected worksheet(s) with max last
                    // per the history for proper continuations. Set seconds range to continue
                    // from either users historical selection or the beginnings ot time.

                    // Populate second ranges.
                    submissionImportRequest.SecondsRange = new SubmissionImportRequestSecondsRange();

                    // If the user has never retrieved submissions, we should start 
                    // at the beginning of time. Return a value that works with Canvas.
                    if (submissionImportRequest.ApplicationRequestHistory.LastEndSecond == 0)
                    {
                        // Nothing returned. Start at beginning of time.
                        submissionImportRequest.SecondsRange.StartSeconds =
                            UnixTimeUtility.ConvertToUnixTimestamp(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));
                    }
                    else
                    {
                        // This is a continuation, so use the history.
                        submissionImportRequest.SecondsRange.StartSeconds =
                            submissionImportRequest.ApplicationRequestHistory.LastEndSecond;
                    }

                        // The request ends at the current time.
                        DateTime now = DateTime.Now;
                        // Truncate to the whole second.
                        DateTime nearestMinutePrevious = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);

                        // In continuation mode the end second becomes the next run's start,
                        // because the finally block in GetSubmissionData saves it as
                        // LastEndSecond once the retrieval has finished.
                        submissionImportRequest.SecondsRange.EndSeconds = UnixTimeUtility.ConvertToUnixTimestamp(nearestMinutePrevious);
                }

                // Only the first worksheet receives the Append flag. This code adds exactly one
                // worksheet on both paths.
                submissionImportRequest.Worksheets[0].Append = sir.Append;

                // Request cancellation.
                cancellation = new CancellationTokenSource();
                CancelAction cancelAction = new CancelAction();

                //
                // Get sumission data
                //
                try
                {
                    // Errors from the background retrieval reach this point and are reported as
                    // code 3. The outer catch blocks only handle failures from setting up the
                    // request.
                    await GetSubmissionData(submissionImportRequest, stats, cancelAction);
                }
				catch (Exception e)
                {
                    sir.ResultCode = (int)COM.SubmissionImportRequest.RESULT.RETRIEVAL_ERROR;
                    sir.ResultMessage = String.Format("Error retrieving submission data:  {0}", e.Message);

                    return sir;
                }
            }
            catch (CanvasPermissionsException e)
            {
                sir.ResultCode = 2;
                sir.ResultMessage = String.Format("The account does not have permissions for using the API:  {0}", e.Message);

                return sir;
            }
			catch (CanvasException e)
            {
                sir.ResultCode = (int)COM.SubmissionImportRequest.RESULT.RETRIEVAL_ERROR;
                sir.ResultMessage = String.Format("Error retrieving submission data:  {0}", e.Message);

                return sir;
            }

			sir.TotalPagesProcessed = stats.TotalPagesProcessed;
			sir.TotalSubmissionsProcessed = stats.TotalSubmissionsProcessed;
			sir.TotalRowsProcessed = stats.TotalRowsProcessed;
			sir.TotalRowsWritten = stats.TotalRowsWritten;
			sir.FirstResponseIdProcessed = stats.FirstResponseIdProcessed;
			sir.LastResponseIdProcessed = stats.LastResponseIdProcessed;

			stats = null;

            sir.ResultCode = (int)COM.SubmissionImportRequest.RESULT.SUCCESS;
            sir.ResultMessage = "Success";

            return sir;
        }

        /// <summary>
        /// Reads the mapping sheet. Row 1 holds "Version" in A1 and then the output column names.
        /// Each later row holds a numeric form version (or "*" for the wildcard row) in column A
        /// and a field label or custom ID under each column. Adds one column entry per non-empty
        /// cell and throws CanvasSubmissionMapException with the sheet, row and column when the
        /// layout is invalid.
        /// </summary>
        public void LoadRequestWorksheetColumnsFromMapSheet(SubmissionImportRequestWorksheet submissionWorksheet)
        {
            bool wildCardFoundInRows = false;
            bool wildCardRowFound = false;
            submissionInfoColumnsCount = Utility.submissionInfoColumns.Length;

            Workbook wb = Globals.ThisAddIn.Application.ActiveWorkbook;

            // Get the Map worksheet.
            Worksheet mapWorksheet = wb.Worksheets[submissionWorksheet.MapSheetName];

            if (mapWorksheet == null)
            {
                throw new CanvasSubmissionMapException("Submission Map Sheet Not Found",
                    submissionWorksheet.MapSheetName, null, null);
            }

            // Header checks ignore case: "version" and "VERSION" both pass.
            string colVal = readExcelCellString(mapWorksheet, 1, 1);

            // Make sure it's valid and should contain a Version label in the top left corner.
            if (colVal == null || ! colVal.ToUpper().Equals("Version".ToUpper()))
            {
                throw new CanvasSubmissionMapException("Missing Version Header Label",
                    submissionWorksheet.MapSheetName, 1, 1);
            }

            int j = 1, col_max = 0;
            int row = 0;
            string worksheetColumnName, label;

            bool hasSubmissionInfoColumn = false;

            //
            // reads in the Column headers  only once per worksheet.
            //

            submissionInfoTagCol = 0;

            List<ColumnAndPos> colNameAndPos = new List<ColumnAndPos>();
            bool hasAColumn = false;

            // We need this to track actual spreadsheet position when we have submission info tags.
            int columnPosition = 1;

            //
            // get the column names

            colVal = "";

            for (col_max = 2; (colVal = readExcelCellString(mapWorksheet, 1, col_max)) != null; col_max++)
            {
                if (colVal.ToUpper().Equals("Submission Info".ToUpper()))
                {
                    if (hasSubmissionInfoColumn)
                    {
                        throw new CanvasSubmissionMapException("Duplicate Submission Info Tag Found.",
                                    submissionWorksheet.MapSheetName, 1, col_max);
                    }

                    hasSubmissionInfoColumn = true;
                    submissionInfoTagCol = col_max;

                    // The single Submission Info header expands into every entry of
                    // Utility.submissionInfoColumns, so later header columns move right by that
                    // count.
                    foreach (var subInfoCol in Utility.submissionInfoColumns)
                    {
                        colNameAndPos.Add(new ColumnAndPos(subInfoCol.columnName, columnPosition, true, subInfoCol.xmlName));
                        columnPosition++;
                    }
                }
                else
                {
                    colNameAndPos.Add(new ColumnAndPos(colVal, columnPosition, false, ""));
                    columnPosition++;
                }
            }

            // The header scan starts at column 2, so still being at 2 means cell (1,2) was empty
            // and no output columns follow the Version label.
            if (col_max == 2)
            {
                throw new CanvasSubmissionMapException("No Columns Found",
                            submissionWorksheet.MapSheetName, 1, col_max);
            }

            // The loop exits with col_max one past the last non-empty header cell; stepping back
            // makes it the last header column, so the row loop below reads exactly the mapped
            // columns. Example: headers in columns 2 to 5 leave col_max at 6, then 5.
            col_max--;

            //
            // get all the rows!
            //
            row = 2;

            // Rows are read until the first empty version cell, so a blank row ends the map and
            // any rows after it are ignored.
            while ((colVal = readExcelCellString(mapWorksheet, row, 1)) != null)
            {
                // When a * is found in the version column, it marks the wildcard row.

                if (colVal.Trim() == "*")
                {
                    if (wildCardRowFound)
                    {
                        throw new CanvasSubmissionMapException("Duplicate Wildcard row found.",
                            submissionWorksheet.MapSheetName, row, 1);
                    }

                    // The wildcard row is stored as version 0, which is also how the column loop
                    // below detects that it is on the wildcard row. A literal version of 0 in the
                    // sheet is treated the same way.
                    colVal = "0";
                    wildCardRowFound = true;
                }

                int intVersion;
                if (!Int32.TryParse(colVal, out intVersion))
                {
                    throw new CanvasSubmissionMapException("Non-numeric Version ID.",
                        submissionWorksheet.MapSheetName, row, 1);
                }

                // Positions restart at 1 for each version row, matching the numbering used for the
                // headers.
                columnPosition = 1;
                // loop columns 
                for (j = 2; j <= col_max; j++)
                {
                    colVal = readExcelCellString(mapWorksheet, row, j);

                    if (colVal != null)
                    {
                        // When a * is found in the column, it is our wildcard value.

                        if (colVal.Trim() == "*")
                        {
                            // If we're on the wildcard row, it can not contain a wildcard.
                            if (intVersion == 0)
                            {
                                throw new CanvasSubmissionMapException("Wildcards (*) are not allowed not allowed on the wildcard row.",
                                    submissionWorksheet.MapSheetName, row, j);
                            }

                            wildCardFoundInRows = true;
                        }

                        // In the Submission Info column, only "*" or the tag text itself produces
                        // the info columns. Any other non-empty value adds nothing but still
                        // reserves their positions, as an empty cell does.
                        if (hasSubmissionInfoColumn && j == submissionInfoTagCol)
                        {
                            if (colVal.Trim() == "*" || colVal.ToUpper().Equals("Submission Info".ToUpper()))
                            {
                                foreach (var subInfoCol in Utility.submissionInfoColumns)
                                {
                                    SubmissionImportRequestWorksheetColumn subCol = new SubmissionImportRequestWorksheetColumn();
                                    subCol.AppVersion = intVersion;
                                    subCol.ColumnName = subInfoCol.columnName;
                                     subCol.ColumnPosition = columnPosition;
                                    subCol.Label = subInfoCol.columnName;
                                    submissionWorksheet.Columns.Add(subCol);
                                    hasAColumn = true;

                                    columnPosition++;
                                }                                   
                            }
                            else
                            {
                                columnPosition += submissionInfoColumnsCount;
                            }
                        }
                        else
                        {
                            // Worksheet column name.
                            worksheetColumnName = readExcelCellString(mapWorksheet, 1, j);

                            SubmissionImportRequestWorksheetColumn column = new SubmissionImportRequestWorksheetColumn();
                            column.AppVersion = intVersion;
                            column.ColumnName = worksheetColumnName;
                            column.ColumnPosition = columnPosition;
                            column.Label = colVal;

                            // Custom IDs contain the delimiter.
                            if (colVal.IndexOf("^") != -1)
                            {
                                // Convert our Custom ID (rp^etc) to a column name.
                                label = Utility.getColumnNameFromColumnID(colVal);

                                column.Label = label;
                                column.ColumnID = colVal;
                            }

                            submissionWorksheet.Columns.Add(column);
                            hasAColumn = true;

                            columnPosition++;
                        }

                    }
                    else
                    {
                        if (hasSubmissionInfoColumn && j == submissionInfoTagCol)
                        {
                            // An empty cell under the Submission Info tag still reserves all of
                            // its generated columns, so later columns keep the same positions as
                            // in the header layout built above.
                            columnPosition += submissionInfoColumnsCount;
                        }
                        else
                        {
                            columnPosition++;
                        }
                    }
                }

                row++;
            }

            if (!hasAColumn)
            {
                throw new CanvasSubmissionMapException("No Values Found",
                            submissionWorksheet.MapSheetName, null, null);
            }

            // Wildcard cells must be backed by a "*" row that supplies their values, so using them
            // without that row is rejected.
            if ( wildCardFoundInRows && ! wildCardRowFound)
            {
                throw new CanvasSubmissionMapException("Wildcard(s) were found but no Wildcard row was found.",
                            submissionWorksheet.MapSheetName, null, null);
            }
        }

        /// <summary>
        /// Returns the cell's displayed text, or null when the cell is empty or cannot be read.
        /// Callers rely on null to end their scans.
        /// </summary>
        public string readExcelCellString(Microsoft.Office.Interop.Excel.Worksheet worksheet, int row, int col)
        {
            string ret = null;

            try
            {
                ret = ((Microsoft.Office.Interop.Excel.Range)worksheet.Cells[row, col]).Text;
            }
            catch (Exception e)
            {
                ret = null;
            }

            if (ret == null || ret.Length == 0)
                return null;

            return ret;
        }

        /// <summary>
        /// Runs the retrieval off the UI thread and then saves settings and history. Exceptions
        /// rethrown here reach the caller's await.
        /// </summary>
        async Task<string> GetSubmissionData(SolleVex.Configuration.SubmissionImportRequest submissionImportRequest, SubmissionRequestStats stats, CancelAction cancelAction)
        {
            string rawdata = String.Empty;
            bool retrieved = false;

            // Run the retrieval on a background task.
            await Task.Run(() =>
            {
                try
                {
                    // Should we do it async? This would give us another degree of speed
                    // but the Excel SDK throws errors even in that case and demands
                    // it be run on the Primary UI thread.
                    canvasSubmissionData.IsAsync = false;

                    rawdata = canvasSubmissionData.GetSubmissionData(submissionImportRequest, stats, cancelAction, new List<CanvasDepartmentModel>());
                    retrieved = true;
                }
                catch (SolleVex.Exceptions.CanvasException ce)
                {
                    throw ce;
                }
                finally
                {
                    // Some continuation immediate testing could fail due to serialization field granularity at second-level.
                    CanvasApplication.ApplicationSettings.LastSubmissionReceived = Convert.ToInt64(submissionImportRequest.SecondsRange.EndSeconds);
                    CanvasApplication.ApplicationSettings.LastSubmissionAppSelected = sir.AppName;

                    // History is only advanced for continuation or scheduled (non-ad-hoc)
                    // requests whose retrieval finished, so an ad-hoc date-range import or a failed
                    // one never shifts where the next continuation starts.
                    if (retrieved && (submissionImportRequest.ContinueFromLast || !(submissionImportRequest.AdHoc)))
                    {
                        submissionImportRequest.ApplicationRequestHistory.LastEndSecond = Convert.ToInt64(submissionImportRequest.SecondsRange.EndSeconds);

                        // LastResponseID is only replaced when at least one submission came
                        // through, so an empty run keeps the previous ID.
                        if ( stats.TotalSubmissionsProcessed > 0)
                            submissionImportRequest.ApplicationRequestHistory.LastResponseID = stats.LastResponseIdProcessed;

                        // Write to continuation file.
                        CanvasApplication.ApplicationRequestsHistory.setRequestHistory(submissionImportRequest.ApplicationRequestHistory);
                    }

                    if (sir.MapSheetName != null)
                        CanvasApplication.ApplicationSettings.LastSubmissionMapSelected = sir.MapSheetName;

                    // Update our latest selections to Application configuration file.
                    CanvasApplication.ApplicationSettingsStore.Write(CanvasApplication.ApplicationSettings);
                } // try - catch
            }); // await

            return rawdata;
        }

        /// <summary>
        /// Validation only: on failure, the result code and message are copied back onto the COM
        /// object and nothing is imported.
        /// </summary>
        public bool isValidSubmissionImportRequest(dynamic comSir, bool verifyAppNameAgainstCanvas = false)
        {
            SolleVex.COM.SubmissionImportRequest sir = new SolleVex.COM.SubmissionImportRequest();
            sir.MapSheetName = comSir.MapSheetName;
            sir.AppName = comSir.AppName;
            sir.StartDate = comSir.StartDate;
            sir.EndDate = comSir.EndDate;
            sir.Append = comSir.Append;
            sir.AdHoc = comSir.AdHoc;
            sir.ContinueFromLast = comSir.ContinueFromLast;

            // Make sure everything is valid.
            if (!sir.isValid(verifyAppNameAgainstCanvas))
            {
                comSir.ResultCode = sir.ResultCode;
                comSir.ResultMessage = sir.ResultMessage;

                return false;
            }


            return true;
        }


        /// <summary>
        /// Runs the workbook macro named by callbackFunctionName with the result code. A failure is
        /// shown to the user and not rethrown.
        /// </summary>
        public void performCallback(int result, string message)
        {
            Workbook wb = CanvasApplication.WorkbookContext.Workbook;

            try
            {
                wb.Application.Run(callbackFunctionName, result);
            } catch( Exception e)
            {
                MessageBox.Show("Error calling user defined callback: " + e.Message);
            }
        }
    }
}
