/*
 * Tests that starting the add-in on the stub Excel application ties its stores to the active
 * workbook, and that activating another workbook moves them to it. It also checks that a login
 * written into one workbook is read back after a fresh start. A second test presses the
 * Submissions button on a workbook with no login and expects only the not-activated message
 * window.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SolleVex.Configuration;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

// The add-in keeps its workbook contexts in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolleVex.Tests
{
    public class AddInStartTests
    {
        private static ThisAddIn StartAddIn(Excel.Application excel)
        {
            ThisAddIn addIn = new ThisAddIn { Application = excel };
            addIn.Start();
            return addIn;
        }

        [Fact]
        public void EachActiveWorkbookGetsItsStoresAndAnActivatedOneLoadsAgainOnAFreshStart()
        {
            Excel.Application excel = new Excel.Application();
            // The Workbook constructor makes this the application's active workbook, so the add-in
            // starts against it.
            Excel.Workbook first = new Excel.Workbook(excel, "Book1");
            StartAddIn(excel);
            Assert.Same(first, CanvasApplication.WorkbookContext.Workbook);
            Assert.Same(first, CanvasApplication.ConfigurationStore.CurrentWorkbook);
            Assert.False(CanvasApplication.Configuration.IsActivated);

            Excel.Workbook second = new Excel.Workbook(excel, "Book2");
            // Activate raises WorkbookActivate, and the assertions below expect the stores to
            // follow it to the second workbook.
            second.Activate();
            Assert.Same(second, CanvasApplication.ConfigurationStore.CurrentWorkbook);
            Assert.Same(second, CanvasApplication.ApplicationRequestsHistory.CurrentWorkbook);
            Assert.NotNull(CanvasApplication.ApplicationSettingsStore);

            // A login on the second workbook, as the Settings button and dialog make it.
            CanvasApplication.ConfigurationStore.Activate();
            CanvasApplication.ApplicationSettingsStore.Activate();
            CanvasApplication.ApplicationRequestsHistory.Activate();
            CanvasApplication.Configuration.DefaultCredentialSet.Username = "ann@example.com";
            CanvasApplication.ConfigurationStore.Write(CanvasApplication.Configuration);

            // Going back to the first workbook must show it as not activated, so the login belongs
            // only to the workbook that stored it.
            first.Activate();
            Assert.False(CanvasApplication.Configuration.IsActivated);

            second.Close();
            // Close clears ActiveWorkbook unless a handler cancels it, so the second workbook is
            // set active again by hand for the fresh start to read its stored login.
            excel.ActiveWorkbook = second;
            StartAddIn(excel);
            Assert.Same(second, CanvasApplication.ConfigurationStore.CurrentWorkbook);
            Assert.True(CanvasApplication.Configuration.IsActivated);
            Assert.Equal("ann@example.com", CanvasApplication.Configuration.DefaultCredentialSet.Username);
        }

        [Fact]
        public void SubmissionsOnAWorkbookNotActivatedShowsTheLoginMessageInsteadOfTheDialog()
        {
            Excel.Application excel = new Excel.Application();
            new Excel.Workbook(excel);
            Ribbon ribbon = (Ribbon)StartAddIn(excel).Ribbon;

            // Closes whatever window the button opens, noting its caption.
            List<string> opened = new List<string>();
            // The timer ticks every 200 ms on the UI thread, so a modal window's message loop lets
            // each tick record and close the form, and OnSubmissions can return.
            using (Timer closer = new Timer { Interval = 200 })
            {
                closer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        opened.Add(form.Text);
                        form.Close();
                    }
                };
                closer.Start();
                ribbon.OnSubmissions(null);
            }
            // Exactly one window may have opened, and its caption must be the not-activated
            // message.
            Assert.Equal(new[] { WorksheetConfigurationStoreConstants.ACTIVATION_NOT_ACTIVATED_CAPTION }, opened);
        }
    }
}
