using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SolleVex.Configuration;
using SolleVex.Exceptions;
using SolleVex.UserForms;
using Xunit;
using CanvasApi = CanvasServer.CanvasServer;
using Config = SolleVex.Configuration.Configuration;
using Excel = Microsoft.Office.Interop.Excel;

namespace SolleVex.Tests
{
    public class SettingsTests
    {
        private static void Enter(Form form, string field, string text)
        {
            ((TextBox)typeof(frmToolkitSettings).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text = text;
        }

        /// <summary>
        /// Settings from the ribbon, as a user logs in: fills the dialog, clicks OK, and closes each
        /// message box that comes, then the dialog if it is still open. Gives the message boxes' captions.
        /// </summary>
        private static List<string> LogIn(Ribbon ribbon, string username, string password, string url)
        {
            List<string> captions = new List<string>();
            int ticks = 0;
            using (System.Windows.Forms.Timer driver = new System.Windows.Forms.Timer { Interval = 100 })
            {
                driver.Tick += (sender, e) =>
                {
                    List<Form> forms = Application.OpenForms.Cast<Form>().ToList();
                    Form settings = forms.OfType<frmToolkitSettings>().FirstOrDefault();
                    foreach (Form box in forms.Where(form => form != settings))
                    {
                        captions.Add(box.Text);
                        box.Close();
                    }
                    if (settings != null && ticks++ == 0)
                    {
                        Enter(settings, "txtUserName", username);
                        Enter(settings, "txtPassword", password);
                        Enter(settings, "txtUrl", url);
                        ((Button)typeof(frmToolkitSettings).GetField("btnOk", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(settings)).PerformClick();
                    }
                    else if (settings != null && (captions.Count > 0 || ticks > 100))
                    {
                        settings.Close();
                    }
                };
                driver.Start();
                ribbon.OnSettings(null);
            }
            return captions;
        }

        [Fact]
        public void RejectedCredentialsStoreNothingAndAGoodLoginWritesTheConfigurationSheet()
        {
            using (CanvasApi server = StandIn.Start())
            {
                Excel.Application excel = new Excel.Application();
                Excel.Workbook workbook = new Excel.Workbook(excel);
                ThisAddIn addIn = new ThisAddIn { Application = excel };
                addIn.Start();
                Ribbon ribbon = (Ribbon)addIn.Ribbon;

                Assert.Equal(new[] { "Login Error" }, LogIn(ribbon, "ann@example.com", "wrong-password", server.Address));
                Assert.False(CanvasApplication.Configuration.IsActivated);
                Assert.DoesNotContain(workbook.Worksheets.Cast<Excel.Worksheet>(), sheet => sheet.Name == WorksheetConfigurationStoreConstants.CONFIGURATION_SHEET_NAME);

                Assert.Empty(LogIn(ribbon, "ann@example.com", "secret1", server.Address));
                Assert.True(CanvasApplication.Configuration.IsActivated);
                Config stored = (Config)new WorksheetConfigurationStore(workbook).Load();
                Assert.Equal("ann@example.com", stored.DefaultCredentialSet.Username);
                Assert.Equal(server.Address, stored.BaseCanvasAPIURL);
            }
        }

        [Fact]
        public void ThePermissionCheckPassesAnEnabledUserAndRefusesAUserWithoutTheFeatureOrAnErrorAnswer()
        {
            using (CanvasApi server = StandIn.Start())
            {
                CanvasPermissions permissions = new CanvasPermissions();
                permissions.checkThatExcelConnectorIsEnabled(server.Address, "ann@example.com", "secret1", CancellationToken.None, false, null);
                new CanvasPermissions().checkThatExcelConnectorIsEnabled(server.Address, "ann@example.com", null, CancellationToken.None, true, "ann-api-key");
                Assert.Throws<CanvasPermissionsException>(() => new CanvasPermissions().checkThatExcelConnectorIsEnabled(server.Address, "bob@example.com", "secret2", CancellationToken.None, false, null));
                CanvasException error = Assert.Throws<CanvasException>(() => new CanvasPermissions().checkThatExcelConnectorIsEnabled(server.Address, "ann@example.com", "ann-api-key", CancellationToken.None, false, null));
                Assert.IsNotType<CanvasPermissionsException>(error);
            }
        }
    }
}
