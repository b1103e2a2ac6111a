/*
 * Covers uploading worksheets as reference data tables. Each test starts a server with
 * StandIn.Start and logs a new workbook in against it. AddSheet writes rows from comma-separated
 * lines. Upload posts a ReferenceUpdateRequest through CanvasReferenceData, using an invisible
 * control as the dialog and a timer that closes the result boxes. Rows turns a received table back
 * into comma-joined lines for comparison. The server keys the tables it receives as
 * department/sheet. The tests cover the ribbon dialog path, column limits, blank headers,
 * appending, special characters and the user group column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using SolleVex.Configuration;
using SolleVex.Exceptions;
using SolleVex.UserForms;
using Xunit;
using CanvasApi = CanvasServer.CanvasServer;
using Excel = Microsoft.Office.Interop.Excel;

namespace SolleVex.Tests
{
    public class ReferenceDataTests
    {
        /// <summary>A new workbook, logged in as ann against the stand-in.</summary>
        private static Excel.Workbook LoggedInWorkbook(CanvasApi server)
        {
            Excel.Workbook workbook = new Excel.Workbook(new Excel.Application());
            StandIn.LogIn(server, workbook);
            return workbook;
        }

        /// <summary>Adds a sheet with one comma-separated line a row.</summary>
        private static void AddSheet(Excel.Workbook workbook, string name, params string[] lines)
        {
            // Split keeps empty fields: a header of Site,,City gets a blank middle cell, and a row
            // of ,Dora gets a blank first cell.
            StandIn.Sheet(workbook, name, lines.Select(line => line.Split(',')).ToArray());
        }

        /// <summary>
        /// Uploads the sheets as the Reference Data dialog does, the options alike for every sheet,
        /// and closes the message boxes that report the upload.
        /// </summary>
        private static void Upload(string department, bool append, bool firstColumnIsUserGroup, params string[] sheets)
        {
            ReferenceUpdateRequest request = new ReferenceUpdateRequest();
            foreach (string sheet in sheets)
            {
                // Every sheet gets the same append and user-group options.
                request.Worksheets.Add(new ReferenceUpdateWorksheet { WorksheetName = sheet, FirstColumnIsUserGroup = firstColumnIsUserGroup, Append = append });
            }
            // A new Progress object on each call gives this upload its own progress sink.
            CanvasApplication.IProgressStatusProgressAsync = new Progress<StatusProgressAsync>();
            using (Control dialog = new Control())
            using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                dialog.CreateControl();
                // Each tick closes every open form without recording it. ToList copies the
                // collection first, because closing a form changes it.
                closer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().ToList().ForEach(box => box.Close());
                closer.Start();
                // With CancellationToken.None the upload cannot be cancelled and runs until it
                // finishes or throws.
                new CanvasReferenceData { IsAsync = true, Dialog = dialog }.PostReferenceData(request, CancellationToken.None, department);
            }
        }

        private static List<string> Rows(XElement table)
        {
            // The v values of each r element are joined in order with commas, so each row reads
            // like the line that made it.
            return table.Element("Rows").Elements("r").Select(row => string.Join(",", row.Elements("v").Select(value => value.Value))).ToList();
        }

        [Fact]
        public void TwoSheetsReachTheStandInAsTwoTablesOfTheDepartmentWithTheirRows()
        {
            using (CanvasApi server = StandIn.Start())
            {
                Excel.Workbook workbook = new Excel.Workbook(new Excel.Application());
                Ribbon ribbon = (Ribbon)StandIn.LogIn(server, workbook).Ribbon;
                AddSheet(workbook, "Sites", "Site,City", "North Yard,Leeds", "South Yard,York");
                AddSheet(workbook, "Crews", "Crew,Lead,Size", "A,Ann,4");

                // From the ribbon, as a user uploads: both sheets and Field chosen, Upload clicked with the Log tab showing; the dialog closes after the two success boxes.
                StandIn.Drive<frmReferenceData>(() => ribbon.OnReferenceData(null), dialog =>
                {
                    ListBox sheets = StandIn.Control<ListBox>(dialog, "lstSheetNames");
                    // Selection is cleared first, so only the two named sheets are picked,
                    // whatever the dialog selected on opening.
                    sheets.ClearSelected();
                    sheets.SetSelected(sheets.Items.IndexOf("Sites"), true);
                    sheets.SetSelected(sheets.Items.IndexOf("Crews"), true);
                    StandIn.Control<ComboBox>(dialog, "cbxDepartments").SelectedItem = "Field";
                    StandIn.Control<TabControl>(dialog, "tbcReferenceUpdateContainer").SelectedIndex = 1;
                    // BeginInvoke queues the click until this callback returns, so the dialog's
                    // own message loop runs the upload.
                    dialog.BeginInvoke((Action)StandIn.Control<Button>(dialog, "btnUpdate").PerformClick);
                }, captions => captions.Count == 2);

                // Keys are sorted, since the two tables may arrive in either order.
                Assert.Equal(new[] { "Field/Crews", "Field/Sites" }, server.ReferenceTables.Keys.OrderBy(key => key));
                XElement sites = server.ReferenceTables["Field/Sites"];
                // Without Append, the table's Action is Update.
                Assert.Equal("Update", (string)sites.Attribute("Action"));
                Assert.Equal(new[] { "Site", "City" }, sites.Element("Columns").Elements("c").Select(column => column.Value));
                Assert.Equal(new[] { "North Yard,Leeds", "South Yard,York" }, Rows(sites));
                Assert.Equal(new[] { "A,Ann,4" }, Rows(server.ReferenceTables["Field/Crews"]));

                // Closed while the service has not answered the upload; its end finds no dialog.
                StandIn.CloseWhileWaiting<frmReferenceData>(() => ribbon.OnReferenceData(null), (dialog, address) =>
                {
                    ListBox sheets = StandIn.Control<ListBox>(dialog, "lstSheetNames");
                    sheets.ClearSelected();
                    sheets.SetSelected(sheets.Items.IndexOf("Sites"), true);
                    CanvasApplication.Configuration.BaseCanvasAPIURL = address;
                    StandIn.Control<Button>(dialog, "btnUpdate").PerformClick();
                });
                // No new table key appears after the upload that was cut off by closing the
                // dialog.
                Assert.Equal(2, server.ReferenceTables.Count);
            }
        }

        [Fact]
        public void AnEmptySheetOrOneOfMoreThanFifteenColumnsStopsTheUploadBeforeAnythingIsPostedAndABlankHeaderCellSendsNoColumn()
        {
            using (CanvasApi server = StandIn.Start())
            {
                Excel.Workbook workbook = LoggedInWorkbook(server);
                AddSheet(workbook, "Sites", "Site,City", "North Yard,Leeds");
                AddSheet(workbook, "Blank");
                AddSheet(workbook, "Wide", string.Join(",", Enumerable.Range(1, 16).Select(n => "C" + n)), string.Join(",", Enumerable.Range(1, 16)));
                AddSheet(workbook, "Fifteen", string.Join(",", Enumerable.Range(1, 15).Select(n => "C" + n)), string.Join(",", Enumerable.Range(1, 15)));

                // Sites itself is valid, yet the empty sheet in the same request stops the whole
                // upload, so Sites is not posted either.
                Assert.Equal("Blank is an empty worksheet.", Assert.Throws<CanvasReferenceUpdateException>(() => Upload("", false, false, "Sites", "Blank")).Message);
                // Sixteen columns exceed the limit.
                Assert.StartsWith("Too many columns", Assert.Throws<CanvasReferenceUpdateException>(() => Upload("", false, false, "Sites", "Wide")).Message);
                Assert.Empty(server.ReferenceTables);

                // With (default) as the department, the department part of the key is empty, which
                // gives /Fifteen.
                Upload("(default)", false, false, "Fifteen");
                // Fifteen columns is exactly at the limit and is accepted.
                Assert.Equal(15, server.ReferenceTables["/Fifteen"].Element("Columns").Elements("c").Count());

                // A blank header cell sends no column, and the values under the later names stay with them.
                AddSheet(workbook, "Gap", "Site,,City", "North Yard,note,Leeds", "South Yard,,York");
                Upload("(default)", false, false, "Gap");
                Assert.Equal(new[] { "Site", "City" }, server.ReferenceTables["/Gap"].Element("Columns").Elements("c").Select(column => column.Value));
                Assert.Equal(new[] { "North Yard,Leeds", "South Yard,York" }, Rows(server.ReferenceTables["/Gap"]));
            }
        }

        [Fact]
        public void AppendToAMissingTableGivesItsOwnMessageAndToAnExistingTableAddsTheRows()
        {
            using (CanvasApi server = StandIn.Start())
            {
                Excel.Workbook workbook = LoggedInWorkbook(server);
                AddSheet(workbook, "Staff", "User Group,Name", "Crew A,Ann");

                // Appending before the table exists is refused, and nothing is posted.
                CanvasException missing = Assert.Throws<CanvasException>(() => Upload("Office", true, true, "Staff"));
                Assert.Contains("does not support appending to the Staff reference data table.", missing.Message);
                Assert.Empty(server.ReferenceTables);

                // The first upload, without Append, creates the table with one row; the append
                // then adds the same row again, giving two.
                Upload("Office", false, true, "Staff");
                Upload("Office", true, true, "Staff");
                Assert.Equal(new[] { "Crew A,Ann", "Crew A,Ann" }, Rows(server.ReferenceTables["Office/Staff"]));
            }
        }

        [Fact]
        public void AUserWhoseNameAndPasswordHoldPlusAmpersandAndHashUploadsToADepartmentNamedWithAnAmpersand()
        {
            using (CanvasApi server = StandIn.Start(dee: true))
            {
                Excel.Workbook workbook = new Excel.Workbook(new Excel.Application());
                StandIn.LogIn(server, workbook, "dee+ops@example.com", "p&ss+w#rd");
                AddSheet(workbook, "Sites", "Site,City", "North Yard,Leeds");

                // The ampersand in the department name reaches the table key unchanged.
                Upload("R&D", false, false, "Sites");
                Assert.Equal(new[] { "R&D/Sites" }, server.ReferenceTables.Keys);
            }
        }

        [Fact]
        public void FirstColumnIsUserGroupSendsThatColumnAndABlankUserGroupCellStopsTheUploadNamingRowAndColumn()
        {
            using (CanvasApi server = StandIn.Start())
            {
                Excel.Workbook workbook = LoggedInWorkbook(server);
                AddSheet(workbook, "Staff", "User Group,Name", "Crew A,Ann");
                AddSheet(workbook, "Groups", "User Group,Name", "Crew A,Carl", ",Dora");

                Upload("Field", false, true, "Staff");
                // With FirstColumnIsUserGroup set, the first header is sent as the table's
                // UserGroupColumn attribute.
                Assert.Equal("User Group", (string)server.ReferenceTables["Field/Staff"].Attribute("UserGroupColumn"));

                CanvasException blank = Assert.Throws<CanvasDispatchException>(() => Upload("Field", false, true, "Groups"));
                // Row 3 is the ,Dora line and column A its blank user group cell; the message
                // names both and the sheet.
                Assert.StartsWith("Row: 3, Column: A in worksheet Groups", blank.Message);
                // The blank cell stops the upload, so no Groups table is created.
                Assert.False(server.ReferenceTables.ContainsKey("Field/Groups"));
            }
        }
    }
}
