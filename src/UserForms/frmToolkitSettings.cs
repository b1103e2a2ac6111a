/*
 * Settings dialog that loads the stored credentials, API URL and proxy settings into its fields,
 * validates them on OK, runs a connection check on a thread-pool task and only then writes them
 * back to the configuration store. The OK button toggles: its Tag holds "OK" while idle and
 * "Cancel" while a check runs, and Login reads the Tag to decide whether to start a check or
 * cancel it. Progress messages from the check are marshalled to the UI thread into the log list,
 * while a spinner panel covers the permissions tab. The isLoggingIn flag and the Cancellation
 * source are shared by the click handlers, Login, TestConnection and the tab Enter handlers.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using SolleVex.Exceptions;
using System.Threading.Tasks;
using System.Net;
using System.ComponentModel;

namespace SolleVex.UserForms
{

    public partial class frmToolkitSettings : BaseForm
    {
        // Action button label when no action is available
        private const string BUTTONMAINLABEL = "&OK";
        /// <summary>
        /// Also serves as the state marker: the designer sets btnOk.Tag to it, and Login compares
        /// the Tag with it to tell an idle form from one with a check running.
        /// </summary>
        private const string BUTTONMAINTAG = "OK";
        /// <summary>
        /// Written to both Text and Tag of btnOk while a check runs, so the same button then
        /// cancels the check.
        /// </summary>
        private const string BUTTONCANCELTAG = "Cancel";

        /// <summary>
        /// log4net logger named after this class.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// True from the moment OK is clicked until validation fails or the check finishes. The tab
        /// Enter handlers read it to decide whether the spinner should be shown.
        /// </summary>
        private bool isLoggingIn = false;
        /// <summary>
        /// Location and size that HideSpinner restores to pnlSpinner after ShowSpinner has
        /// stretched the panel over the tab page.
        /// </summary>
        private int panelXHidden = 203; //spinner panel will hide at x 203, y 231
        private int panelYHidden = 231; // x + width = 279, y + height = 273
        private int panelWidthSizeHidden = 76;
        private int panelHeightSizeHidden = 42;

        /// <summary>
        /// Stores the three values in UserName, Password and Url only. Unlike the parameterless
        /// constructor, it fills none of the fields or About labels from the configuration.
        /// </summary>
        public frmToolkitSettings(string userName, string password, string url)
        {
            InitializeComponent();
            UserName = userName;
            Password = password;
            Url = url;
        }
        /// <summary>
        /// Fills the About labels from assembly attributes and each input field from
        /// CanvasApplication.Configuration, so the dialog opens showing the saved settings.
        /// </summary>
        public frmToolkitSettings()
        {
            InitializeComponent();
            lblProductNameSettings.Text = AssemblyProduct;
            lblVersionSettings.Text = string.Format("Version {0}", AssemblyVersion);
            lblCompanySettings.Text = AssemblyCompany;

            txtUserName.Text = CanvasApplication.Configuration.DefaultCredentialSet.Username;
            txtPassword.Text = CanvasApplication.Configuration.DefaultCredentialSet.Password;
            txtUrl.Text = CanvasApplication.Configuration.BaseCanvasAPIURL;
            chkboxUseApiKey.Checked = CanvasApplication.Configuration.DefaultCredentialSet.UseApiKey;
            txtApikey.Text = CanvasApplication.Configuration.DefaultCredentialSet.ApiKey;
            chkboxContinueFromLast.Checked = CanvasApplication.Configuration.ContinueFromLast;

            chkProxyEnabled.Checked = CanvasApplication.Configuration.DefaultCredentialSet.ProxyEnabled;
            txtProxyServer.Text = CanvasApplication.Configuration.DefaultCredentialSet.ProxyServer;
            // ProxyPort is an int, so a port of 0 appears as the text "0".
            txtProxyPort.Text = CanvasApplication.Configuration.DefaultCredentialSet.ProxyPort.ToString();
            txtProxyDomain.Text = CanvasApplication.Configuration.DefaultCredentialSet.ProxyDomain;
            txtProxyUsername.Text = CanvasApplication.Configuration.DefaultCredentialSet.ProxyUsername;
            txtProxyPassword.Text = CanvasApplication.Configuration.DefaultCredentialSet.ProxyPassword;

            // An alpha of 10 out of 255 makes the panel's back colour almost fully transparent.
            this.pnlSpinner.BackColor = Color.FromArgb(10, 255, 255, 10); //panel
        }

        /// <summary>
        /// Returns the product name from the executing assembly's AssemblyProductAttribute, or an
        /// empty string when the assembly has none.
        /// </summary>
        public string AssemblyProduct
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        public string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// Returns the company from AssemblyCompanyAttribute, or an empty string when the attribute
        /// is absent.
        /// </summary>
        public string AssemblyCompany
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }

        /// <summary>
        /// Cancellation is null until the first Login run creates it. When it is set, cancelling
        /// signals the token passed to the running check before the form closes.
        /// </summary>
        private void btnCancel_Click(System.Object sender, System.EventArgs e)
        {
            if (Cancellation != null)
                Cancellation.Cancel();
            this.Close();
        }

        /// <summary>
        /// Triggered when the Apply button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnApply_Click(object sender, EventArgs e)
        {
            // Only exceptions from ValidateControls reach the catch below, because Login is async
            // void and handles its own failures. isLoggingIn is set first, so tab switches during
            // the check already see it.
            try
            {
                // I could not find a proper way to do centralize this.
                // I am tring to keep track the form state since progress events are delayed than user interactions.
                isLoggingIn = true;

                // Throws CanvasException at the first invalid field after focusing that field, so
                // the message box reports one problem at a time.
                ValidateControls();
                // Login reads btnOk.Tag to decide whether to start a check or cancel the running
                // one. A click while a check runs also passes through ValidateControls before
                // Login sees the Cancel tag.
                Login(txtUrl.Text.Trim(),
                        txtUserName.Text.Trim(),
                        txtPassword.Text.Trim(),
                        this.chkboxUseApiKey.Checked,
                        this.txtApikey.Text.Trim()
                        );
            }
            catch (Exception ex)
            {
                // Reset because no check was started, so the tab Enter handlers must not bring the
                // spinner back.
                isLoggingIn = false;
                log.Error("Login Validation Error");
                MessageBox.Show(this, ex.Message, "Login Validation Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnInactivate_Click(System.Object sender, System.EventArgs e)
        {
            // Only a Yes answer clears anything. No leaves the form open and unchanged.
            if (MessageBox.Show(this, "Clearing will remove the Business Insights configuration information including credentials.\n\nAre you sure you want to clear?", "Business Insights Clearing", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                // Clears the configuration, settings and request-history stores and marks the
                // in-memory configuration as not activated, before any running check is cancelled
                // and the form closes.
                CanvasApplication.ConfigurationStore.InActivate();
                CanvasApplication.ApplicationSettingsStore.InActivate();
                CanvasApplication.Configuration.IsActivated = false;
                CanvasApplication.ApplicationRequestsHistory.InActivate();
                if (Cancellation != null)
                    Cancellation.Cancel();
                this.Close();
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure. With the API key box ticked,
        /// the password rules are skipped and a non-empty key is required instead. The username
        /// must always pass Utility.IsValidEmail, and proxy fields are checked only when the proxy
        /// box is ticked.
        /// </summary>
        private void ValidateControls()
        {
            const int MIN_PASSWORD_LENGTH = 6;

            // Example: password "abc12" with the API key box unticked has length 5, which is below
            // 6, so it fails here before the username is looked at.
            if (txtPassword.Text.Length < MIN_PASSWORD_LENGTH && !this.chkboxUseApiKey.Checked)
            {
                txtPassword.Focus();
                log.Error("The Password must be at least 6 characters.");
                throw new CanvasException("The Password must be at least 6 characters.");
            }
            if(txtApikey.Text.Length == 0 && this.chkboxUseApiKey.Checked)
            {
                txtApikey.Focus();
                log.Error("Api Key should not be null");
                throw new CanvasException("Api Key should not be null");
            }
            if (txtUserName.Text.Length == 0)
            {
                txtUserName.Focus();
                log.Error("Invalid E-mail.");
                throw new CanvasException("Invalid E-mail.");
            }
            else
            {
                // Emptiness is checked on the raw text, but the email test uses the trimmed text.
                if (!Utility.IsValidEmail(txtUserName.Text.Trim()))
                {
                    txtUserName.Focus();
                    log.Error("Login Validation Error");
                    throw new CanvasException("The email must be a valid email address.");
                }
            }
            if (txtPassword.Text.Length == 0 && !this.chkboxUseApiKey.Checked)
            {
                txtPassword.Focus();
                log.Error("Invalid Password.");
                throw new CanvasException("Invalid Password.");
            }
            if (txtUrl.Text.Length == 0)
            {
                txtUrl.Focus();
                log.Error("Invalid Web Services URL.");
                throw new CanvasException("Invalid Web Services URL.");
            }
            // With the proxy box ticked, server, port, domain and username must each be non-empty,
            // and the proxy password needs at least MIN_PASSWORD_LENGTH characters.
            if (chkProxyEnabled.Checked)
            {
                if (txtProxyServer.Text.Length == 0)
                {
                    txtProxyServer.Focus();
                    log.Error("Invalid Proxy Server.");
                    throw new CanvasException("Invalid Proxy Server.");
                }
                if (txtProxyPort.Text.Length == 0)
                {
                    txtProxyPort.Focus();
                    log.Error("Invalid Proxy Server Port.");
                    throw new CanvasException("Invalid Proxy Server Port.");
                }
                if (txtProxyDomain.Text.Length == 0)
                {
                    txtProxyDomain.Focus();
                    log.Error("Invalid Proxy Domain.");
                    throw new CanvasException("Invalid Proxy Domain.");
                }
                if (txtProxyUsername.Text.Length == 0)
                {
                    txtProxyUsername.Focus();
                    log.Error("Invalid Proxy Username.");
                    throw new CanvasException("Invalid Proxy Username.");
                }
                if (txtProxyPassword.Text.Length < MIN_PASSWORD_LENGTH)
                {
                    txtProxyPassword.Focus();
                    log.Error("Invalid Proxy Password.");
                    throw new CanvasException("Invalid Proxy Password.");
                }
                if (txtProxyPort.Text.Length > 0)
                {
                    int port = 0;
                    // TryParse leaves port at 0 on failure, so non-numeric text and "0" are both
                    // rejected. For example, "abc" gives 0.
                    Int32.TryParse(txtProxyPort.Text.Trim(), out port);
                    if (port == 0)
                    {
                        txtProxyPort.Focus();
                        log.Error("Invalid Proxy Server Port.");
                        throw new CanvasException("Invalid Proxy Server Port.");
                    }
                }
            }
        }

        /// <summary>
        /// Sends a HEAD request and returns true only for a 200 status. HttpWebRequest throws on
        /// error statuses and failed connections, and the catch turns those into false.
        /// </summary>
        private bool RemoteFileExists(string url)
        {
            try
            {
                //Creating the HttpWebRequest
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                //Setting the Request method HEAD, you can also use GET too.
                request.Method = "HEAD";
                //Getting the Web Response.
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                //Returns TRUE if the Status code == 200
                return (response.StatusCode == HttpStatusCode.OK);
            }
            catch
            {
                //Any exception will returns false.
                return false;
            }
        }


        /// <summary>
        /// Copies the proxy fields into DefaultCredentialSet in memory; nothing is written to the
        /// store here. A port that does not parse becomes 0, so "80a" saves 0.
        /// </summary>
        private void SaveProxyValues()
        {
            CanvasApplication.Configuration.DefaultCredentialSet.ProxyEnabled = chkProxyEnabled.Checked;
            CanvasApplication.Configuration.DefaultCredentialSet.ProxyServer = txtProxyServer.Text.Trim();
            CanvasApplication.Configuration.DefaultCredentialSet.ProxyDomain = txtProxyDomain.Text.Trim();
            CanvasApplication.Configuration.DefaultCredentialSet.ProxyUsername = txtProxyUsername.Text.Trim();
            CanvasApplication.Configuration.DefaultCredentialSet.ProxyPassword = txtProxyPassword.Text.Trim();
            int proxyPort = 0;
            int.TryParse(txtProxyPort.Text.Trim(), out proxyPort);
            CanvasApplication.Configuration.DefaultCredentialSet.ProxyPort = proxyPort;
        }

        /// <summary>
        /// Toggles on btnOk.Tag: with "OK" it starts a check, and with "Cancel" it cancels the
        /// running one. Settings are written to the store only after TestConnection completes
        /// without throwing.
        /// </summary>
        private async void Login(string url, string userName, string password, bool useApiKey, string apiKey)
        {
            
            if (btnOk.Tag.ToString() == BUTTONMAINTAG)
            {
                ShowSpinner();
                btnOk.Text = BUTTONCANCELTAG;
                btnOk.Tag = BUTTONCANCELTAG;
                // A new source is made for each attempt, so an earlier cancellation does not carry
                // over. btnCancel and btnInactivate cancel through the same field.
                Cancellation = new System.Threading.CancellationTokenSource();
                try
                {
                    // Proxy values go into DefaultCredentialSet before the check starts. They stay
                    // there in memory even if the check then fails, because only the success path
                    // writes the store.
                    SaveProxyValues();
                    await TestConnection(url, userName, password, Cancellation.Token, useApiKey, apiKey);
                        // BeginInvoke queues the save on the UI thread. It copies every field into
                        // the configuration, writes it through ConfigurationStore, marks it
                        // activated and closes the form.
                        BeginInvoke((MethodInvoker)delegate 
                        {
                            CanvasApplication.Configuration.DefaultCredentialSet.Username = txtUserName.Text.Trim();
                            CanvasApplication.Configuration.DefaultCredentialSet.Password = txtPassword.Text.Trim();
                            CanvasApplication.Configuration.BaseCanvasAPIURL = txtUrl.Text.Trim();
                            CanvasApplication.Configuration.ContinueFromLast = chkboxContinueFromLast.Checked;
                            CanvasApplication.Configuration.DefaultCredentialSet.UseApiKey = chkboxUseApiKey.Checked;
                            CanvasApplication.Configuration.DefaultCredentialSet.ApiKey = txtApikey.Text.Trim();
                            SaveProxyValues();

                            CanvasApplication.ConfigurationStore.Write(CanvasApplication.Configuration);

                            CanvasApplication.Configuration.IsActivated = true;

                            CanvasApplication.Configuration.IsActivating = false;

                            Close();
                        });
                }
                catch (CanvasPermissionsException ex)
                {
                    // Focus returns to the username field after each failure so the user can
                    // correct it.
                    log.Error(ex.Message);
                    // A form closed while the test ran has no window to own the box.
                    if (!IsDisposed)
                        MessageBox.Show(this, ex.Message, "Permissions Failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtUserName.Focus();
                }
                catch (AggregateException ex)
                {
                    // An AggregateException is only logged; no message box is shown for it.
                    log.Error(ex.Message);
                    txtUserName.Focus();
                }
                catch (Exception ex)
                {
                    log.Error(ex.Message);
                    // A form closed while the test ran has no window to own the box.
                    if (!IsDisposed)
                        MessageBox.Show(this, ex.Message, "Login Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtUserName.Focus();
                }
            }
            else
            {
                // Cancelling from the button undoes an existing activation: the stores are cleared
                // and the configuration is marked inactive before the token is cancelled.
                if (CanvasApplication.Configuration.IsActivated)
                {
                    CanvasApplication.ConfigurationStore.InActivate();
                    CanvasApplication.ApplicationSettingsStore.InActivate();
                    CanvasApplication.Configuration.IsActivated = false;
                }
                // Not null here, because the start branch created the source before it set the
                // Cancel tag.
                Cancellation.Cancel();
                // Resets the button and spinner at once. TestConnection's finally block posts the
                // same reset when the cancelled check returns.
                HideSpinner();
                btnOk.Text = BUTTONMAINLABEL;
                btnOk.Tag = BUTTONMAINTAG;
                isLoggingIn = false;
            }
        }

        /// <summary>
        /// Runs the permission check on a thread-pool thread through Task.Run and returns true only
        /// when the check returns without throwing. A CanvasPermissionsException is rethrown, and
        /// any other CanvasException is mapped to a settings exception. The await in Login receives
        /// these exceptions.
        /// </summary>
        private async Task<bool> TestConnection(string url, string userName, string password, CancellationToken cancelToken, bool useApiKey, string apiKey)
        {
            bool retVal = false;
            await Task.Run(() =>
            {
                CanvasPermissions perms = new CanvasPermissions();
                perms.IsAsync = true;
                try
                {
                    // Progress<T> captures the synchronization context where it is created. On a
                    // thread-pool thread there is none, so ProgressChanged fires off the UI
                    // thread, and every handler must marshal through BeginInvoke. A closed form
                    // logs nothing.
                    CanvasApplication.ProgressStatusProgressAsync = new Progress<StatusProgressAsync>();
                    CanvasApplication.ProgressStatusProgressAsync.ProgressChanged += (s, e) =>
                    {
                        if (IsDisposed)
                            return;
                        BeginInvoke((MethodInvoker)delegate
                       {
                           bool addedLogEntry = false;
                           // DEBUG entries go to LogList only while the show-debug box is ticked;
                           // entries of other levels are always kept. For example, a DEBUG entry
                           // with the box unticked adds nothing and leaves the list unrefreshed.
                           if (e.LogMessage.LogLevel == Log.LogLevels.DEBUG)
                           {
                               if (this.checkBoxShowDEBUGLogEntries.Checked == true)
                               {
                                   this.LogList.Add(e.LogMessage);
                                   addedLogEntry = true;
                               }

                           }
                           else
                           {
                               this.LogList.Add(e.LogMessage);
                               addedLogEntry = true;
                           }
                           if (addedLogEntry == true)
                           {
                               // Rebuilds lstMessages from LogList only when an entry was added.
                               LoadLogs(lstMessages);
                           }
                       });
                    };
                    
                    // Both members now refer to the same Progress instance created above.
                    CanvasApplication.IProgressStatusProgressAsync = CanvasApplication.ProgressStatusProgressAsync;

                    // Runs synchronously on the pool thread. It receives the token that the cancel
                    // paths signal.
                    perms.checkThatExcelConnectorIsEnabled(url, userName, password, cancelToken, useApiKey, apiKey);
                    retVal = true;
                }
                catch (CanvasPermissionsException ex)
                {
                    log.Error(ex.Message);
                    throw ex;
                }
                catch (CanvasException ex)
                {
                    // Cleared here on the pool thread, and again in the UI delegate of the finally
                    // block.
                    isLoggingIn = false;
                    log.Error(ex.Message);
                    // Example: a message "Permission denied" becomes the generic credentials
                    // message in a CanvasSettingLoginException. Any message without "Permission"
                    // is passed on unchanged inside a CanvasSettingException.
                    if (ex.Message.Contains("Permission"))
                    {
                        log.Error("We do not recognize the provided user credentials.");
                        throw new CanvasSettingLoginException("We do not recognize the provided user credentials.");
                    }
                    else
                    {
                        throw new CanvasSettingException(ex.Message);
                    }
                }
                finally
                {
                    // This runs on both success and failure. It restores the spinner and the
                    // button on the UI thread, whether the check returned or threw, unless the form
                    // has been closed.
                    if (!IsDisposed)
                        BeginInvoke((MethodInvoker)delegate
                        {
                            HideSpinner();

                            btnOk.Text = BUTTONMAINLABEL;
                            btnOk.Tag = BUTTONMAINTAG;
                            isLoggingIn = false;
                            ClearAsyncNotification();
                        });
                }
            });

            return retVal;
        }
    
        #region event handlers
        /// <summary>
        /// These empty handlers are wired in InitializeComponent. Removing one also means removing
        /// its wiring there.
        /// </summary>
        private void txtUserName_Enter(System.Object sender, System.EventArgs e) { }

        private void txtPassword_Enter(System.Object sender, System.EventArgs e) { }

        private void txtPassword_Validating(System.Object sender, System.ComponentModel.CancelEventArgs e) { }

        /// <summary>
        /// Inactivate is enabled when a saved username or password is present, or an API key with
        /// the use-key box ticked. Focus then goes to the username, and the spinner starts hidden.
        /// </summary>
        private void frmToolkitSettings_Load(System.Object sender, EventArgs e)
        {
            if ((txtUserName.Text != "") || (txtPassword.Text != "")||(this.chkboxUseApiKey.Checked&&txtApikey.Text!=""))
            {
                btnInactivate.Enabled = true;
            }
            else
            {
                btnInactivate.Enabled = false;
            }
            txtUserName.Focus();
            pnlSpinner.Visible = false;
        }

        /// <summary>
        /// Stretches the spinner panel over the permissions tab page, offset 12 and 8 pixels from
        /// the page's position, and centres the 108 by 108 image in it. Example: a 400 by 300 page
        /// places the image at (146, 96).
        /// </summary>
        private void ShowSpinner()
        {
            Int32 x = tpgPermissions.Left + 12;
            Int32 y = tpgPermissions.Top + 8;
            pnlSpinner.Location = new Point(x, y);

            pnlSpinner.Size = new Size(tpgPermissions.Width, tpgPermissions.Height);
            
            imgSpinner.Size = new Size(108, 108); //image size a bit larger thant the control box
            var xCenter = (tpgPermissions.Bounds.Width - imgSpinner.Width) / 2;
            var yCenter = (tpgPermissions.Bounds.Height - imgSpinner.Height) / 2;
            imgSpinner.Location = new Point(xCenter, yCenter);

            pnlSpinner.Visible = true;
        }

        /// <summary>
        /// Shrinks the panel back to the stored hidden bounds before hiding it.
        /// </summary>
        private void HideSpinner()
        {
            pnlSpinner.Location = new Point(this.panelXHidden, this.panelYHidden);

            pnlSpinner.Size = new Size(this.panelWidthSizeHidden, this.panelHeightSizeHidden);

            pnlSpinner.Visible = false;
        }

        /// <summary>
        /// While a check runs, the spinner is hidden on the Logging tab so the progress list can be
        /// read. It is shown again when the user returns to Permissions or Advanced.
        /// </summary>
        private void tgpLogging_Enter(object sender, EventArgs e)
        {
            if (this.pnlSpinner.Visible == true && isLoggingIn == true)
                this.pnlSpinner.Visible = false;
        }

        private void tgpAdvanced_Enter(object sender, EventArgs e)
        {
            if (this.pnlSpinner.Visible == false && isLoggingIn == true)
                this.pnlSpinner.Visible = true;
        }

        private void tpgPermissions_Enter(object sender, EventArgs e)
        {
            if (this.pnlSpinner.Visible == false && isLoggingIn == true)
                this.pnlSpinner.Visible = true;
        }

        private void txtUserName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void checkBoxShowDEBUGLogEntries_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void tpgPermissions_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Any non-empty text enables Inactivate. Clearing it disables Inactivate only when
        /// username, password and API key are all empty, whether or not the use-key box is ticked.
        /// </summary>
        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            if (txtPassword.Text != "")
            {
                btnInactivate.Enabled = true;
            }
            else
            {
                if ((txtPassword.Text == "") && (txtUserName.Text == "")&&(txtApikey.Text==""))
                {
                    btnInactivate.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Tab indexes follow the order the pages were added: 0 Permissions, 1 Advanced, 2 Proxy, 3
        /// Logging, 4 About. So the show-debug box is visible only on the Logging tab.
        /// </summary>
        private void logEntriesVisible(object sender, EventArgs e)
        {
            switch (this.tabSettings.SelectedIndex)
            {
                case 0:
                    checkBoxShowDEBUGLogEntries.Visible = false;
                    break;
                case 1:
                    checkBoxShowDEBUGLogEntries.Visible = false;
                    break;
                case 3:
                    checkBoxShowDEBUGLogEntries.Visible = true;
                    break;
                default:
                    checkBoxShowDEBUGLogEntries.Visible = false;
                    break;
            }
        }

        private void txtUrl_TextChanged(System.Object sender, System.EventArgs e)
        {

        }

        private void lblUrl_Click(object sender, EventArgs e)
        {

        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Same enable rule as txtPassword_TextChanged, applied to the username field.
        /// </summary>
        private void txtUserName_TextChanged(System.Object sender, System.EventArgs e)
        {
            if (txtUserName.Text != "")
            {
                btnInactivate.Enabled = true;
            }
            else
            {
                if ((txtPassword.Text == "") && (txtUserName.Text == "") && (txtApikey.Text == ""))
                {
                    btnInactivate.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Proxy fields are shown only while the proxy is enabled, which matches the only case in
        /// which ValidateControls checks them.
        /// </summary>
        private void chkUseProxy_CheckedChanged(object sender, EventArgs e)
        {
            pnlProxy.Visible = chkProxyEnabled.Checked;
        }

        private void label1_Click_1(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shows the API key label and box only while the box is ticked; the password fields stay
        /// visible either way.
        /// </summary>
        private void chkboxUseApiKey_CheckedChanged_1(object sender, EventArgs e)
        {
            if (this.chkboxUseApiKey.Checked)
            {
                this.lblApiKey.Visible = true;
                this.txtApikey.Visible = true;
            }
            else
            {
                this.lblApiKey.Visible = false;
                this.txtApikey.Visible = false;
            }
        }

        /// <summary>
        /// Enables the inactivate button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtApikey_TextChanged(object sender, EventArgs e)
        {
            // Same rule as the other TextChanged handlers: Inactivate is disabled only when
            // username, password and API key are all empty.
            if (txtApikey.Text != "")
            {
                btnInactivate.Enabled = true;
            }
            else
            {
                if ((txtPassword.Text == "") && (txtUserName.Text == "") && (txtApikey.Text == ""))
                {
                    btnInactivate.Enabled = false;
                }
            }
        }
        #endregion
    }
}
