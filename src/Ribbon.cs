/*
 * Connects the Office ribbon to the add-in: GetCustomUI returns the ribbon markup from an embedded
 * resource, Ribbon_Load keeps the ribbon UI and the active workbook, and each button callback
 * opens a dialog or shows or hides the configuration sheet. Every callback except OnSettings first
 * checks that the configuration is activated and otherwise only shows a message.
 */
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Core;
using SolleVex.Configuration;
using SolleVex.UserForms;

namespace SolleVex
{
    /// <summary>
    /// The add-in's ribbon: Ribbon.xml names the buttons and the callbacks below. Each dialog opens
    /// modally on the active workbook's context.
    /// </summary>
    [ComVisible(true)]
    public class Ribbon : IRibbonExtensibility
    {
        private RibbonContainer ribbonContainer;

        public string GetCustomUI(string ribbonID)
        {
            // The resource name is the assembly's namespace plus the file name; if no resource has
            // that name, GetManifestResourceStream returns null and the StreamReader constructor
            // throws.
            using (StreamReader reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("SolleVex.Ribbon.xml")))
            {
                return reader.ReadToEnd();
            }
        }

        public void Ribbon_Load(IRibbonUI ribbonUI)
        {
            ribbonContainer = new RibbonContainer();
            ribbonContainer.RibbonUI = ribbonUI;
            // WorkBook is the workbook active when the ribbon loads; it is not updated here when
            // another workbook becomes active.
            ribbonContainer.WorkBook = Globals.ThisAddIn.Application.ActiveWorkbook;
        }

        /// <summary>
        /// On a workbook that is not activated the three stores are activated for the login, and
        /// inactivated again if the dialog closes without one.
        /// </summary>
        public void OnSettings(IRibbonControl control)
        {
            if (!CanvasApplication.Configuration.IsActivated)
            {
                CanvasApplication.ConfigurationStore.Activate();
                CanvasApplication.ApplicationSettingsStore.Activate();
                CanvasApplication.ApplicationRequestsHistory.Activate();
                // IsActivating records that the stores were activated by this call, so they can be
                // rolled back after the dialog.
                CanvasApplication.Configuration.IsActivating = true;
            }
            ShowDialog(new frmToolkitSettings());
            // If the flag is still set once the dialog closes, the three stores are inactivated in
            // the order they were activated; for the settings store that deletes the hidden sheet
            // and installs empty settings.
            if (CanvasApplication.Configuration.IsActivating)
            {
                CanvasApplication.ConfigurationStore.InActivate();
                CanvasApplication.ApplicationSettingsStore.InActivate();
                CanvasApplication.ApplicationRequestsHistory.InActivate();
            }
        }

        public void OnSubmissions(IRibbonControl control)
        {
            if (IsActivated())
            {
                ShowDialog(new frmSubmissions());
            }
        }

        public void OnReferenceData(IRibbonControl control)
        {
            if (IsActivated())
            {
                ShowDialog(new frmReferenceData());
            }
        }

        public void OnDispatch(IRibbonControl control)
        {
            if (IsActivated())
            {
                ShowDialog(new frmDispatch());
            }
        }

        public void OnShowConfiguration(IRibbonControl control)
        {
            if (IsActivated())
            {
                CanvasApplication.ConfigurationStore.ShowWorkSheet();
            }
        }

        public void OnHideConfiguration(IRibbonControl control)
        {
            if (IsActivated())
            {
                CanvasApplication.ConfigurationStore.HideWorkSheet();
            }
        }

        private static void ShowDialog(Form form)
        {
            // using disposes the form once the modal dialog returns, whatever its result, so each
            // click builds a fresh form.
            using (form)
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Tells the user to log in first when the active workbook is not activated.
        /// </summary>
        private bool IsActivated()
        {
            // The message is shown before false is returned, so callers only need to skip their
            // action.
            if (!CanvasApplication.Configuration.IsActivated)
            {
                MessageBox.Show(WorksheetConfigurationStoreConstants.ACTIVATION_NOT_ACTIVATED, WorksheetConfigurationStoreConstants.ACTIVATION_NOT_ACTIVATED_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return CanvasApplication.Configuration.IsActivated;
        }
    }
}
