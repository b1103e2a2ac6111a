/*
 * Bundles per-workbook state: the Excel workbook plus a COM helper, configuration, settings, their
 * worksheet stores, request history and async progress objects. Only the workbook is set in the
 * constructor. The COM helper, configuration and settings are created by field initializers. The
 * stores, history and progress objects stay null until assigned through their setters.
 */
using SolleVex.Configuration;
using Microsoft.Office.Interop.Excel;
using System;

namespace SolleVex.Classes
{
    public class WorkbookContext 
    {

        private Workbook workbook;
        private SolleVexCOM solleVexCOM = new SolleVexCOM();
        /// <summary>
        /// false is passed to the Configuration constructor, which decides what the flag means.
        /// </summary>
        private Configuration.Configuration configuration = new Configuration.Configuration(false);
        private WorksheetConfigurationStore configurationStore;
        private ApplicationSettings appSettings = new ApplicationSettings();
        private WorksheetApplicationSettingStore applicationSettingsStore;
        private ApplicationRequestsHistory applicationRequestsHistory;
        /// <summary>
        /// Async notification is on unless a caller clears it.
        /// </summary>
        private bool notifyAsync = true;
        private IProgress<StatusProgressAsync> iProgressStatusProgressAsync;
        /// <summary>
        /// This field and the IProgress one are independent, so setting one leaves the other
        /// unchanged.
        /// </summary>
        private Progress<StatusProgressAsync> progressStatusProgressAsync;
        private StatusProgressAsync statusProgressAsync;

        /// <summary>
        /// Wb is stored with no null check.
        /// </summary>
        public WorkbookContext(Workbook Wb )
        {
            Workbook = Wb;
        }

        public Workbook Workbook { get => workbook; set => workbook = value; }
        public SolleVexCOM SolleVexCOM { get => solleVexCOM; set => solleVexCOM = value; }
        public Configuration.Configuration Configuration { get => configuration; set => configuration = value; }
        public WorksheetConfigurationStore ConfigurationStore { get => configurationStore; set => configurationStore = value; }
        public ApplicationSettings ApplicationSettings { get => appSettings; set => appSettings = value; }
        public WorksheetApplicationSettingStore ApplicationSettingsStore { get => applicationSettingsStore; set => applicationSettingsStore = value; }
        public ApplicationRequestsHistory ApplicationRequestsHistory { get => applicationRequestsHistory; set => applicationRequestsHistory = value; }
        public IProgress<StatusProgressAsync> IProgressStatusProgressAsync { get => iProgressStatusProgressAsync; set => iProgressStatusProgressAsync = value; }
        public Progress<StatusProgressAsync> ProgressStatusProgressAsync { get => progressStatusProgressAsync; set => progressStatusProgressAsync = value; }
        public StatusProgressAsync StatusProgressAsync { get => statusProgressAsync; set => statusProgressAsync = value; }
        public bool NotifyAsync { get => notifyAsync; set => notifyAsync = value; }
    }
}
