using System;
using SolleVex.Exceptions;

namespace SolleVex.Configuration
{
    internal class WorksheetConfigurationStoreWriter
    {
        Configuration configuration = null;
        Microsoft.Office.Interop.Excel.Worksheet configurationWorksheet;
        int currentRow = 1;
        int currentLevel = 1;
        public WorksheetConfigurationStoreWriter(Configuration configuration, Microsoft.Office.Interop.Excel.Worksheet worksheet)
        {
            this.configuration = configuration;
            configurationWorksheet = worksheet;
        }

        public void write(Configuration configuration, Microsoft.Office.Interop.Excel.Worksheet worksheet)
        {
            this.configuration = configuration;
            this.configurationWorksheet = worksheet;
            write();
        }
        public void write()
        {
            clearCurrentSheet();
            currentRow = 1;
            currentLevel = 1;
            writeConfigurationProperty("Version", "1.0");
            writeConfigurationProperty("Password", configuration.Password);
            writeConfigurationProperty("Credential Sets");
            currentLevel++;
            foreach (CredentialSet credentialSets in configuration.CredentialSets.Values)
             {
                writeCredentialSet(credentialSets);
            }
            currentLevel--;
           
            writeConfigurationProperty("Fail On Hook Error", configuration.FailOnHookError, configuration.FailOnHookErrorSet);
            writeConfigurationProperty("Max Communication Retries", configuration.MaxCommunicationsRetries, configuration.MaxCommunicationsRetriesSet);
            writeConfigurationProperty("Base Canvas API URL", configuration.BaseCanvasAPIURL, configuration.BaseCanvasAPIURLSet);
            writeConfigurationProperty("ContinueFromLast", configuration.ContinueFromLast);

            if (configuration.ReferenceUpdateRequests.Count > 0)
            {
                writeConfigurationProperty("Reference Update Requests");
                currentLevel++;
                foreach (ReferenceUpdateRequest crs in configuration.ReferenceUpdateRequests)
                {
                    writeConfigurationProperty("Reference Update Request");
                    currentLevel++;
                    writeConfigurationProperty("Name", crs.Name);
                    writeConfigurationProperty("Base Canvas API URL", crs.BaseCanvasAPIURL, crs.BaseCanvasAPIURLSet);
                    writeConfigurationProperty("Credential Set Name", crs.CredentialSetName, crs.CredentialSetNameSet);
                    if (crs.Worksheets.Count > 0)
                    {
                        writeConfigurationProperty("Worksheets");
                        currentLevel++;
                        foreach (ReferenceUpdateWorksheet crq in crs.Worksheets)
                        {
                            writeConfigurationProperty("Worksheet");
                            currentLevel++;
                            writeConfigurationProperty("Worksheet Name", crq.WorksheetName);
                            writeConfigurationProperty("Data Set", crq.DataSet, crq.DataSetSet);
                            writeConfigurationProperty("User Group", crq.UserGroup, crq.UserGroupSet);
                            writeConfigurationProperty("User Group Column", crq.UserGroupColumn, crq.UserGroupColumnSet);
                            writeConfigurationProperty("Append", crq.Append, crq.AppendSet);
                            if (crq.Columns.Count > 0)
                            {
                                writeConfigurationProperty("Column Names");
                                currentLevel++;
                                foreach (string s in crq.Columns)
                                {
                                    writeConfigurationProperty("Column Name", s);
                                }
                                currentLevel--;
                            }
                            
                            currentLevel--;
                        }
                        currentLevel--;
                    }
                    currentLevel--;
                }
                currentLevel--;

            }


        }

        protected void writeMenuSection(MenuSection ms)
        {
            writeConfigurationProperty("Menu Section");
            currentLevel++;
            writeConfigurationProperty("Name", ms.Name, ms.NameSet);
            writeConfigurationProperty("Menu Items");
            currentLevel++;
            foreach (MenuItem s in ms.MenuItems)
            {
                writeConfigurationProperty("Menu Item");
                currentLevel++;
                writeConfigurationProperty("Name", s.Name);
                writeConfigurationProperty("Description", s.Description, s.DescriptionSet);
                writeConfigurationProperty("Command", s.Command);
                writeConfigurationProperty("Visible", s.Visible, s.VisibleSet);
                currentLevel--;
            }
            currentLevel--;
            currentLevel--;
        }

        protected void writeCredentialSet(CredentialSet cs)
        {
            writeConfigurationProperty("Credential Set");
            currentLevel++;
            writeConfigurationProperty("Name", cs.Name);
            writeConfigurationProperty("Username", cs.Username);
            writeConfigurationProperty("Password", cs.Password);
            writeConfigurationProperty("ApiKey", cs.UseApiKey);
            writeConfigurationProperty("UseApiKey", cs.ApiKey);
            writeConfigurationProperty("Description", cs.Description, cs.DescriptionSet);
            writeConfigurationProperty("Default", cs.DefaultCredential, cs.DefaultCredentialSet);
            writeConfigurationProperty("ProxyEnabled", cs.ProxyEnabled);
            writeConfigurationProperty("ProxyServer", cs.ProxyServer);
            writeConfigurationProperty("ProxyPort", cs.ProxyPort);
            writeConfigurationProperty("ProxyDomain", cs.ProxyDomain);
            writeConfigurationProperty("ProxyUsername", cs.ProxyUsername);
            writeConfigurationProperty("ProxyPassword", cs.ProxyPassword);
            
            currentLevel--;
        }


        protected void clearCurrentSheet()
        {
            configurationWorksheet.Cells.ClearContents();
        }

        protected void writeConfigurationBlankLine()
        {
            currentRow++;
        }
        protected void writeConfigurationProperty(string name)
        {
            configurationWorksheet.Cells[currentRow, currentLevel].Value2 = '\'' + name;
            currentRow++;
        }
        protected void writeConfigurationProperty(string name, string value, bool hasBeenSet = true)
        {
            if (hasBeenSet)
            {
                configurationWorksheet.Cells[currentRow, currentLevel].Value2 = '\'' + name;
                configurationWorksheet.Cells[currentRow, currentLevel + 1].Value2 = '\'' + value;
                currentRow++;
            }
        }
        protected void writeConfigurationProperty(string name, Nullable<int> value, bool hasBeenSet = true)
        {
            if (hasBeenSet)
            {
                configurationWorksheet.Cells[currentRow, currentLevel].Value2 = '\'' + name;
                configurationWorksheet.Cells[currentRow, currentLevel + 1].Value2 = value;
                currentRow++;
            }
        }
        protected void writeConfigurationProperty(string name, DateTime value, bool hasBeenSet = true)
        {
            if (hasBeenSet)
            {
                configurationWorksheet.Cells[currentRow, currentLevel].Value2 = name;
                configurationWorksheet.Cells[currentRow, currentLevel + 1].Value2 = value;
                currentRow++;
            }
        }
        protected void writeConfigurationProperty(string name, Nullable<bool> value, bool hasBeenSet = true)
        {
            if (hasBeenSet)
            {

                configurationWorksheet.Cells[currentRow, currentLevel].Value2 = name;
                configurationWorksheet.Cells[currentRow, currentLevel + 1].Value2 = value;
                currentRow++;
            }
        }


    }

    public class WorksheetConfigurationStore : IConfigurationStore
    {
        private Configuration configuration = null;
        private Microsoft.Office.Interop.Excel.Workbook currentWorkbook = null;
        private Microsoft.Office.Interop.Excel.Worksheet configurationWorksheet;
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
                configurationWorksheet = currentWorkbook.Worksheets["CanvasConfigurationWorksheet"];
                configuration = new Configuration(false);
                configuration.IsActivated = true;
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
                if (configuration.Version != CanvasApplication.Version)
                {
                    throw (new CanvasException("Invalid version."));
                }
            }
            else
            {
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
            Configuration readConfiguration = new Configuration(false);
            WorksheetConfigurationStoreReader r = new WorksheetConfigurationStoreReader(readConfiguration, configurationWorksheet);
            r.read();
            return readConfiguration;

        }

        public bool Write(IConfiguration configuration)
        {
            if (!configuration.Version.Equals("1.0"))
                return true;
            return (Write_1_0((Configuration)configuration));
        }

        protected bool Write_1_0(Configuration configuration)
        {
            WorksheetConfigurationStoreWriter WriteConfiguration = new WorksheetConfigurationStoreWriter(configuration, configurationWorksheet);
            WriteConfiguration.write();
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
            for (int i = 1; i <= 20; i++)
            {
                configurationWorksheet.Cells[1, i].EntireColumn.ColumnWidth = 20;
            }
            //Write default sample configuration
            configuration = new Configuration(true);
            WorksheetConfigurationStoreWriter WriteConfiguration = new WorksheetConfigurationStoreWriter(configuration, configurationWorksheet);
            WriteConfiguration.write();
            CanvasApplication.Configuration = configuration;
        }

        protected void CreateTestConfigurationWorksheet()
        {
            //Add new worksheet
            configurationWorksheet = currentWorkbook.Worksheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            configurationWorksheet.Name = "CanvasConfigurationWorksheet";
            for (int i = 1; i <= 20; i++)
            {
                configurationWorksheet.Cells[1, i].EntireColumn.ColumnWidth = 20;
            }
            //Write a test worksheet configuration
            configuration = new Configuration(true);

            ReferenceUpdateRequest cs = new ReferenceUpdateRequest();
            cs.Name = "My First Reference Update Request 1";
            cs.CredentialSetName = "Default User";
            cs.BaseCanvasAPIURL = "http://mymsn.com";
            ReferenceUpdateWorksheet crq = new ReferenceUpdateWorksheet();
            crq.WorksheetName = "Sheet 1";
            crq.Append = true;
            crq.UserGroup = "Main User Group";
            crq.Columns.Add("Column one");
            crq.Columns.Add("Column two");
            crq.Columns.Add("Column three");
            cs.Worksheets.Add(crq);
            crq = new ReferenceUpdateWorksheet();
            crq.WorksheetName = "Sheet 2";
            crq.Columns.Add("Column Four");
            crq.Columns.Add("Column Five");
            crq.Columns.Add("Column Six");
            cs.Worksheets.Add(crq);

            configuration.ReferenceUpdateRequests.Add(cs);
            configuration.Requests.Add(cs.Name, (IRequest)cs);
            configuration.FailOnHookError = new System.Nullable<bool>(false);
            WorksheetConfigurationStoreWriter WriteConfiguration = new WorksheetConfigurationStoreWriter(configuration, configurationWorksheet);
            WriteConfiguration.write();
        }

        public bool DoesConfigurationExist()
        {
            bool result = false;
            foreach (Microsoft.Office.Interop.Excel.Worksheet worksheet in currentWorkbook.Worksheets)
            {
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
                currentWorkbook.Application.DisplayAlerts = false;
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
            workSheet.Visible = Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVeryHidden;
            isConfigurationVisible = false;
        }
        private void showWorkSheet()
        {
            configurationWorksheet.Visible = Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVisible;
            configurationWorksheet.Activate();
            configurationWorksheet.Select();
            isConfigurationVisible = true;
        }


    }
}
