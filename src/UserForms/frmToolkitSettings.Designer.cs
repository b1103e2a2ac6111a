namespace SolleVex.UserForms
{
    partial class frmToolkitSettings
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmToolkitSettings));
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabSettings = new System.Windows.Forms.TabControl();
            this.tpgPermissions = new System.Windows.Forms.TabPage();
            this.tgpAdvanced = new System.Windows.Forms.TabPage();
            this.lblUrl = new System.Windows.Forms.Label();
            this.txtUrl = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkboxContinueFromLast = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tgpProxy = new System.Windows.Forms.TabPage();
            this.chkProxyEnabled = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlProxy = new System.Windows.Forms.Panel();
            this.txtProxyPassword = new System.Windows.Forms.TextBox();
            this.txtProxyUsername = new System.Windows.Forms.TextBox();
            this.txtProxyDomain = new System.Windows.Forms.TextBox();
            this.txtProxyPort = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtProxyServer = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tgpLogging = new System.Windows.Forms.TabPage();
            this.lstMessages = new System.Windows.Forms.ListBox();
            this.tgpAbout = new System.Windows.Forms.TabPage();
            this.lblCompanySettings = new System.Windows.Forms.Label();
            this.lblVersionSettings = new System.Windows.Forms.Label();
            this.lblProductNameSettings = new System.Windows.Forms.Label();
            this.btnInactivate = new System.Windows.Forms.Button();
            this.imgSpinner = new System.Windows.Forms.PictureBox();
            this.checkBoxShowDEBUGLogEntries = new System.Windows.Forms.CheckBox();
            this.pnlSpinner = new System.Windows.Forms.Panel();
            this.txtApikey = new System.Windows.Forms.TextBox();
            this.lblApiKey = new System.Windows.Forms.Label();
            this.chkboxUseApiKey = new System.Windows.Forms.CheckBox();
            this.tabSettings.SuspendLayout();
            this.tpgPermissions.SuspendLayout();
            this.tgpAdvanced.SuspendLayout();
            this.tgpProxy.SuspendLayout();
            this.pnlProxy.SuspendLayout();
            this.tgpLogging.SuspendLayout();
            this.tgpAbout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgSpinner)).BeginInit();
            this.pnlSpinner.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblUserName
            // 
            resources.ApplyResources(this.lblUserName, "lblUserName");
            this.lblUserName.Name = "lblUserName";
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // txtUserName
            // 
            resources.ApplyResources(this.txtUserName, "txtUserName");
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.TextChanged += new System.EventHandler(this.txtUserName_TextChanged);
            this.txtUserName.Enter += new System.EventHandler(this.txtUserName_Enter);
            this.txtUserName.Validating += new System.ComponentModel.CancelEventHandler(this.txtUserName_Validating);
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            this.txtPassword.Enter += new System.EventHandler(this.txtPassword_Enter);
            this.txtPassword.Validating += new System.ComponentModel.CancelEventHandler(this.txtPassword_Validating);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Tag = BUTTONMAINTAG;
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tabSettings
            // 
            resources.ApplyResources(this.tabSettings, "tabSettings");
            this.tabSettings.Controls.Add(this.tpgPermissions);
            this.tabSettings.Controls.Add(this.tgpAdvanced);
            this.tabSettings.Controls.Add(this.tgpProxy);
            this.tabSettings.Controls.Add(this.tgpLogging);
            this.tabSettings.Controls.Add(this.tgpAbout);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.SelectedIndex = 0;
            this.tabSettings.SelectedIndexChanged += new System.EventHandler(this.logEntriesVisible);
            // 
            // tpgPermissions
            // 
            this.tpgPermissions.Controls.Add(this.chkboxUseApiKey);
            this.tpgPermissions.Controls.Add(this.lblApiKey);
            this.tpgPermissions.Controls.Add(this.txtApikey);
            this.tpgPermissions.Controls.Add(this.lblPassword);
            this.tpgPermissions.Controls.Add(this.lblUserName);
            this.tpgPermissions.Controls.Add(this.txtPassword);
            this.tpgPermissions.Controls.Add(this.txtUserName);
            resources.ApplyResources(this.tpgPermissions, "tpgPermissions");
            this.tpgPermissions.Name = "tpgPermissions";
            this.tpgPermissions.UseVisualStyleBackColor = true;
            this.tpgPermissions.Click += new System.EventHandler(this.tpgPermissions_Click);
            this.tpgPermissions.Enter += new System.EventHandler(this.tpgPermissions_Enter);
            // 
            // tgpAdvanced
            // 
            this.tgpAdvanced.Controls.Add(this.lblUrl);
            this.tgpAdvanced.Controls.Add(this.txtUrl);
            this.tgpAdvanced.Controls.Add(this.label2);
            this.tgpAdvanced.Controls.Add(this.chkboxContinueFromLast);
            this.tgpAdvanced.Controls.Add(this.label1);
            resources.ApplyResources(this.tgpAdvanced, "tgpAdvanced");
            this.tgpAdvanced.Name = "tgpAdvanced";
            this.tgpAdvanced.UseVisualStyleBackColor = true;
            this.tgpAdvanced.Enter += new System.EventHandler(this.tgpAdvanced_Enter);
            // 
            // lblUrl
            // 
            resources.ApplyResources(this.lblUrl, "lblUrl");
            this.lblUrl.Name = "lblUrl";
            this.lblUrl.Click += new System.EventHandler(this.lblUrl_Click);
            // 
            // txtUrl
            // 
            resources.ApplyResources(this.txtUrl, "txtUrl");
            this.txtUrl.Name = "txtUrl";
            this.txtUrl.TextChanged += new System.EventHandler(this.txtUrl_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // chkboxContinueFromLast
            // 
            resources.ApplyResources(this.chkboxContinueFromLast, "chkboxContinueFromLast");
            this.chkboxContinueFromLast.Name = "chkboxContinueFromLast";
            this.chkboxContinueFromLast.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.label1.Click += new System.EventHandler(this.label1_Click_1);
            // 
            // tgpProxy
            // 
            this.tgpProxy.Controls.Add(this.chkProxyEnabled);
            this.tgpProxy.Controls.Add(this.label3);
            this.tgpProxy.Controls.Add(this.pnlProxy);
            resources.ApplyResources(this.tgpProxy, "tgpProxy");
            this.tgpProxy.Name = "tgpProxy";
            this.tgpProxy.UseVisualStyleBackColor = true;
            // 
            // chkProxyEnabled
            // 
            resources.ApplyResources(this.chkProxyEnabled, "chkProxyEnabled");
            this.chkProxyEnabled.Name = "chkProxyEnabled";
            this.chkProxyEnabled.UseVisualStyleBackColor = true;
            this.chkProxyEnabled.CheckedChanged += new System.EventHandler(this.chkUseProxy_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // pnlProxy
            // 
            this.pnlProxy.Controls.Add(this.txtProxyPassword);
            this.pnlProxy.Controls.Add(this.txtProxyUsername);
            this.pnlProxy.Controls.Add(this.txtProxyDomain);
            this.pnlProxy.Controls.Add(this.txtProxyPort);
            this.pnlProxy.Controls.Add(this.label8);
            this.pnlProxy.Controls.Add(this.label7);
            this.pnlProxy.Controls.Add(this.label6);
            this.pnlProxy.Controls.Add(this.label5);
            this.pnlProxy.Controls.Add(this.txtProxyServer);
            this.pnlProxy.Controls.Add(this.label4);
            resources.ApplyResources(this.pnlProxy, "pnlProxy");
            this.pnlProxy.Name = "pnlProxy";
            // 
            // txtProxyPassword
            // 
            resources.ApplyResources(this.txtProxyPassword, "txtProxyPassword");
            this.txtProxyPassword.Name = "txtProxyPassword";
            // 
            // txtProxyUsername
            // 
            resources.ApplyResources(this.txtProxyUsername, "txtProxyUsername");
            this.txtProxyUsername.Name = "txtProxyUsername";
            // 
            // txtProxyDomain
            // 
            resources.ApplyResources(this.txtProxyDomain, "txtProxyDomain");
            this.txtProxyDomain.Name = "txtProxyDomain";
            // 
            // txtProxyPort
            // 
            resources.ApplyResources(this.txtProxyPort, "txtProxyPort");
            this.txtProxyPort.Name = "txtProxyPort";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtProxyServer
            // 
            resources.ApplyResources(this.txtProxyServer, "txtProxyServer");
            this.txtProxyServer.Name = "txtProxyServer";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tgpLogging
            // 
            this.tgpLogging.Controls.Add(this.lstMessages);
            resources.ApplyResources(this.tgpLogging, "tgpLogging");
            this.tgpLogging.Name = "tgpLogging";
            this.tgpLogging.UseVisualStyleBackColor = true;
            this.tgpLogging.Enter += new System.EventHandler(this.tgpLogging_Enter);
            // 
            // lstMessages
            // 
            this.lstMessages.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.lstMessages, "lstMessages");
            this.lstMessages.FormattingEnabled = true;
            this.lstMessages.Name = "lstMessages";
            // 
            // tgpAbout
            // 
            this.tgpAbout.Controls.Add(this.lblCompanySettings);
            this.tgpAbout.Controls.Add(this.lblVersionSettings);
            this.tgpAbout.Controls.Add(this.lblProductNameSettings);
            resources.ApplyResources(this.tgpAbout, "tgpAbout");
            this.tgpAbout.Name = "tgpAbout";
            this.tgpAbout.UseVisualStyleBackColor = true;
            // 
            // lblCompanySettings
            // 
            resources.ApplyResources(this.lblCompanySettings, "lblCompanySettings");
            this.lblCompanySettings.Name = "lblCompanySettings";
            // 
            // lblVersionSettings
            // 
            resources.ApplyResources(this.lblVersionSettings, "lblVersionSettings");
            this.lblVersionSettings.Name = "lblVersionSettings";
            // 
            // lblProductNameSettings
            // 
            resources.ApplyResources(this.lblProductNameSettings, "lblProductNameSettings");
            this.lblProductNameSettings.Name = "lblProductNameSettings";
            this.lblProductNameSettings.Click += new System.EventHandler(this.label1_Click);
            // 
            // btnInactivate
            // 
            resources.ApplyResources(this.btnInactivate, "btnInactivate");
            this.btnInactivate.Name = "btnInactivate";
            this.btnInactivate.UseVisualStyleBackColor = true;
            this.btnInactivate.Click += new System.EventHandler(this.btnInactivate_Click);
            // 
            // imgSpinner
            // 
            resources.ApplyResources(this.imgSpinner, "imgSpinner");
            this.imgSpinner.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.imgSpinner.Image = global::SolleVex.Properties.Resources.loading_spinner;
            this.imgSpinner.Name = "imgSpinner";
            this.imgSpinner.TabStop = false;
            // 
            // checkBoxShowDEBUGLogEntries
            // 
            resources.ApplyResources(this.checkBoxShowDEBUGLogEntries, "checkBoxShowDEBUGLogEntries");
            this.checkBoxShowDEBUGLogEntries.Checked = true;
            this.checkBoxShowDEBUGLogEntries.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowDEBUGLogEntries.Name = "checkBoxShowDEBUGLogEntries";
            this.checkBoxShowDEBUGLogEntries.TabStop = false;
            this.checkBoxShowDEBUGLogEntries.UseVisualStyleBackColor = true;
            this.checkBoxShowDEBUGLogEntries.CheckedChanged += new System.EventHandler(this.checkBoxShowDEBUGLogEntries_CheckedChanged);
            // 
            // pnlSpinner
            // 
            this.pnlSpinner.Controls.Add(this.imgSpinner);
            resources.ApplyResources(this.pnlSpinner, "pnlSpinner");
            this.pnlSpinner.Name = "pnlSpinner";
            // 
            // txtApikey
            // 
            resources.ApplyResources(this.txtApikey, "txtApikey");
            this.txtApikey.Name = "txtApikey";
            this.txtApikey.TextChanged += new System.EventHandler(this.txtApikey_TextChanged);
            // 
            // lblApiKey
            // 
            resources.ApplyResources(this.lblApiKey, "lblApiKey");
            this.lblApiKey.Name = "lblApiKey";
            // 
            // chkboxUseApiKey
            // 
            resources.ApplyResources(this.chkboxUseApiKey, "chkboxUseApiKey");
            this.chkboxUseApiKey.Name = "chkboxUseApiKey";
            this.chkboxUseApiKey.UseVisualStyleBackColor = true;
            this.chkboxUseApiKey.CheckedChanged += new System.EventHandler(this.chkboxUseApiKey_CheckedChanged_1);
            // 
            // frmToolkitSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.btnOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnInactivate);
            this.Controls.Add(this.pnlSpinner);
            this.Controls.Add(this.checkBoxShowDEBUGLogEntries);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.tabSettings);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmToolkitSettings";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.TransparencyKey = System.Drawing.Color.FromArgb(255, 255, 128);
            this.Load += new System.EventHandler(this.frmToolkitSettings_Load);
            this.tabSettings.ResumeLayout(false);
            this.tpgPermissions.ResumeLayout(false);
            this.tpgPermissions.PerformLayout();
            this.tgpAdvanced.ResumeLayout(false);
            this.tgpAdvanced.PerformLayout();
            this.tgpProxy.ResumeLayout(false);
            this.tgpProxy.PerformLayout();
            this.pnlProxy.ResumeLayout(false);
            this.pnlProxy.PerformLayout();
            this.tgpLogging.ResumeLayout(false);
            this.tgpAbout.ResumeLayout(false);
            this.tgpAbout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgSpinner)).EndInit();
            this.pnlSpinner.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabSettings;
        private System.Windows.Forms.TabPage tpgPermissions;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabPage tgpLogging;
        private System.Windows.Forms.TabPage tgpAdvanced;
        private System.Windows.Forms.Label lblUrl;
        protected System.Windows.Forms.TextBox txtUrl;
        private System.Windows.Forms.PictureBox imgSpinner;
        private System.Windows.Forms.Panel pnlSpinner;
        private System.Windows.Forms.Button btnInactivate;
        private System.Windows.Forms.ListBox lstMessages;
        private System.Windows.Forms.CheckBox checkBoxShowDEBUGLogEntries;
        private System.Windows.Forms.TabPage tgpAbout;
        private System.Windows.Forms.Label lblCompanySettings;
        private System.Windows.Forms.Label lblVersionSettings;
        private System.Windows.Forms.Label lblProductNameSettings;
        private System.Windows.Forms.CheckBox chkboxContinueFromLast;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TabPage tgpProxy;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel pnlProxy;
        private System.Windows.Forms.TextBox txtProxyPassword;
        private System.Windows.Forms.TextBox txtProxyUsername;
        private System.Windows.Forms.TextBox txtProxyDomain;
        private System.Windows.Forms.TextBox txtProxyPort;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtProxyServer;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox chkProxyEnabled;
        private System.Windows.Forms.CheckBox chkboxUseApiKey;
        private System.Windows.Forms.Label lblApiKey;
        private System.Windows.Forms.TextBox txtApikey;
    }
}
