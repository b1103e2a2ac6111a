/*
 * Writes a Configuration into a worksheet as an indented outline. Each row holds a name in the
 * column given by the current nesting level, and its value, if any, in the next column; group
 * headings stand alone on their row. write() clears the sheet, resets the row and level to 1, then
 * walks the configuration from the top. Each nested group raises currentLevel before its children
 * and lowers it after them, so the level returns to 1 when writing ends. Optional properties get a
 * row only when their Set flag is true.
 */
using System;

namespace SolleVex.Configuration
{
    internal class WorksheetConfigurationStoreWriter
    {
        /// <summary>
        /// currentRow and currentLevel are 1-based Excel row and column indexes shared by every
        /// helper below; each helper writes at them and moves currentRow down by one.
        /// </summary>
        Configuration configuration = null;
        Microsoft.Office.Interop.Excel.Worksheet configurationWorksheet;
        int currentRow = 1;
        int currentLevel = 1;
        public WorksheetConfigurationStoreWriter(Configuration configuration, Microsoft.Office.Interop.Excel.Worksheet worksheet)
        {
            this.configuration = configuration;
            configurationWorksheet = worksheet;
        }

        /// <summary>
        /// Lets one writer be pointed at another configuration or sheet; write() resets the row and
        /// level itself, so no earlier state carries over.
        /// </summary>
        public void write(Configuration configuration, Microsoft.Office.Interop.Excel.Worksheet worksheet)
        {
            this.configuration = configuration;
            this.configurationWorksheet = worksheet;
            write();
        }
        public void write()
        {
            // Clearing first matters because the new outline can be shorter than the old one;
            // without it, rows from the earlier write would remain below the new ones.
            clearCurrentSheet();
            currentRow = 1;
            currentLevel = 1;
            writeConfigurationProperty("Version", "1.0");
            writeConfigurationProperty("Password", configuration.Password);
            writeConfigurationProperty("Credential Sets");
            currentLevel++;
            // Each credential set is written one level deeper than the Credential Sets heading, so
            // its own heading lands in column 2.
            foreach (CredentialSet credentialSet in configuration.CredentialSets.Values)
             {
                writeCredentialSet(credentialSet);
            }
            currentLevel--;
           
            // These three rows appear only when their Set flag is true, so an unset value leaves
            // no row at all.
            writeConfigurationProperty("Fail On Hook Error", configuration.FailOnHookError, configuration.FailOnHookErrorSet);
            writeConfigurationProperty("Max Communication Retries", configuration.MaxCommunicationsRetries, configuration.MaxCommunicationsRetriesSet);
            writeConfigurationProperty("Base Canvas API URL", configuration.BaseCanvasAPIURL, configuration.BaseCanvasAPIURLSet);
            writeConfigurationProperty("ContinueFromLast", configuration.ContinueFromLast);

            // Reference Update Requests, Worksheets and Column Names headings are written only
            // when their list is non-empty, so an empty list leaves no rows. Example of the
            // levels: Reference Update Requests goes in column 1, Reference Update Request in 2,
            // Name in 3 with its value in 4, Worksheet in 4, Worksheet Name in 5 with its value in
            // 6, and Column Name in 6 with its value in 7.
            if (configuration.ReferenceUpdateRequests.Count > 0)
            {
                writeConfigurationProperty("Reference Update Requests");
                currentLevel++;
                foreach (ReferenceUpdateRequest request in configuration.ReferenceUpdateRequests)
                {
                    writeConfigurationProperty("Reference Update Request");
                    currentLevel++;
                    writeConfigurationProperty("Name", request.Name);
                    writeConfigurationProperty("Base Canvas API URL", request.BaseCanvasAPIURL, request.BaseCanvasAPIURLSet);
                    writeConfigurationProperty("Credential Set Name", request.CredentialSetName, request.CredentialSetNameSet);
                    if (request.Worksheets.Count > 0)
                    {
                        writeConfigurationProperty("Worksheets");
                        currentLevel++;
                        foreach (ReferenceUpdateWorksheet worksheet in request.Worksheets)
                        {
                            writeConfigurationProperty("Worksheet");
                            currentLevel++;
                            writeConfigurationProperty("Worksheet Name", worksheet.WorksheetName);
                            writeConfigurationProperty("Data Set", worksheet.DataSet, worksheet.DataSetSet);
                            writeConfigurationProperty("User Group", worksheet.UserGroup, worksheet.UserGroupSet);
                            writeConfigurationProperty("User Group Column", worksheet.UserGroupColumn, worksheet.UserGroupColumnSet);
                            writeConfigurationProperty("Append", worksheet.Append, worksheet.AppendSet);
                            if (worksheet.Columns.Count > 0)
                            {
                                writeConfigurationProperty("Column Names");
                                currentLevel++;
                                foreach (string s in worksheet.Columns)
                                {
                                    writeConfigurationProperty("Column Name", s);
                                }
                                currentLevel--;
                            }
                            
                            // Each decrement here and below undoes one increment above; if one
                            // were lost, every later row would be written one column too far
                            // right.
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

        /// <summary>
        /// Writes the Credential Set heading at the caller's level, its fields one level deeper,
        /// and restores the level before returning, so the caller's level is unchanged.
        /// </summary>
        protected void writeCredentialSet(CredentialSet cs)
        {
            writeConfigurationProperty("Credential Set");
            currentLevel++;
            writeConfigurationProperty("Name", cs.Name);
            writeConfigurationProperty("Username", cs.Username);
            writeConfigurationProperty("Password", cs.Password);
            writeConfigurationProperty("ApiKey", cs.UseApiKey);
            writeConfigurationProperty("UseApiKey", cs.ApiKey);
            // Description and Default get a row only when set; every other field here always gets
            // a row.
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
            // ClearContents removes values but keeps formatting, such as column widths.
            configurationWorksheet.Cells.ClearContents();
        }

        protected void writeConfigurationBlankLine()
        {
            currentRow++;
        }
        protected void writeConfigurationProperty(string name)
        {
            // A leading apostrophe makes Excel store the text as is, so a value like 1.0 or one
            // starting with = is kept as text rather than turned into a number or formula.
            configurationWorksheet.Cells[currentRow, currentLevel].Value2 = '\'' + name;
            currentRow++;
        }
        /// <summary>
        /// hasBeenSet defaults to true, so calls without a flag always write; when it is false
        /// nothing is written and currentRow does not move.
        /// </summary>
        protected void writeConfigurationProperty(string name, string value, bool hasBeenSet = true)
        {
            if (hasBeenSet)
            {
                configurationWorksheet.Cells[currentRow, currentLevel].Value2 = '\'' + name;
                // A null value concatenated with the char gives the one-character string holding
                // only the apostrophe.
                configurationWorksheet.Cells[currentRow, currentLevel + 1].Value2 = '\'' + value;
                currentRow++;
            }
        }
        protected void writeConfigurationProperty(string name, Nullable<int> value, bool hasBeenSet = true)
        {
            if (hasBeenSet)
            {
                configurationWorksheet.Cells[currentRow, currentLevel].Value2 = '\'' + name;
                // The number goes in without the apostrophe so Excel keeps it numeric.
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
                // The value is written as its own type, not as text.
                configurationWorksheet.Cells[currentRow, currentLevel + 1].Value2 = value;
                currentRow++;
            }
        }


    }
}
