using System;
using Microsoft.Office.Interop.Excel;

namespace SolleVex.Configuration
{
    /// <summary>
    /// Keeps the application settings on a very hidden worksheet so they travel with the workbook.
    /// What Load reads becomes CanvasApplication.ApplicationSettings.
    /// </summary>
    public class WorksheetApplicationSettingStore
    {
        private ApplicationSettings applicationSettings = null;
        private Workbook currentWorkbook = null;
        private Worksheet applicationSettingsWorksheet;

        public WorksheetApplicationSettingStore(Workbook workbook)
        {
            currentWorkbook = workbook;
        }

        /// <summary>
        /// Reads the settings sheet when there is one, marking the settings activated; without it
        /// the settings start empty.
        /// </summary>
        public IApplicationSetting Load()
        {
            if (DoesApplicationSettingsExist())
            {
                applicationSettingsWorksheet = currentWorkbook.Worksheets[WorkSheetApplicationSettingsConstants.APPSETTINGS_SHEET_NAME];
                applicationSettings = new ApplicationSettings();
                applicationSettings.IsActivated = true;
                CanvasApplication.ApplicationSettings = applicationSettings;
                WorksheetApplicationSettingsStoreReader reader = new WorksheetApplicationSettingsStoreReader(applicationSettings, applicationSettingsWorksheet);
                reader.read();
            }
            else
            {
                applicationSettings = new ApplicationSettings();
                CanvasApplication.ApplicationSettings = applicationSettings;
            }
            return applicationSettings;
        }

        public IApplicationSetting Activate()
        {
            createDefaultApplicationSettingsWorksheet();
            return applicationSettings;
        }

        public IApplicationSetting InActivate()
        {
            RemoveApplicationSettingsWorkSheet(WorkSheetApplicationSettingsConstants.APPSETTINGS_SHEET_NAME);
            applicationSettings = new ApplicationSettings();
            CanvasApplication.ApplicationSettings = applicationSettings;
            return applicationSettings;
        }

        /// <summary>
        /// Replaces the sheet's contents with the given settings. Throws if Load found no sheet and
        /// Activate was not called, since there is no sheet to write to.
        /// </summary>
        public bool Write(ApplicationSettings applicationSettings)
        {
            WorksheetApplicationSettingsStoreWriter writer = new WorksheetApplicationSettingsStoreWriter(applicationSettings, applicationSettingsWorksheet);
            writer.write();
            return true;
        }

        private void createDefaultApplicationSettingsWorksheet()
        {
            // Adding after the last sheet keeps the user's sheet order unchanged.
            applicationSettingsWorksheet = currentWorkbook.Worksheets.Add(After: currentWorkbook.Worksheets[currentWorkbook.Worksheets.Count]);
            applicationSettingsWorksheet.Name = WorkSheetApplicationSettingsConstants.APPSETTINGS_SHEET_NAME;
            hideWorkSheet(applicationSettingsWorksheet);
            for (int i = 1; i <= 20; i++)
            {
                applicationSettingsWorksheet.Cells[1, i].EntireColumn.ColumnWidth = WorkSheetApplicationSettingsConstants.APPSETTINGS_SHEET_DEFAULT_WIDTH;
            }
            //Write empty settings
            applicationSettings = new ApplicationSettings();
            WorksheetApplicationSettingsStoreWriter writer = new WorksheetApplicationSettingsStoreWriter(applicationSettings, applicationSettingsWorksheet);
            writer.write();
            CanvasApplication.ApplicationSettings = applicationSettings;
        }

        private bool DoesApplicationSettingsExist()
        {
            foreach (Worksheet worksheet in currentWorkbook.Worksheets)
            {
                if (worksheet.Name.ToUpper().Equals(WorkSheetApplicationSettingsConstants.APPSETTINGS_SHEET_NAME.ToUpper()))
                {
                    return true;
                }
            }
            return false;
        }

        private void RemoveApplicationSettingsWorkSheet(string worksheetName)
        {
            try
            {
                currentWorkbook.Application.DisplayAlerts = false;
                for (int i = currentWorkbook.Worksheets.Count; i > 0; i--)
                {
                    Worksheet workSheet = (Worksheet)currentWorkbook.Worksheets[i];
                    if (workSheet.Name.ToUpper() == worksheetName.ToUpper())
                    {
                        // A very hidden sheet is set to plain hidden before Delete.
                        workSheet.Visible = XlSheetVisibility.xlSheetHidden;
                        workSheet.Delete();
                        break;
                    }
                }
                applicationSettingsWorksheet = null;
            }
            catch (Exception)
            {
                // Same Excel limitation as the configuration store: deleting a sheet can fail while
                // another command is running; the sheet is then left in place.
            }
            finally
            {
                currentWorkbook.Application.DisplayAlerts = true;
            }
        }

        private void hideWorkSheet(Worksheet workSheet)
        {
            workSheet.Visible = XlSheetVisibility.xlSheetVeryHidden;
        }
    }
}
