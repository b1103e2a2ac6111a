namespace SolleVex
{
  partial class frmDispatch
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.tbcDispatchContainer = new System.Windows.Forms.TabControl();
      this.tbpDispatch = new System.Windows.Forms.TabPage();
      this.cboCanvasForms = new System.Windows.Forms.ComboBox();
      this.cboWorkSheets = new System.Windows.Forms.ComboBox();
      this.lblPickSheets = new System.Windows.Forms.Label();
      this.lblDispatchForm = new System.Windows.Forms.Label();
      this.tbpDispatchLog = new System.Windows.Forms.TabPage();
      this.lstMessages = new System.Windows.Forms.ListBox();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnDispatch = new System.Windows.Forms.Button();
      this.checkBoxShowDEBUGLogEntries = new System.Windows.Forms.CheckBox();
      this.pnlSpinner = new System.Windows.Forms.Panel();
      this.imgSpinner = new System.Windows.Forms.PictureBox();
      this.checkBoxReferenceClose = new System.Windows.Forms.CheckBox();
      this.tbcDispatchContainer.SuspendLayout();
      this.tbpDispatch.SuspendLayout();
      this.tbpDispatchLog.SuspendLayout();
      this.pnlSpinner.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.imgSpinner)).BeginInit();
      this.SuspendLayout();
      // 
      // tbcDispatchContainer
      // 
      this.tbcDispatchContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tbcDispatchContainer.Controls.Add(this.tbpDispatch);
      this.tbcDispatchContainer.Controls.Add(this.tbpDispatchLog);
      this.tbcDispatchContainer.Location = new System.Drawing.Point(10, 6);
      this.tbcDispatchContainer.Name = "tbcDispatchContainer";
      this.tbcDispatchContainer.SelectedIndex = 0;
      this.tbcDispatchContainer.Size = new System.Drawing.Size(484, 181);
      this.tbcDispatchContainer.TabIndex = 0;
      this.tbcDispatchContainer.SelectedIndexChanged += new System.EventHandler(this.logEntriesVisible);
      // 
      // tbpDispatch
      // 
      this.tbpDispatch.Controls.Add(this.cboCanvasForms);
      this.tbpDispatch.Controls.Add(this.cboWorkSheets);
      this.tbpDispatch.Controls.Add(this.lblPickSheets);
      this.tbpDispatch.Controls.Add(this.lblDispatchForm);
      this.tbpDispatch.Location = new System.Drawing.Point(4, 22);
      this.tbpDispatch.Name = "tbpDispatch";
      this.tbpDispatch.Padding = new System.Windows.Forms.Padding(3);
      this.tbpDispatch.Size = new System.Drawing.Size(476, 155);
      this.tbpDispatch.TabIndex = 0;
      this.tbpDispatch.Text = "Configuration";
      this.tbpDispatch.UseVisualStyleBackColor = true;
      this.tbpDispatch.Enter += new System.EventHandler(this.tbpDispatch_Enter);
      // 
      // cboCanvasForms
      // 
      this.cboCanvasForms.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.cboCanvasForms.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboCanvasForms.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
      this.cboCanvasForms.FormattingEnabled = true;
      this.cboCanvasForms.Location = new System.Drawing.Point(10, 105);
      this.cboCanvasForms.Name = "cboCanvasForms";
      this.cboCanvasForms.Size = new System.Drawing.Size(442, 24);
      this.cboCanvasForms.Sorted = false;
      this.cboCanvasForms.TabIndex = 1;
      // 
      // cboWorkSheets
      // 
      this.cboWorkSheets.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.cboWorkSheets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboWorkSheets.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
      this.cboWorkSheets.FormattingEnabled = true;
      this.cboWorkSheets.Location = new System.Drawing.Point(9, 38);
      this.cboWorkSheets.Name = "cboWorkSheets";
      this.cboWorkSheets.Size = new System.Drawing.Size(442, 24);
      this.cboWorkSheets.TabIndex = 0;
      // 
      // lblPickSheets
      // 
      this.lblPickSheets.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
      this.lblPickSheets.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblPickSheets.Location = new System.Drawing.Point(6, 15);
      this.lblPickSheets.Name = "lblPickSheets";
      this.lblPickSheets.Size = new System.Drawing.Size(442, 23);
      this.lblPickSheets.TabIndex = 0;
      this.lblPickSheets.Text = "Select sheet to upload:";
      // 
      // lblDispatchForm
      // 
      this.lblDispatchForm.AutoSize = true;
      this.lblDispatchForm.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
      this.lblDispatchForm.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblDispatchForm.Location = new System.Drawing.Point(7, 82);
      this.lblDispatchForm.Name = "lblDispatchForm";
      this.lblDispatchForm.Size = new System.Drawing.Size(81, 17);
      this.lblDispatchForm.TabIndex = 3;
      this.lblDispatchForm.Text = "Application:";
      // 
      // tbpDispatchLog
      // 
      this.tbpDispatchLog.Controls.Add(this.lstMessages);
      this.tbpDispatchLog.Location = new System.Drawing.Point(4, 22);
      this.tbpDispatchLog.Name = "tbpDispatchLog";
      this.tbpDispatchLog.Padding = new System.Windows.Forms.Padding(3);
      this.tbpDispatchLog.Size = new System.Drawing.Size(476, 155);
      this.tbpDispatchLog.TabIndex = 1;
      this.tbpDispatchLog.Text = "Log";
      this.tbpDispatchLog.UseVisualStyleBackColor = true;
      this.tbpDispatchLog.Enter += new System.EventHandler(this.tbpDispatchLog_Enter);
      // 
      // lstMessages
      // 
      this.lstMessages.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.lstMessages.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lstMessages.FormattingEnabled = true;
      this.lstMessages.HorizontalScrollbar = true;
      this.lstMessages.Location = new System.Drawing.Point(3, 3);
      this.lstMessages.Name = "lstMessages";
      this.lstMessages.Size = new System.Drawing.Size(470, 149);
      this.lstMessages.TabIndex = 0;
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
      this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.btnCancel.Location = new System.Drawing.Point(419, 193);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 26);
      this.btnCancel.TabIndex = 3;
      this.btnCancel.Text = "&Close";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // btnDispatch
      // 
      this.btnDispatch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnDispatch.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
      this.btnDispatch.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.btnDispatch.Location = new System.Drawing.Point(337, 193);
      this.btnDispatch.Name = "btnDispatch";
      this.btnDispatch.Size = new System.Drawing.Size(75, 26);
      this.btnDispatch.TabIndex = 2;
      this.btnDispatch.Tag = "Start";
      this.btnDispatch.Text = "&Upload";
      this.btnDispatch.UseVisualStyleBackColor = true;
      this.btnDispatch.Click += new System.EventHandler(this.btnDispatch_Click);
      // 
      // checkBoxShowDEBUGLogEntries
      // 
      this.checkBoxShowDEBUGLogEntries.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.checkBoxShowDEBUGLogEntries.AutoSize = true;
      this.checkBoxShowDEBUGLogEntries.Checked = true;
      this.checkBoxShowDEBUGLogEntries.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxShowDEBUGLogEntries.Location = new System.Drawing.Point(10, 199);
      this.checkBoxShowDEBUGLogEntries.Margin = new System.Windows.Forms.Padding(2);
      this.checkBoxShowDEBUGLogEntries.Name = "checkBoxShowDEBUGLogEntries";
      this.checkBoxShowDEBUGLogEntries.Size = new System.Drawing.Size(148, 17);
      this.checkBoxShowDEBUGLogEntries.TabIndex = 2;
      this.checkBoxShowDEBUGLogEntries.TabStop = false;
      this.checkBoxShowDEBUGLogEntries.Text = "Show detail log messages";
      this.checkBoxShowDEBUGLogEntries.UseVisualStyleBackColor = true;
      this.checkBoxShowDEBUGLogEntries.Visible = false;
      // 
      // pnlSpinner
      // 
      this.pnlSpinner.Controls.Add(this.imgSpinner);
      this.pnlSpinner.Location = new System.Drawing.Point(228, 192);
      this.pnlSpinner.Margin = new System.Windows.Forms.Padding(2);
      this.pnlSpinner.Name = "pnlSpinner";
      this.pnlSpinner.Size = new System.Drawing.Size(57, 34);
      this.pnlSpinner.TabIndex = 14;
      // 
      // imgSpinner
      // 
      this.imgSpinner.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.imgSpinner.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.imgSpinner.Image = global::SolleVex.Properties.Resources.loading_spinner;
      this.imgSpinner.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.imgSpinner.Location = new System.Drawing.Point(13, 5);
      this.imgSpinner.Name = "imgSpinner";
      this.imgSpinner.Size = new System.Drawing.Size(28, 29);
      this.imgSpinner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.imgSpinner.TabIndex = 6;
      this.imgSpinner.TabStop = false;
      // 
      // checkBoxReferenceClose
      // 
      this.checkBoxReferenceClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.checkBoxReferenceClose.AutoSize = true;
      this.checkBoxReferenceClose.Location = new System.Drawing.Point(344, 225);
      this.checkBoxReferenceClose.Name = "checkBoxReferenceClose";
      this.checkBoxReferenceClose.Size = new System.Drawing.Size(150, 17);
      this.checkBoxReferenceClose.TabIndex = 1;
      this.checkBoxReferenceClose.Text = "Close window after upload";
      this.checkBoxReferenceClose.UseVisualStyleBackColor = true;
      this.checkBoxReferenceClose.CheckedChanged += new System.EventHandler(this.checkChangedDispatchClose);
      // 
      // frmDispatch
      // 
      this.AcceptButton = this.btnDispatch;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(500, 251);
      this.Controls.Add(this.checkBoxReferenceClose);
      this.Controls.Add(this.pnlSpinner);
      this.Controls.Add(this.checkBoxShowDEBUGLogEntries);
      this.Controls.Add(this.tbcDispatchContainer);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnDispatch);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(504, 274);
      this.Name = "frmDispatch";
      this.ShowIcon = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Dispatch Upload";
      this.Load += new System.EventHandler(this.frmDispatch_Load);
      this.tbcDispatchContainer.ResumeLayout(false);
      this.tbpDispatch.ResumeLayout(false);
      this.tbpDispatch.PerformLayout();
      this.tbpDispatchLog.ResumeLayout(false);
      this.pnlSpinner.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.imgSpinner)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
    private System.Windows.Forms.TabControl tbcDispatchContainer;
    private System.Windows.Forms.TabPage tbpDispatch;
    private System.Windows.Forms.ComboBox cboWorkSheets;
    private System.Windows.Forms.Label lblPickSheets;
    private System.Windows.Forms.Label lblDispatchForm;
    private System.Windows.Forms.TabPage tbpDispatchLog;
    private System.Windows.Forms.ListBox lstMessages;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnDispatch;
    private System.Windows.Forms.ComboBox cboCanvasForms;
    private System.Windows.Forms.CheckBox checkBoxShowDEBUGLogEntries;
    private System.Windows.Forms.Panel pnlSpinner;
    private System.Windows.Forms.PictureBox imgSpinner;
    private System.Windows.Forms.CheckBox checkBoxReferenceClose;
  }
}
