/*
 * Downloads form submissions from a remote API page by page, optionally per department, and writes
 * them as rows into an Excel worksheet. GetSubmissionData builds a request packet (CreateClone,
 * CreateSubmissionParameters) and validates it, then fetches each page with retries.
 * ConvertRawtoObject parses each page and flattens every submission into rows of cells through
 * Process and the Write*Response helpers, and WriteToExcel writes those rows into the sheet. The
 * column registry (columns, columnsByColumnID) is filled by addColumn, which gives each distinct
 * column ID the next 1-based position; unmapped writes place cells at those positions, while a
 * mapsheet supplies positions through the defined* tables built in CreateClone. CreateClone sets
 * requestUsingDefinedColumns, so it must run before the append check and before any page is
 * converted. stats is shared by every page and department and is updated while parsing, flattening
 * and writing.
 */
using SolleVex;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.Serialization.Json;
using log4net;
using System.Xml.Linq;
using System.Windows.Forms;

namespace SolleVex
{
    [ComSourceInterfaces(typeof(ICanvasSubmissionDataEvents))]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("38FEA772-DC72-4FD1-BFC4-C4A7F1D34456")]
    [ComVisible(true)]
    public class CanvasSubmissionData : CanvasApiBase, iCanvasSubmissionData
    {
        /// <summary>
        /// Progress and errors go both to this log4net logger and to CanvasBase.Logger. Most
        /// messages are written to both.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Set once in the constructor from the workbook that is active at that moment. Every sheet
        /// lookup in this class goes through it, except the post-write callback, which uses
        /// CanvasApplication.WorkbookContext.
        /// </summary>
        private Workbook thisWorkbook;

        /// <summary>
        /// WriteResponse skips any response whose upper-cased Type contains one of these strings.
        /// The constructor fills it with "STATIC TEXT". WriteSimpleListSingleFieldResponses does
        /// not consult it.
        /// </summary>
        private List<string> excludeList;

        /// <summary>
        /// Set to true at the start of each import. WriteToExcel clears it after storing the first
        /// written submission's ResponseId in stats.FirstResponseIdProcessed, so later pages and
        /// departments leave that value alone.
        /// </summary>
        private bool firstSubmission;

        /// <summary>
        /// Supplied by the caller of GetSubmissionData. Counts and timings build up across all
        /// pages and departments of one import and are read back for the summary log and by the
        /// post-write callback.
        /// </summary>
        private SubmissionRequestStats stats;

        /// <summary>
        /// Group 1 and group 2 capture the numbers after "Lat:" and "Lon:", and a comma must follow
        /// the longitude. The numbers need a decimal point: "Lat:-12.5,Lon:40.25," becomes
        /// "-12.5,40.25", while "Lat:12,Lon:40," does not match and is written unchanged.
        /// </summary>
        private const string LAT_LONG_PATTERN = "Lat:(-*[0-9]*\\.[0-9]*),Lon:(-*[0-9]*\\.[0-9]*),";

        /// <summary>
		/// Tracks how many columns we wrote on the first row, used to indicate where the submission data starts
		/// </summary>
        private int firstRowLength;

        /// <summary>
		/// Tracks if the current request is using mapped columns
		/// </summary>
        private bool requestUsingDefinedColumns;

        /// <summary>
		/// Tracks if the header row has been written
		/// </summary>
        private bool definedColumnsWritten;

        /// <summary>
		/// Used in Column Mapping - List of Columns defined in Request
		/// </summary>
        private List<SolleVex.Column> columns;

        /// <summary>
		/// Map of Columns By Column ID
		/// </summary>
        private Dictionary<string, Column> columnsByColumnID;

        /// <summary>
		/// Used in Column Mapping - Flag indicating    if wildcards were used in the Mapsheet
		/// </summary>
        private bool usingWildcardsInMapsheet;

        /// <summary>
		/// Used in Column Mapping - List of Defined Version
		/// </summary>
        private Dictionary<int, int> definedVersions;

        /// <summary>
		/// Used in Column Mapping - List of Defined Columns by Column Position
		/// </summary>
        private Dictionary<int, string> definedColumnsByColumnPos;

        /// <summary>
		/// Used in Column Mapping - List of Defined Columns by Version and Column Name
		/// </summary>
        private Dictionary<Tuple<int, string>, List<int>> definedColumnsByVersionName;

        /// <summary>
		/// Used in Column Mapping - List of Defined Columns by Version, Column Name, and Column Positon
		/// </summary>
        private Dictionary<Tuple<int, string, int>, string> definedColumnsByVersionNamePos;

        /// <summary>
		/// Used in Column Mapping - List of Defined Columns by Version and Column ID
		/// </summary>
        private Dictionary<Tuple<int, string>, List<int>> definedColumnsByVersionColumnID;

        /// <summary>
		/// The Current Version of the Sheet
		/// </summary>
        private int currentVersion;

        /// <summary>
        /// Both delegate types take a single status message string and are exposed to COM clients
        /// through the event source interface.
        /// </summary>
        public delegate void ApplySubmissionPreProcessingDel(string message);
        public event ApplySubmissionPreProcessingDel OnApplySubmissionPreProcessing;

        public delegate void ApplySubmissionPostProcessingDel(string message);
        public event ApplySubmissionPostProcessingDel OnApplySubmissionPostProcessing;

        /// <summary>
        /// FUNCTION: Gets Submission Data from SelriTec API
        /// - Assigns Class Level Values
        /// - Intializes new Columns and the column index
        /// </summary>
        /// <returns></returns>
        public string GetSubmissionData(Configuration.SubmissionImportRequest submissionRequest, SubmissionRequestStats stats, CancelAction cancelAction, List<Classes.CanvasDepartmentModel> departmentsList)
        {

            // The column registry starts empty on every call, so unmapped column positions restart
            // at 1. In the append-without-mapping case, loadCurrentColumns refills it from the
            // sheet's existing header row before any page is read.
            columns = new List<SolleVex.Column>();
            columnsByColumnID = new Dictionary<string, Column>();

            /* assign class level values */
            this.stats = stats;

            // Reset so that the first submission written in this import, and not one from an
            // earlier call, becomes stats.FirstResponseIdProcessed.
            firstSubmission = true;

            /* local vars */
            bool isValidated = false;

            // The COM host is told that processing started. The matching completion notice at the
            // end is raised only when the method returns normally; if any exception escapes, it is
            // not sent.
            CanvasApplication.SolleVexCOM.raiseOnApplySubmissionPreProcessing("Submission Request Processing Started.");

            // Workbook-level defined name that is attached to the written data range after all
            // departments and pages are done.
            string CanvasSubmissionsName = "CanvasSubmissions";

            // The request's own API URL is used only when its BaseCanvasAPIURLSet flag is true.
            // Otherwise the configured default is used.
            String canvasBaseApiUrl = submissionRequest.BaseCanvasAPIURLSet ? submissionRequest.BaseCanvasAPIURL : CanvasApplication.Configuration.BaseCanvasAPIURL;
            // Image cells are later written as hyperlinks by joining this base path with the cell
            // value. See getCanvasImagePath for how it is derived.
            string canvasImageURLToUse = getCanvasImagePath(canvasBaseApiUrl);

            // A named credential set is looked up in the configuration only when the request sets
            // CredentialSetNameSet. Otherwise the default set is used for both the permission
            // check and every page fetch.
            Configuration.CredentialSet credentialsToUse = submissionRequest.CredentialSetNameSet ? CanvasApplication.Configuration.CredentialSets[submissionRequest.CredentialSetName] : CanvasApplication.Configuration.DefaultCredentialSet;
            // Besides copying the request, CreateClone resets requestUsingDefinedColumns and, when
            // a mapsheet is named, builds the mapping tables. The append check below and every
            // later write depend on those values.
            var submissionData = CreateClone(submissionRequest);

            /* validate input parameters against validation rules */
            Validate(submissionData);

            // Adds form_id and, when flagged on the request, the begin/end date and begin/end
            // second parameters that the connection sends with each page request.
            CreateSubmissionParameters(submissionRequest, ref submissionData);

            /* get the connection */
            CanvasConnection connection = new CanvasConnection { RequestUri = "submissions.xml" };
            // The connection takes on this object's async flag, which also controls how every log
            // call here is dispatched.
            if (IsAsync)
            {
                connection.IsAsync = true;
            }

            // Holds the raw XML of the most recently fetched page. That last page, not the whole
            // import, is what the method returns.
            string submissions = String.Empty;
            CanvasBase.Logger.Log(new Log()
            {
                LogLevel = Log.LogLevels.INFO,
                Message = "Starting Submission Import"
            }, IsAsync, true);
            log.Info("Starting Submission Import");

            // Starts at 1 so the page loop runs at least once. After the first page that has
            // submissions, it takes the server's TotalPages, which extends the for loop. For
            // example, if page 1 reports 3 total pages, pages 2 and 3 follow.
            int totalPagesSet = 1;

            // If Appending with no Mapping, Maintain Columns Definptions 
            bool append = submissionData.Append;
            // When appending without a mapsheet, the existing header row is read back with the
            // column IDs stored in its comments. New data then lands under the matching existing
            // columns, and new columns get positions after the last existing one.
            if (append && !requestUsingDefinedColumns)
            {
                loadCurrentColumns(submissionData.WorksheetName);
            }

            // depPos indexes departmentsList. departmentsProcessed goes up once for every page
            // that returned submissions, and only whether it is nonzero is used. isDepEnabled
            // becomes true whenever a list is passed, even an empty one.
            int depPos = 0;
            int departmentsProcessed = 0;
            string currentDepartment = "";
            bool isDepEnabled = false;
            // With a null list, the body runs once with no department filter. With a list, it runs
            // once per department. With an empty list, it runs once with department "" and
            // isDepEnabled true, because depPos stays 0 and the loop condition 0 < 0 then fails.
            do
            {
                if (departmentsList != null)
                {
                    if (departmentsList.Count > 0)
                    {
                        currentDepartment = departmentsList[depPos].Name;
                    }
                    isDepEnabled = true;
                }
                for (int page = 1; page <= totalPagesSet; page++)
                {
                    SubmissionImportResult subResult;

                    int attemptIndex = 0;
                    // Attempts run while attemptIndex is at most MaxCommunicationsRetries, so
                    // there can be Max + 1 fetches. With Max = 3, indexes 0, 1 and 2 log "attempt
                    // 1 of 3" through "attempt 3 of 3" and retry, and index 3 throws the "too many
                    // retries" error.
                    while (attemptIndex <= CanvasApplication.Configuration.MaxCommunicationsRetries)
                    {
                        try
                        {
                            /* if this is the first time through do some checks */
                            if (!isValidated)
                            {
                                CanvasPermissions cp = new CanvasPermissions { IsAsync = base.IsAsync };
                                cp.checkThatExcelConnectorIsEnabled(canvasBaseApiUrl, credentialsToUse.Username, credentialsToUse.Password, cancelAction.CancelTokenSource.Token, credentialsToUse.UseApiKey, credentialsToUse.ApiKey);
                                isValidated = true;
                            }

                            // Fetches one page using the page number and the total known so far.
                            // The department name is only meaningful when isDepEnabled is true.
                            // The stats object is passed along with the other arguments.
                            submissions = connection.GetSubmissions(canvasBaseApiUrl, credentialsToUse.Username, credentialsToUse.Password, cancelAction, submissionData, page, totalPagesSet, stats, isDepEnabled, currentDepartment, credentialsToUse.UseApiKey, credentialsToUse.ApiKey);
                        }
                        catch (SolleVex.Exceptions.CanvasPermissionsException ex)
                        {
                            // A permission failure is logged and rethrown at once without any
                            // retry, which ends the whole import.
                            CanvasBase.Logger.Log(new Log()
                            {
                                LogLevel = Log.LogLevels.WARN,
                                Message = "Business Insights is not enabled for your account.  Contact SelriTec to enable Business Insights."
                            }, IsAsync, false);
                            log.Warn("Business Insights is not enabled for your account.  Contact SelriTec to enable Business Insights.");
                            throw ex;
                        }
                        catch (SolleVex.Exceptions.CanvasException ex)
                        {
                            // Only a CanvasException whose message is exactly "REQUEST FAILURE" is
                            // treated as transient. Any other CanvasException propagates
                            // immediately.
                            if (ex.Message.Equals("REQUEST FAILURE"))
                            {
                                if (attemptIndex < CanvasApplication.Configuration.MaxCommunicationsRetries)
                                {
                                    string retryMessage = String.Format("Problem placing submission request for page {0}, retrying (attempt {1} of {2})", page, attemptIndex + 1, CanvasApplication.Configuration.MaxCommunicationsRetries);
                                    CanvasBase.Logger.Log(new Log()
                                    {
                                        LogLevel = Log.LogLevels.WARN,
                                        Message = retryMessage
                                    }, IsAsync, false);
                                    log.Warn(retryMessage);
                                    attemptIndex++;
                                    // Goes back to the top of the retry loop for another attempt.
                                    // The break further down is reached only after a successful
                                    // try block.
                                    continue;
                                }
                                else
                                {
                                    string error = String.Format("Problem placing submission request for page {0}, too many retries", page);
                                    CanvasBase.Logger.Log(new Log()
                                    {
                                        LogLevel = Log.LogLevels.WARN,
                                        Message = error
                                    }, IsAsync, false);
                                    log.Warn(error);
                                    throw new Exceptions.CanvasException(error);
                                }
                            }
                            else
                            {
                                throw ex;
                            }
                        }
                        break;
                    }

                    // Parses the page and flattens its submissions into rows using the current
                    // column registry. The append flag decides whether the submission header
                    // columns are registered (not appending) or looked up by ID (appending).
                    subResult = ConvertRawtoObject(submissionData.DisplayDateRange, submissions, append, isDepEnabled);

                    CanvasBase.Logger.Log(new Log()
                    {
                        LogLevel = Log.LogLevels.INFO,
                        Message = String.Format("Downloaded Page {0} of {1} ({2} raw submission(s) on page) from SelriTec",
                        subResult.CurrentPage, subResult.TotalPages, subResult.Submissions.Count)
                    }, IsAsync, true);
                    log.Info(String.Format("Downloaded Page {0} of {1} ({2} raw submission(s) on page) from SelriTec",
                    subResult.CurrentPage, subResult.TotalPages, subResult.Submissions.Count));

                    //we have to allow for continue from last to possible be on page 1
                    if (departmentsProcessed > 0)
                    {
                        // Once any department has produced data, every later department appends to
                        // the sheet. This check comes before the submission count test, so it
                        // applies from the first page of the next department and keeps earlier
                        // department rows from being cleared.
                        append = true;
                    }


                    // Write it out to the spreadsheet if we have submissions.
                    if (subResult.Submissions.Count > 0)
                    {
                        // Only pages with submissions reach the sheet. A page with none falls to
                        // the else branch, which ends paging for this department.
                        departmentsProcessed++;
                        // If this is the first page, remove cells from the spreadsheet where
                        // this data will be written to.
                        if (page == 1 && append == false)
                        {
                            // Existing data is cleared only before the first page of a non-append
                            // import. Later pages set append to true first, so rows already
                            // written are not erased.
                            ExcelUtility.ClearWorkSheetData(submissionData.WorksheetName);
                        }

                        this.WriteToExcel(canvasImageURLToUse, submissionData, subResult, append);

                        // Set this to next page to pickup.
                        totalPagesSet = subResult.TotalPages;
                        stats.TotalPagesProcessed++;
                        // Before a page that is not the last, append is switched on so the next
                        // page is placed after the sheet's last used row instead of starting again
                        // at row 2.
                        if (page != totalPagesSet)
                        {
                            append = true;
                            continue;
                        }
                        // The summary runs after the last page of each department, so a
                        // multi-department import logs it once per department with cumulative
                        // stats. StopStopWatch is called at each of those points.
                        stats.StopStopWatch();
                        CanvasBase.Logger.LogBlank(Log.LogLevels.INFO, true, true);
                        CanvasBase.Logger.Log(new Log()
                        {
                            LogLevel = Log.LogLevels.INFO,
                            Message = String.Format("Submission Request Summary:")
                        }, IsAsync, true);
                        CanvasBase.Logger.Log(new Log()
                        {
                            LogLevel = Log.LogLevels.INFO,
                            Message = String.Format("\t{0} Page(s) Processed.", stats.TotalPagesProcessed)
                        }, IsAsync, true);
                        CanvasBase.Logger.Log(new Log()
                        {
                            LogLevel = Log.LogLevels.INFO,
                            Message = String.Format("\t{0} Submission(s) Processed.", stats.TotalSubmissionsProcessed)
                        }, IsAsync, true);

                        CanvasBase.Logger.Log(new Log()
                        {
                            LogLevel = Log.LogLevels.INFO,
                            Message = String.Format("\t{0} Row(s) Processed.", stats.TotalRowsProcessed)
                        }, IsAsync, true);
                        CanvasBase.Logger.Log(new Log()
                        {
                            LogLevel = Log.LogLevels.INFO,
                            Message = String.Format("\t{0} Row(s) Written.", stats.TotalRowsWritten)
                        }, IsAsync, true);
                        CanvasBase.Logger.Log(new Log()
                        {
                            LogLevel = Log.LogLevels.INFO,
                            Message = String.Format("\tFirst Response ID Processed: {0}", stats.FirstResponseIdProcessed)
                        }, IsAsync, true);
                        CanvasBase.Logger.Log(new Log()
                        {
                            LogLevel = Log.LogLevels.INFO,
                            Message = String.Format("\tLast Response ID Processed: {0}", stats.LastResponseIdProcessed)
                        }, IsAsync, true);
                        // Each average divides a total by its count. The XML, result and process
                        // counts are at least one here because this page was just parsed and had
                        // at least one submission.
                        SubmissionRequestStatsElapsedTime elapsedTime = stats.convertMsToElapsedTime(stats.TotalCanvasGetSubmissionsMillis / stats.CountCanvasGetSubmissions);
                        CanvasBase.Logger.Log(new Log()
                        {
                            LogLevel = Log.LogLevels.DEBUG,
                            Message = String.Format("\tAverage Time to Get Submissions From SelriTec: {0:00}:{1:00}.{2:000}", elapsedTime.minutes, elapsedTime.seconds, elapsedTime.milliseconds)
                        }, IsAsync, true);
                        elapsedTime = stats.convertMsToElapsedTime(stats.TotalXMLToDocMillis / stats.CountXMLToDoc);
                        CanvasBase.Logger.Log(new Log()
                        {
                            LogLevel = Log.LogLevels.DEBUG,
                            Message = String.Format("\tRaw XML to XML Doc Average Elapsed Time: {0:00}:{1:00}.{2:000}", elapsedTime.minutes, elapsedTime.seconds, elapsedTime.milliseconds)
                        }, IsAsync, true);
                        elapsedTime = stats.convertMsToElapsedTime(stats.TotalDocToSubmissionResultMillis / stats.CountDocToSubmissionResult);
                        CanvasBase.Logger.Log(new Log()
                        {
                            LogLevel = Log.LogLevels.DEBUG,
                            Message = String.Format("\tXML Doc to Submission Result Average Elapsed Time: {0:00}:{1:00}.{2:000}", elapsedTime.minutes, elapsedTime.seconds, elapsedTime.milliseconds)
                        }, IsAsync, true);
                        elapsedTime = stats.convertMsToElapsedTime(stats.TotalProcessMillis / stats.CountProcess);
                        CanvasBase.Logger.Log(new Log()
                        {
                            LogLevel = Log.LogLevels.DEBUG,
                            Message = String.Format("\tLevel Process Average Elapsed Time: {0:00}:{1:00}.{2:000}", elapsedTime.minutes, elapsedTime.seconds, elapsedTime.milliseconds)
                        }, IsAsync, true);
                        // Elapsed is printed as its hours, minutes and seconds components.
                        TimeSpan ts = stats.Elapsed;

                        CanvasBase.Logger.Log(new Log()
                        {
                            LogLevel = Log.LogLevels.INFO,
                            Message = String.Format("\tElapsed Time:  {0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds)
                        }, IsAsync, true);
                        CanvasBase.Logger.Log(new Log()
                        {
                            LogLevel = Log.LogLevels.INFO,
                            Message = String.Format("Completed Submission Import")
                        }, IsAsync, true);
                        CanvasBase.Logger.LogBlank(Log.LogLevels.INFO, true, true);

                        // Leaves the page loop after the summary. The do-while then moves on to
                        // the next department, if there is one.
                        break;
                    }
                    // Else there are no more submissions to get so we are done.
                    else
                    {
                        // Nothing is written and the sheet is not cleared. An empty first page on
                        // a non-append import therefore leaves the old sheet contents in place.
                        CanvasBase.Logger.Log(new Log()
                        {
                            LogLevel = Log.LogLevels.INFO,
                            Message = "No Submissions to Import"
                        }, IsAsync, true);
                        break;
                    }

                }
                // The department index advances only when the list has entries. With an empty
                // list, depPos stays 0 and the loop condition ends the loop.
                if (departmentsList != null && departmentsList.Count > 0)
                {
                    depPos++;
                }
            }
            while (isDepEnabled && depPos < departmentsList.Count);

            // After all departments, the defined name is pointed at the range from the sheet's
            // first to last cell. If no page ever created the sheet, no name is added.
            if (ExcelUtility.WorkSheetExists(submissionData.WorksheetName))
            {
                Worksheet ws = (Worksheet)thisWorkbook.Worksheets[submissionData.WorksheetName];
                String lastCellRC = ExcelUtility.GetLastCellRC(submissionData.WorksheetName);
                string firstCellRC = ExcelUtility.GetFirstCellRC(submissionData.WorksheetName);

                // The trailing optional arguments of the COM Names.Add call are passed as
                // Type.Missing.
                thisWorkbook.Names.Add(CanvasSubmissionsName, ws.Range[firstCellRC, lastCellRC], Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            }

            CanvasApplication.SolleVexCOM.raiseOnApplySubmissionPostProcessing("Submission Request Processing Completed.");

            // Returns the raw XML of the last page fetched, not a merge of all pages.
            return submissions;
        }

        /// <summary>
        /// Rebuilds the column registry from row 1 of an existing sheet, reading left to right
        /// until the first empty header. Each header must have a comment containing "CXLID";
        /// WriteToExcel stores the column ID in that comment. The comment is split on '^' and every
        /// segment except the last becomes the prefix list. The name part is taken from the header
        /// text, not from the comment. For example, comment "CXLID^Screen1^Age" on header "Age" in
        /// column 4 gives prefix [CXLID, Screen1] and rebuilds ID "CXLID^Screen1^Age".
        /// </summary>
        private void loadCurrentColumns(String workSheetName)
        {
            Worksheet workSheet = ExcelUtility.WorkSheetExists(workSheetName) ? (Worksheet)thisWorkbook.Worksheets[workSheetName] : null;
            // Appending requires the sheet to exist, so a missing sheet stops the import here with
            // a user-facing message.
            if (workSheet == null)
            {
                throw new Exceptions.CanvasSubmissionException("Please select a sheet.");
            }

            Range columnsRow = workSheet.Rows[1];
            int count = 1;
            while (true)
            {
                // The header cell's Value is read. A null or empty value marks the end of the
                // header row.
                String headerText = columnsRow.Cells[count].Value;
                if (headerText == null || headerText == "")
                {
                    break;
                }
                String commentOnCol = columnsRow.Cells[count].Comment?.text;
                // Any header without a CXLID comment aborts the append, because its column ID
                // could not be rebuilt.
                if (commentOnCol == null || commentOnCol.IndexOf("CXLID") == -1)
                {
                    throw new Exceptions.CanvasSubmissionException("Missing Header Row CXLID Comment");
                }
                String[] columnIDParts = commentOnCol.Split('^');
                var columnIDPrefixParts = new String[columnIDParts.Length - 1];
                Array.Copy(columnIDParts, columnIDPrefixParts, columnIDParts.Length - 1);
                List<String> colidPrefixList = new List<string>(columnIDPrefixParts);
                // The registry starts empty and headers are read in order, so addColumn gives each
                // header with a distinct ID the position columns.Count + 1, which matches its
                // sheet column. The count argument is only used as the fallback index when the
                // plain ID already exists.
                Column column = addColumn(colidPrefixList, headerText, count);
                // Marked as written so that WriteToExcel does not write this header or its comment
                // a second time.
                column.HeaderWritten = true;

                count++;
            }
        }

        /// <summary>
        /// FUNCTION: Recursive Function that Processes one level (element) of a submission and writes them
        /// out to Excel.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="submission"></param>
        public void Process(List<String> columnIDPrefixArrayList, XElement element, List<Cell> rowCells, Submission submission, bool writeRow, bool firstResponseGroupColumn)
        {
            // These aliases start as the caller's objects. Only the Screen branch replaces the
            // prefix list; cell lists are copied only where rows branch.
            List<String> columnIDPrefixList = columnIDPrefixArrayList;
            List<Cell> cellList = rowCells;
            bool childWriteRow = writeRow;

            if (element.Name == "Screen")
            {
                String screenName = element.Element("Name").Value;
                // The prefix is copied before the screen name is added, so the name applies only
                // to this element's subtree and not to the caller's siblings.
                columnIDPrefixList = new List<string>(columnIDPrefixArrayList);
                columnIDPrefixList.Add(screenName);

            }

            if (element.Name == "Responses")
            {
                // A nested Responses child that has an Entry attribute marks a list whose entries
                // each become a separate row.
                XElement responses = element.Element("Responses");


                if (responses != null && responses.Attribute("Entry") != null)
                {
                    // In list form, every entry becomes its own row: a copy of the current cells
                    // plus that entry's value.
                    WriteSimpleListSingleFieldResponses(columnIDPrefixList, element.Element("Responses"), cellList, submission, childWriteRow, true);
                }
                else
                {
                    // Plain responses are added as cells to the shared list, so they appear on
                    // every row later built from it.
                    WriteResponse(columnIDPrefixList, element, cellList, submission, writeRow);
                }
            }
            /* it is a ResponseGroup */
            else if (element.Name == "ResponseGroup")
            {
                // The group's direct Response children are added to the shared list first. Its
                // nested elements are walked afterwards, so rows built below include these cells.
                WriteResponse(columnIDPrefixList, element, cellList, submission, false);
                foreach (var childElement in element.Elements())
                {

                    Process(columnIDPrefixList, childElement, cellList, submission, childWriteRow, firstResponseGroupColumn);
                }
            }
            /*  it is a Screen */
            else if (element.Name == "Screens")
            {
                List<XElement> elementsWithResponseGroup = new List<XElement>();
                List<XElement> elementsWithNoResponseGroup = new List<XElement>();

                // Children without nested groups or entry lists are handled first. This puts their
                // cells in the shared list before group children copy it for their own rows. The
                // return value is not used in this branch.
                findResponseGroupChildren(element, elementsWithResponseGroup, elementsWithNoResponseGroup);

                childWriteRow = false;

                foreach (var childElement in elementsWithNoResponseGroup)
                {
                    Process(columnIDPrefixList, childElement, cellList, submission, childWriteRow, firstResponseGroupColumn);
                }

                foreach (var childElement in elementsWithResponseGroup)
                {
                    Process(columnIDPrefixList, childElement, cellList, submission, childWriteRow, firstResponseGroupColumn);
                }
            }
            else if (element.Name == "ResponseGroups")
            {

                // No ResponseGroups for this submission
                if (element.HasElements == false)
                {
                    // A copy is stored so that cells added later to the shared list by sibling
                    // elements do not change a row that is already finished.
                    List<Cell> rowCellsCopy = new List<Cell>(cellList);
                    Row row = new Row();
                    row.Cells = rowCellsCopy;
                    submission.Rows.Add(row);
                }
                else
                {
                    List<XElement> elementsWithResponseGroup = new List<XElement>();
                    List<XElement> elementsWithNoResponseGroup = new List<XElement>();

                    bool isResponseGroupTheLastChild = findResponseGroupChildren(element, elementsWithResponseGroup, elementsWithNoResponseGroup);

                    // True when some child has deeper ResponseGroups or entry lists. In that case
                    // rows are created further down, and this level only adds the shared cells and
                    // hands each deeper child its own copy.
                    if (isResponseGroupTheLastChild)
                    {
                        childWriteRow = false;

                        foreach (var childElement in elementsWithNoResponseGroup)
                        {
                            Process(columnIDPrefixList, childElement, cellList, submission, childWriteRow, firstResponseGroupColumn);
                        }

                        foreach (var childElement in elementsWithResponseGroup)
                        {
                            // rowCells and cellList are the same list here, so each copy already
                            // contains the cells just added by the children without groups.
                            List<Cell> rowCellsCopy = new List<Cell>(rowCells);
                            Process(columnIDPrefixList, childElement, rowCellsCopy, submission, childWriteRow, firstResponseGroupColumn);
                        }
                    }
                    else
                    {
                        // No child has deeper groups, so each child is one group entry and becomes
                        // exactly one row, made from a copy of the current cells plus its own
                        // responses.
                        foreach (var childElement in element.Elements())
                        {
                            List<Cell> rowCellsCopy = new List<Cell>(cellList);
                            Process(columnIDPrefixList, childElement, rowCellsCopy, submission, false, firstResponseGroupColumn);

                            Row row = new Row();
                            row.Cells = rowCellsCopy;
                            submission.Rows.Add(row);
                        }

                    }
                }
            }

            /* continue recursive algorithm... */
            else
            {
                foreach (var childElement in element.Elements())
                {
                    Process(columnIDPrefixList, childElement, cellList, submission, childWriteRow, firstResponseGroupColumn);
                }
            }
        }

        /// <summary>
        /// FUNCTION: Returns whether a ResponseGroup is the ultimate last child of the branch
        /// </summary>
        /// <param name="element"></param>
        /// <param name="elementsWithResponseGroups"></param>
        /// <param name="elementsWithoutResponseGroups"></param>

        private Boolean findResponseGroupChildren(XElement element, List<XElement> elementsWithResponseGroups, List<XElement> elementsWithoutResponseGroups)
        {
            // Classifies the element's direct children. See the overload below.
            return findResponseGroupChildren(element.Elements(), elementsWithResponseGroups, elementsWithoutResponseGroups);
        }

        /// <summary>
        /// Puts a child in elementsWithResponseGroups when anything below it (the child itself is
        /// not counted, because Descendants excludes it) is a ResponseGroups element or a Responses
        /// element with an Entry attribute. Otherwise the child goes in the other list. Returns
        /// true if at least one child went into the first list. Each child lands in exactly one
        /// list, and the order within each list follows document order.
        /// </summary>
        private Boolean findResponseGroupChildren(IEnumerable<XElement> childElements, List<XElement> elementsWithResponseGroups, List<XElement> elementsWithoutResponseGroups)
        {
            bool foundResponseWithinResponseGroup = false;
            foreach (XElement element in childElements)
            {
                if ((element.Descendants("ResponseGroups").Count() > 0))
                {
                    elementsWithResponseGroups.Add(element);
                    foundResponseWithinResponseGroup = true;
                }
                else if (element.Descendants("Responses").Where(node => node.Attribute("Entry") != null).ToList().Count > 0)
                {
                    elementsWithResponseGroups.Add(element);
                    foundResponseWithinResponseGroup = true;
                }
                else
                {
                    elementsWithoutResponseGroups.Add(element);
                }
            }

            return foundResponseWithinResponseGroup;
        }

        /// <summary>
        /// FUNCTION: Create SubmissionImportParameters
        /// 
        /// </summary>
        /// <param name="submissionRequest">Parameters from GUI</param>
        /// <returns></returns>
        private void CreateSubmissionParameters(Configuration.SubmissionImportRequest submissionRequest, ref SubmissionImportPacket submissionImportPacket)
        {
            /* set form id */
            submissionImportPacket.Parameters.Add(new SubmissionParamaterField
            {
                SubmissionParamaters = SubmissionParamaterField.SubmissionParamaterFields.form_id,
                Value = submissionRequest.FormID
            });

            /* set date range if necessary */
            if (submissionRequest.DateRangeSet == true)
            {
                submissionImportPacket.Parameters.Add(new SubmissionParamaterField
                {
                    SubmissionParamaters = SubmissionParamaterField.SubmissionParamaterFields.begin_date,
                    Value = submissionRequest.DateRange.StartDate
                });

                submissionImportPacket.Parameters.Add(new SubmissionParamaterField
                {
                    SubmissionParamaters = SubmissionParamaterField.SubmissionParamaterFields.end_date,
                    Value = submissionRequest.DateRange.EndDate
                });
            }

            /* set seconds range if necessary */
            if (submissionRequest.SecondsRangeSet == true)
            {
                submissionImportPacket.Parameters.Add(new SubmissionParamaterField
                {
                    SubmissionParamaters = SubmissionParamaterField.SubmissionParamaterFields.begin_second,
                    Value = submissionRequest.SecondsRange.StartSeconds
                });

                submissionImportPacket.Parameters.Add(new SubmissionParamaterField
                {
                    SubmissionParamaters = SubmissionParamaterField.SubmissionParamaterFields.end_second,
                    Value = submissionRequest.SecondsRange.EndSeconds
                });
            }
        }

        /// <summary>
        /// Parses one page of raw XML into a SubmissionImportResult and then flattens every
        /// submission into rows of cells, adding parse and processing times to stats. A malformed
        /// document makes XDocument.Parse throw, and that exception is not caught here, so it ends
        /// the import.
        /// </summary>
        private SubmissionImportResult ConvertRawtoObject(SolleVex.Configuration.SubmissionImportRequestDateRange displayDateRange, String rawSubmissions, bool appending, bool isDepartmentEnabled)
        {
            Stopwatch sw = new Stopwatch();
            CanvasBase.Logger.Log(new Log()
            {
                LogLevel = Log.LogLevels.DEBUG,
                Message = String.Format("Creation of Raw XML Doc from Raw XML Starting")
            }, IsAsync, true);
            sw.Start();
            XDocument doc = XDocument.Parse(rawSubmissions);
            sw.Stop();
            TimeSpan ts = sw.Elapsed;
            /* metrics */
            stats.TotalXMLToDocMillis += ts.TotalMilliseconds;
            stats.CountXMLToDoc++;


            CanvasBase.Logger.Log(new Log()
            {
                LogLevel = Log.LogLevels.DEBUG,
                Message = String.Format("Creation of Raw XML Doc from Raw XML Completed ({0:00}:{1:00}:{2:00})", ts.Hours, ts.Minutes, ts.Seconds)
            }, IsAsync, true);



            CanvasBase.Logger.Log(new Log()
            {
                LogLevel = Log.LogLevels.DEBUG,
                Message = String.Format("Creation of SubmissionResult from Raw XML Doc Starting")
            }, IsAsync, true);
            sw.Start();
            // The root element must be CanvasResult. Any missing required element makes .Value
            // throw. Dates are parsed with the current culture and reformatted as MM/dd/yyyy
            // HH:mm:ss, which is the exact format WriteToExcel parses back. Department is read
            // only when departments are enabled, SubmissionNumber may be absent and then becomes
            // null, and Depth counts the ResponseGroups elements under the sections.
            var submissionResults = from subResult in doc.Elements("CanvasResult")
                                    select new SubmissionImportResult
                                    {
                                        TotalPages = System.Convert.ToInt32(subResult.Element("TotalPages").Value),
                                        CurrentPage = System.Convert.ToInt32(subResult.Element("CurrentPage").Value),
                                        Submissions = subResult.Element("Submissions").Elements("Submission").Select(sub => new Submission
                                        {
                                            Id = System.Convert.ToInt32(sub.Attribute("Id").Value),
                                            Department = isDepartmentEnabled?sub.Attribute("Department").Value:"",
                         
                                            FormId = System.Convert.ToInt32(sub.Element("Form").Attribute("Id").Value),
                                            FormName = sub.Element("Form").Element("Name").Value,
                                            Version = System.Convert.ToInt32(sub.Element("Form").Element("Version").Value),
                                            Status = sub.Element("Form").Element("Status").Value,
                                            CreationDate = String.Format("{0:MM/dd/yyyy HH:mm:ss}", Convert.ToDateTime(sub.Element("Date").Value)),
                                            DeviceDate = String.Format("{0:MM/dd/yyyy HH:mm:ss}", Convert.ToDateTime(sub.Element("DeviceDate").Value)),
                                            UserName = sub.Element("UserName").Value,
                                            FirstName = sub.Element("FirstName").Value,
                                            LastName = sub.Element("LastName").Value,
                                            ResponseId = sub.Element("ResponseID").Value,
                                            SubmissionNo = sub.Element("SubmissionNumber") == null ? null : sub.Element("SubmissionNumber").Value,
                                            Sections = sub.Elements("Sections").Elements("Section").ToList(),
                                            Depth = sub.Elements("Sections").Elements("Section").Descendants("ResponseGroups").Count()
                                        }).ToList()
                                    };
            sw.Stop();
            ts = sw.Elapsed;
            /* metrics */
            stats.TotalDocToSubmissionResultMillis += ts.TotalMilliseconds;
            stats.CountDocToSubmissionResult++;
            CanvasBase.Logger.Log(new Log()
            {
                LogLevel = Log.LogLevels.DEBUG,
                Message = String.Format("Creation of SubmissionResult from Raw XML Doc Completed ({0:00}:{1:00}:{2:00})", ts.Hours, ts.Minutes, ts.Seconds)
            }, IsAsync, true);

            // The query runs when ToList is called here. Only the first CanvasResult is used, and
            // a document without one fails at index 0.
            SubmissionImportResult submissionImportResult = submissionResults.ToList()[0];

            // Each submission is flattened separately. Its rows start from its own header cells,
            // and any cells from the previous submission are not carried over.
            for (int x = 0; x <= submissionImportResult.Submissions.Count - 1; x++)
            {
                // Each submission's process time is measured on its own.
                sw.Restart();
                List<Cell> rowCells = new List<Cell>();
                Submission submission = submissionImportResult.Submissions[x];

                List<String> columnIDPrefixList = new List<string>();
                // Every column ID starts with "CXLID". loadCurrentColumns relies on this marker
                // when it reads header comments back.
                columnIDPrefixList.Add("CXLID");
                // The header cells always come first in every row. On a page that is not
                // appending, header columns are registered, and an existing column is returned
                // unchanged. On an appending page they are looked up by ID, unless a mapsheet is
                // in use, which forces registration.
                AddSubmissionHeader(displayDateRange, submission, rowCells, columnIDPrefixList, requestUsingDefinedColumns, !appending, isDepartmentEnabled);

                List<XElement> elementsWithResponseGroup = new List<XElement>();
                List<XElement> elementsWithNoResponseGroup = new List<XElement>();

                bool responseGroupIsLast = findResponseGroupChildren(submissionImportResult.Submissions[x].Sections, elementsWithResponseGroup, elementsWithNoResponseGroup);
                // Passed as addColumns to AddSectionNameHeader. It is true only for the first
                // section that gets a name cell in each submission, which makes sure the "Section
                // Name" column is registered before later sections look it up.
                bool addSpacing = true;

                // Copy of the header cells shared by all sections without groups. The original
                // rowCells is not changed after this point.
                List<Cell> noResponseGroupRowCells = new List<Cell>(rowCells);

                foreach (var childElement in elementsWithNoResponseGroup)
                {
                    // Section name cells are added only when some section contains groups. Every
                    // section name uses the single "CXLID^Section Name" column.
                    if (responseGroupIsLast)
                    {
                        AddSectionNameHeader(childElement, noResponseGroupRowCells, addSpacing);
                        addSpacing = false;
                    }

                    Process(columnIDPrefixList, childElement, noResponseGroupRowCells, submission, false, true);
                }

                // When some section has groups, rows come only from those sections: each starts
                // from a copy of the header and non-group cells, and Process adds its rows. When
                // no section has groups, the whole submission becomes exactly one row.
                if (responseGroupIsLast)
                {
                    foreach (var childElement in elementsWithResponseGroup)
                    {
                        List<Cell> withResponseGroupRowCells = new List<Cell>(noResponseGroupRowCells);

                        AddSectionNameHeader(childElement, withResponseGroupRowCells, addSpacing);
                        addSpacing = false;

                        Process(columnIDPrefixList, childElement, withResponseGroupRowCells, submission, false, true);
                    }
                }
                else
                {
                    Row row = new Row();
                    row.Cells = noResponseGroupRowCells;
                    submission.Rows.Add(row);
                }

                sw.Stop();
                ts = sw.Elapsed;
                /* metrics */
                stats.TotalProcessMillis += ts.TotalMilliseconds;
                stats.CountProcess++;
            }
            return submissionImportResult;
        }

        /// <summary>
        /// Copies the first worksheet entry of the request into a new packet. When a mapsheet is
        /// named, it also builds the lookup tables that WriteToExcel uses to turn a submission
        /// column into target positions. Mapsheet rows are sorted three ways: by version plus
        /// column ID, by version plus the "*" label at a position, and otherwise by version plus
        /// the upper-cased label. AppVersion 0 marks a row for any version. For example, rows (v0,
        /// ID "CXLID^Age", pos 3) and (v2, "*", pos 3) send a version 2 Age value to column 3.
        /// </summary>
        private SubmissionImportPacket CreateClone(SolleVex.Configuration.SubmissionImportRequest submissionData)
        {
            SubmissionImportPacket submissionImportPacket = new SubmissionImportPacket();

            // Only Worksheets[0] is read. Any further worksheet entries in the request are ignored
            // here.
            Configuration.SubmissionImportRequestWorksheet submissionImportRequestWorksheet = submissionData.Worksheets[0];

            // The sheet is created under its cleaned name (ExcelUtility.CreateWorkSheet), so it is looked up by that name too.
            submissionImportPacket.WorksheetName = ExcelUtility.CreateValidWorksheetName(submissionImportRequestWorksheet.WorksheetName);
            submissionImportPacket.MapSheetName = submissionImportRequestWorksheet.MapSheetName;
            submissionImportPacket.ApplicationRequestHistory = submissionData.ApplicationRequestHistory;
            submissionImportPacket.AdHoc = submissionData.AdHoc;
            submissionImportPacket.ContinueFromLast = submissionData.ContinueFromLast;

            // Setup Mapping; a request without a mapsheet writes every column, even after a mapped one.
            this.requestUsingDefinedColumns = false;
            if (submissionImportPacket.MapSheetName != null)
            {
                this.requestUsingDefinedColumns = true;
                this.usingWildcardsInMapsheet = false;
                this.definedVersions = new Dictionary<int, int>();
                this.definedColumnsByVersionNamePos = new Dictionary<Tuple<int, string, int>, String>();
                this.definedColumnsByColumnPos = new Dictionary<int, string>();
                this.definedColumnsByVersionName = new Dictionary<Tuple<int, string>, List<int>>();
                this.definedColumnsByVersionColumnID = new Dictionary<Tuple<int, string>, List<int>>();
                foreach (var column in submissionImportRequestWorksheet.Columns)
                {
                    // A row with AppVersion 0 enables the wildcard lookup path in WriteToExcel.
                    if (column.AppVersion == 0)
                    {
                        this.usingWildcardsInMapsheet = true;
                    }
                    if (!this.definedVersions.ContainsKey(column.AppVersion))
                    {
                        this.definedVersions.Add(column.AppVersion, column.AppVersion);
                    }
                    Classes.SubmissionImportPacketColumn c = new Classes.SubmissionImportPacketColumn(column);
                    submissionImportPacket.Columns.Add(c);


                    // Only the first name seen for a position is kept. WriteToExcel uses these
                    // names for the mapped header row.
                    if (!this.definedColumnsByColumnPos.ContainsKey(c.ColumnPosition))
                    {
                        this.definedColumnsByColumnPos.Add(c.ColumnPosition, c.ColumnName);
                    }

                    // A row with a column ID is matched by ID only. Several rows with the same
                    // version and ID add up to a list of positions, so one value can be written to
                    // several columns.
                    if (c.ColumnID != "")
                    {
                        Tuple<int, string> key;
                        List<int> valArray;
                        key = new Tuple<int, string>(c.AppVersion, c.ColumnID);
                        valArray = null;
                        if (this.definedColumnsByVersionColumnID.ContainsKey(key))
                        {
                            valArray = this.definedColumnsByVersionColumnID[key];
                        }
                        else
                        {
                            valArray = new List<int>();
                            this.definedColumnsByVersionColumnID.Add(new Tuple<int, string>(c.AppVersion, c.ColumnID), valArray);
                        }
                        valArray.Add(c.ColumnPosition);
                    }
                    else if (c.Label.Trim() == "*")
                    {
                        // A "*" row allows this version to use the version-0 column at this
                        // position. A second "*" row for the same version and position makes
                        // Dictionary.Add throw.
                        this.definedColumnsByVersionNamePos.Add(new Tuple<int, string, int>(c.AppVersion, "*", c.ColumnPosition), "*");
                    }
                    else
                    {
                        Tuple<int, string> key;
                        List<int> valArray;
                        // Labels are stored upper-cased, and WriteToExcel upper-cases column names
                        // before looking them up, so the match ignores case.
                        key = new Tuple<int, string>(c.AppVersion, c.Label.ToUpper());
                        valArray = null;
                        if (this.definedColumnsByVersionName.ContainsKey(key))
                        {
                            valArray = this.definedColumnsByVersionName[key];
                        }
                        else
                        {
                            valArray = new List<int>();
                            this.definedColumnsByVersionName.Add(new Tuple<int, string>(c.AppVersion, c.Label.ToUpper()), valArray);
                        }
                        valArray.Add(c.ColumnPosition);
                    }
                }
            }

            submissionImportPacket.Application = submissionData.Application;
            submissionImportPacket.FormID = submissionData.FormID.Value;
            submissionImportPacket.DateRange = submissionData.DateRange;
            submissionImportPacket.SecondsRange = submissionData.SecondsRange;
            // The display range shown in the Start Date and End Date columns comes from
            // SecondsRange, not DateRange. Both seconds values are read through .Value and must
            // therefore be present.
            submissionImportPacket.DisplayDateRange = new SolleVex.Configuration.SubmissionImportRequestDateRange
            {
                StartDate = UnixTimeUtility.ConvertToUtcDateTime(submissionData.SecondsRange.StartSeconds.Value),
                EndDate = UnixTimeUtility.ConvertToUtcDateTime(submissionData.SecondsRange.EndSeconds.Value)
            };
            submissionImportPacket.MaxSubmissions = submissionData.MaxSubmissions;
            submissionImportPacket.SearchApplication = submissionData.SearchApplication;

            // Append is on only when the worksheet entry's Append is explicitly true. Both null
            // and false turn it off.
            submissionImportPacket.Append = true;
            if (submissionData.Worksheets[0].Append == null || submissionData.Worksheets[0].Append == false)
            {
                submissionImportPacket.Append = false;
            }
            return submissionImportPacket;
        }

        /// <summary>
        /// The only rule checked is that appending requires the target sheet to exist. A failure is
        /// logged and thrown before any network call is made.
        /// </summary>
        private void Validate(SubmissionImportPacket submissionImportPacket)
        {
            CanvasBase.Logger.Log(new Log()
            {
                LogLevel = Log.LogLevels.INFO,
                Message = "Starting Validation"
            }, IsAsync, true);

            if (submissionImportPacket.Append == true)
            {
                if (!ExcelUtility.WorkSheetExists(submissionImportPacket.WorksheetName))
                {
                    string message = "The download cannot be appended to the worksheet because no downloaded rows exist on the worksheet for the selected application.";

                    CanvasBase.Logger.Log(new Log()
                    {
                        LogLevel = Log.LogLevels.ERROR,
                        Message = message
                    }, IsAsync, true);
                    log.Error(message);
                    throw new SolleVex.Exceptions.CanvasSubmissionException(message);
                }
            }
            CanvasBase.Logger.Log(new Log()
            {
                LogLevel = Log.LogLevels.INFO,
                Message = "Validation Complete"
            }, IsAsync, false);
        }

        /// <summary>
        /// For each registered column index, looks for a header in row 1 whose text matches,
        /// ignoring case, the first submission's column at that index. If none matches, that column
        /// and the cell at the same index in each of the first submission's rows are moved to the
        /// end of their lists. Only Submissions[0] is adjusted.
        /// </summary>
        private void AlignDataForAppend(String workSheetName, SubmissionImportResult submissionImportResult)
        {
            Worksheet workSheet = (Worksheet)thisWorkbook.Worksheets[workSheetName];
            for (int reqColPos = 0; reqColPos <= columns.Count - 1; reqColPos++)
            {
                Range columnsRow = workSheet.Rows[1];
                bool colAlreadyExist = false;
                for (int i = 1, lastcol = ExcelUtility.GetLastColumn(workSheet); i <= lastcol; i++)
                {
                    if (columnsRow.Columns[i].Value.ToUpper() == submissionImportResult.Submissions[0].Columns[reqColPos].Name.ToUpper())
                    {
                        colAlreadyExist = true;
                        break;
                    }
                }

                if (colAlreadyExist == false)
                {
                    Column column = submissionImportResult.Submissions[0].Columns[reqColPos];
                    submissionImportResult.Submissions[0].Columns.Add(column);
                    submissionImportResult.Submissions[0].Columns.RemoveAt(reqColPos);
                    for (int rowCnt = 0; rowCnt <= submissionImportResult.Submissions[0].Rows.Count() - 1; rowCnt++)
                    {
                        Row row = submissionImportResult.Submissions[0].Rows[rowCnt];
                        Cell cell = row.Cells[reqColPos];
                        row.Cells.Add(cell);
                        row.Cells.RemoveAt(reqColPos);
                    }
                }
            }
        }

        /// <summary>
        /// Compares the column count of every pair of submissions and throws as soon as two counts
        /// differ. An empty or single-submission result passes.
        /// </summary>
        private void ValidateNoAppenedColumns(SubmissionImportResult submissionImportResult)
        {
            foreach (Submission submission1 in submissionImportResult.Submissions)
            {
                List<Column> columns1 = submission1.Columns;
                foreach (Submission submission2 in submissionImportResult.Submissions)
                {
                    List<Column> columns2 = submission2.Columns;
                    if (columns1.Count != columns2.Count)
                    {
                        string message = "Cannot load the Application because the versions of the Application does contain the same columns. The columns must match between versions.";
                        CanvasBase.Logger.Log(new Log()
                        {
                            LogLevel = Log.LogLevels.ERROR,
                            Message = message
                        }, IsAsync, true);
                        log.Error(message);
                        throw new SolleVex.Exceptions.CanvasSubmissionException(message);
                    }
                }
            }
        }

        /// <summary>
        /// Writes an entry list: each Response becomes a separate row made from a copy of rowCells
        /// plus that entry's single cell, and rowCells itself is not changed. The first entry
        /// registers or finds the column at index 0, and later entries look it up by the same
        /// label. A later entry whose label has no matching column throws. For example, three
        /// entries labeled "Item" produce three rows with their values in one "Item" column.
        /// </summary>
        private void WriteSimpleListSingleFieldResponses(List<String> columnIDPrefixList, XElement section, List<Cell> rowCells, Submission submission, bool writeRow, bool addColumns = true)
        {
            List<ScreenResult> response = (from scr in section.Elements("Response")

                                           select new ScreenResult
                                           {
                                               Parent = scr.Parent.Name.ToString(),
                                               Label = scr.Element("Label").Value,
                                               Value = scr.Element("Value").Value,
                                               Type = scr.Element("Type").Value
                                           }).ToList();
            bool addedColumn = false;
            for (int screenPos = 0; screenPos <= response.Count - 1; screenPos++)
            {
                List<Cell> rowCellsCopy = new List<Cell>(rowCells);

                String label = response[screenPos].Label;

                Column column = null;
                if (addColumns && !addedColumn)
                {
                    column = addColumn(columnIDPrefixList, label, 0);
                    addedColumn = true;
                }
                else
                {
                    column = getColumn(columnIDPrefixList, label, 0);

                    if (column == null)
                    {
                        throw new Exception(String.Format("TODO fill in this exception on missing column: {0}", label));
                    }
                }

                rowCellsCopy.Add(new Cell
                {
                    Data = response[screenPos].Value,
                    Type = response[screenPos].Type.ToUpper(),
                    Column = column
                });
                Row row = new Row();
                row.Cells = rowCellsCopy;
                submission.Rows.Add(row);
            }
        }

        /// <summary>
        /// Adds one cell to the shared rowCells for each Response whose type is not excluded, so
        /// the change is visible to the caller. The index passed to addColumn or getColumn is the
        /// response's position among all responses in the section, excluded ones included. It is
        /// used only as the fallback ID form.
        /// </summary>
        private void WriteResponse(List<String> columnIDPrefixList, XElement section, List<Cell> rowCells, Submission submission, bool writeRow, bool addColumns = true)
        {
            List<ScreenResult> response = (from scr in section.Elements("Response")
                                           select new ScreenResult
                                           {
                                               Parent = scr.Parent.Name.ToString(),
                                               Label = scr.Element("Label").Value,
                                               Value = scr.Element("Value").Value,
                                               Type = scr.Element("Type").Value
                                           }).ToList();

            for (int screenPos = 0; screenPos <= response.Count - 1; screenPos++)
            {
                // The test is a substring match on the upper-cased type. A type "Static Text"
                // becomes "STATIC TEXT" and is skipped: it gets no cell and registers no column.
                if (!excludeList.Any(s => response[screenPos].Type.ToUpper().Contains(s)))
                {
                    string label = response[screenPos].Label;

                    Column column = null;
                    if (addColumns)
                    {
                        column = addColumn(columnIDPrefixList, label, screenPos);
                    }
                    else
                    {
                        column = getColumn(columnIDPrefixList, label, screenPos);

                        if (column == null)
                        {
                            throw new Exception(String.Format("TODO fill in this exception on missing column: {0}", label));
                        }
                    }

                    rowCells.Add(new Cell
                    {
                        Data = response[screenPos].Value,
                        Type = response[screenPos].Type.ToUpper(),
                        Column = column
                    });
                }
            }
        }

        /// <summary>
        /// Writes one page into the sheet. First it writes any headers the page needs. Then, for
        /// each submission, it skips submissions that an earlier run already recorded, updates
        /// stats, and writes every non-empty cell of each row to the cell's registry position
        /// (unmapped) or to its mapsheet positions (mapped). The target row moves down only after a
        /// row actually wrote something. The post-write callback runs once per submission that is
        /// not skipped.
        /// </summary>
        private void WriteToExcel(String canvasImageURLToUse, SubmissionImportPacket submissionImportPacket, SubmissionImportResult submissionImportResult, bool append)
        {

            List<String> imageArray = new List<string>();
            imageArray.Add("DRAWING");
            imageArray.Add("SIGNATURE");
            imageArray.Add("IMAGE CAPTURE");
            // The sheet is created on the first write of a fresh import. Validate has already
            // required it to exist when appending.
            Worksheet workSheet = ExcelUtility.WorkSheetExists(submissionImportPacket.WorksheetName) ? (Worksheet)thisWorkbook.Worksheets[submissionImportPacket.WorksheetName] : ExcelUtility.CreateWorkSheet(submissionImportPacket.WorksheetName, false);
            Range columnsRow = null;

            // Counts the header cells this call writes or checks. It is reset on every page.
            firstRowLength = 0;

            // Without a mapsheet, only columns not yet marked as written get a header, so later
            // pages add headers only for newly registered columns. The leading apostrophe makes
            // Excel store the name as text, and the comment holds the column ID that
            // loadCurrentColumns reads on a later append.
            if (!requestUsingDefinedColumns)
            {
                foreach (Column column in columns)
                {
                    if (!column.HeaderWritten)
                    {
                        columnsRow = workSheet.Rows[1];

                        columnsRow.Cells[column.Pos].Value = "'" + column.Name;
                        columnsRow.Cells[column.Pos].AddComment(column.ColumnID);

                        column.HeaderWritten = true;

                        firstRowLength++;
                    }

                }
            }
            else
            {
                columnsRow = workSheet.Rows[1];

                // Walks the header row from column 1. At a position the mapsheet does not define,
                // a non-empty header throws and an empty one ends the walk. At defined positions,
                // existing headers must match the mapped name ignoring case. The first empty one
                // is filled in, after which later positions are neither checked nor written.
                // Example: mapped A, B, C over headers "a", "b", empty → C is written into column
                // 3, and the walk stops at undefined, empty column 4.
                if (append)
                {
                    bool continueWithDatacheck = true;
                    for (int cellPos = 1; true; cellPos++)
                    {
                        if (!definedColumnsByColumnPos.ContainsKey(cellPos))
                        {
                            string headerCellText = readExcelRangeString(columnsRow, cellPos);
                            if (headerCellText != null)
                            {
                                throw new Exceptions.CanvasSubmissionMapException("Non-Mapped Columns found in worksheet during Append.", workSheet.Name, 1, cellPos);
                            }
                            else
                            {
                                break;
                            }
                        }
                        if (continueWithDatacheck)
                        {
                            string headerCellText = readExcelRangeString(columnsRow, cellPos);
                            if (headerCellText == "" || headerCellText == null)
                            {
                                continueWithDatacheck = false;
                                columnsRow.Cells[cellPos].Value = this.definedColumnsByColumnPos[cellPos];
                            }
                            else if (!headerCellText.ToUpper().Equals(this.definedColumnsByColumnPos[cellPos].ToUpper()))
                            {
                                throw new Exceptions.CanvasSubmissionMapException("Existing Columns Do Not Match Mapped Columns.", workSheet.Name, 1, cellPos);
                            }

                        }
                        firstRowLength++;
                    }
                    definedColumnsWritten = true;
                }
                else
                {
                    // Fresh mapped write: headers are written for every position the mapsheet
                    // defines, up to the last one. A mapsheet that defines positions 1, 2 and 4 gets
                    // headers in 1, 2 and 4, and position 3 stays empty.
                    for (int cellPos = 1; cellPos <= this.definedColumnsByColumnPos.Keys.Max(); cellPos++)
                    {
                        if (!definedColumnsByColumnPos.ContainsKey(cellPos))
                        {
                            continue;
                        }
                        columnsRow.Cells[cellPos].Value = this.definedColumnsByColumnPos[cellPos];
                        firstRowLength++;
                    }
                    definedColumnsWritten = true;
                }
            }

            // Rows start under the header row. Only the first page of a non-append import writes
            // downward from row 2; later pages run in append mode.
            int targetRow = 2;
            bool continueWithAppend = false;
            for (int subCnt = 0; subCnt <= submissionImportResult.Submissions.Count - 1; subCnt++)
            {
                Submission submission = submissionImportResult.Submissions[subCnt];

                // Until a starting point is found, submissions are skipped. The starting point is
                // the submission carrying the stored last ResponseID (which is itself skipped as
                // already written), or any submission when the stored ID has fewer than 10
                // characters, or the first submission created after the request's start seconds.
                // The flag is local to this call, so the search restarts on every page.
                if (submissionImportPacket.ContinueFromLast == true && continueWithAppend == false)
                {
                    if (submission.ResponseId.Equals(submissionImportPacket.ApplicationRequestHistory.LastResponseID) || submissionImportPacket.ApplicationRequestHistory.LastResponseID.Length < 10 || DateTime.ParseExact(submission.CreationDate, "MM/dd/yyyy HH:mm:ss", null, System.Globalization.DateTimeStyles.AssumeUniversal) > UnixTimeUtility.ConvertToUtcDateTime(Convert.ToInt64(submissionImportPacket.SecondsRange.StartSeconds)))
                    {
                        continueWithAppend = true;

                        //skip this one since it's already recorded
                        if (submission.ResponseId.Equals(submissionImportPacket.ApplicationRequestHistory.LastResponseID))
                        {
                            continue;
                        }
                    }
                }

                // The submission's form version is the version key for every mapping lookup of its
                // cells.
                currentVersion = submission.Version;
                if (firstSubmission)
                {
                    stats.FirstResponseIdProcessed = submission.ResponseId;
                    firstSubmission = false;
                }
                // The latest submission is kept, since departments are fetched one after another.
                DateTime created = DateTime.ParseExact(submission.CreationDate, "MM/dd/yyyy HH:mm:ss", null, System.Globalization.DateTimeStyles.AssumeUniversal);
                // Ties on creation time go to the submission processed later.
                if (!stats.LastResponseUploadDateTime.HasValue || created >= stats.LastResponseUploadDateTime.Value)
                {
                    stats.LastResponseIdProcessed = submission.ResponseId;
                    stats.LastResponseUploadDateTime = created;
                }
                stats.TotalSubmissionsProcessed++;

                CanvasBase.Logger.Log(new Log()
                {
                    LogLevel = Log.LogLevels.DEBUG,
                    Message = String.Format("Submission ({0}/{1}): Writing to spreadsheet", submission.Id, submission.ResponseId)
                }, IsAsync, true);

                // Records whether the current row put anything in the sheet. A row whose cells are
                // all empty or unmapped does not move targetRow, so the next row goes to the same
                // sheet row.
                bool writtenAtLeastOnce = false;
                int processed = 0;
                int write = 0;
                for (int rowCnt = 0; rowCnt <= submission.Rows.Count - 1; rowCnt++)
                {

                    writtenAtLeastOnce = false;
                    processed++;
                    stats.TotalRowsProcessed++;
                    int colCnt = 0;

                    if (append)
                    {
                        // When appending, the target row is recomputed for each row from the
                        // sheet's last used row. The targetRow increments below therefore have
                        // no effect on where the next row lands in this mode.
                        targetRow = ExcelUtility.GetLastRow(workSheet) + 1;
                    }

                    for (int cellCnt = 0; cellCnt <= submission.Rows[rowCnt].Cells.Count - 1; cellCnt++)
                    {
                        // Empty values are skipped completely: nothing is formatted or written,
                        // and the mapping lookup is not done for them.
                        if (submission.Rows[rowCnt].Cells[cellCnt].Data != "")
                        {

                            // The cells below are addressed by column index within this row of the
                            // sheet.
                            Range rowsInSheet = (Range)workSheet.Rows[targetRow, Type.Missing];
                            List<int> positions = null;

                            bool requiredColumnExistsOnDefinedVersion = false;

                            int version = currentVersion;
                            Column columnInSubmission = submission.Rows[rowCnt].Cells[cellCnt].Column;
                            bool cellProcessed = false;

                            // GPS values are flagged here and reduced to "lat,lon" below, but only
                            // after a destination column has been found.
                            if (submission.Rows[rowCnt].Cells[cellCnt].Type == "GPS")
                            {
                                //for some celss, we need to extract the data from the dat we're using
                                cellProcessed = true;
                            }

                            // Drawing, signature and image-capture values are written as
                            // hyperlinks instead of plain values.
                            if (submission.Rows[rowCnt].Cells[cellCnt].Type == "DRAWING" || submission.Rows[rowCnt].Cells[cellCnt].Type == "SIGNATURE" || submission.Rows[rowCnt].Cells[cellCnt].Type == "IMAGE CAPTURE")
                            {
                                if (!requestUsingDefinedColumns)
                                {
                                    requiredColumnExistsOnDefinedVersion = true;
                                }
                                else
                                {
                                    // Mapped lookup order: first the exact version plus column ID,
                                    // then the exact version plus upper-cased name. If neither
                                    // matches and version-0 rows exist, the version-0 ID or name
                                    // positions are used: filtered to positions that have a "*"
                                    // row when the submission's version appears in the mapsheet,
                                    // and unfiltered otherwise. If nothing matches, the cell is
                                    // not written.
                                    Tuple<int, string> key = new Tuple<int, string>(version, columnInSubmission.ColumnID);
                                    if (this.definedColumnsByVersionColumnID.ContainsKey(key))
                                    {
                                        positions = this.definedColumnsByVersionColumnID[key];
                                        requiredColumnExistsOnDefinedVersion = true;
                                    }
                                    else
                                    {
                                        String columnName = columnInSubmission.Name.ToUpper();
                                        Tuple<int, string> key2 = new Tuple<int, string>(version, columnName);
                                        if (this.definedColumnsByVersionName.ContainsKey(key2))
                                        {
                                            positions = this.definedColumnsByVersionName[key2];
                                            requiredColumnExistsOnDefinedVersion = true;
                                        }
                                        else
                                        {
                                            if (this.usingWildcardsInMapsheet)
                                            {
                                                // The list stays empty unless a wildcard check
                                                // passes. In that case the flag stays false and the
                                                // cell is dropped.
                                                positions = new List<int>();
                                                //check for version
                                                if (this.definedVersions.ContainsKey(version))
                                                {

                                                    key = new Tuple<int, string>(0, columnInSubmission.ColumnID);
                                                    if (this.definedColumnsByVersionColumnID.ContainsKey(key))
                                                    {
                                                        positions = new List<int>();
                                                        foreach (int pos in this.definedColumnsByVersionColumnID[key])
                                                        {
                                                            // A version-0 position is kept only if this version
                                                            // has a "*" row at the same position.
                                                            Tuple<int, string, int> wildcardKey = new Tuple<int, string, int>(version, "*", pos);
                                                            if (this.definedColumnsByVersionNamePos.ContainsKey(wildcardKey))
                                                            {
                                                                positions.Add(pos);
                                                                requiredColumnExistsOnDefinedVersion = true;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        columnName = columnInSubmission.Name.ToUpper();
                                                        key2 = new Tuple<int, string>(0, columnName);
                                                        if (this.definedColumnsByVersionName.ContainsKey(key2))
                                                        {
                                                            positions = new List<int>();
                                                            foreach (int pos in this.definedColumnsByVersionName[key2])
                                                            {
                                                                Tuple<int, string, int> wildcardKey = new Tuple<int, string, int>(version, "*", pos);
                                                                if (this.definedColumnsByVersionNamePos.ContainsKey(wildcardKey))
                                                                {
                                                                    positions.Add(pos);
                                                                    requiredColumnExistsOnDefinedVersion = true;
                                                                }
                                                            }
                                                        }
                                                    }

                                                }
                                                else
                                                {
                                                    // The submission's version does not appear in the
                                                    // mapsheet at all, so every version-0 position is
                                                    // used without the "*" check.
                                                    key = new Tuple<int, string>(0, columnInSubmission.ColumnID);
                                                    if (this.definedColumnsByVersionColumnID.ContainsKey(key))
                                                    {
                                                        positions = this.definedColumnsByVersionColumnID[key];
                                                        requiredColumnExistsOnDefinedVersion = true;
                                                    }
                                                    else
                                                    {
                                                        columnName = columnInSubmission.Name.ToUpper();
                                                        key2 = new Tuple<int, string>(0, columnName);
                                                        if (this.definedColumnsByVersionName.ContainsKey(key2))
                                                        {
                                                            positions = this.definedColumnsByVersionName[key2];
                                                            requiredColumnExistsOnDefinedVersion = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                if (requiredColumnExistsOnDefinedVersion)
                                {
                                    if (!requestUsingDefinedColumns)
                                    {
                                        // The column letter and row number form an A1 address; for
                                        // example, position 3 on row 7 gives "C7".
                                        String col = ExcelUtility.GetExcelColumnLetter(columnInSubmission.Pos);
                                        String cellRC = col + rowsInSheet.Cells.Row.ToString();
                                        Range cell = (Range)workSheet.Range[cellRC, Type.Missing];
                                        // The link target is the image base path followed by the
                                        // cell value, and the cell shows the value itself as its
                                        // text.
                                        workSheet.Hyperlinks.Add(cell, canvasImageURLToUse + submission.Rows[rowCnt].Cells[cellCnt].Data, Type.Missing, Type.Missing, submission.Rows[rowCnt].Cells[cellCnt].Data);
                                    }
                                    else
                                    {
                                        foreach (Int32 pos in positions)
                                        {
                                            String col = ExcelUtility.GetExcelColumnLetter(pos);
                                            String cellRC = col + rowsInSheet.Cells.Row.ToString();
                                            Range cell = (Range)workSheet.Range[cellRC, Type.Missing];

                                            workSheet.Hyperlinks.Add(cell, canvasImageURLToUse + submission.Rows[rowCnt].Cells[cellCnt].Data, Type.Missing, Type.Missing, submission.Rows[rowCnt].Cells[cellCnt].Data);
                                        }
                                    }
                                    writtenAtLeastOnce = true;
                                }
                            }
                            else
                            {
                                // Plain values use the same lookup order as the image branch
                                // above, and only a found destination gets written.
                                if (!requestUsingDefinedColumns)
                                {
                                    requiredColumnExistsOnDefinedVersion = true;
                                }
                                else
                                {
                                    Tuple<int, string> key = new Tuple<int, string>(version, columnInSubmission.ColumnID);
                                    if (this.definedColumnsByVersionColumnID.ContainsKey(key))
                                    {
                                        positions = this.definedColumnsByVersionColumnID[key];
                                        requiredColumnExistsOnDefinedVersion = true;
                                    }
                                    else
                                    {
                                        String columnName = columnInSubmission.Name.ToUpper();
                                        Tuple<int, string> key2 = new Tuple<int, string>(version, columnName);
                                        if (this.definedColumnsByVersionName.ContainsKey(key2))
                                        {
                                            positions = this.definedColumnsByVersionName[key2];
                                            requiredColumnExistsOnDefinedVersion = true;
                                        }
                                        else
                                        {
                                            if (this.usingWildcardsInMapsheet)
                                            {
                                                positions = new List<int>();
                                                //check for version
                                                if (this.definedVersions.ContainsKey(version))
                                                {
                                                    key = new Tuple<int, string>(0, columnInSubmission.ColumnID);
                                                    if (this.definedColumnsByVersionColumnID.ContainsKey(key))
                                                    {
                                                        positions = new List<int>();
                                                        foreach (int pos in this.definedColumnsByVersionColumnID[key])
                                                        {
                                                            Tuple<int, string, int> wildcardKey = new Tuple<int, string, int>(version, "*", pos);
                                                            if (this.definedColumnsByVersionNamePos.ContainsKey(wildcardKey))
                                                            {
                                                                positions.Add(pos);
                                                                requiredColumnExistsOnDefinedVersion = true;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        columnName = columnInSubmission.Name.ToUpper();
                                                        key2 = new Tuple<int, string>(0, columnName);
                                                        if (this.definedColumnsByVersionName.ContainsKey(key2))
                                                        {
                                                            positions = new List<int>();
                                                            foreach (int pos in this.definedColumnsByVersionName[key2])
                                                            {
                                                                Tuple<int, string, int> wildcardKey = new Tuple<int, string, int>(version, "*", pos);
                                                                if (this.definedColumnsByVersionNamePos.ContainsKey(wildcardKey))
                                                                {
                                                                    positions.Add(pos);
                                                                    requiredColumnExistsOnDefinedVersion = true;
                                                                }
                                                            }
                                                        }
                                                    }

                                                }
                                                else
                                                {
                                                    key = new Tuple<int, string>(0, columnInSubmission.ColumnID);
                                                    if (this.definedColumnsByVersionColumnID.ContainsKey(key))
                                                    {
                                                        positions = this.definedColumnsByVersionColumnID[key];
                                                        requiredColumnExistsOnDefinedVersion = true;
                                                    }
                                                    else
                                                    {
                                                        columnName = columnInSubmission.Name.ToUpper();
                                                        key2 = new Tuple<int, string>(0, columnName);
                                                        if (this.definedColumnsByVersionName.ContainsKey(key2))
                                                        {
                                                            positions = this.definedColumnsByVersionName[key2];
                                                            requiredColumnExistsOnDefinedVersion = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                if (requiredColumnExistsOnDefinedVersion)
                                {
                                    //strip out the Lat: and Lon:
                                    if (cellProcessed)
                                    {
                                        // Rewrites Data in the submission's own cell, so every
                                        // later position written from this cell receives the
                                        // reduced "lat,lon" form.
                                        Match match = Regex.Match(submission.Rows[rowCnt].Cells[cellCnt].Data, LAT_LONG_PATTERN);
                                        if (match.Success)
                                        {
                                            submission.Rows[rowCnt].Cells[cellCnt].Data = String.Format("{0},{1}", match.Groups[1], match.Groups[2]);
                                        }
                                    }

                                    if (!requestUsingDefinedColumns)
                                    {

                                        // The number format is set before the value, so a "@" text
                                        // mask keeps the value as text and numeric masks apply to
                                        // number types.
                                        rowsInSheet.Cells[columnInSubmission.Pos, Type.Missing].NumberFormat = GetCellFormatMask(submission.Rows[rowCnt].Cells[cellCnt].Type, submission.Rows[rowCnt].Cells[cellCnt].Data);
                                        rowsInSheet.Cells[columnInSubmission.Pos, Type.Missing].Value = submission.Rows[rowCnt].Cells[cellCnt].Data;
                                    }
                                    else
                                    {
                                        // A mapped cell can land in several columns when the
                                        // mapsheet lists several positions for it.
                                        foreach (Int32 pos in positions)
                                        {
                                            rowsInSheet.Cells[pos, Type.Missing].NumberFormat = GetCellFormatMask(submission.Rows[rowCnt].Cells[cellCnt].Type, submission.Rows[rowCnt].Cells[cellCnt].Data);
                                            rowsInSheet.Cells[pos, Type.Missing].Value = submission.Rows[rowCnt].Cells[cellCnt].Data;
                                        }
                                    }
                                    writtenAtLeastOnce = true;
                                }
                            }
                            colCnt++;
                        }
                    }

                    // For every row but the last, a row that wrote something advances targetRow
                    // and the written counter. The last row's advance waits until after the
                    // post-write callback.
                    if (rowCnt != submission.Rows.Count - 1)
                    {
                        if (writtenAtLeastOnce == true)
                        {
                            write++;
                            targetRow++;
                            stats.TotalRowsWritten++;

                            // A progress message is logged each time the running total of written
                            // rows reaches a multiple of 25.
                            if (stats.TotalRowsWritten % 25 == 0)
                            {
                                CanvasBase.Logger.Log(new Log()
                                {
                                    LogLevel = Log.LogLevels.INFO,
                                    Message = String.Format("{0} Total Row(s) Written.", stats.TotalRowsWritten)
                                }, IsAsync, true);
                            }
                            writtenAtLeastOnce = false;
                        }
                    }
                }

                // Runs once for each submission that was not skipped, even one with no rows. The
                // stats it receives do not yet include the submission's last row as written.
                PerformSubmissionWritePostCallback(submission.FormName);

                // At this point the flag reflects only the last row, because it is reset at the
                // start of every row.
                if (writtenAtLeastOnce == true)
                {
                    write++;
                    targetRow++;
                    stats.TotalRowsWritten++;
                    if (stats.TotalRowsWritten % 25 == 0)
                    {
                        CanvasBase.Logger.Log(new Log()
                        {
                            LogLevel = Log.LogLevels.INFO,
                            Message = String.Format("{0} Total Row(s) Written.", stats.TotalRowsWritten)
                        }, IsAsync, true);
                    }
                    writtenAtLeastOnce = false;
                }
                CanvasBase.Logger.Log(new Log()
                {
                    LogLevel = Log.LogLevels.DEBUG,
                    Message = String.Format("Submission ({0}/{1}): {2} row(s) processed.  {3} row(s) written.", submission.Id, submission.ResponseId, processed, write)
                }, IsAsync, true);

            }
        }

        /// <summary>
        /// Returns "@" (text) unless the type, in any case, is DECIMAL, INTEGER or CALCULATION. For
        /// those types, a value with a '.' after its first character gets "0.##" and any other
        /// value gets "#####". For example, "3.14" gives "0.##", "42" gives "#####", and ".5" also
        /// gives "#####" because its '.' is at index 0.
        /// </summary>
        protected string GetCellFormatMask(string dataType, string value)
        {
            string formatMask = "@";
            if (dataType != null)
            {
                string upperDataType = dataType.ToUpper();
                if (upperDataType == "DECIMAL" || upperDataType == "INTEGER" || upperDataType == "CALCULATION")
                {
                    if (value.IndexOf(".") > 0)
                    {
                        formatMask = "0.##";
                    }
                    else
                    {
                        formatMask = "#####";
                    }
                }
            }
            return formatMask;
        }

        /// <summary>
        /// Reads the displayed Text of the cell at pos in the range. Any exception is logged and
        /// treated as an empty cell, and an empty string is returned as null, so callers only need
        /// to test for null.
        /// </summary>
        protected String readExcelRangeString(Range range, int pos)
        {
            String result = null;

            try
            {
                result = Convert.ToString(range.Cells[pos, Type.Missing].Text);
            }
            catch (Exception e)
            {
                log.Error(e.Message);
                result = null;
            }
            if (result == null || result.Length == 0)
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Adds the same thirteen header cells to every row, in a fixed order. The Department cell
        /// is added even when departments are disabled; its value is then "" and its column null,
        /// so WriteToExcel skips it before the column is used. When registering on a fresh unmapped
        /// import, the first submission's header columns get positions 1 to 12, with Start Date
        /// first, or 1 to 13 with Department first when departments are enabled.
        /// </summary>
        private void AddSubmissionHeader(Configuration.SubmissionImportRequestDateRange displayDateRange, Submission submission, List<Cell> rowCells, List<String> columnIDPrefixList, bool requestUsingDefinedColumns = false, bool addColumns = true, bool isDepartmentEnabled = false)
        {
            String columnIDDepartment = "Department";
            String columnIDStartDate = "Start Date";
            String columnEnd = "End Date";
            String columnIDNo = "Submission Number";
            String columnIDName = "Export App Name";
            String columnIDUserName = "Username";
            String columnIDLastName = "User Last Name";
            String columnIDFirstName = "User First Name";
            String columnIDResponseId = "Response ID";
            String columnIDDate = "Response Date/Time";
            String columnIDDeviceDate = "Device Date/Time";
            String columnIDFormName = "Submission Form Name";
            String columnIDFormVersion = "Submission Form Version";

            Column columnDep = null;
            Column columnStartDate = null;
            Column columnEndCol = null;
            Column columnNo = null;
            Column columnAppName = null;
            Column columnUserName = null;
            Column columnLastName = null;
            Column columnFirstName = null;
            Column columnResponseId = null;
            Column columnDate = null;
            Column columnDeviceDate = null;
            Column columnFormName = null;
            Column columnFormVersion = null;

            // Registration uses the prefix list passed in, which starts as [CXLID], so the IDs
            // have the form "CXLID^Start Date".
            if (addColumns || requestUsingDefinedColumns)
            {
                if (isDepartmentEnabled)
                {
                    columnDep = addColumn(columnIDPrefixList, columnIDDepartment);

                }
                columnStartDate = addColumn(columnIDPrefixList, columnIDStartDate);
                columnEndCol = addColumn(columnIDPrefixList, columnEnd);
                columnNo = addColumn(columnIDPrefixList, columnIDNo);
                columnAppName = addColumn(columnIDPrefixList, columnIDName);
                columnUserName = addColumn(columnIDPrefixList, columnIDUserName);
                columnLastName = addColumn(columnIDPrefixList, columnIDLastName);
                columnFirstName = addColumn(columnIDPrefixList, columnIDFirstName);
                columnResponseId = addColumn(columnIDPrefixList, columnIDResponseId);
                columnDate = addColumn(columnIDPrefixList, columnIDDate);
                columnDeviceDate = addColumn(columnIDPrefixList, columnIDDeviceDate);
                columnFormName = addColumn(columnIDPrefixList, columnIDFormName);
                columnFormVersion = addColumn(columnIDPrefixList, columnIDFormVersion);
            }
            else if (columnsByColumnID.Count > 0)
            {
                if (isDepartmentEnabled)
                {
                    columnDep = this.columnsByColumnID["CXLID^" + columnIDDepartment];
                }
                columnStartDate = this.columnsByColumnID["CXLID^" + columnIDStartDate];
                columnEndCol = this.columnsByColumnID["CXLID^" + columnEnd];
                columnNo = this.columnsByColumnID["CXLID^" + columnIDNo];
                columnAppName = this.columnsByColumnID["CXLID^" + columnIDName];
                columnUserName = this.columnsByColumnID["CXLID^" + columnIDUserName];
                columnLastName = this.columnsByColumnID["CXLID^" + columnIDLastName];
                columnFirstName = this.columnsByColumnID["CXLID^" + columnIDFirstName];
                columnResponseId = this.columnsByColumnID["CXLID^" + columnIDResponseId];
                columnDate = this.columnsByColumnID["CXLID^" + columnIDDate];
                columnDeviceDate = this.columnsByColumnID["CXLID^" + columnIDDeviceDate];
                columnFormName = this.columnsByColumnID["CXLID^" + columnIDFormName];
                columnFormVersion = this.columnsByColumnID["CXLID^" + columnIDFormVersion];
            }

            // Every row of the import shows the same range: the UTC bounds from CreateClone
            // converted to local time and formatted with the current culture.
            DateTime displayStart = displayDateRange.StartDate.Value;
            DateTime displayEnd = displayDateRange.EndDate.Value;

            DateTime displayStartLocal = displayStart.ToLocalTime();
            DateTime displayEndLocal = displayEnd.ToLocalTime();

            rowCells.Add(new Cell
            {
                Data = submission.Department,
                Column = columnDep
            });
            rowCells.Add(new Cell
            {
                Data = displayStartLocal.ToString(),
                Column = columnStartDate
            });
            rowCells.Add(new Cell
            {
                Data = displayEndLocal.ToString(),
                Column = columnEndCol
            });
            rowCells.Add(new Cell
            {
                Data = submission.getFinalSubmissionNo(),
                Column = columnNo
            });
            // Export App Name and Submission Form Name both take the submission's FormName.
            rowCells.Add(new Cell
            {
                Data = submission.FormName,
                Column = columnAppName
            });
            rowCells.Add(new Cell
            {
                Data = submission.UserName,
                Column = columnUserName
            });
            rowCells.Add(new Cell
            {
                Data = submission.LastName,
                Column = columnLastName
            });
            rowCells.Add(new Cell
            {
                Data = submission.FirstName,
                Column = columnFirstName
            });
            rowCells.Add(new Cell
            {
                Data = submission.ResponseId,
                Column = columnResponseId
            });
            rowCells.Add(new Cell
            {
                Data = submission.CreationDate,
                Column = columnDate
            });
            rowCells.Add(new Cell
            {
                Data = submission.DeviceDate,
                Column = columnDeviceDate
            });
            rowCells.Add(new Cell
            {
                Data = submission.FormName,
                Column = columnFormName
            });
            rowCells.Add(new Cell
            {
                Data = submission.Version.ToString(),
                Column = columnFormVersion
            });
        }

        /// <summary>
        /// Adds one cell holding the section's Name, under the single column "CXLID^Section Name"
        /// that is shared by all sections. With addColumns true, the column is registered or
        /// reused. Otherwise it must already exist, because the dictionary indexer throws on a
        /// missing ID.
        /// </summary>
        private string AddSectionNameHeader(XElement section, List<Cell> rowCells, bool addColumns)
        {
            String columnIDName = "Section Name";
            var sectionName = section.Element("Name").Value;
            Column column = null;
            List<String> columnIDPrefixList = new List<string>();
            columnIDPrefixList.Add("CXLID");

            String colid = buildColumnID(columnIDPrefixList, columnIDName);
            if (addColumns)
            {
                column = addColumn(columnIDPrefixList, columnIDName);
            }
            else
            {
                column = this.columnsByColumnID[colid];
            }

            rowCells.Add(new Cell
            {
                Data = sectionName,
                Column = column
            });
            return sectionName;
        }

        /// <summary>
        /// FUNCTION: Get the column by columnName if it already exists.
        /// </summary>
        /// <param name="columnIDPrefixList"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        private SolleVex.Column getColumn(List<String> columnIDPrefixList, String columnName, int screenPos = 0)
        {
            /* Version is not added to Columns*/
            String columnID = buildColumnID(columnIDPrefixList, columnName);

            // The plain ID is tried first. For example, prefix [CXLID, Screen A] with name "Age"
            // gives "CXLID^Screen A^Age".
            if (columnsByColumnID.ContainsKey(columnID))
            {
                return columnsByColumnID[columnID];
            }

            /* if columns collide, add additional detail to mitigate it */
            columnID = buildColumnID(columnIDPrefixList, columnName, screenPos);

            // The fallback inserts the 1-based index before the name, so screenPos 0 gives
            // "CXLID^Screen A^1^Age". If neither form exists, null is returned.
            if (columnsByColumnID.ContainsKey(columnID))
            {
                return columnsByColumnID[columnID];
            }

            return null;
        }

        /// <summary>
        /// FUNCTION: Check to see if the column already exists. If it doesn't exist then add it and 
        /// assign it a new position
        /// </summary>
        /// <param name="columns">Existing list of columns</param>
        /// <param name="name">Column name to add/check</param>
        /// <returns>Added column</returns>
        private SolleVex.Column addColumn(List<String> columnIDPrefixList, String columnName, int? screenPos = null)
        {
            /* declare local variables */
            Column columnToReturn = null;
            // Computed before the lookup and used only if a new column is created, so positions
            // are consecutive and 1-based in registration order.
            int count = columns.Count + 1;

            /* get the columnID */
            string columnID = buildColumnID(columnIDPrefixList, columnName);

            /* by default we aren't going to find  a column */
            bool columnExists = false;

            /* check to see if hte column exists without any extentions */
            if (columnsByColumnID.ContainsKey(columnID))
            {
                columnExists = true;
            }
            /* Add specificity to the ID if there is not a column*/
            else if ((screenPos != null))
            {
                // The indexed ID is only matched against existing columns. A new column is always
                // stored under the plain ID, so the indexed form is found only when such a column
                // was registered earlier, for example from sheet comments in loadCurrentColumns.
                String columnIDPlusImportIndex = buildColumnID(columnIDPrefixList, columnName, screenPos);

                if (columnsByColumnID.ContainsKey(columnIDPlusImportIndex))
                {
                    columnExists = true;
                    columnID = columnIDPlusImportIndex;
                }
            }

            if (columnExists == false)
            {
                columnToReturn = new SolleVex.Column
                {
                    Name = columnName,
                    ColumnID = columnID,
                    Pos = count
                };

                // The list and the dictionary are updated together. WriteToExcel iterates the list
                // for headers, while lookups go through the dictionary.
                columns.Add(columnToReturn);
                columnsByColumnID.Add(columnToReturn.ColumnID, columnToReturn);
            }
            else
            {
                columnToReturn = columnsByColumnID[columnID];
            }
            return columnToReturn;
        }

        /// <summary>
        /// Joins the prefix parts with '^', then adds (screenPos + 1) and '^' when an index is
        /// given, then the name. [CXLID, S1] with "Age" and index 2 gives "CXLID^S1^3^Age". A null
        /// or empty prefix list leaves only the optional index and the name.
        /// </summary>
        private string buildColumnID(List<string> columnIDPrefixList, string columnName, int? screenPos = null)
        {
            string delimator = "^";
            string importIndexAppendix = "";

            if ((screenPos != null))
            {
                importIndexAppendix = (screenPos + 1).ToString() + delimator;
            }

            string screenPrefix = "";

            if ((columnIDPrefixList != null) && (columnIDPrefixList.Count > 0))
            {
                StringBuilder combinedScreenName = new StringBuilder();
                bool first = true;
                foreach (String str in columnIDPrefixList)
                {
                    if (first)
                    {
                        combinedScreenName.Append(str);
                        first = false;
                    }
                    else
                    {
                        combinedScreenName.Append(delimator + str);
                    }

                }
                screenPrefix = combinedScreenName.ToString() + delimator;
            }
            return screenPrefix + importIndexAppendix + columnName;
        }

        private void WriteDebugPacket(SubmissionImportResult subImportResult)
        {
            try
            {
                foreach (Row row in subImportResult.Submissions[0].Rows)
                {
                    foreach (Cell cell in row.Cells)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Keeps only the scheme and host of the API URL, dropping any port and path, and appends
        /// "/values/". If the URL cannot be parsed, the error is logged and the input is returned
        /// unchanged as the base path.
        /// </summary>
        protected string getCanvasImagePath(string apiURL)
        {
            try
            {
                Uri uri = new Uri(apiURL);
                return String.Format("{0}://{1}/values/", uri.Scheme, uri.Host);
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                return apiURL;
            }
        }

        /// <summary>
        /// Runs the workbook macro named by SubmissionWritePostCallbackFunctionName, if one is set.
        /// The macro receives a results object built from the form name and the shared stats as its
        /// first argument. It runs on the context workbook's Application rather than on
        /// thisWorkbook. Any failure is rethrown as a CanvasException naming the macro, which ends
        /// the write for the current page.
        /// </summary>
        private void PerformSubmissionWritePostCallback(string appName)
        {
            if (CanvasApplication.SolleVexCOM.SubmissionWritePostCallbackFunctionName != null)
            {
                string postCallbackToCall = CanvasApplication.SolleVexCOM.SubmissionWritePostCallbackFunctionName;
                Workbook currentWorkbook = CanvasApplication.WorkbookContext.Workbook;

                /* setup the parameters to send */
                COM.SubmissionWritePostResults submissionWritePostResults = new COM.SubmissionWritePostResults(appName, stats);

                try
                {
                    /* do call */
                    currentWorkbook.Application.Run(
                        postCallbackToCall,
                        submissionWritePostResults,
                        System.Type.Missing, 	//Please use first parameter!
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing,
                        Type.Missing);
                }
                catch (Exception ex)
                {
                    throw new Exceptions.CanvasException(String.Format("Unable to call SubmissionWritePostCallback named \"{0}\": {1}", postCallbackToCall, ex.Message));
                }
            }
        }

        /*** CONSTRUCTORS / DESTRUCTORS ***/

        public CanvasSubmissionData()
        {
            // The active workbook is captured at construction, so the workbook active at that
            // moment is the one all later imports on this instance read and write.
            thisWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;
            excludeList = new List<string>() { "STATIC TEXT" };
            firstSubmission = true;
        }
    }

}
