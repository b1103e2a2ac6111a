/*
 * Shows a dialog where the user picks one or more worksheets, sets the append and
 * first-column-user-group options and, when several departments exist, a department. It then posts
 * that request through CanvasReferenceData on a pool thread. The upload button switches between
 * start and cancel according to its Tag. The inherited Cancellation source ties that button, the
 * Cancel button and the background finally block together. Progress messages arrive through a
 * Progress handler installed on CanvasApplication, are marshalled to the UI thread and shown in
 * lstMessages on the log tab. isUploading and the spinner controls track whether a post is
 * running.
 */
using SolleVex.Classes;
using SolleVex.Configuration;
using SolleVex.Exceptions;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SolleVex.UserForms
{
    public class frmReferenceData : BaseForm
    {
        private const string BUTTONMAINLABEL = "&Upload";
        private const string BUTTONMAINTAG = "Start";
        /// <summary>
        /// Used as both the button text and the Tag during an upload, so the Tag test in
        /// btnUpdate_Click routes the next click to the cancel branch.
        /// </summary>
        private const string BUTTONCANCELTAG = "Cancel";
        /// <summary>
        /// Mirrors checkBoxReferenceClose; when set, btnUpdate_Click closes the dialog once its
        /// start or cancel branch has finished.
        /// </summary>
        private bool boolCloseWindowCheckbox;
        private bool boolDisplaySuccess;
        private IContainer components;
        private Label lblPickSheets;
        private ListBox lstSheetNames;
        private CheckBox chkAppendData;
        private Button btnUpdate;
        private Button btnCancel;
        private TabControl tbcReferenceUpdateContainer;
        private TabPage tbpReferenceUpdate;
        private TabPage tbpReferenceUpldateLog;
        private ListBox lstMessages;
        private CheckBox checkBoxShowDEBUGLogEntries;
        private Panel pnlSpinner;
        private PictureBox imgSpinner;
        private CheckBox checkBoxReferenceClose;
        private CheckBox chkFirstColumnIsUserGroup;
        private Label lbDepartments;
        private ComboBox cbxDepartments;
        private readonly CanvasReferenceData canvasReferenceData = new CanvasReferenceData();
        private readonly CanvasDepartment canvasDepartment = new CanvasDepartment();
        /// <summary>
        /// Geometry that HideSpinner gives back to imgSpinner after ShowSpinner has moved and
        /// resized it.
        /// </summary>
        private readonly int panelXHidden = 203;
        private readonly int panelYHidden = 231;
        private readonly int panelWidthSizeHidden = 76;
        private readonly int panelHeightSizeHidden = 42;
        /// <summary>
        /// Set to true after validation passes, and cleared by the cancel branch, the catch blocks
        /// or the finally block of the background work; the tab Enter handlers read it to toggle
        /// pnlSpinner.
        /// </summary>
        private bool isUploading = false;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public frmReferenceData()
        {
            InitializeComponent();
        }

        private void frmReferenceData_Load(object sender, EventArgs e)
        {
            ArrayList worksheetList = GetSheetNames();
            this.lstSheetNames.DataSource = worksheetList;
            this.pnlSpinner.Visible = false;
            LoadDepartmentsList();
        }

        private void LoadDepartmentsList()
        {
            List<CanvasDepartmentModel> departments = new List<CanvasDepartmentModel>();

            departments = canvasDepartment.GetDepartments();

            // A single department named "First Department" hides the picker, so the combo stays
            // empty and btnUpdate_Click sends an empty department string.
            if (departments.Count == 1 && departments[0].Name == "First Department")
            {
                lbDepartments.Visible = false;
                cbxDepartments.Visible = false;
            }
            else
            {
                AddDepartmentsToCombobox(departments);
            }
        }

        private void AddDepartmentsToCombobox(List<CanvasDepartmentModel> departmentsList)
        {
            // "(default)" always comes first and is selected, so an upload made without touching
            // the combo sends that text as the department.
            cbxDepartments.Items.Add("(default)");

            foreach (CanvasDepartmentModel department in departmentsList)
            {
                cbxDepartments.Items.Add(department.Name);
            }

            cbxDepartments.SelectedIndex = 0;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancellation is null until the first upload starts, hence the check.
            if (Cancellation != null)
            {
                Cancellation.Cancel();
            }
            this.Close();
        }

        private async void btnUpdate_Click(object sender, EventArgs e)
        {
            // The Tag, not the text, decides the branch: BUTTONMAINTAG starts an upload, and
            // anything else cancels the running one.
            if (this.btnUpdate.Tag.ToString() == BUTTONMAINTAG)
            {
                boolDisplaySuccess = true;

                try
                {
                    // Throws CanvasException before any state changes, so the matching catch shows
                    // the message while the button and spinner stay idle.
                    ValidateControls();

                    isUploading = true;

                    ShowSpinner();
                    this.btnUpdate.Text = BUTTONCANCELTAG;
                    this.btnUpdate.Tag = BUTTONCANCELTAG;
                    // Each upload gets its own source, and the token is captured now, so a
                    // cancelled earlier run still checks its own token in its finally block.
                    Cancellation = new CancellationTokenSource();

                    ReferenceUpdateRequest referenceUpdateData = new ReferenceUpdateRequest();
                    ReferenceUpdateWorksheet worksheetUpdate;

                    // One worksheet entry per selected sheet, all with the same checkbox values;
                    // three selected sheets give three entries.
                    for (int i = 0; i <= (this.lstSheetNames.SelectedItems.Count - 1); i++)
                    {
                        worksheetUpdate = new ReferenceUpdateWorksheet();

                        worksheetUpdate.WorksheetName = this.lstSheetNames.SelectedItems[i].ToString();
                        worksheetUpdate.FirstColumnIsUserGroup = this.chkFirstColumnIsUserGroup.Checked;
                        worksheetUpdate.Append = this.chkAppendData.Checked;

                        referenceUpdateData.Worksheets.Add(worksheetUpdate);
                    }

                    string selectedDepartment = "";

                    // The combo is empty only when LoadDepartmentsList hid it, and then the
                    // department stays an empty string.
                    if (cbxDepartments.Items.Count > 0)
                    {
                        selectedDepartment = cbxDepartments.SelectedItem.ToString();
                    }

                    // Failures inside the post are caught within CommitReferenceData, so the
                    // catches below see exceptions thrown before the await, such as the one from
                    // ValidateControls.
                    string rawResponseData = await CommitReferenceData(referenceUpdateData,
                                                                       Cancellation.Token, selectedDepartment);
                }
                catch (CanvasPermissionsException ex)
                {
                    isUploading = false;
                    boolDisplaySuccess = false;

                    log.Error(ex.Message);

                    MessageBox.Show(
                        this,
                        ex.Message,
                        "Permissions Failure",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                catch (CanvasException ex)
                {
                    isUploading = false;
                    boolDisplaySuccess = false;

                    log.Error(ex.Message);

                    MessageBox.Show(
                        this,
                        ex.Message,
                        "Reference Data Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
            else //  Cancel operation
            {
                // The UI is reset at once, without waiting for the background work, whose finally
                // block leaves the UI alone once its upload is cancelled.
                Cancellation.Cancel();

                this.HideSpinner();
                this.btnUpdate.Text = BUTTONMAINLABEL;
                this.btnUpdate.Tag = BUTTONMAINTAG;
                isUploading = false;
            }

            // In the start branch this runs only after the awaited upload has finished; in the
            // cancel branch it runs at once.
            if (boolCloseWindowCheckbox)
            {
                if (Cancellation != null)
                {
                    Cancellation.Cancel();
                }

                this.Close();
            }
        }

        private void ValidateControls()
        {
            // An empty selection throws; focus moves to the list first so the user lands on it
            // after closing the message box.
            if (lstSheetNames.SelectedItems.Count <= 0)
            {
                lstSheetNames.Focus();
                throw new CanvasException("Please select a sheet.");
            }
        }

        /// <summary>
        /// Runs the post on the thread pool so the dialog stays responsive. Returns an empty string
        /// when the post throws.
        /// </summary>
        private async Task<string> CommitReferenceData(ReferenceUpdateRequest referenceUpdateData,
                                                       CancellationToken cancelToken, string selectedDepartment)
        {
            // Captured by the lambda, written on the pool thread and read only after the await,
            // once the task has finished.
            String rawdata = String.Empty;
            await Task.Run(() =>
            {
                try
                {
                    // Progress<T> captures the synchronization context present when it is created;
                    // here that is a pool thread with none, so handlers run off the UI thread and
                    // must use BeginInvoke.
                    CanvasApplication.ProgressStatusProgressAsync = new Progress<StatusProgressAsync>();
                    CanvasApplication.ProgressStatusProgressAsync.ProgressChanged += (s, e) =>
                    {
                        // LogList and lstMessages are touched only on the UI thread; a closed
                        // dialog logs nothing.
                        if (IsDisposed)
                        {
                            return;
                        }
                        // BeginInvoke queues the update without blocking the thread that reported
                        // progress.
                        this.BeginInvoke((MethodInvoker)delegate
                        {
                            bool addedLogEntry = false;

                            // DEBUG entries are kept only if the checkbox is ticked when they
                            // arrive, and other levels are always kept; the checkbox starts
                            // ticked.
                            if (e.LogMessage.LogLevel == Log.LogLevels.DEBUG)
                            {
                                if (checkBoxShowDEBUGLogEntries.Checked)
                                {
                                    LogList.Add(e.LogMessage);
                                    addedLogEntry = true;
                                }
                            }
                            else
                            {
                                LogList.Add(e.LogMessage);
                                addedLogEntry = true;
                            }

                            if (addedLogEntry)
                            {
                                LoadLogs(this.lstMessages);
                            }
                        });
                    };
                    CanvasApplication.IProgressStatusProgressAsync =
                        CanvasApplication.ProgressStatusProgressAsync;

                    // Marks the request as asynchronous and hands over this dialog before the post
                    // runs on this pool thread.
                    canvasReferenceData.IsAsync = true;
                    canvasReferenceData.Dialog = this;
                    rawdata = canvasReferenceData.PostReferenceData(referenceUpdateData,
                                                                    cancelToken, selectedDepartment);
                }
                catch (Exception ex)
                {
                    // Catches every failure from the post, so the task never faults and the
                    // awaiting click handler gets an empty string back.
                    boolDisplaySuccess = false;

                    log.Error(ex.Message);

                    if (!IsDisposed)
                    {
                        // Invoke blocks this pool thread until the user dismisses the message box,
                        // so the finally block runs afterwards.
                        this.Invoke((MethodInvoker)delegate { MessageBox.Show(
                            this,
                            ex.Message,
                            "Reference Data Error",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error); });
                    }
                }
                finally
                {
                    // Runs after success or failure. It is queued to the UI thread because this code
                    // runs on a pool thread. A cancelled upload leaves the UI alone: the cancel has
                    // reset it, and a new upload may run or the dialog be closed.
                    if (!cancelToken.IsCancellationRequested)
                    {
                        this.BeginInvoke((MethodInvoker)delegate
                        {
                            this.HideSpinner();
                            this.btnUpdate.Text = BUTTONMAINLABEL;
                            this.btnUpdate.Tag = BUTTONMAINTAG;
                            isUploading = false;
                        });
                    }
                }
            });
            return rawdata;
        }

        private void txtColumn_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The first location and the tab-sized size are overwritten at once; only the 108 by 108
        /// size and the centred point remain.
        /// </summary>
        private void ShowSpinner()
        {
            // Start the PictureBox at the tab's position.
            int pictureBoxLeft = this.tbpReferenceUpdate.Left + 12;
            int pictureBoxTop = this.tbpReferenceUpdate.Top + 8;

            Point pictureBoxNewLocation = new Point(pictureBoxLeft, pictureBoxTop);
            this.imgSpinner.Location = pictureBoxNewLocation;

            // Default current PictureBox size.
            Size defaultNewSize = new Size(this.tbpReferenceUpdate.Width, this.tbpReferenceUpdate.Height);
            this.imgSpinner.Size = defaultNewSize;

            // Final PictureBox size.
            Size newSize = new Size(108, 108);
            this.imgSpinner.Size = newSize;

            // Centres within the tab page, the spinner's parent; for a 400 by 300 tab the spinner
            // is placed at (146, 96).
            int pictureBoxLocationX = (this.tbpReferenceUpdate.Bounds.Width - this.imgSpinner.Width) / 2;
            int pictureBoxLocationY = (this.tbpReferenceUpdate.Bounds.Height - this.imgSpinner.Height) / 2;

            Point centerNewLocation = new Point(pictureBoxLocationX, pictureBoxLocationY);
            this.imgSpinner.Location = centerNewLocation;

            this.imgSpinner.Visible = true;
        }

        /// <summary>
        /// Restores the fixed geometry from the panel fields so the next ShowSpinner starts from
        /// known values.
        /// </summary>
        private void HideSpinner()
        {
            this.imgSpinner.Location = new Point(this.panelXHidden, this.panelYHidden);
            this.imgSpinner.Size = new Size(this.panelWidthSizeHidden, this.panelHeightSizeHidden);
            this.imgSpinner.Visible = false;
        }

        private void chkAppendData_CheckedChanged(object sender, EventArgs e)
        {
            // Appending requires the first column to be the user group, so ticking Append ticks
            // that box as well.
            if (this.chkAppendData.Checked)
            {
                this.chkFirstColumnIsUserGroup.Checked = true;
            }
        }

        /// <summary>
        /// Runs when the upload tab gets focus.
        /// </summary>
        private void tbpReferenceUpdate_Enter(object sender, EventArgs e)
        {
            // pnlSpinner shows on the upload tab only while isUploading is true.
            if (!pnlSpinner.Visible && isUploading)
            {
                this.pnlSpinner.Visible = true;
            }
        }

        private void tbpReferenceUpldateLog_Enter(object sender, EventArgs e)
        {
            // Hides pnlSpinner on the log tab while an upload runs; tbpReferenceUpdate_Enter shows
            // it again on return.
            if (pnlSpinner.Visible && isUploading)
            {
                this.pnlSpinner.Visible = false;
            }
        }

        private void tbpReferenceUpdate_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Copies the checkbox state into boolCloseWindowCheckbox each time it changes.
        /// </summary>
        private void checkChangedReferenceClose(object sender, EventArgs e)
        {
            if (this.checkBoxReferenceClose.Checked)
            {
                this.boolCloseWindowCheckbox = true;
            }
            else
            {
                this.boolCloseWindowCheckbox = false;
            }
        }

        private void logEntriesVisible(object sender, EventArgs e)
        {
            // The form-level DEBUG checkbox is shown only while the log tab, index 1, is selected.
            switch (this.tbcReferenceUpdateContainer.SelectedIndex)
            {
                case 0:
                    this.checkBoxShowDEBUGLogEntries.Visible = false;
                    break;

                case 1:
                    this.checkBoxShowDEBUGLogEntries.Visible = true;
                    break;
            }
        }

        private void chkFirstColumnIsUserGroup_CheckedChanged(object sender, EventArgs e)
        {
            // Reverts an untick while Append is on; setting Checked raises this handler once more,
            // which finds the box ticked and stops.
            if (this.chkAppendData.Checked)
            {
                this.chkFirstColumnIsUserGroup.Checked = true;
            }
        }

        /// <summary>
        /// Disposes the designer components before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls: sheets allow multiple selection, btnUpdate starts with
        /// BUTTONMAINTAG, and AcceptButton and CancelButton let Enter start an upload and Escape
        /// click btnCancel.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmReferenceData));
            this.lblPickSheets = new Label();
            this.lstSheetNames = new ListBox();
            this.chkAppendData = new CheckBox();
            this.btnUpdate = new Button();
            this.btnCancel = new Button();
            this.tbcReferenceUpdateContainer = new TabControl();
            this.tbpReferenceUpdate = new TabPage();
            this.imgSpinner = new PictureBox();
            this.lbDepartments = new Label();
            this.cbxDepartments = new ComboBox();
            this.chkFirstColumnIsUserGroup = new CheckBox();
            this.pnlSpinner = new Panel();
            this.tbpReferenceUpldateLog = new TabPage();
            this.lstMessages = new ListBox();
            this.checkBoxShowDEBUGLogEntries = new CheckBox();
            this.checkBoxReferenceClose = new CheckBox();
            this.tbcReferenceUpdateContainer.SuspendLayout();
            this.tbpReferenceUpdate.SuspendLayout();
            ((ISupportInitialize)(this.imgSpinner)).BeginInit();
            this.tbpReferenceUpldateLog.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPickSheets
            // 
            resources.ApplyResources(this.lblPickSheets, "lblPickSheets");
            this.lblPickSheets.Name = "lblPickSheets";
            // 
            // lstSheetNames
            // 
            resources.ApplyResources(this.lstSheetNames, "lstSheetNames");
            this.lstSheetNames.FormattingEnabled = true;
            this.lstSheetNames.Name = "lstSheetNames";
            this.lstSheetNames.SelectionMode = SelectionMode.MultiSimple;
            // 
            // chkAppendData
            // 
            resources.ApplyResources(this.chkAppendData, "chkAppendData");
            this.chkAppendData.Name = "chkAppendData";
            this.chkAppendData.UseVisualStyleBackColor = true;
            this.chkAppendData.CheckedChanged += new EventHandler(this.chkAppendData_CheckedChanged);
            // 
            // btnUpdate
            // 
            resources.ApplyResources(this.btnUpdate, "btnUpdate");
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Tag = BUTTONMAINTAG;
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new EventHandler(this.btnUpdate_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // tbcReferenceUpdateContainer
            // 
            resources.ApplyResources(this.tbcReferenceUpdateContainer, "tbcReferenceUpdateContainer");
            this.tbcReferenceUpdateContainer.Controls.Add(this.tbpReferenceUpdate);
            this.tbcReferenceUpdateContainer.Controls.Add(this.tbpReferenceUpldateLog);
            this.tbcReferenceUpdateContainer.Name = "tbcReferenceUpdateContainer";
            this.tbcReferenceUpdateContainer.SelectedIndex = 0;
            this.tbcReferenceUpdateContainer.SelectedIndexChanged += new EventHandler(this.logEntriesVisible);
            // 
            // tbpReferenceUpdate
            // 
            this.tbpReferenceUpdate.Controls.Add(this.imgSpinner);
            this.tbpReferenceUpdate.Controls.Add(this.lbDepartments);
            this.tbpReferenceUpdate.Controls.Add(this.cbxDepartments);
            this.tbpReferenceUpdate.Controls.Add(this.chkFirstColumnIsUserGroup);
            this.tbpReferenceUpdate.Controls.Add(this.lstSheetNames);
            this.tbpReferenceUpdate.Controls.Add(this.pnlSpinner);
            this.tbpReferenceUpdate.Controls.Add(this.lblPickSheets);
            this.tbpReferenceUpdate.Controls.Add(this.chkAppendData);
            resources.ApplyResources(this.tbpReferenceUpdate, "tbpReferenceUpdate");
            this.tbpReferenceUpdate.Name = "tbpReferenceUpdate";
            this.tbpReferenceUpdate.UseVisualStyleBackColor = true;
            this.tbpReferenceUpdate.Click += new EventHandler(this.tbpReferenceUpdate_Click);
            this.tbpReferenceUpdate.Enter += new EventHandler(this.tbpReferenceUpdate_Enter);
            // 
            // imgSpinner
            // 
            resources.ApplyResources(this.imgSpinner, "imgSpinner");
            this.imgSpinner.BorderStyle = BorderStyle.FixedSingle;
            this.imgSpinner.Image = SolleVex.Properties.Resources.loading_spinner;
            this.imgSpinner.Name = "imgSpinner";
            this.imgSpinner.TabStop = false;
            // 
            // lbDepartments
            // 
            resources.ApplyResources(this.lbDepartments, "lbDepartments");
            this.lbDepartments.Name = "lbDepartments";
            // 
            // cbxDepartments
            // 
            this.cbxDepartments.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxDepartments.FormattingEnabled = true;
            resources.ApplyResources(this.cbxDepartments, "cbxDepartments");
            this.cbxDepartments.Name = "cbxDepartments";
            // 
            // chkFirstColumnIsUserGroup
            // 
            resources.ApplyResources(this.chkFirstColumnIsUserGroup, "chkFirstColumnIsUserGroup");
            this.chkFirstColumnIsUserGroup.Name = "chkFirstColumnIsUserGroup";
            this.chkFirstColumnIsUserGroup.UseVisualStyleBackColor = true;
            this.chkFirstColumnIsUserGroup.CheckedChanged += new EventHandler(this.chkFirstColumnIsUserGroup_CheckedChanged);
            // 
            // pnlSpinner
            // 
            resources.ApplyResources(this.pnlSpinner, "pnlSpinner");
            this.pnlSpinner.Name = "pnlSpinner";
            // 
            // tbpReferenceUpldateLog
            // 
            this.tbpReferenceUpldateLog.Controls.Add(this.lstMessages);
            resources.ApplyResources(this.tbpReferenceUpldateLog, "tbpReferenceUpldateLog");
            this.tbpReferenceUpldateLog.Name = "tbpReferenceUpldateLog";
            this.tbpReferenceUpldateLog.UseVisualStyleBackColor = true;
            this.tbpReferenceUpldateLog.Enter += new EventHandler(this.tbpReferenceUpldateLog_Enter);
            // 
            // lstMessages
            // 
            this.lstMessages.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.lstMessages, "lstMessages");
            this.lstMessages.FormattingEnabled = true;
            this.lstMessages.Name = "lstMessages";
            // 
            // checkBoxShowDEBUGLogEntries
            // 
            resources.ApplyResources(this.checkBoxShowDEBUGLogEntries, "checkBoxShowDEBUGLogEntries");
            this.checkBoxShowDEBUGLogEntries.Checked = true;
            this.checkBoxShowDEBUGLogEntries.CheckState = CheckState.Checked;
            this.checkBoxShowDEBUGLogEntries.Name = "checkBoxShowDEBUGLogEntries";
            this.checkBoxShowDEBUGLogEntries.TabStop = false;
            this.checkBoxShowDEBUGLogEntries.UseVisualStyleBackColor = true;
            // 
            // checkBoxReferenceClose
            // 
            resources.ApplyResources(this.checkBoxReferenceClose, "checkBoxReferenceClose");
            this.checkBoxReferenceClose.Name = "checkBoxReferenceClose";
            this.checkBoxReferenceClose.UseVisualStyleBackColor = true;
            this.checkBoxReferenceClose.CheckedChanged += new EventHandler(this.checkChangedReferenceClose);
            // 
            // frmReferenceData
            // 
            this.AcceptButton = this.btnUpdate;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tbcReferenceUpdateContainer);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.checkBoxReferenceClose);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.checkBoxShowDEBUGLogEntries);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmReferenceData";
            this.ShowIcon = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.Load += new EventHandler(this.frmReferenceData_Load);
            this.tbcReferenceUpdateContainer.ResumeLayout(false);
            this.tbpReferenceUpdate.ResumeLayout(false);
            this.tbpReferenceUpdate.PerformLayout();
            ((ISupportInitialize)(this.imgSpinner)).EndInit();
            this.tbpReferenceUpldateLog.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
