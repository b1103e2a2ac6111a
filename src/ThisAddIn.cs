/*
 * Connects the add-in to Excel's workbook events so that each workbook gets its own set of stores
 * in CanvasApplication, and gives Excel the ribbon and the object that macros reach. On startup it
 * registers itself in Globals, sets the configuration version, subscribes to WorkbookActivate and
 * WorkbookBeforeClose, and runs the activate handler for a workbook that is already active. The
 * activate handler calls setWorkbookContext and then, only while no configuration store is set,
 * creates and loads the configuration, settings and request-history stores, showing any read error
 * in a message box. Closing a workbook drops its context.
 */
using System;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using SolleVex.Configuration;
using SolleVex.Exceptions;

namespace SolleVex
{
    /// <summary>
    /// The add-in object that Excel creates and hands its Application to. It keeps one context per
    /// workbook, with that workbook's configuration, settings and request-history stores.
    /// </summary>
    public partial class ThisAddIn : Microsoft.Office.Tools.AddInBase
    {
        public Excel.Application Application { get; set; }

        public ThisAddIn()
        {
            // Application has no value while the constructor runs, so the work that needs it waits
            // for the Startup handler.
            this.Startup += new EventHandler(ThisAddIn_Startup);
        }

        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            Globals.ThisAddIn = this;
            CanvasApplication.Version = WorksheetConfigurationStoreConstants.CONFIG_VERSION;
            // Excel activates a workbook it opens or creates, so WorkbookActivate covers all three.
            Application.WorkbookActivate += Application_WorkbookActivate;
            Application.WorkbookBeforeClose += Application_WorkbookBeforeClose;
            // A workbook that was already active before the handler was attached raised no
            // WorkbookActivate, so it gets its stores here.
            if (Application.ActiveWorkbook != null)
            {
                Application_WorkbookActivate(Application.ActiveWorkbook);
            }
        }

        private void Application_WorkbookActivate(Excel.Workbook Wb)
        {
            CanvasApplication.setWorkbookContext(Wb);
            // A store that is already set means the stores for the current context exist, so
            // activating the workbook again does not rebuild or reload them.
            if (CanvasApplication.ConfigurationStore != null)
            {
                return;
            }
            CanvasApplication.ConfigurationStore = new WorksheetConfigurationStore(Wb);
            CanvasApplication.ApplicationSettingsStore = new WorksheetApplicationSettingStore(Wb);
            CanvasApplication.ApplicationRequestsHistory = new ApplicationRequestsHistory(Wb);
            // The stores load in this order, so a read error stops the loads after it, while all
            // three stores stay assigned.
            try
            {
                CanvasApplication.ConfigurationStore.Load();
                CanvasApplication.ApplicationSettingsStore.Load();
                CanvasApplication.ApplicationRequestsHistory.Load();
            }
            catch (CanvasConfigurationReadException ex)
            {
                // Row is null when the error has no cell position, and then the message leaves out
                // the row and column.
                string message = ex.Row == null
                    ? string.Format(WorksheetConfigurationStoreConstants.MESSAGE_CONFIGURATION_WORKSHEET_VALIDATION_INVALID_INITIAL_READ_WITH_MESSAGE, ex.Message)
                    : string.Format(WorksheetConfigurationStoreConstants.MESSAGE_CONFIGURATION_WORKSHEET_VALIDATION_INVALID_INITIAL_READ_WITH_MESSAGE_AND_ROWCOLUMN, ex.Row, ex.Column, ex.Message);
                MessageBox.Show(message, WorksheetConfigurationStoreConstants.MESSAGE_CONFIGURATION_WORKSHEET_LOAD_CONFIGURATION_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void Application_WorkbookBeforeClose(Excel.Workbook Wb, ref bool Cancel)
        {
            // Cancel is not changed, so this handler never holds back the close.
            CanvasApplication.dropWorkbookContext(Wb);
        }

        protected override Microsoft.Office.Core.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return new Ribbon();
        }

        /// <summary>
        /// The object that workbook macros reach through Application.COMAddIns.
        /// </summary>
        protected override object RequestComAddInAutomationService()
        {
            return CanvasApplication.SolleVexCOM;
        }
    }

    /// <summary>
    /// Reaches the running add-in, as the Office tools generate it.
    /// </summary>
    internal sealed partial class Globals
    {
        private Globals()
        {
        }

        /// <summary>
        /// Set in ThisAddIn_Startup, so it is null until Startup has run.
        /// </summary>
        internal static ThisAddIn ThisAddIn { get; set; }
    }
}
