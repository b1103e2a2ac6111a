/*
 * Tests that the Settings dialog, opened from the ribbon and filled through its private controls,
 * logs in against a local Canvas server. A rejected password brings exactly one "Login Error" box,
 * leaves the configuration inactive and adds no configuration sheet. A Cancel while the connection
 * check hangs also leaves it inactive. A good login brings no box, activates the configuration and
 * writes the username and URL to the workbook. A second test calls the permission check directly
 * with password and API-key credentials.
 */
using System.Collections.Generic;
using System.Linq;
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
        /// <summary>
        /// Settings from the ribbon, as a user logs in: fills the dialog, clicks OK, and closes each
        /// message box that comes, then the dialog if it is still open. Gives the message boxes' captions.
        /// </summary>
        private static List<string> LogIn(Ribbon ribbon, string username, string password, string url)
        {
            // The done predicate lets the driver close the dialog as soon as one message box has
            // been answered. When no box comes, the dialog has to close on its own, or the driver
            // closes it after its 300-tick limit.
            return StandIn.Drive<frmToolkitSettings>(() => ribbon.OnSettings(null), settings =>
            {
                StandIn.Control<TextBox>(settings, "txtUserName").Text = username;
                StandIn.Control<TextBox>(settings, "txtPassword").Text = password;
                StandIn.Control<TextBox>(settings, "txtUrl").Text = url;
                // Clicking OK starts the credential check, so the outcome shows only in the
                // message boxes returned and in the configuration state the caller asserts.
                StandIn.Control<Button>(settings, "btnOk").PerformClick();
            }, captions => captions.Count > 0);
        }

        [Fact]
        public void RejectedCredentialsStoreNothingAndAGoodLoginWritesTheConfigurationSheet()
        {
            using (CanvasApi server = StandIn.Start())
            {
                Excel.Application excel = new Excel.Application();
                Excel.Workbook workbook = new Excel.Workbook(excel);
                ThisAddIn addIn = new ThisAddIn { Application = excel };
                // Start has to run before the ribbon is read, because the cast ribbon's OnSettings
                // is the entry point every step below uses.
                addIn.Start();
                Ribbon ribbon = (Ribbon)addIn.Ribbon;

                // The wrong password gives exactly one box, and this list holds its caption.
                Assert.Equal(new[] { "Login Error" }, LogIn(ribbon, "ann@example.com", "wrong-password", server.Address));
                Assert.False(CanvasApplication.Configuration.IsActivated);
                // A rejected login must not leave a configuration sheet behind in the workbook.
                Assert.DoesNotContain(workbook.Worksheets.Cast<Excel.Worksheet>(), sheet => sheet.Name == WorksheetConfigurationStoreConstants.CONFIGURATION_SHEET_NAME);

                // Cancel closes the form while the service has not answered the test; its end finds no form.
                StandIn.CloseWhileWaiting<frmToolkitSettings>(() => ribbon.OnSettings(null), (settings, address) =>
                {
                    StandIn.Control<TextBox>(settings, "txtUserName").Text = "ann@example.com";
                    StandIn.Control<TextBox>(settings, "txtPassword").Text = "secret1";
                    StandIn.Control<TextBox>(settings, "txtUrl").Text = address;
                    StandIn.Control<Button>(settings, "btnOk").PerformClick();
                });
                // Cancelling mid-check must not activate the configuration even though the job
                // ends after the form is gone.
                Assert.False(CanvasApplication.Configuration.IsActivated);

                // An empty list means a correct login raised no message box at all.
                Assert.Empty(LogIn(ribbon, "ann@example.com", "secret1", server.Address));
                Assert.True(CanvasApplication.Configuration.IsActivated);
                // A new store over the same workbook loads from the sheet, so these values prove
                // the login was written there and not only held in memory.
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
                // Password login with the API-key flag false and no key; passing means no
                // exception.
                permissions.checkThatExcelConnectorIsEnabled(server.Address, "ann@example.com", "secret1", CancellationToken.None, false, null);
                // API-key login passes a null password, sets the flag and gives the key as the
                // last argument.
                new CanvasPermissions().checkThatExcelConnectorIsEnabled(server.Address, "ann@example.com", null, CancellationToken.None, true, "ann-api-key");
                // A user whose account lacks the Excel feature is refused with the permission
                // exception.
                Assert.Throws<CanvasPermissionsException>(() => new CanvasPermissions().checkThatExcelConnectorIsEnabled(server.Address, "bob@example.com", "secret2", CancellationToken.None, false, null));
                // Here the key is sent as a password with the flag off. The server's error answer
                // surfaces as a CanvasException that is not the permission refusal.
                CanvasException error = Assert.Throws<CanvasException>(() => new CanvasPermissions().checkThatExcelConnectorIsEnabled(server.Address, "ann@example.com", "ann-api-key", CancellationToken.None, false, null));
                Assert.IsNotType<CanvasPermissionsException>(error);
            }
        }
    }
}
