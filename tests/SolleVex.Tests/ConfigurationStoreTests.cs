/*
 * Checks that the worksheet-backed configuration store round-trips a configuration through a
 * workbook. Each test builds a new workbook with NewWorkbook and makes it CanvasApplication's
 * workbook context before creating the store. It then calls Activate, after which the
 * configuration sheet exists and can be read. The first test reads the defaults back, then changes
 * and extends the configuration, writes it and compares the result field by field. The second
 * plants a row with an unrecognised property name and expects Read to fail at that cell.
 */
using System.Linq;
using Microsoft.Office.Interop.Excel;
using SolleVex.Configuration;
using SolleVex.Exceptions;
using Xunit;
using Config = SolleVex.Configuration.Configuration;

namespace SolleVex.Tests
{
    public class ConfigurationStoreTests
    {
        /// <summary>
        /// Each call creates a new Application and workbook and registers it as CanvasApplication's
        /// context, so no test reads another test's sheet.
        /// </summary>
        private static Workbook NewWorkbook()
        {
            Workbook workbook = new Workbook(new Application());
            CanvasApplication.setWorkbookContext(workbook);
            return workbook;
        }

        [Fact]
        public void ActivateWritesTheDefaultConfigurationThatReadsBackTheSame()
        {
            Workbook workbook = NewWorkbook();
            WorksheetConfigurationStore store = new WorksheetConfigurationStore(workbook);

            // Activate returns the configuration it wrote. The test keeps that object, later
            // changes it and writes it back instead of building a new one.
            Config written = (Config)store.Activate();
            Worksheet sheet = workbook.Worksheets["CanvasConfigurationWorksheet"];
            // Very hidden means Excel's own Unhide command cannot show the sheet; only code can.
            Assert.Equal(XlSheetVisibility.xlSheetVeryHidden, sheet.Visible);
            // A fresh Read, not the returned object, is checked, so the defaults are shown to
            // survive the trip through the worksheet.
            Config sample = (Config)store.Read();
            Assert.Equal(WorksheetConfigurationStoreConstants.CONFIG_DEFAULT_PASSWORD, sample.Password);
            Assert.Equal(WorksheetConfigurationStoreConstants.CONFIG_DEFAULT_BASE_CANVAS_API_URL, sample.BaseCanvasAPIURL);
            Assert.Equal(WorksheetConfigurationStoreConstants.CONFIG_DEFAULT_CS_USERNAME, sample.DefaultCredentialSet.Username);

            // A login changes the default credential set and writes the whole configuration again.
            written.DefaultCredentialSet.Username = "user@example.com";
            written.DefaultCredentialSet.ApiKey = "key-1";
            written.DefaultCredentialSet.UseApiKey = true;
            written.BaseCanvasAPIURL = "http://127.0.0.1:8080/apps/services/";
            // A second set, written after the default one and marked as not the default.
            written.CredentialSets.Add("Other", new CredentialSet { Name = "Other", Username = "bob@example.com", Password = "secret2", DefaultCredential = false });
            // Write reports success as a bool, and the changed default set and the new second set
            // go out in one call.
            Assert.True(store.Write(written));

            Config read = (Config)store.Read();
            Assert.Equal(written.Version, read.Version);
            Assert.Equal(written.Password, read.Password);
            Assert.Equal(written.BaseCanvasAPIURL, read.BaseCanvasAPIURL);
            Assert.Equal(written.MaxCommunicationsRetries, read.MaxCommunicationsRetries);
            Assert.Equal(written.FailOnHookError, read.FailOnHookError);
            // Both key lists are sorted, because the order of the dictionary after a read need not
            // match the order of insertion.
            Assert.Equal(written.CredentialSets.Keys.OrderBy(k => k), read.CredentialSets.Keys.OrderBy(k => k));
            CredentialSet defaultSet = read.DefaultCredentialSet;
            Assert.Equal(written.DefaultCredentialSet.Name, defaultSet.Name);
            // Same checks identity: the default set must be the instance held in CredentialSets,
            // not a separate copy that could drift from it.
            Assert.Same(defaultSet, read.CredentialSets[defaultSet.Name]);
            Assert.Equal("user@example.com", defaultSet.Username);
            Assert.Equal(written.DefaultCredentialSet.Password, defaultSet.Password);
            Assert.Equal("key-1", defaultSet.ApiKey);
            Assert.True(defaultSet.UseApiKey);
        }

        [Fact]
        public void AnUnknownPropertyNameIsReportedWithItsRowAndColumn()
        {
            Workbook workbook = NewWorkbook();
            WorksheetConfigurationStore store = new WorksheetConfigurationStore(workbook);
            store.Activate();
            Worksheet sheet = workbook.Worksheets["CanvasConfigurationWorksheet"];
            // When the sheet's content starts at row 1, UsedRange.Rows.Count + 1 is the first
            // empty row below it.
            int row = sheet.UsedRange.Rows.Count + 1;
            // The leading apostrophe is Excel's text prefix, so the stored name and the message
            // carry no apostrophe.
            sheet.Cells[row, 1].Value2 = "'Unknown Property";

            CanvasConfigurationReadException error = Assert.Throws<CanvasConfigurationReadException>(() => store.Read());
            Assert.Equal("Invalid Configuration Property:Unknown Property", error.Message);
            // Row and Column are 1-based worksheet coordinates, the same ones the Cells indexer
            // used to plant the bad name.
            Assert.Equal(row, error.Row);
            Assert.Equal(1, error.Column);
        }
    }
}
