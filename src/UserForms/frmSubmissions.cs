/*
 * Runs a dialog in an Excel add-in that downloads form submissions into a worksheet of the active
 * workbook. Load fills the form and map-sheet lists, today's date range and the department
 * checkboxes. The main button builds a SubmissionImportRequest from the chosen form, the worksheet
 * mode (automatic or parsed from a map sheet), the seconds range and the append flag. It then
 * awaits the download on a background task while the same button acts as Cancel. Progress messages
 * are marshalled to the Log tab, and on completion the UI is reset and the request history and
 * settings are saved.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using SolleVex.Exceptions;
using SolleVex.Extensions;
using SolleVex.Configuration;
using System.Collections;
using SolleVex.Classes;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices;

namespace SolleVex.UserForms {
    [ComVisible(true)]
    [Guid("B7885ECA-D836-4B4D-895C-E1910A6F6FE5")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class frmSubmissions : BaseForm {
        /// <summary>
        /// One logger for the class, named after its declaring type; map-sheet errors, Canvas
        /// errors and swallowed cell-read and selection errors are written here.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger
            (MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Performs the actual download; GetSubmissionData sets IsAsync on it and calls it from a
        /// thread-pool thread.
        /// </summary>
        private CanvasSubmissionData canvasSubmissionData;
        /// <summary>
        /// Supplies the department list that LoadDepartmentsList turns into checkboxes.
        /// </summary>
        private CanvasDepartment canvasDepartment;

        /// <summary>
        /// Idle caption of the main button; the ampersand makes Alt+D its keyboard mnemonic.
        /// </summary>
        private const string BUTTONMAINLABEL = "&Download";
        /// <summary>
        /// Tag value meaning no download is running; btnSubmission_Click branches on the Tag, not
        /// the caption, to decide between start and cancel.
        /// </summary>
        private const string BUTTONMAINTAG = "Start";
        /// <summary>
        /// Used as both caption and Tag while a download runs, so a second click on the same button
        /// takes the cancel branch.
        /// </summary>
        private const string BUTTONCANCELTAG = "Cancel";

        /// <summary>
        /// Mirrors the close-after-download checkbox; read once the awaited download finishes to
        /// decide whether to close the form.
        /// </summary>
        private bool boolCloseWindowCheckbox = false;

        /// <summary>
        /// Recomputed at the start of every click and consulted only for the overwrite prompt.
        /// </summary>
        bool worksheetExists;

        /// <summary>
        /// Number of entries in Utility.submissionInfoColumns, captured by the map loader so
        /// calculateMapWorksheetColumnPosition can undo the expansion of the info tag.
        /// </summary>
        private int submissionInfoColumnsCount;
        /// <summary>
        /// Sheet column of the "Submission Info" header, or 0 when the map has none; the loader
        /// sets it while scanning headers, before checkForDuplicateColumns needs it for error
        /// positions.
        /// </summary>
        private int submissionInfoTagCol;

        /// <summary>
        /// Workbook that was active when the form was built; the overwrite check scans it, while
        /// the map loader looks up ActiveWorkbook again at call time.
        /// </summary>
        Microsoft.Office.Interop.Excel.Workbook thisWorkbook;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl tbcSubmissionContainer;
        private System.Windows.Forms.TabPage tbpSubmission;
        private System.Windows.Forms.TabPage tbpSubmissionLog;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSubmission;
        private System.Windows.Forms.RadioButton rdoDownloadMap;
        private System.Windows.Forms.RadioButton rdoDownloadAutomatically;
        private System.Windows.Forms.Label lblMapSheet;
        private System.Windows.Forms.ComboBox cboMapConfiguration;
        private System.Windows.Forms.Label lblApplication;
        private System.Windows.Forms.ComboBox cboAppNames;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.ListBox lstMessages;
        private System.Windows.Forms.CheckBox checkBoxShowDEBUGLogEntries;
        private System.Windows.Forms.CheckBox checkBoxSubmissionClose;
        private System.Windows.Forms.Panel pnlOptions;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.CheckBox chkAppendData;
        private System.Windows.Forms.Panel pnlContinueFromLast;
        private System.Windows.Forms.Label lblLastResponseIDValue;
        private System.Windows.Forms.Label lblLastResponseID;
        private System.Windows.Forms.Label lblLastSubmissionEndDateValue;
        private System.Windows.Forms.Label lblLastSubmissionEndDateTxt;
        private System.Windows.Forms.CheckBox chkContinueFromLast;
        private System.Windows.Forms.Panel pnlDateContainer;
        private System.Windows.Forms.DateTimePicker dtpToTime;
        private System.Windows.Forms.DateTimePicker dtpFromTime;
        private System.Windows.Forms.RadioButton rdoDateRange;
        private System.Windows.Forms.Label lblTo;
        private System.Windows.Forms.DateTimePicker dtpFromDate;
        private System.Windows.Forms.DateTimePicker dtpToDate;
        private System.Windows.Forms.GroupBox gbxDepartments;
        private System.Windows.Forms.Panel pnlDepartments;
        private System.Windows.Forms.Panel pnlSpinner;
        private System.Windows.Forms.PictureBox imgSpinner;

        /// <summary>
        /// Captures the active workbook before the controls are built, so a later change of active
        /// workbook does not affect which sheets the overwrite check sees.
        /// </summary>
        public frmSubmissions() {
            this.canvasSubmissionData = new CanvasSubmissionData();
            this.canvasDepartment = new CanvasDepartment();
            this.thisWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;
            InitializeComponent();
        }


        /// <summary>
        /// Async void click handler for both starting and cancelling. On Start it validates, fills
        /// the request, switches the UI to running state and awaits GetSubmissionData; on Cancel it
        /// signals the token and restores the idle UI straight away. Validation failures return
        /// before the button changes, so the form stays idle.
        /// </summary>
        private async void btnSubmission_Click(object sender, EventArgs e) {
            worksheetExists = false;

            // The existence check uses the sanitized name from CreateValidWorksheetName; the loop
            // keeps going after a match, which only sets the flag again.
            foreach (Microsoft.Office.Interop.Excel.Worksheet ws in thisWorkbook.Sheets) {
                string worksheetName = CreateValidWorksheetName(cboAppNames.Text);
                if (ws.Name == worksheetName) {
                    worksheetExists = true;
                }
            }

            // Declining the overwrite switches to append rather than cancelling the download. A
            // click that cancels the running download asks nothing.
            if (btnSubmission.Tag.ToString() == BUTTONMAINTAG && worksheetExists == true && (!chkAppendData.Checked)) {
                // Only reached when idle, the sheet exists and append is unchecked; answering Yes
                // keeps append off, so the download overwrites.
                DialogResult overwriteConfirmation = MessageBox.Show(this, "Data currently exists. Would you like to overwrite?", "Overwrite Submission Data", MessageBoxButtons.YesNo);
                if (overwriteConfirmation != DialogResult.Yes) {
                    chkAppendData.Checked = true;
                }
            }


            // Tag is read again here; the prompt above never changes it, so the start branch is
            // still taken after the prompt.
            if (btnSubmission.Tag.ToString() == BUTTONMAINTAG) {
                try {
                    // Started before map parsing and date checks; the download fills the
                    // TotalRowsWritten counter read after the await.
                    SubmissionRequestStats submissionRequestStats = new SubmissionRequestStats();
                    submissionRequestStats.StartStopWatch();

                    SubmissionImportRequest submissionImportRequest = new SubmissionImportRequest();
                    SubmissionImportRequestWorksheet submissionWorksheet = new SubmissionImportRequestWorksheet();


                    submissionImportRequest.Application = this.cboAppNames.Text;
                    submissionImportRequest.ContinueFromLast = this.chkContinueFromLast.Checked;


                    // History is keyed by form name and the SUBMISSION type; when none is stored a
                    // fresh one with LastEndSecond 0 is used, which continue-from-last treats as a
                    // first download.
                    SolleVex.Configuration.ApplicationRequestHistory arh =
                        CanvasApplication.ApplicationRequestsHistory.getRequestHistory(submissionImportRequest.Application,
                            SolleVex.Configuration.ApplicationRequestHistory.REQUEST_TYPE.SUBMISSION);

                    if (arh == null) {
                        arh = new ApplicationRequestHistory(submissionImportRequest.Application,
                                                            SolleVex.Configuration.ApplicationRequestHistory.REQUEST_TYPE.SUBMISSION, 0);
                    }
                    submissionImportRequest.ApplicationRequestHistory = arh;

                    // SelectedItem is a CanvasForm because frmSubmissions_Load binds the combo to
                    // a list of them.
                    CanvasForm selectedForm = (CanvasForm)cboAppNames.SelectedItem;
                    submissionImportRequest.FormID = selectedForm.Id;

                    // Names longer than EXCEL_SPREADSHEET_NAME_MAX keep only their leading
                    // characters up to that limit; shorter names pass unchanged.
                    if (this.rdoDownloadAutomatically.Checked) {
                        submissionWorksheet.WorksheetName =
                            this.cboAppNames.Text.Length > WorksheetConfigurationStoreConstants.EXCEL_SPREADSHEET_NAME_MAX ?
                                this.cboAppNames.Text.Substring(0, WorksheetConfigurationStoreConstants.EXCEL_SPREADSHEET_NAME_MAX) :
                                this.cboAppNames.Text;
                        submissionImportRequest.Worksheets.Add(submissionWorksheet);
                    }

                    // Map mode uses the same worksheet name plus the chosen map sheet, whose
                    // columns are parsed into submissionWorksheet before any range or UI state is
                    // set.
                    if (this.rdoDownloadMap.Checked) {
                        submissionWorksheet.WorksheetName =
                            this.cboAppNames.Text.Length > WorksheetConfigurationStoreConstants.EXCEL_SPREADSHEET_NAME_MAX ?
                                this.cboAppNames.Text.Substring(0, WorksheetConfigurationStoreConstants.EXCEL_SPREADSHEET_NAME_MAX) :
                                this.cboAppNames.Text;
                        submissionWorksheet.MapSheetName = this.cboMapConfiguration.Text;
                        submissionImportRequest.Worksheets.Add(submissionWorksheet);
                        try {
                            this.LoadRequestWorksheetColumnsFromMapSheet(submissionWorksheet);
                        } catch (SolleVex.Exceptions.CanvasSubmissionMapException cs) {
                            // Errors raised with a null column, such as the missing-sheet one,
                            // show only the sheet name; the others add column and row.
                            if (!cs.Column.HasValue) {
                                log.Error(string.Format("Invalid Submission Map Sheet ({0}): {1}  ", cs.WorkSheetName, cs.Message));
                                MessageBox.Show(this, string.Format("Invalid Submission Map Sheet ({0}): {1}  ", cs.WorkSheetName, cs.Message), "Submission Download Error", MessageBoxButtons.OK);
                            } else {
                                log.Error(string.Format("Invalid Submission Map Sheet ({0}-{1}:{2}): {3}  ", cs.WorkSheetName, cs.Column, cs.Row, cs.Message));
                                MessageBox.Show(this, string.Format("Invalid Submission Map Sheet ({0}-{1}:{2}): {3}  ", cs.WorkSheetName, cs.Column, cs.Row, cs.Message), "Submission Download Error", MessageBoxButtons.OK);
                            }
                            // Returning here leaves the button on its Start tag and no download
                            // begins.
                            return;
                        }
                    }



                    // The date comes from one picker and the time of day from another; dtpToDate
                    // plus dtpToTime form the end the same way.
                    if (this.rdoDateRange.Checked) {
                        DateTime submissionStartDateTime = new DateTime();
                        submissionStartDateTime = this.dtpFromDate.Value.Date + this.dtpFromTime.Value.TimeOfDay;

                        DateTime submissionEndDateTime = new DateTime();
                        submissionEndDateTime = this.dtpToDate.Value.Date + this.dtpToTime.Value.TimeOfDay;

                        // Equal start and end pass; only a start later than the end is refused.
                        if (!this.IsValidDateRange(submissionStartDateTime, submissionEndDateTime)) {
                            MessageBox.Show(this, "Start date cannot be greater than the end date", "Invalid Date Range", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                        submissionImportRequest.SecondsRange = new SubmissionImportRequestSecondsRange();
                        submissionImportRequest.SecondsRange.StartSeconds = UnixTimeUtility.ConvertToUnixTimestamp(submissionStartDateTime);
                        // The time pickers show only hours and minutes, so 59 seconds are added to
                        // include the whole end minute: a To time of 11:59 PM yields an end at
                        // 23:59:59.
                        submissionImportRequest.SecondsRange.EndSeconds = UnixTimeUtility.ConvertToUnixTimestamp(submissionEndDateTime) + 59;
                    }


                    // Runs after the date-range block, so when both apply its range replaces the
                    // picked one; the date panel is disabled while this box is checked.
                    if (this.chkContinueFromLast.Checked) {
                        submissionImportRequest.SecondsRange = new SubmissionImportRequestSecondsRange();

                        // A zero end second means no earlier download was recorded, so the range
                        // starts at the Unix epoch and takes everything.
                        if (submissionImportRequest.ApplicationRequestHistory.LastEndSecond == 0) {
                            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc); //Default date if this is the first time.
                            submissionImportRequest.SecondsRange.StartSeconds = UnixTimeUtility.ConvertToUnixTimestamp(dt);
                        } else {
                            submissionImportRequest.SecondsRange.StartSeconds = submissionImportRequest.ApplicationRequestHistory.LastEndSecond;
                        }

                        DateTime dtNow = DateTime.Now;
                        // Milliseconds are dropped so the end lands on a whole second taken from
                        // local time.
                        DateTime dtNowTrimmed = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, dtNow.Hour, dtNow.Minute, dtNow.Second);
                        submissionImportRequest.SecondsRange.EndSeconds = UnixTimeUtility.ConvertToUnixTimestamp(dtNowTrimmed);
                    }

                    // Worksheets[0] is the one added by whichever radio button is checked; both
                    // sit in pnlTop and the automatic one starts checked, so the list is not
                    // empty.
                    submissionImportRequest.Worksheets[0].Append = chkAppendData.Checked;



                    // change text of download button
                    pnlSpinner.Visible = true;
                    // Switches to running state: spinner shown, button relabelled and retagged as
                    // Cancel, and a new CancellationTokenSource stored in Cancellation so the
                    // cancel branch and the Close button can signal this run.
                    imgSpinner.Visible = true;
                    this.btnSubmission.Text = BUTTONCANCELTAG;
                    this.btnSubmission.Tag = BUTTONCANCELTAG;
                    this.Cancellation = new CancellationTokenSource();
                    CancelAction cancelAction = new CancelAction() {
                        CancelTokenSource = this.Cancellation
                    };

                    // Control returns here on the UI thread after the background work;
                    // GetSubmissionData's finally block has queued the UI reset and history save.
                    string rawData = await this.GetSubmissionData(submissionImportRequest, submissionRequestStats, cancelAction);

                    // The message depends only on TotalRowsWritten: zero rows gives the empty
                    // notice, any positive count the success text.
                    if (submissionRequestStats.TotalRowsWritten == 0) {
                        MessageBox.Show(this, "No submissions downloaded.", "Submission Download", MessageBoxButtons.OK);
                    }

                    if (submissionRequestStats.TotalRowsWritten > 0) {
                        MessageBox.Show(this, "Successful download of " + submissionRequestStats.TotalRowsWritten + " rows.", "Submission Download", MessageBoxButtons.OK);
                    }

                } catch (CanvasPermissionsException cpe) {
                    // Permission failures are caught first and shown under their own title; other
                    // Canvas errors fall to the general handler.
                    log.Error(cpe.Message);
                    MessageBox.Show(this, cpe.Message, "Permissions Failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
                } catch (CanvasException ce) {
                    log.Error(ce.Message);
                    MessageBox.Show(this, ce.Message, "Submission Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                //Code to close the window after the process of downloading the submissions.
                if (boolCloseWindowCheckbox) {
                    // Outside the try, so the close also happens after a caught Canvas error; the
                    // token is signalled before closing.
                    if (this.Cancellation != null) {
                        this.Cancellation.Cancel();
                    }
                    this.Close();
                }
            } else {
                //Code to be executed when the canceling of the Submission download happens.
                this.Cancellation.Cancel();
                //clear spinner
                this.imgSpinner.Visible = false;
                // Cancel branch: the running token is signalled and the idle UI restored at once;
                // the background finally block later repeats the reset and saves history.
                this.pnlSpinner.Visible = false;
                //Change the status of the download button
                this.btnSubmission.Text = BUTTONMAINLABEL;
                this.btnSubmission.Tag = BUTTONMAINTAG;

            }
        }

        /// <summary>
        /// Returns null when departments are off (no boxes). Returns an empty list when "All" is
        /// checked, which means every department. Otherwise returns the checked department names.
        /// </summary>
        public List<CanvasDepartmentModel> GetDepartmentsChecked() {
            if (this.pnlDepartments.Controls.Count == 0) {
                return null;
            }

            var departmentsList = new List<CanvasDepartmentModel>();

            foreach (var control in this.pnlDepartments.Controls) {
                // Controls whose names start with "img" are skipped and every other one is treated
                // as a CheckBox. The "All" box is added first, so when it is checked the method
                // returns before any department is collected.
                if (!((Control)control).Name.StartsWith("img")) {
                    CheckBox departmentCheckBox = (CheckBox)control;
                    if (departmentCheckBox.Name == "All") {
                        if (!departmentCheckBox.Checked) {
                            continue;
                        }

                        //if selected "All", no need to iterate over departments because all departments will be downloaded
                        return departmentsList;
                    }

                    if (departmentCheckBox.Checked) {
                        // AddDepartments doubled each ampersand so WinForms shows it literally
                        // instead of as a mnemonic; replacing "&&" restores the name, e.g. "R&&D"
                        // back to "R&D".
                        departmentsList.Add(
                            new CanvasDepartmentModel {
                                Name = departmentCheckBox.Text.Replace("&&", "&")
                            }
                        );
                    }
                }
            }

            return departmentsList;
        }

        /// <summary>
        /// Reports the state of the first panel control, which AddDepartments makes the "All" box;
        /// false when the panel is empty.
        /// </summary>
        public bool CheckIfSelected() {
            bool isSelected = false;

            if (this.pnlDepartments.Controls.Count > 0) {
                if (((CheckBox)this.pnlDepartments.Controls[0]).Checked) {
                    isSelected = true;
                } else {
                    isSelected = false;
                }
            }

            return isSelected;
        }

        #region "Map Configuration Functions"

        /// <summary>
        /// Parses the map sheet into submissionWorksheet.Columns. Row 1 holds column names from B
        /// onward, with an optional "Submission Info" tag that stands for all info columns; each
        /// later row starts with a version number or "*" and gives labels for that version. Every
        /// column gets a ColumnPosition counted from 1 in header order, with the tag taking as many
        /// positions as there are info columns, so positions line up across rows.
        /// </summary>
        private void LoadRequestWorksheetColumnsFromMapSheet(SubmissionImportRequestWorksheet submissionWorksheet) {
            bool isWildcardSection = false;
            bool isWildcardColumn = false;
            submissionInfoColumnsCount = Utility.submissionInfoColumns.Length;
            Microsoft.Office.Interop.Excel.Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;
            // The map sheet is looked up by the name chosen in cboMapConfiguration in the
            // currently active workbook.
            Microsoft.Office.Interop.Excel.Worksheet worksheet = workbook.Worksheets[submissionWorksheet.MapSheetName];

            if (worksheet == null) {
                throw new CanvasSubmissionMapException("Submission Map Sheet Not Found", submissionWorksheet.MapSheetName, null, null);
            }

            // A1 must read "Version" in any letter case, otherwise the sheet is refused at row 1,
            // column 1.
            string header = readExcelCellString(worksheet, 1, 1);
            if (header == null || !header.ToUpper().Equals("Version".ToUpper())) {
                throw new CanvasSubmissionMapException("Missing Version Header Label", submissionWorksheet.MapSheetName, 1, 1);
            }
            int row = 1; //current row
            int appVersion = 1; //current app (form) version (from form)
            int maxCol = 0; //maximum column (size of header)
            int lastCol = 0; //current col 
            string responseVersion = ""; //response version (from map)
            string label = "";
            string responseColumn = "";
            bool foundSubInfo = false;
            submissionInfoTagCol = 0;
            List<ColumnAndPos> columnNamesAndPos = new List<ColumnAndPos>();
            bool hasAtLeastOneCol = false;

            header = "";
            // maxCol walks sheet columns from B (2); lastCol counts output positions from 1.
            maxCol = 2;
            lastCol = 1;
            // Header scan stops at the first blank header cell, so columns past a gap are not
            // read. Example with three info columns: B "Name", C "Submission Info", D "Email" give
            // Name 1, info 2 to 4, Email 5.
            while ((header = readExcelCellString(worksheet, 1, maxCol)) != null) {
                // A second tag in the header row is refused with its position.
                if (header.ToUpper().Equals("Submission Info".ToUpper())) {
                    if (foundSubInfo) {
                        log.Error("Duplicate Submission Info Tag Found.");
                        throw new CanvasSubmissionMapException("Duplicate Submission Info Tag Found.", submissionWorksheet.MapSheetName, 1, maxCol);
                    }
                    foundSubInfo = true;
                    submissionInfoTagCol = maxCol;
                    foreach (Utility.SubmissionInfoColumn submissionInfoColumn in Utility.submissionInfoColumns) {
                        columnNamesAndPos.Add(new ColumnAndPos(submissionInfoColumn.columnName, lastCol, true, submissionInfoColumn.xmlName));
                        lastCol++;
                    }
                } else {
                    columnNamesAndPos.Add(new ColumnAndPos(header, lastCol, false, ""));
                    lastCol++;
                }
                maxCol++;
            }
            // maxCol still 2 means B1 was blank, so the map has no columns at all.
            if (maxCol == 2) {
                log.Error("No Columns Found");
                throw new CanvasSubmissionMapException("No Columns Found", submissionWorksheet.MapSheetName, 1, maxCol);
            }

            // maxCol now names the last header column; in the example above the scan stopped at
            // blank E (5), leaving D (4).
            maxCol--;

            //Check for duplicate column names
            this.checkForDuplicateColumns(worksheet, columnNamesAndPos);

            // Data rows start at 2; each row is processed on its own inside the try.
            row = 2;
            bool exceptionWasThrown = false;
            // Placeholder only; it is replaced before being thrown, since the throw below happens
            // only when exceptionWasThrown is set.
            CanvasSubmissionMapException canvasSubmissionMapException = new CanvasSubmissionMapException(null);
            // Ends only at a blank version cell. A failing row is recorded and skipped, and later
            // rows are still read, so when several rows fail only the last error is reported.
            while (true) {
                //Make sure we are still able to read data
                try {
                    //Read values, if there was an error then we will save the error and throw it later if nothing else is plugging the gap

                    //Read the version
                    responseVersion = readExcelCellString(worksheet, row, 1);
                    if (responseVersion == null)
                        break;
                    else if (responseVersion.Trim() == "*") {
                        // Only one "*" row is accepted per map.
                        if (isWildcardSection) {
                            throw new CanvasSubmissionMapException("Duplicate Wildcard row found.", submissionWorksheet.MapSheetName, row, 1);
                        }
                        responseVersion = "0"; //We want to use 0 because we write the columns as 0.
                        isWildcardSection = true;
                    }

                    //Get the app version for sanity
                    if (!int.TryParse(responseVersion, out appVersion)) {
                        // Versions must parse as integers, so "v2" fails. A literal 0 gets the
                        // same number as the wildcard row and meets the same ban on "*" cells, but
                        // does not count as a wildcard row for the final check.
                        throw new CanvasSubmissionMapException("Non-numeric Version ID.", submissionWorksheet.MapSheetName, row, 1);
                    }



                    // Positions restart at 1 on every row so each column gets the same
                    // ColumnPosition as in the header row.
                    lastCol = 1;

                    //Read and write columns
                    for (int i = 2; i <= maxCol; i++) {
                        label = readExcelCellString(worksheet, row, i);

                        if (label != null) {
                            if (label.Trim() == "*") {
                                // A "*" cell on a version row marks that column as a wildcard
                                // column; such cells are refused on the wildcard row itself.
                                if (appVersion == 0) {
                                    throw new CanvasSubmissionMapException("Wildcards (*) are not allowed not allowed on the wildcard row.", submissionWorksheet.MapSheetName, row, i);
                                } else {
                                    // Accumulates across rows and is checked after the loop
                                    // against the presence of a wildcard row.
                                    isWildcardColumn = true;
                                }
                            }

                            if (foundSubInfo && i == submissionInfoTagCol) {
                                // Only "*" or the tag text itself expands into the full set of
                                // info columns, using this row's version number; other text skips
                                // them as an empty cell does.
                                if (label.Trim() == "*" || label.ToUpper().Equals("Submission Info".ToUpper())) {
                                    foreach (Utility.SubmissionInfoColumn submissionInfoColumn in Utility.submissionInfoColumns) {
                                        SubmissionImportRequestWorksheetColumn submissionWorksheetColumn = new SubmissionImportRequestWorksheetColumn();
                                        // Every info column is tagged with this row's version and
                                        // uses its own name as both column name and label.
                                        submissionWorksheetColumn.AppVersion = appVersion;
                                        submissionWorksheetColumn.ColumnName = submissionInfoColumn.columnName;
                                        submissionWorksheetColumn.ColumnPosition = lastCol;
                                        submissionWorksheetColumn.Label = submissionInfoColumn.columnName;
                                        submissionWorksheet.Columns.Add(submissionWorksheetColumn);
                                        hasAtLeastOneCol = true;
                                        lastCol++;
                                    }
                                } else {
                                    // Advancing by the whole info block keeps later columns at
                                    // their header positions: with three info columns, Email stays
                                    // at 5.
                                    lastCol = lastCol + (Utility.submissionInfoColumns.Length);
                                }
                            } else {
                                // The column name comes from the header cell above; the label is
                                // this row's own text.
                                responseColumn = readExcelCellString(worksheet, 1, i);

                                SubmissionImportRequestWorksheetColumn submissionWorksheetColumn = new SubmissionImportRequestWorksheetColumn();
                                submissionWorksheetColumn.AppVersion = appVersion;
                                submissionWorksheetColumn.ColumnName = responseColumn;
                                submissionWorksheetColumn.ColumnPosition = lastCol;
                                submissionWorksheetColumn.Label = label;
                                // Labels containing "^" are resolved through
                                // Utility.getColumnNameFromColumnID for the label, and the raw
                                // text is kept as ColumnID.
                                if (label.IndexOf("^") != -1) {
                                    string labelResults = Utility.getColumnNameFromColumnID(label);
                                    submissionWorksheetColumn.Label = labelResults;
                                    submissionWorksheetColumn.ColumnID = label;
                                }
                                submissionWorksheet.Columns.Add(submissionWorksheetColumn);
                                hasAtLeastOneCol = true;
                                lastCol++;
                            }
                        } else if (foundSubInfo && i == submissionInfoTagCol) {
                            lastCol = lastCol + (Utility.submissionInfoColumns.Length);
                        } else {
                            // A blank ordinary cell still consumes one position. Example on a
                            // version-2 row of the earlier map: B "Full Name", C blank, D "Mail"
                            // give Full Name at 1, nothing at 2 to 4, Mail at 5.
                            lastCol = lastCol + 1;
                        }
                    }
                } catch (CanvasSubmissionMapException cs) {
                    // Only the latest error is kept; columns already added from this row stay in
                    // the list, but the saved error is thrown after the loop anyway.
                    exceptionWasThrown = true;
                    canvasSubmissionMapException = cs;
                } catch (Exception e) {
                    exceptionWasThrown = true;
                    // Unexpected failures become a map error; the column given is lastCol, the
                    // output position, not the sheet column.
                    canvasSubmissionMapException = new CanvasSubmissionMapException("Error when reading column.", submissionWorksheet.MapSheetName, row, lastCol);
                }

                row++;
            }

            // Raised only after every row has been read.
            if (exceptionWasThrown) {
                throw canvasSubmissionMapException;
            }

            // A map with no data rows, or with rows that add nothing, is refused.
            if (!hasAtLeastOneCol) {
                throw new CanvasSubmissionMapException("No Values Found", submissionWorksheet.MapSheetName);
            }
            // A "*" cell on a numbered row needs a "*" row somewhere in the map.
            if (isWildcardColumn && !isWildcardSection) {
                throw new CanvasSubmissionMapException("Wildcard(s) were found but no Wildcard row was found.", submissionWorksheet.MapSheetName);
            }
        }

        /// <summary>
        /// Maps an output position from ColumnAndPos back to a sheet column for error messages,
        /// undoing the header scan's numbering. With three info columns and the tag at C (3): Name
        /// at 1 maps to 2 (B), every info column maps to 3, and Email at 5 maps to 5 + 2 - 3 = 4
        /// (D).
        /// </summary>
        private int calculateMapWorksheetColumnPosition(ColumnAndPos colAndPos) {
            if (submissionInfoTagCol == 0) {
                return colAndPos.columnPos + 1; //The + 1 is needed because the incrementing for each cell in excel starts at 1. Whereas auto incrementing in an array starts at 0.
            } else {
                if (colAndPos.subInfo) {
                    return submissionInfoTagCol; //Formats the position to be in the correct position when there are sub info columns
                } else {
                    if ((colAndPos.columnPos + 1) < submissionInfoTagCol) {
                        return colAndPos.columnPos + 1; //Headers before the sub info tag keep position + 1.
                    } else {
                        return colAndPos.columnPos + 2 - submissionInfoColumnsCount; //Formats the position to be in the correct position when there are rows after sub info. 
                    }
                }
            }
        }

        /// <summary>
        /// Compares header names case-insensitively, info column names included, and throws at the
        /// second occurrence. Example without a tag: "Email" at B (position 1) and "EMAIL" at D
        /// (position 3) report columns 2 and 4, with the error placed at row 1, column 4.
        /// </summary>
        private void checkForDuplicateColumns(Microsoft.Office.Interop.Excel.Worksheet worksheet, List<ColumnAndPos> columnsList) {

            var duplicateColumnCheck = new Dictionary<string /*columnName*/, object>();

            foreach (ColumnAndPos cAndP in columnsList) {
                var columnFromList = new {
                    name = cAndP.columnName.ToUpper(),
                    pos = cAndP.columnPos,
                    cAndP = cAndP
                };


                if (duplicateColumnCheck.ContainsKey(columnFromList.name)) {
                    // The stored value is the anonymous object, read back through dynamic to reach
                    // the first column's ColumnAndPos.
                    dynamic anotherColumn = duplicateColumnCheck[columnFromList.name];
                    throw new CanvasSubmissionMapException(
                        string.Format("Duplicate column names:  " +
                                      "Column at column {0} and column at {1} " +
                                      "have the same name ({2}).",
                            this.calculateMapWorksheetColumnPosition((ColumnAndPos)anotherColumn.cAndP), this.calculateMapWorksheetColumnPosition(columnFromList.cAndP), columnFromList.name),
                        worksheet.Name, 1,
                        calculateMapWorksheetColumnPosition(columnFromList.cAndP)
                    );
                } else {
                    duplicateColumnCheck.Add(columnFromList.name, columnFromList);
                }

            }
        }

        /// <summary>
        /// Returns the cell's displayed Text, so numbers and dates come back as formatted on the
        /// sheet. Read failures are logged and, like empty cells, return null; the header and row
        /// loops stop on that null.
        /// </summary>
        protected string readExcelCellString(Microsoft.Office.Interop.Excel.Worksheet worksheet, int row, int col) {
            string result = null;
            try {
                result = (string)((Microsoft.Office.Interop.Excel.Range)worksheet.Cells[row, col]).Text;
            } catch (Exception e) {
                log.Error(e.Message);
                // Probably null.  The result is empty which is OK
                result = null;
            }

            if ((result == null) || (result.Length == 0)) {
                return null;
            }

            return result;
        }

        #endregion


        /// <summary>
        /// Runs the download on a thread-pool thread and returns its raw text. Progress and the
        /// final UI reset go back to the form through BeginInvoke, dialogs through Invoke. The
        /// finally block always queues the reset, history update and settings write, whether the
        /// download ran, was skipped by the department check or threw.
        /// </summary>
        private async Task<string> GetSubmissionData(SubmissionImportRequest submissionImportRequest,
            SubmissionRequestStats stats, CancelAction cancelAction) {
            string rawData = string.Empty;
            bool isSubmissionExecuted = true;

            await Task.Run(() => {
                try {
                    // The Progress object is created on the pool thread, so its handler is not
                    // tied to the UI thread; each report is therefore marshalled with BeginInvoke
                    // before touching LogList and the list box.
                    CanvasApplication.ProgressStatusProgressAsync = new Progress<StatusProgressAsync>();
                    CanvasApplication.ProgressStatusProgressAsync.ProgressChanged +=
                        (s, e) => {
                            this.BeginInvoke((MethodInvoker)(() => {
                                bool fNeedReload = false;
                                // DEBUG entries are kept only while "Show detail log messages" is
                                // checked; other levels always are, and LoadLogs runs only when an
                                // entry was added.
                                if (e.LogMessage.LogLevel == Log.LogLevels.DEBUG) {
                                    if (this.checkBoxShowDEBUGLogEntries.Checked == true) {
                                        LogList.Add(e.LogMessage);
                                        fNeedReload = true;
                                    }
                                } else {
                                    LogList.Add(e.LogMessage);
                                    fNeedReload = true;
                                }

                                if (fNeedReload) {
                                    LoadLogs(this.lstMessages);
                                }
                            }));
                        };

                    CanvasApplication.IProgressStatusProgressAsync =
                        CanvasApplication.ProgressStatusProgressAsync;

                    this.canvasSubmissionData.IsAsync = true;

                    //Get department checked selected
                    var departmentsList = this.GetDepartmentsChecked();
                    if (departmentsList != null) {
                        // Departments are shown but "All" and every department are unchecked: warn
                        // and skip the download; the finally block still runs.
                        if (!this.CheckIfSelected() && departmentsList.Count == 0) {
                            this.Invoke((MethodInvoker)(() => MessageBox.Show("At least one Department must be selected.", "Submission Download Warning")));
                            isSubmissionExecuted = false;
                        } else {
                            rawData = this.canvasSubmissionData.GetSubmissionData(submissionImportRequest, stats, cancelAction, departmentsList);
                        }
                    } else {
                        // Departments are hidden, so null is passed.
                        rawData = this.canvasSubmissionData.GetSubmissionData(submissionImportRequest, stats, cancelAction, departmentsList);
                    }
                } catch (CanvasException ce) {
                    log.Error(ce.Message);
                    // Canvas errors are shown through Invoke so the dialog opens on the UI thread;
                    // other exceptions leave Task.Run and surface at the await in the click
                    // handler.
                    this.Invoke((MethodInvoker)(() => MessageBox.Show(this, ce.Message, "Submission Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error)));
                } finally {
                    this.BeginInvoke((MethodInvoker)(() => {
                        this.pnlSpinner.Visible = false;
                        this.imgSpinner.Visible = false;
                        this.btnSubmission.Text = BUTTONMAINLABEL;
                        this.btnSubmission.Tag = BUTTONMAINTAG;
                        // Reads SecondsRange.EndSeconds, which one of the two range blocks in the
                        // click handler has set.
                        CanvasApplication.ApplicationSettings.LastSubmissionReceived =
                            Convert.ToInt64(submissionImportRequest.SecondsRange.EndSeconds);
                        CanvasApplication.ApplicationSettings.LastSubmissionAppSelected = this.cboAppNames.Text;


                        //Update Submission history
                        if (stats.TotalSubmissionsProcessed > 0) {
                            submissionImportRequest.ApplicationRequestHistory.LastResponseID = stats.LastResponseIdProcessed;

                            if (stats.LastResponseUploadDateTime.HasValue) {
                                submissionImportRequest.ApplicationRequestHistory.LastEndSecond = UnixTimeUtility.ConvertToUnixTimestamp(stats.LastResponseUploadDateTime.Value);
                            } else {
                                // Zero makes the next continue-from-last run start again at the
                                // Unix epoch.
                                submissionImportRequest.ApplicationRequestHistory.LastEndSecond = 0;
                            }
                        }

                        // Saved on every run, including a freshly created history, so the next
                        // lookup by form name finds it.
                        CanvasApplication.ApplicationRequestsHistory.setRequestHistory(
                            submissionImportRequest.ApplicationRequestHistory);

                        // Refreshes the End Date and Response ID labels from the history just
                        // saved.
                        setLastSubmissionEndDateValue();

                        if (this.rdoDownloadMap.Checked) {
                            CanvasApplication.ApplicationSettings.LastSubmissionMapSelected = this.cboMapConfiguration.Text;
                        }

                        // Persists the last end second, form name and, in map mode, map sheet
                        // name.
                        CanvasApplication.ApplicationSettingsStore.Write(
                            CanvasApplication.ApplicationSettings);
                    }));
                }
            });

            return rawData;
        }

        /// <summary>
        /// Close button (also the form's CancelButton, so Escape triggers it): signals any running
        /// download, then closes the form.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e) {
            if (this.Cancellation != null) {
                this.Cancellation.Cancel();
            }

            this.Close();
        }

        /// <summary>
        /// Fills the controls before first display. The form list is fetched synchronously, so the
        /// dialog appears only after the call returns; a Canvas error there is shown and leaves the
        /// form and department lists empty.
        /// </summary>
        private void frmSubmissions_Load(object sender, EventArgs e) {
            ArrayList arrayList = GetSheetNames();
            String PUBLISHED = "published";
            String PENDING = "pending";

            CanvasFormsData canvasFormsData = new CanvasFormsData();
            List<CanvasForm> canvasForms = new List<CanvasForm>();

            cboMapConfiguration.DataSource = arrayList;
            pnlSpinner.Visible = false;

            // Default range is today from midnight to 23:59; the click handler later adds 59
            // seconds to the end.
            DateTime fromDate = new DateTime(System.DateTime.Now.Year,
                System.DateTime.Now.Month, System.DateTime.Now.Day,
                0, 0, 0); ;

            DateTime toDate = new DateTime(System.DateTime.Now.Year,
                System.DateTime.Now.Month, System.DateTime.Now.Day,
                23, 59, 0);

            DateTime fromTime = new DateTime(System.DateTime.Now.Year,
                System.DateTime.Now.Month, System.DateTime.Now.Day,
                0, 0, 0); ;

            DateTime toTime = new DateTime(System.DateTime.Now.Year,
                System.DateTime.Now.Month, System.DateTime.Now.Day,
                23, 59, 0);

            this.dtpFromDate.Value = fromDate;
            this.dtpToDate.Value = toDate;
            this.dtpFromTime.Value = fromTime;
            this.dtpToTime.Value = toTime;

            // The token comes from a new source that nothing keeps, so this fetch cannot be
            // cancelled.
            System.Threading.CancellationToken ct = new CancellationTokenSource().Token;
            try {
                canvasFormsData.IsAsync = false;
                canvasForms = canvasFormsData.GetAllFormsData(
                    CanvasApplication.Configuration.BaseCanvasAPIURL,
                    CanvasApplication.Configuration.DefaultCredentialSet.Username,
                    CanvasApplication.Configuration.DefaultCredentialSet.Password,
                    ct,
                    CanvasApplication.Configuration.DefaultCredentialSet.UseApiKey,
                    CanvasApplication.Configuration.DefaultCredentialSet.ApiKey
                    );

                List<CanvasForm> publishedorPendingCanvasForms = new List<CanvasForm>();


                // Status is compared in lower case, so "Published" and "PENDING" both pass.
                publishedorPendingCanvasForms = canvasForms.FindAll(delegate (CanvasForm x) {
                    return x.Status.ToLower() == PUBLISHED || x.Status.ToLower() == PENDING;
                });
                // Keeps one form per name, so forms sharing a name appear once in the list.
                publishedorPendingCanvasForms = publishedorPendingCanvasForms.DistinctBy(s => s.Name).ToList();

                // Binding CanvasForm objects makes SelectedItem castable in the click handler; the
                // combo shows each Name.
                cboAppNames.DataSource = publishedorPendingCanvasForms;
                cboAppNames.DisplayMember = "Name";

                // The continue option is shown only when the configuration enables it; otherwise
                // it is hidden and forced off, so its range never applies.
                if (!(CanvasApplication.Configuration.ContinueFromLast)) {
                    pnlContinueFromLast.Visible = false;
                    pnlContinueFromLast.Enabled = false;
                    chkContinueFromLast.Checked = false;
                } else {
                    pnlContinueFromLast.Visible = true;
                    pnlContinueFromLast.Enabled = true;
                    chkContinueFromLast.Enabled = true;
                }

                LoadDepartmentsList();

                try {
                    // Setting index 0 on an empty list throws; that case is only logged.
                    if (this.cboAppNames.SelectedIndex == -1) {
                        this.cboAppNames.SelectedIndex = 0;
                    }
                } catch (Exception emsg) {
                    log.Error(emsg.Message);
                }

                try {
                    if (this.cboMapConfiguration.SelectedIndex == -1) {
                        this.cboMapConfiguration.SelectedIndex = 0;
                    }
                } catch (Exception emsg) {
                    log.Error(emsg.Message);
                }

            } catch (CanvasException ce) {
                log.Error(ce.Message);
                MessageBox.Show(this, ce.Message, "Submission Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Either builds the department checkboxes or, when the only department is named "First
        /// Department", hides the section and leaves pnlDepartments empty, which makes
        /// GetDepartmentsChecked return null.
        /// </summary>
        private void LoadDepartmentsList() {
            List<CanvasDepartmentModel> departmentsList = new List<CanvasDepartmentModel>();

            departmentsList = this.canvasDepartment.GetDepartments();

            if (departmentsList.Count == 1 && departmentsList[0].Name == "First Department") {
                // The hidden group frees space, so the options panel, tab control, spinner and the
                // window itself each move or shrink by 150 pixels.
                this.pnlDepartments.Visible = false;
                this.gbxDepartments.Visible = false;

                //compensate height in Submission Import Options panel
                this.pnlOptions.Top -= 150;

                //compensate height in Submissions -> Configuration tab
                this.tbcSubmissionContainer.Height -= 150;

                //compensate height in spinner
                this.pnlSpinner.Top -= 150;

                //compensate height in the entire window
                this.Height -= 150;
            } else {
                AddDepartments(departmentsList);
            }
        }

        /// <summary>
        /// Adds the "All" box at top 15 and one box per department 30 pixels apart, all checked:
        /// the first department at 45, the second at 75. The "All" box is always the panel's first
        /// control, which CheckIfSelected and CheckBox_CheckedChanged rely on.
        /// </summary>
        public void AddDepartments(List<CanvasDepartmentModel> departmentsList) {
            int top = 15;
            CheckBox cb;
            int left = 20;
            int localTop = top;
            int localLeft = left;
            int count = departmentsList.Count;

            //create checkbox for "All"
            cb = new CheckBox();
            cb.Tag = "All";
            cb.Text = "All";
            cb.Name = "All";
            cb.AutoSize = true;
            cb.Top = top;
            cb.Left = left;
            // Hooked to MouseClick rather than CheckedChanged, so when a department box clears
            // "All" in code the other departments keep their state.
            cb.MouseClick += new MouseEventHandler(this.CheckBoxAll_MouseClick);
            cb.Checked = true;
            this.pnlDepartments.Controls.Add(cb);

            int pos = 0;
            for (int i = 0; i < count; i++) {
                cb = new CheckBox();
                cb.Tag = i.ToString();
                // Doubled ampersands display literally instead of becoming a mnemonic;
                // GetDepartmentsChecked undoes this. Names are Department0, Department1 and so on,
                // none starting with "img".
                cb.Text = departmentsList[i].Name.Replace("&", "&&");
                cb.Name = "Department" + i;
                cb.AutoSize = true;
                localTop = localTop + 30;
                cb.Top = localTop;
                cb.Left = localLeft;
                cb.Checked = true;
                cb.CheckedChanged += new EventHandler(this.CheckBox_CheckedChanged);
                this.pnlDepartments.Controls.Add(cb);
                pos++;
            }
        }

        /// <summary>
        /// Unchecking any department clears "All"; checking one back does not restore it, even when
        /// every department ends up checked.
        /// </summary>
        private void CheckBox_CheckedChanged(object sender, EventArgs e) {
            var checkBox = (CheckBox)sender;
            if (!checkBox.Checked) {
                ((CheckBox)this.pnlDepartments.Controls[0]).Checked = false;
            }
        }

        /// <summary>
        /// Runs after the click has toggled "All", and copies its new state to every panel control,
        /// "All" included, each cast to CheckBox.
        /// </summary>
        private void CheckBoxAll_MouseClick(object sender, EventArgs e) {
            var allCheckBox = (CheckBox)sender;
            var controls = this.pnlDepartments.Controls;
            foreach (var control in controls) {
                if (allCheckBox.Checked) {
                    ((CheckBox)control).Checked = true;
                } else {
                    ((CheckBox)control).Checked = false;
                }
            }
        }

        private Boolean IsValidDateRange(DateTime startDate, DateTime endDate) {
            return startDate <= endDate;
        }

        private void checkChangedSubmissionClose(object sender, EventArgs e) {
            if (this.checkBoxSubmissionClose.Checked) {
                boolCloseWindowCheckbox = true;
            } else {
                boolCloseWindowCheckbox = false;
            }
        }

        private void dateTimePicker1_ValueChanged(object sender, EventArgs e) {

        }

        /// <summary>
        /// The map-sheet list is usable only in map mode; the designer starts it disabled to match
        /// the automatic default.
        /// </summary>
        private void btnCustomMapChecked(object sender, EventArgs e) {
            if (this.rdoDownloadMap.Checked) {
                this.cboMapConfiguration.Enabled = true;
            } else {
                this.cboMapConfiguration.Enabled = false;
            }
        }

        private void btnDateRangeChecked(object sender, EventArgs e) {

        }

        /// <summary>
        /// Index 1 is the Log tab, where the detail-log checkbox appears; index 0 hides it and any
        /// other index leaves it as is.
        /// </summary>
        private void logEntriesVisible(object sender, EventArgs e) {
            switch (this.tbcSubmissionContainer.SelectedIndex) {
                case 0:
                    this.checkBoxShowDEBUGLogEntries.Visible = false;
                    break;
                case 1:
                    this.checkBoxShowDEBUGLogEntries.Visible = true;
                    break;
            }
        }

        private void lstMessages_SelectedIndexChanged(object sender, EventArgs e) {

        }

        /// <summary>
        /// Cuts the name to EXCEL_SPREADSHEET_NAME_MAX characters and replaces each of : \ / ? * [
        /// ] with an underscore, e.g. "Q1/Q2 [draft]" becomes "Q1_Q2 _draft_".
        /// </summary>
        public static string CreateValidWorksheetName(string name) {
            StringBuilder builder;
            if (name.Length <= WorksheetConfigurationStoreConstants.EXCEL_SPREADSHEET_NAME_MAX) {
                builder = new StringBuilder(name);
            } else {
                builder = new StringBuilder(name, 0, WorksheetConfigurationStoreConstants.EXCEL_SPREADSHEET_NAME_MAX, WorksheetConfigurationStoreConstants.EXCEL_SPREADSHEET_NAME_MAX);
            }

            for (int index = 0; index < builder.Length; index++) {
                if (builder[index] == ':' || builder[index] == '\\' || builder[index] == '/'
                    || builder[index] == '?' || builder[index] == '*' || builder[index] == '[' || builder[index] == ']') {
                    builder[index] = '_';
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// While continuing from the last download the date panel is disabled, since that range
        /// replaces the picked one; the labels are refreshed either way.
        /// </summary>
        private void chkContinueFromLast_CheckedChanged(object sender, EventArgs e) {

            if (this.chkContinueFromLast.Checked) {
                this.pnlDateContainer.Enabled = false;
            } else {
                this.pnlDateContainer.Enabled = true;
            }
            setLastSubmissionEndDateValue();
        }

        /// <summary>
        /// Keeps the history labels in step with the selected form.
        /// </summary>
        private void cboAppNames_SelectedValueChanged(object sender, EventArgs e) {
            setLastSubmissionEndDateValue();
        }

        /// <summary>
        /// Shows the stored end time and response ID for the selected form when continue-from-last
        /// is checked; otherwise, or when no history exists, the labels show placeholders.
        /// </summary>
        private void setLastSubmissionEndDateValue() {
            if (this.chkContinueFromLast.Checked) {
                SolleVex.Configuration.ApplicationRequestHistory arh =
                    CanvasApplication.ApplicationRequestsHistory.getRequestHistory(this.cboAppNames.Text,
                        SolleVex.Configuration.ApplicationRequestHistory.REQUEST_TYPE.SUBMISSION);
                if (arh == null) {
                    this.lblLastSubmissionEndDateValue.Text = "(none)";
                    this.lblLastResponseIDValue.Text = "none";
                } else {
                    // The end second is converted to local time and shown as month/day/year,
                    // 12-hour time with AM/PM and the UTC offset, wrapped in parentheses.
                    DateTime dt = UnixTimeUtility.ConvertToLocalDateTime(arh.LastEndSecond);
                    this.lblLastSubmissionEndDateValue.Text = string.Format("({0:M/d/yyyy hh:mm:ss tt zzz})", dt);
                    this.lblLastResponseIDValue.Text = arh.LastResponseID; 
                }
            } else {
                this.lblLastSubmissionEndDateValue.Text = "(none)";
                this.lblLastResponseIDValue.Text = "none";
            }



        }

        private void frmSubmissions_Shown(object sender, EventArgs e) {
        }

        /// <summary>
        /// Disposes the designer's component container, when one exists, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the controls and wires their events. Initial states matter to the handlers:
        /// automatic download and date range are checked, the map list and continue checkbox start
        /// disabled, the detail-log box is checked but hidden, and the main button starts with the
        /// Start tag and Download caption.
        /// </summary>
        private void InitializeComponent() {
            this.tbcSubmissionContainer = new System.Windows.Forms.TabControl();
            this.tbpSubmission = new System.Windows.Forms.TabPage();
            this.pnlOptions = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.chkAppendData = new System.Windows.Forms.CheckBox();
            this.pnlContinueFromLast = new System.Windows.Forms.Panel();
            this.lblLastResponseIDValue = new System.Windows.Forms.Label();
            this.lblLastResponseID = new System.Windows.Forms.Label();
            this.lblLastSubmissionEndDateValue = new System.Windows.Forms.Label();
            this.lblLastSubmissionEndDateTxt = new System.Windows.Forms.Label();
            this.chkContinueFromLast = new System.Windows.Forms.CheckBox();
            this.pnlDateContainer = new System.Windows.Forms.Panel();
            this.dtpToTime = new System.Windows.Forms.DateTimePicker();
            this.dtpFromTime = new System.Windows.Forms.DateTimePicker();
            this.rdoDateRange = new System.Windows.Forms.RadioButton();
            this.lblTo = new System.Windows.Forms.Label();
            this.dtpFromDate = new System.Windows.Forms.DateTimePicker();
            this.dtpToDate = new System.Windows.Forms.DateTimePicker();
            this.gbxDepartments = new System.Windows.Forms.GroupBox();
            this.pnlDepartments = new System.Windows.Forms.Panel();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.rdoDownloadMap = new System.Windows.Forms.RadioButton();
            this.rdoDownloadAutomatically = new System.Windows.Forms.RadioButton();
            this.lblApplication = new System.Windows.Forms.Label();
            this.cboAppNames = new System.Windows.Forms.ComboBox();
            this.cboMapConfiguration = new System.Windows.Forms.ComboBox();
            this.lblMapSheet = new System.Windows.Forms.Label();
            this.tbpSubmissionLog = new System.Windows.Forms.TabPage();
            this.lstMessages = new System.Windows.Forms.ListBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSubmission = new System.Windows.Forms.Button();
            this.checkBoxShowDEBUGLogEntries = new System.Windows.Forms.CheckBox();
            this.checkBoxSubmissionClose = new System.Windows.Forms.CheckBox();
            this.pnlSpinner = new System.Windows.Forms.Panel();
            this.imgSpinner = new System.Windows.Forms.PictureBox();
            this.tbcSubmissionContainer.SuspendLayout();
            this.tbpSubmission.SuspendLayout();
            this.pnlOptions.SuspendLayout();
            this.panel2.SuspendLayout();
            this.pnlContinueFromLast.SuspendLayout();
            this.pnlDateContainer.SuspendLayout();
            this.gbxDepartments.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.tbpSubmissionLog.SuspendLayout();
            this.pnlSpinner.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgSpinner)).BeginInit();
            this.SuspendLayout();
            // 
            // tbcSubmissionContainer
            // 
            this.tbcSubmissionContainer.Controls.Add(this.tbpSubmission);
            this.tbcSubmissionContainer.Controls.Add(this.tbpSubmissionLog);
            this.tbcSubmissionContainer.Location = new System.Drawing.Point(16, 15);
            this.tbcSubmissionContainer.Margin = new System.Windows.Forms.Padding(4);
            this.tbcSubmissionContainer.Name = "tbcSubmissionContainer";
            this.tbcSubmissionContainer.SelectedIndex = 0;
            this.tbcSubmissionContainer.Size = new System.Drawing.Size(804, 650);
            this.tbcSubmissionContainer.TabIndex = 0;
            this.tbcSubmissionContainer.TabStop = false;
            this.tbcSubmissionContainer.SelectedIndexChanged += new System.EventHandler(this.logEntriesVisible);
            // 
            // tbpSubmission
            // 
            this.tbpSubmission.Controls.Add(this.pnlOptions);
            this.tbpSubmission.Controls.Add(this.gbxDepartments);
            this.tbpSubmission.Controls.Add(this.pnlTop);
            this.tbpSubmission.Controls.Add(this.lblApplication);
            this.tbpSubmission.Controls.Add(this.cboAppNames);
            this.tbpSubmission.Controls.Add(this.cboMapConfiguration);
            this.tbpSubmission.Controls.Add(this.lblMapSheet);
            this.tbpSubmission.Location = new System.Drawing.Point(4, 25);
            this.tbpSubmission.Margin = new System.Windows.Forms.Padding(4);
            this.tbpSubmission.Name = "tbpSubmission";
            this.tbpSubmission.Padding = new System.Windows.Forms.Padding(4);
            this.tbpSubmission.Size = new System.Drawing.Size(796, 621);
            this.tbpSubmission.TabIndex = 0;
            this.tbpSubmission.Text = "Configuration";
            this.tbpSubmission.UseVisualStyleBackColor = true;
            // 
            // pnlOptions
            // 
            this.pnlOptions.Controls.Add(this.panel2);
            this.pnlOptions.Controls.Add(this.pnlContinueFromLast);
            this.pnlOptions.Controls.Add(this.pnlDateContainer);
            this.pnlOptions.Location = new System.Drawing.Point(8, 405);
            this.pnlOptions.Margin = new System.Windows.Forms.Padding(4);
            this.pnlOptions.Name = "pnlOptions";
            this.pnlOptions.Size = new System.Drawing.Size(765, 212);
            this.pnlOptions.TabIndex = 12;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.chkAppendData);
            this.panel2.Location = new System.Drawing.Point(15, 64);
            this.panel2.Margin = new System.Windows.Forms.Padding(4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(740, 52);
            this.panel2.TabIndex = 13;
            // 
            // chkAppendData
            // 
            this.chkAppendData.AutoSize = true;
            this.chkAppendData.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.chkAppendData.Location = new System.Drawing.Point(4, 11);
            this.chkAppendData.Margin = new System.Windows.Forms.Padding(4);
            this.chkAppendData.Name = "chkAppendData";
            this.chkAppendData.Size = new System.Drawing.Size(341, 24);
            this.chkAppendData.TabIndex = 4;
            this.chkAppendData.Text = "Append submission data to existing sheet";
            this.chkAppendData.UseVisualStyleBackColor = true;
            // 
            // pnlContinueFromLast
            // 
            this.pnlContinueFromLast.Controls.Add(this.lblLastResponseIDValue);
            this.pnlContinueFromLast.Controls.Add(this.lblLastResponseID);
            this.pnlContinueFromLast.Controls.Add(this.lblLastSubmissionEndDateValue);
            this.pnlContinueFromLast.Controls.Add(this.lblLastSubmissionEndDateTxt);
            this.pnlContinueFromLast.Controls.Add(this.chkContinueFromLast);
            this.pnlContinueFromLast.Location = new System.Drawing.Point(15, 113);
            this.pnlContinueFromLast.Margin = new System.Windows.Forms.Padding(4);
            this.pnlContinueFromLast.Name = "pnlContinueFromLast";
            this.pnlContinueFromLast.Size = new System.Drawing.Size(431, 97);
            this.pnlContinueFromLast.TabIndex = 12;
            // 
            // lblLastResponseIDValue
            // 
            this.lblLastResponseIDValue.AutoSize = true;
            this.lblLastResponseIDValue.Location = new System.Drawing.Point(132, 69);
            this.lblLastResponseIDValue.Name = "lblLastResponseIDValue";
            this.lblLastResponseIDValue.Size = new System.Drawing.Size(50, 17);
            this.lblLastResponseIDValue.TabIndex = 11;
            this.lblLastResponseIDValue.Text = "(none)";
            // 
            // lblLastResponseID
            // 
            this.lblLastResponseID.AutoSize = true;
            this.lblLastResponseID.Location = new System.Drawing.Point(32, 69);
            this.lblLastResponseID.Name = "lblLastResponseID";
            this.lblLastResponseID.Size = new System.Drawing.Size(93, 17);
            this.lblLastResponseID.TabIndex = 10;
            this.lblLastResponseID.Text = "Response ID:";
            // 
            // lblLastSubmissionEndDateValue
            // 
            this.lblLastSubmissionEndDateValue.AutoSize = true;
            this.lblLastSubmissionEndDateValue.Location = new System.Drawing.Point(132, 39);
            this.lblLastSubmissionEndDateValue.Name = "lblLastSubmissionEndDateValue";
            this.lblLastSubmissionEndDateValue.Size = new System.Drawing.Size(50, 17);
            this.lblLastSubmissionEndDateValue.TabIndex = 9;
            this.lblLastSubmissionEndDateValue.Text = "(none)";
            // 
            // lblLastSubmissionEndDateTxt
            // 
            this.lblLastSubmissionEndDateTxt.AutoSize = true;
            this.lblLastSubmissionEndDateTxt.Location = new System.Drawing.Point(32, 39);
            this.lblLastSubmissionEndDateTxt.Name = "lblLastSubmissionEndDateTxt";
            this.lblLastSubmissionEndDateTxt.Size = new System.Drawing.Size(75, 17);
            this.lblLastSubmissionEndDateTxt.TabIndex = 8;
            this.lblLastSubmissionEndDateTxt.Text = "End Date: ";
            // 
            // chkContinueFromLast
            // 
            this.chkContinueFromLast.AutoSize = true;
            this.chkContinueFromLast.Enabled = false;
            this.chkContinueFromLast.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.chkContinueFromLast.Location = new System.Drawing.Point(4, 11);
            this.chkContinueFromLast.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.chkContinueFromLast.Name = "chkContinueFromLast";
            this.chkContinueFromLast.Size = new System.Drawing.Size(243, 24);
            this.chkContinueFromLast.TabIndex = 7;
            this.chkContinueFromLast.Text = "Continue from last download";
            this.chkContinueFromLast.UseVisualStyleBackColor = true;
            this.chkContinueFromLast.CheckedChanged += new System.EventHandler(this.chkContinueFromLast_CheckedChanged);
            // 
            // pnlDateContainer
            // 
            this.pnlDateContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlDateContainer.Controls.Add(this.dtpToTime);
            this.pnlDateContainer.Controls.Add(this.dtpFromTime);
            this.pnlDateContainer.Controls.Add(this.rdoDateRange);
            this.pnlDateContainer.Controls.Add(this.lblTo);
            this.pnlDateContainer.Controls.Add(this.dtpFromDate);
            this.pnlDateContainer.Controls.Add(this.dtpToDate);
            this.pnlDateContainer.Location = new System.Drawing.Point(15, 14);
            this.pnlDateContainer.Margin = new System.Windows.Forms.Padding(4);
            this.pnlDateContainer.Name = "pnlDateContainer";
            this.pnlDateContainer.Size = new System.Drawing.Size(740, 52);
            this.pnlDateContainer.TabIndex = 11;
            // 
            // dtpToTime
            // 
            this.dtpToTime.CustomFormat = "hh:mm tt";
            this.dtpToTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.dtpToTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpToTime.Location = new System.Drawing.Point(625, 11);
            this.dtpToTime.Margin = new System.Windows.Forms.Padding(4);
            this.dtpToTime.Name = "dtpToTime";
            this.dtpToTime.ShowUpDown = true;
            this.dtpToTime.Size = new System.Drawing.Size(100, 26);
            this.dtpToTime.TabIndex = 4;
            // 
            // dtpFromTime
            // 
            this.dtpFromTime.CustomFormat = "hh:mm tt";
            this.dtpFromTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.dtpFromTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpFromTime.Location = new System.Drawing.Point(325, 11);
            this.dtpFromTime.Margin = new System.Windows.Forms.Padding(4);
            this.dtpFromTime.Name = "dtpFromTime";
            this.dtpFromTime.ShowUpDown = true;
            this.dtpFromTime.Size = new System.Drawing.Size(100, 26);
            this.dtpFromTime.TabIndex = 2;
            // 
            // rdoDateRange
            // 
            this.rdoDateRange.AutoSize = true;
            this.rdoDateRange.Checked = true;
            this.rdoDateRange.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.rdoDateRange.Location = new System.Drawing.Point(4, 11);
            this.rdoDateRange.Margin = new System.Windows.Forms.Padding(4);
            this.rdoDateRange.Name = "rdoDateRange";
            this.rdoDateRange.Size = new System.Drawing.Size(124, 24);
            this.rdoDateRange.TabIndex = 0;
            this.rdoDateRange.TabStop = true;
            this.rdoDateRange.Text = "Date Range:";
            this.rdoDateRange.UseVisualStyleBackColor = true;
            // 
            // lblTo
            // 
            this.lblTo.AutoSize = true;
            this.lblTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblTo.Location = new System.Drawing.Point(435, 17);
            this.lblTo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(23, 20);
            this.lblTo.TabIndex = 100;
            this.lblTo.Text = "to";
            // 
            // dtpFromDate
            // 
            this.dtpFromDate.CustomFormat = "MM/dd/yyyy";
            this.dtpFromDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.dtpFromDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpFromDate.Location = new System.Drawing.Point(164, 11);
            this.dtpFromDate.Margin = new System.Windows.Forms.Padding(4);
            this.dtpFromDate.Name = "dtpFromDate";
            this.dtpFromDate.Size = new System.Drawing.Size(152, 26);
            this.dtpFromDate.TabIndex = 1;
            // 
            // dtpToDate
            // 
            this.dtpToDate.CustomFormat = "MM/dd/yyyy";
            this.dtpToDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.dtpToDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpToDate.Location = new System.Drawing.Point(469, 11);
            this.dtpToDate.Margin = new System.Windows.Forms.Padding(4);
            this.dtpToDate.Name = "dtpToDate";
            this.dtpToDate.Size = new System.Drawing.Size(147, 26);
            this.dtpToDate.TabIndex = 3;
            // 
            // gbxDepartments
            // 
            this.gbxDepartments.Controls.Add(this.pnlDepartments);
            this.gbxDepartments.Location = new System.Drawing.Point(8, 228);
            this.gbxDepartments.Margin = new System.Windows.Forms.Padding(4);
            this.gbxDepartments.Name = "gbxDepartments";
            this.gbxDepartments.Padding = new System.Windows.Forms.Padding(4);
            this.gbxDepartments.Size = new System.Drawing.Size(747, 172);
            this.gbxDepartments.TabIndex = 11;
            this.gbxDepartments.TabStop = false;
            this.gbxDepartments.Text = "Departments";
            // 
            // pnlDepartments
            // 
            this.pnlDepartments.AutoScroll = true;
            this.pnlDepartments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDepartments.Location = new System.Drawing.Point(4, 19);
            this.pnlDepartments.Margin = new System.Windows.Forms.Padding(4);
            this.pnlDepartments.Name = "pnlDepartments";
            this.pnlDepartments.Size = new System.Drawing.Size(739, 149);
            this.pnlDepartments.TabIndex = 0;
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.rdoDownloadMap);
            this.pnlTop.Controls.Add(this.rdoDownloadAutomatically);
            this.pnlTop.Location = new System.Drawing.Point(8, 9);
            this.pnlTop.Margin = new System.Windows.Forms.Padding(4);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(743, 80);
            this.pnlTop.TabIndex = 0;
            // 
            // rdoDownloadMap
            // 
            this.rdoDownloadMap.AutoSize = true;
            this.rdoDownloadMap.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.rdoDownloadMap.Location = new System.Drawing.Point(4, 44);
            this.rdoDownloadMap.Margin = new System.Windows.Forms.Padding(4);
            this.rdoDownloadMap.Name = "rdoDownloadMap";
            this.rdoDownloadMap.Size = new System.Drawing.Size(409, 24);
            this.rdoDownloadMap.TabIndex = 1;
            this.rdoDownloadMap.TabStop = true;
            this.rdoDownloadMap.Text = "Download Submissions with Column Map Provided";
            this.rdoDownloadMap.UseVisualStyleBackColor = true;
            this.rdoDownloadMap.CheckedChanged += new System.EventHandler(this.btnCustomMapChecked);
            // 
            // rdoDownloadAutomatically
            // 
            this.rdoDownloadAutomatically.AutoSize = true;
            this.rdoDownloadAutomatically.Checked = true;
            this.rdoDownloadAutomatically.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.rdoDownloadAutomatically.Location = new System.Drawing.Point(4, 11);
            this.rdoDownloadAutomatically.Margin = new System.Windows.Forms.Padding(4);
            this.rdoDownloadAutomatically.Name = "rdoDownloadAutomatically";
            this.rdoDownloadAutomatically.Size = new System.Drawing.Size(205, 24);
            this.rdoDownloadAutomatically.TabIndex = 0;
            this.rdoDownloadAutomatically.TabStop = true;
            this.rdoDownloadAutomatically.Text = "Download Submissions";
            this.rdoDownloadAutomatically.UseVisualStyleBackColor = true;
            // 
            // lblApplication
            // 
            this.lblApplication.AutoSize = true;
            this.lblApplication.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblApplication.Location = new System.Drawing.Point(7, 156);
            this.lblApplication.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblApplication.Name = "lblApplication";
            this.lblApplication.Size = new System.Drawing.Size(96, 20);
            this.lblApplication.TabIndex = 2;
            this.lblApplication.Text = "Application:";
            // 
            // cboAppNames
            // 
            this.cboAppNames.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboAppNames.DropDownHeight = 160;
            this.cboAppNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAppNames.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.cboAppNames.FormattingEnabled = true;
            this.cboAppNames.IntegralHeight = false;
            this.cboAppNames.Location = new System.Drawing.Point(8, 181);
            this.cboAppNames.Margin = new System.Windows.Forms.Padding(4);
            this.cboAppNames.Name = "cboAppNames";
            this.cboAppNames.Size = new System.Drawing.Size(745, 28);
            this.cboAppNames.Sorted = false;
            this.cboAppNames.TabIndex = 2;
            this.cboAppNames.SelectedValueChanged += new System.EventHandler(this.cboAppNames_SelectedValueChanged);
            // 
            // cboMapConfiguration
            // 
            this.cboMapConfiguration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMapConfiguration.BackColor = System.Drawing.SystemColors.Window;
            this.cboMapConfiguration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMapConfiguration.Enabled = false;
            this.cboMapConfiguration.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.cboMapConfiguration.FormattingEnabled = true;
            this.cboMapConfiguration.IntegralHeight = false;
            this.cboMapConfiguration.Location = new System.Drawing.Point(8, 117);
            this.cboMapConfiguration.Margin = new System.Windows.Forms.Padding(4);
            this.cboMapConfiguration.Name = "cboMapConfiguration";
            this.cboMapConfiguration.Size = new System.Drawing.Size(745, 28);
            this.cboMapConfiguration.TabIndex = 1;
            // 
            // lblMapSheet
            // 
            this.lblMapSheet.AutoSize = true;
            this.lblMapSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblMapSheet.Location = new System.Drawing.Point(4, 92);
            this.lblMapSheet.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMapSheet.Name = "lblMapSheet";
            this.lblMapSheet.Size = new System.Drawing.Size(94, 20);
            this.lblMapSheet.TabIndex = 0;
            this.lblMapSheet.Text = "Map Sheet:";
            // 
            // tbpSubmissionLog
            // 
            this.tbpSubmissionLog.Controls.Add(this.lstMessages);
            this.tbpSubmissionLog.Location = new System.Drawing.Point(4, 25);
            this.tbpSubmissionLog.Margin = new System.Windows.Forms.Padding(4);
            this.tbpSubmissionLog.Name = "tbpSubmissionLog";
            this.tbpSubmissionLog.Padding = new System.Windows.Forms.Padding(4);
            this.tbpSubmissionLog.Size = new System.Drawing.Size(796, 621);
            this.tbpSubmissionLog.TabIndex = 1;
            this.tbpSubmissionLog.Text = "Log";
            this.tbpSubmissionLog.UseVisualStyleBackColor = true;
            // 
            // lstMessages
            // 
            this.lstMessages.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lstMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstMessages.FormattingEnabled = true;
            this.lstMessages.HorizontalScrollbar = true;
            this.lstMessages.ItemHeight = 16;
            this.lstMessages.Location = new System.Drawing.Point(4, 4);
            this.lstMessages.Margin = new System.Windows.Forms.Padding(4);
            this.lstMessages.Name = "lstMessages";
            this.lstMessages.Size = new System.Drawing.Size(788, 613);
            this.lstMessages.TabIndex = 1;
            this.lstMessages.SelectedIndexChanged += new System.EventHandler(this.lstMessages_SelectedIndexChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCancel.Location = new System.Drawing.Point(712, 668);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(107, 32);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "&Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSubmission
            // 
            this.btnSubmission.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSubmission.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.btnSubmission.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSubmission.Location = new System.Drawing.Point(597, 668);
            this.btnSubmission.Margin = new System.Windows.Forms.Padding(4);
            this.btnSubmission.Name = "btnSubmission";
            this.btnSubmission.Size = new System.Drawing.Size(107, 32);
            this.btnSubmission.TabIndex = 2;
            this.btnSubmission.Tag = BUTTONMAINTAG;
            this.btnSubmission.Text = BUTTONMAINLABEL;
            this.btnSubmission.UseVisualStyleBackColor = true;
            this.btnSubmission.Click += new System.EventHandler(this.btnSubmission_Click);
            // 
            // checkBoxShowDEBUGLogEntries
            // 
            this.checkBoxShowDEBUGLogEntries.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxShowDEBUGLogEntries.AutoSize = true;
            this.checkBoxShowDEBUGLogEntries.Checked = true;
            this.checkBoxShowDEBUGLogEntries.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowDEBUGLogEntries.Location = new System.Drawing.Point(16, 671);
            this.checkBoxShowDEBUGLogEntries.Margin = new System.Windows.Forms.Padding(4);
            this.checkBoxShowDEBUGLogEntries.Name = "checkBoxShowDEBUGLogEntries";
            this.checkBoxShowDEBUGLogEntries.Size = new System.Drawing.Size(193, 21);
            this.checkBoxShowDEBUGLogEntries.TabIndex = 100;
            this.checkBoxShowDEBUGLogEntries.TabStop = false;
            this.checkBoxShowDEBUGLogEntries.Text = "Show detail log messages";
            this.checkBoxShowDEBUGLogEntries.UseVisualStyleBackColor = true;
            this.checkBoxShowDEBUGLogEntries.Visible = false;
            // 
            // checkBoxSubmissionClose
            // 
            this.checkBoxSubmissionClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxSubmissionClose.AutoSize = true;
            this.checkBoxSubmissionClose.Location = new System.Drawing.Point(605, 706);
            this.checkBoxSubmissionClose.Margin = new System.Windows.Forms.Padding(4);
            this.checkBoxSubmissionClose.Name = "checkBoxSubmissionClose";
            this.checkBoxSubmissionClose.Size = new System.Drawing.Size(211, 21);
            this.checkBoxSubmissionClose.TabIndex = 1;
            this.checkBoxSubmissionClose.Text = "Close window after download";
            this.checkBoxSubmissionClose.UseVisualStyleBackColor = true;
            this.checkBoxSubmissionClose.CheckedChanged += new System.EventHandler(this.checkChangedSubmissionClose);
            // 
            // pnlSpinner
            // 
            this.pnlSpinner.Controls.Add(this.imgSpinner);
            this.pnlSpinner.Location = new System.Drawing.Point(380, 675);
            this.pnlSpinner.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.pnlSpinner.Name = "pnlSpinner";
            this.pnlSpinner.Size = new System.Drawing.Size(76, 42);
            this.pnlSpinner.TabIndex = 101;
            // 
            // imgSpinner
            // 
            this.imgSpinner.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.imgSpinner.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.imgSpinner.Image = global::SolleVex.Properties.Resources.loading_spinner;
            this.imgSpinner.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.imgSpinner.Location = new System.Drawing.Point(17, 6);
            this.imgSpinner.Margin = new System.Windows.Forms.Padding(4);
            this.imgSpinner.Name = "imgSpinner";
            this.imgSpinner.Size = new System.Drawing.Size(37, 35);
            this.imgSpinner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.imgSpinner.TabIndex = 6;
            this.imgSpinner.TabStop = false;
            // 
            // frmSubmissions
            // 
            this.AcceptButton = this.btnSubmission;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(836, 734);
            this.Controls.Add(this.pnlSpinner);
            this.Controls.Add(this.checkBoxSubmissionClose);
            this.Controls.Add(this.checkBoxShowDEBUGLogEntries);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSubmission);
            this.Controls.Add(this.tbcSubmissionContainer);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(845, 476);
            this.Name = "frmSubmissions";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Submission Download";
            this.Load += new System.EventHandler(this.frmSubmissions_Load);
            this.Shown += new System.EventHandler(this.frmSubmissions_Shown);
            this.tbcSubmissionContainer.ResumeLayout(false);
            this.tbpSubmission.ResumeLayout(false);
            this.tbpSubmission.PerformLayout();
            this.pnlOptions.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.pnlContinueFromLast.ResumeLayout(false);
            this.pnlContinueFromLast.PerformLayout();
            this.pnlDateContainer.ResumeLayout(false);
            this.pnlDateContainer.PerformLayout();
            this.gbxDepartments.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.tbpSubmissionLog.ResumeLayout(false);
            this.pnlSpinner.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imgSpinner)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
