/*
 * Keeps a configuration in a worksheet named CanvasConfigurationWorksheet inside an Excel
 * workbook, and converts between that sheet and Configuration objects. Load finds the sheet by
 * name, fills a Configuration through WorksheetConfigurationStoreReader, and rejects any version
 * other than CanvasApplication.Version. Write and the sheet-building methods go the other way
 * through WorksheetConfigurationStoreWriter. Activate creates the sheet with defaults and hides
 * it, and InActivate deletes it. Load, Activate and InActivate also assign
 * CanvasApplication.Configuration, so that static property and this store share the current
 * object. Read, Write, HideWorkSheet and ShowWorkSheet use the cached worksheet, so Load, Activate
 * or the test builder must run first.
 */
using System;
using SolleVex.Exceptions;

namespace SolleVex.Configuration
{
    public class WorksheetConfigurationStore : IConfigurationStore
    {
        private Configuration configuration = null;
        private Microsoft.Office.Interop.Excel.Workbook currentWorkbook = null;
        /// <summary>
        /// Set only by Load when the sheet exists, by createDefaultConfigurationWorksheet, and by
        /// CreateTestConfigurationWorksheet; until then it is unassigned.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Worksheet configurationWorksheet;
        /// <summary>
        /// Tracks the sheet's state as last set by hideWorkSheet or showWorkSheet; it is not read
        /// back from Excel.
        /// </summary>
        private bool isConfigurationVisible = false;
        public Configuration Configuration { get => configuration; set => configuration = value; }
        public Microsoft.Office.Interop.Excel.Workbook CurrentWorkbook { get => currentWorkbook; set => currentWorkbook = value; }
        public bool IsConfigurationVisible { get => isConfigurationVisible; set => isConfigurationVisible = value; }

        public WorksheetConfigurationStore(Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            currentWorkbook = workbook;
        }

        public bool Valid()
        {
            return true;
        }

        public void Validate()
        {
            // Read builds its own Configuration, so success depends only on whether the worksheet
            // parses. The field is put back to its earlier value on both the failure and the
            // success path.
            Configuration oldConfiguration = configuration;
            configuration = new Configuration(true);
            try
            {
                Read();
            }
            catch (CanvasConfigurationReadException ex)
            {
                configuration = oldConfiguration;
                throw ex;
            }
            configuration = oldConfiguration;
        }

        public IConfiguration Load()
        {

            if (DoesConfigurationExist())
            {
                // The lookup in DoesConfigurationExist ignores case, but this indexer uses the
                // exact name.
                configurationWorksheet = currentWorkbook.Worksheets["CanvasConfigurationWorksheet"];
                configuration = new Configuration(false);
                configuration.IsActivated = true;
                // The static property is assigned before the reader fills the object, so it
                // already refers to this instance while reading runs, and also if reading throws.
                CanvasApplication.Configuration = configuration;
                WorksheetConfigurationStoreReader cr = new WorksheetConfigurationStoreReader(configuration, configurationWorksheet);
                try
                {
                    cr.read();
                }
                catch (CanvasConfigurationReadException ex)
                {
                    throw ex;
                }
                // A sheet that parses but carries a different version still fails.
                // CanvasApplication.Configuration then keeps the object read from it.
                if (configuration.Version != CanvasApplication.Version)
                {
                    throw (new CanvasException("Invalid version."));
                }
            }
            else
            {
                // With no sheet, an unactivated configuration replaces the current one without
                // touching the workbook.
                configuration = new Configuration(false);
                CanvasApplication.Configuration = configuration;
            }
            return configuration;
        }

        public void setConfigurationToDefaultConfig()
        {
            configuration = new Configuration(true);
        }

        public IConfiguration Read()
        {
            return Read_1_0();
        }

        public IConfiguration Activate()
        {
            createDefaultConfigurationWorksheet();
            return configuration;
        }

        public IConfiguration InActivate()
        {
            // Deleting the sheet can fail without any error reaching the caller, because
            // RemoveConfigurationWorkSheet swallows exceptions. The fresh configuration is
            // installed either way.
            RemoveConfigurationWorkSheet("CanvasConfigurationWorksheet");
            configuration = new Configuration(false);
            CanvasApplication.Configuration = configuration;
            return configuration;
        }

        public void HideWorkSheet()
        {
            hideWorkSheet(configurationWorksheet);
        }

        public void ShowWorkSheet()
        {
            showWorkSheet();
        }
        protected IConfiguration Read_1_0()
        {
            // Returns a new object and leaves the configuration field and
            // CanvasApplication.Configuration unchanged.
            Configuration readConfiguration = new Configuration(false);
            WorksheetConfigurationStoreReader r = new WorksheetConfigurationStoreReader(readConfiguration, configurationWorksheet);
            r.read();
            return readConfiguration;

        }

        public bool Write(IConfiguration configuration)
        {
            // Only version "1.0" is written. Any other version returns true and leaves the sheet
            // unchanged.
            if (!configuration.Version.Equals("1.0"))
                return true;
            // The cast throws InvalidCastException for an IConfiguration that is not a
            // Configuration.
            return (Write_1_0((Configuration)configuration));
        }

        protected bool Write_1_0(Configuration configuration)
        {
            WorksheetConfigurationStoreWriter writer = new WorksheetConfigurationStoreWriter(configuration, configurationWorksheet);
            writer.write();
            return true;
        }

        public void createDefaultConfigurationWorksheet()
        {
            //Add new worksheet
            configurationWorksheet = currentWorkbook.Worksheets.Add(After: currentWorkbook.Worksheets[currentWorkbook.Worksheets.Count]);
            configurationWorksheet.Name = "CanvasConfigurationWorksheet";
            //Hide worksheet
            isConfigurationVisible = true;
            hideWorkSheet(configurationWorksheet);
            // Cells is 1-based, so this sets the width of columns 1 through 20.
            for (int i = 1; i <= 20; i++)
            {
                configurationWorksheet.Cells[1, i].EntireColumn.ColumnWidth = WorksheetConfigurationStoreConstants.CONFIGURATION_SHEET_DEFAULT_WIDTH;
            }
            //Write default sample configuration
            configuration = new Configuration(true);
            WorksheetConfigurationStoreWriter writer = new WorksheetConfigurationStoreWriter(configuration, configurationWorksheet);
            writer.write();
            // Only this path publishes the new configuration globally; Activate returns the same
            // object.
            CanvasApplication.Configuration = configuration;
        }

        protected void CreateTestConfigurationWorksheet()
        {
            //Add new worksheet
            configurationWorksheet = currentWorkbook.Worksheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            configurationWorksheet.Name = "CanvasConfigurationWorksheet";
            for (int i = 1; i <= 20; i++)
            {
                configurationWorksheet.Cells[1, i].EntireColumn.ColumnWidth = WorksheetConfigurationStoreConstants.CONFIGURATION_SHEET_DEFAULT_WIDTH;
            }
            //Write a test worksheet configuration
            configuration = new Configuration(true);

            ReferenceUpdateRequest request = new ReferenceUpdateRequest();
            request.Name = "My First Reference Update Request 1";
            request.CredentialSetName = "Default User";
            request.BaseCanvasAPIURL = "http://mymsn.com";
            ReferenceUpdateWorksheet worksheet = new ReferenceUpdateWorksheet();
            worksheet.WorksheetName = "Sheet 1";
            worksheet.Append = true;
            worksheet.UserGroup = "Main User Group";
            worksheet.Columns.Add("Column one");
            worksheet.Columns.Add("Column two");
            worksheet.Columns.Add("Column three");
            request.Worksheets.Add(worksheet);
            // The variable is reused for the second sheet, which keeps Append and UserGroup at
            // their initial values.
            worksheet = new ReferenceUpdateWorksheet();
            worksheet.WorksheetName = "Sheet 2";
            worksheet.Columns.Add("Column Four");
            worksheet.Columns.Add("Column Five");
            worksheet.Columns.Add("Column Six");
            request.Worksheets.Add(worksheet);

            configuration.ReferenceUpdateRequests.Add(request);
            // The request goes into both the list and the name-keyed dictionary. Adding a second
            // request with the same name would throw, as is usual for a dictionary.
            configuration.Requests.Add(request.Name, request);
            configuration.FailOnHookError = new System.Nullable<bool>(false);
            WorksheetConfigurationStoreWriter writer = new WorksheetConfigurationStoreWriter(configuration, configurationWorksheet);
            writer.write();
        }

        public bool DoesConfigurationExist()
        {
            bool result = false;
            foreach (Microsoft.Office.Interop.Excel.Worksheet worksheet in currentWorkbook.Worksheets)
            {
                // Returns at the first match, ignoring case. An empty Worksheets collection gives
                // false.
                result = worksheet.Name.ToUpper().Equals("CanvasConfigurationWorksheet".ToUpper());
                if (result)
                    return result;
            }
            return result;
        }

        private void RemoveConfigurationWorkSheet(string worksheetName)
        {
            try
            {
                // Turning alerts off stops Excel's delete confirmation from blocking. The finally
                // block turns them back on even when the loop throws.
                currentWorkbook.Application.DisplayAlerts = false;
                // Walks the 1-based collection from the last sheet down and deletes at most one
                // sheet, the first match from the end.
                for (int i = currentWorkbook.Worksheets.Count; i > 0; i--)
                {
                    Microsoft.Office.Interop.Excel.Worksheet workSheet = (Microsoft.Office.Interop.Excel.Worksheet)currentWorkbook.Worksheets[i];
                    if (workSheet.Name.ToUpper() == worksheetName.ToUpper())
                    {
                        workSheet.Visible = Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetHidden;
                        workSheet.Delete();
                        break;
                    }
                }
            }
            catch (Exception)
            {
                //There is a bug in excel "A command or method called by the user, ActiveX control, or add-in cannot be performed while another command is being executed."
                //this will cause an exception to be thrown when the current blank worksheet is removed and someone also tries to delete the configuration worksheet. 
            }
            finally
            {
                currentWorkbook.Application.DisplayAlerts = true;
            }
        }

        private void hideWorkSheet(Microsoft.Office.Interop.Excel.Worksheet workSheet)
        {
            // xlSheetVeryHidden keeps the sheet out of Excel's Unhide dialog, so only code such as
            // showWorkSheet can show it again.
            workSheet.Visible = Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVeryHidden;
            isConfigurationVisible = false;
        }
        private void showWorkSheet()
        {
            configurationWorksheet.Visible = Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVisible;
            // Activate and Select bring the shown sheet to the front for the user.
            configurationWorksheet.Activate();
            configurationWorksheet.Select();
            isConfigurationVisible = true;
        }


    }
}
