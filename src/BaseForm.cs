/*
 * A base Windows Forms form that holds state for derived forms: user name, password, URL, proxy
 * settings, a cancellation source, a cancel action and a list of log entries, each reached through
 * a protected property. Its helpers show the log list in a ListBox, collect the active workbook's
 * sheet names while skipping the add-in's own configuration sheets, and drop the references used
 * for async progress reporting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using Excel = Microsoft.Office.Interop.Excel;
using System.Linq;
using log4net;

namespace SolleVex
{
    public class BaseForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Reassigned to the current active workbook on every GetSheetNames call, so it is not
        /// fixed when the form is built.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Workbook thisWorkbook;
        private string username;
        private string password;
        private string _url;

        private bool proxyEnabled = false;
        private string proxyServer;
        private int proxyPort = 0;
        private string proxyDomain;
        private string proxyUsername;
        private string proxyPassword;

        private CancellationTokenSource cancellation;
        private CancelAction cancelAction;

        protected string UserName
        {
            set
            {
                this.username = value;
            }
            get
            {
                return this.username;
            }
        }

        protected string Password
        {
            set
            {
                this.password = value;
            }
            get
            {
                return this.password;
            }
        }

        protected string Url
        {
            set
            {
                this._url = value;
            }
            get
            {
                return this._url;
            }
        }

        protected bool ProxyEnabled
        {
            set
            {
                this.proxyEnabled = value;
            }
            get
            {
                return this.proxyEnabled;
            }
        }

        protected string ProxyServer
        {
            set
            {
                this.proxyServer = value;
            }
            get
            {
                return this.proxyServer;
            }
        }

        protected int ProxyPort
        {
            set
            {
                this.proxyPort = value;
            }
            get
            {
                return this.proxyPort;
            }
        }

        protected string ProxyDomain
        {
            set
            {
                this.proxyDomain = value;
            }
            get
            {
                return this.proxyDomain;
            }
        }

        protected string ProxyUsername
        {
            set
            {
                this.proxyUsername = value;
            }
            get
            {
                return this.proxyUsername;
            }
        }

        protected string ProxyPassword
        {
            set
            {
                this.proxyPassword = value;
            }
            get
            {
                return this.proxyPassword;
            }
        }

        protected CancellationTokenSource Cancellation 
        {
            set
            {
                cancellation = value;
            }
            get
            {
                return this.cancellation;
            }
        }

        protected CancelAction CancelAction
        {
            set
            {
                cancelAction = value;
            }
            get
            {
                return this.cancelAction;
            }
        }

        /// <summary>
        /// Starts as an empty list; the LogList setter replaces the whole list rather than adding
        /// to it.
        /// </summary>
        private List<Log> logList = new List<Log>();
        protected List<Log> LogList
        {
            set
            {
                this.logList = value;
            }
            get
            {
                return this.logList;
            }
        }

        /// <summary>
        /// Fixes the client size at 284 by 262, hides the maximize and minimize buttons and the
        /// icon, and centers the form on screen. Layout is suspended while these are set.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            ClientSize = new System.Drawing.Size(284, 262);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "BaseForm";
            ShowIcon = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Rebuilds the ListBox from logList, one "Level Message" line per entry. An empty list
        /// leaves the box's existing items untouched.
        /// </summary>
        protected void LoadLogs(ListBox listBox)
        {
            if (logList.Count > 0)
            {
                listBox.Items.Clear();
                foreach (Log log in logList)
                {
                    listBox.Items.Add(String.Format("{0} {1}", log.LogLevel.ToString(), log.Message));
                }
                // A full rolling log loses its oldest entry after display, so the next addition
                // stays within the limit. For example, with MaxEntries 100 and 100 entries, all
                // 100 are shown and the list then drops to 99.
                if (CanvasBase.Logger.Rolling && logList.Count == CanvasBase.Logger.MaxEntries)
                {
                    logList.RemoveAt(0);
                }
                // Scrolls so the newest entry at the bottom is visible.
                listBox.TopIndex = listBox.Items.Count - 1;
            }
        }

        /// <summary>
        /// Returns the names of the active workbook's sheets, in workbook order, as an ArrayList of
        /// strings.
        /// </summary>
        protected System.Collections.ArrayList GetSheetNames()
        {
            thisWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;
            List<String> ignoreNames = new List<string>() { "CanvasConfigurationWorksheet".ToUpper(), "CanvasAppSettingsWorksheet".ToUpper(), "CanvasAppReqsHistWorksheet".ToUpper() }; 
            System.Collections.ArrayList sheets = new System.Collections.ArrayList();

            // Excel worksheet collections are indexed from 1, so the loop runs from 1 to Count
            // inclusive.
            for (int i = 1; i <= thisWorkbook.Worksheets.Count; i++)
            {
                string sheetName = thisWorkbook.Worksheets[i].Name;
                // This is a case-insensitive substring match, so any sheet whose name contains an
                // ignored name is also skipped, such as "Copy of CanvasConfigurationWorksheet".
                if (!ignoreNames.Any(s => sheetName.ToUpper().Contains(s.ToUpper())))
                {
                    sheets.Add(sheetName);
                }
            }
            return sheets;
        }

        /// <summary>
        /// Only clears the references. The cancellation source is not cancelled or disposed here,
        /// so any ongoing operation keeps its own token.
        /// </summary>
        protected void ClearAsyncNotification()
        {
            Cancellation = null;
            CanvasApplication.ProgressStatusProgressAsync = null;
            CanvasApplication.IProgressStatusProgressAsync = null;
        }

    }
}
