/*
 * Keeps one WorkbookContext per Excel Workbook in a static dictionary. It exposes the selected
 * context's configuration, stores, settings, request history and progress objects as static
 * properties that read and write through the static workbookContext field. That field starts null,
 * so setWorkbookContext must run before any forwarding property is used. Version is stored on the
 * class itself and does not change with the selected workbook.
 */
using SolleVex.Classes;
using SolleVex.Configuration;
using Microsoft.Office.Interop.Excel;
using log4net;
using log4net.Config;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SolleVex
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class CanvasApplication : CanvasBase
    {
        public static EventHandler<LogEventArgs> OnStatusMessageLogged;

        /// <summary>
        /// Entries are created by setWorkbookContext and stay until dropWorkbookContext removes
        /// them.
        /// </summary>
        private static Dictionary<Workbook, WorkbookContext> workbookContexts = new Dictionary<Workbook, WorkbookContext>();

        private static WorkbookContext workbookContext = null;
        private static string version = "";

        /// <summary>
        /// Selects the context for wb, creating and registering one the first time that Workbook is
        /// seen, so later calls with the same Workbook reuse its state.
        /// </summary>
        public static void setWorkbookContext(Workbook wb)
        {
            if (workbookContexts.ContainsKey(wb))
            {
                workbookContext = workbookContexts[wb];
            }
            else
            {
                workbookContext = new WorkbookContext(wb);
                workbookContexts.Add(wb, workbookContext);
            }
        }

        /// <summary>
        /// Removes only the registry entry: if wb's context is the current one, workbookContext
        /// still refers to it and the forwarding properties keep working on it. Removing a workbook
        /// that is not registered does nothing.
        /// </summary>
        public static void dropWorkbookContext(Workbook wb)
        {
            workbookContexts.Remove(wb);
        }

        public static WorkbookContext WorkbookContext
        {
            get { return workbookContext; }
            set { workbookContext = value; }
        }
        /// <summary>
        /// This property and the ones after it forward to the current context, so a set changes
        /// only the selected workbook's value.
        /// </summary>
        public static SolleVexCOM SolleVexCOM
        {
            get { return workbookContext.SolleVexCOM; }
            set { workbookContext.SolleVexCOM = value; }
        }
        public static SolleVex.Configuration.Configuration Configuration
        {
            get { return workbookContext.Configuration; }
            set { workbookContext.Configuration = value; }
        }
        public static WorksheetConfigurationStore ConfigurationStore
        {
            get { return workbookContext.ConfigurationStore; }
            set { workbookContext.ConfigurationStore = value; }
        }
        public static ApplicationSettings ApplicationSettings
        {
            get { return workbookContext.ApplicationSettings; }
            set { workbookContext.ApplicationSettings = value; }
        }
        public static WorksheetApplicationSettingStore ApplicationSettingsStore
        {
            get { return workbookContext.ApplicationSettingsStore; }
            set { workbookContext.ApplicationSettingsStore = value; }
        }
        public static ApplicationRequestsHistory ApplicationRequestsHistory
        {
            get { return workbookContext.ApplicationRequestsHistory; }
            set { workbookContext.ApplicationRequestsHistory = value; }
        }
        public static IProgress<StatusProgressAsync> IProgressStatusProgressAsync
        {
            get { return workbookContext.IProgressStatusProgressAsync; }
            set { workbookContext.IProgressStatusProgressAsync = value; }
        }
        public static Progress<StatusProgressAsync> ProgressStatusProgressAsync
        {
            get { return workbookContext.ProgressStatusProgressAsync; }
            set { workbookContext.ProgressStatusProgressAsync = value; }
        }
        public static StatusProgressAsync StatusProgressAsync
        {
            get { return workbookContext.StatusProgressAsync; }
            set { workbookContext.StatusProgressAsync = value; }
        }
        public static Boolean NotifyAsync
        {
            get { return workbookContext.NotifyAsync; }
            set { workbookContext.NotifyAsync = value; }
        }
        public static String Version
        {
            get { return version; }
            set { version = value; }
        }
    }
}
