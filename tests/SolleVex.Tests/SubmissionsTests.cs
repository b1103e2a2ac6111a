/*
 * Tests drive the Submissions dialog from a logged-in ribbon against a local Canvas server and
 * read back the worksheet it fills. Download sets the form and date window through private
 * controls, lets a callback change other options, clicks Download and answers each message box.
 * Column reads values under a header. The tests cover paging into a sheet named after the form,
 * append versus overwrite, and continuing from the last response id saved in the workbook's
 * history. They also cover map sheets that choose and order columns and name their faults, and a
 * sheet name Excel refuses. Some tests skip the dialog and call CanvasSubmissionData directly with
 * a request built by Request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SolleVex.Configuration;
using SolleVex.Exceptions;
using SolleVex.UserForms;
using Xunit;
using CanvasApi = CanvasServer.CanvasServer;
using Excel = Microsoft.Office.Interop.Excel;

namespace SolleVex.Tests
{
    public class SubmissionsTests
    {
        /// <summary>
        /// The header of the column the download fills with response ids; order checks and paging
        /// checks read this column.
        /// </summary>
        private const string ResponseIdColumn = "Response ID";

        /// <summary>The ribbon of a new workbook logged in as ann against the stand-in.</summary>
        private static Ribbon LoggedIn(CanvasApi server, out Excel.Workbook workbook)
        {
            // Each call makes its own application and workbook, so sheets written by one test
            // never appear in another's workbook.
            workbook = new Excel.Workbook(new Excel.Application());
            // StandIn.LogIn starts the add-in on this workbook and stores an activated login, so
            // the ribbon's dialogs run as a logged-in user.
            return (Ribbon)StandIn.LogIn(server, workbook).Ribbon;
        }

        /// <summary>
        /// Submissions from the ribbon, as a user downloads: picks Site Inspection and the date window,
        /// lets <paramref name="choose"/> set the other options, clicks Download, answers each message
        /// box with <paramref name="answer"/> and closes the dialog once the download's own message is answered.
        /// Gives the message boxes' captions.
        /// </summary>
        private static List<string> Download(Ribbon ribbon, DateTime from, DateTime to, Action<frmSubmissions> choose = null, DialogResult answer = DialogResult.No)
        {
            // The done predicate waits past the overwrite question. For example, captions
            // ["Overwrite Submission Data"] give false and the dialog stays open, while
            // ["Overwrite Submission Data", "Submission Download"] give true and the dialog
            // closes. The same answer is given to every box, so the default No also answers the
            // overwrite question.
            return StandIn.Drive<frmSubmissions>(() => ribbon.OnSubmissions(null), dialog =>
            {
                ComboBox forms = StandIn.Control<ComboBox>(dialog, "cboAppNames");
                // Single throws when Site Inspection is missing from the list or listed twice,
                // failing the test before anything is clicked.
                forms.SelectedItem = forms.Items.Cast<CanvasForm>().Single(form => form.Name == "Site Inspection");
                StandIn.Control<DateTimePicker>(dialog, "dtpFromDate").Value = from;
                StandIn.Control<DateTimePicker>(dialog, "dtpToDate").Value = to;
                // The callback runs after form and dates are set, so it can override them or read
                // the state they leave in the dialog.
                choose?.Invoke(dialog);
                // Clicked after this tick returns, so the timer ticks on while the overwrite question is open.
                dialog.BeginInvoke((Action)StandIn.Control<Button>(dialog, "btnSubmission").PerformClick);
            }, captions => captions.Any(caption => caption != "Overwrite Submission Data"), answer);
        }

        /// <summary>The values of a column of the sheet, found by its header, below the header.</summary>
        internal static List<string> Column(Excel.Workbook workbook, string sheetName, string header)
        {
            // The sheet is looked up by name and must exist.
            Excel.Worksheet sheet = workbook.Worksheets[sheetName];
            // Only the first 30 columns of row 1 are searched; First throws if the header is not
            // among them.
            int column = Enumerable.Range(1, 30).First(col => sheet.Cells[1, col].Text == header);
            // Reads rows 2 to 11 as displayed text and stops at the first empty cell. With values
            // in rows 2 to 4 and row 5 blank, three strings come back; a gap hides any row below
            // it.
            return Enumerable.Range(2, 10).Select(row => (string)sheet.Cells[row, column].Text).TakeWhile(text => text != "").ToList();
        }

        [Fact]
        public void ADownloadFetchesEveryPageIntoTheSheetNamedAfterTheForm()
        {
            // A page size of 2 splits the three submissions into pages of 2 and 1, so the third id
            // appears only if the second page is fetched.
            using (CanvasApi server = StandIn.Start(pageSize: 2))
            {
                Ribbon ribbon = LoggedIn(server, out Excel.Workbook workbook);
                List<string> listed = null;

                // The callback only records the forms the combo box lists; Download still picks
                // Site Inspection itself.
                Assert.Equal(new[] { "Submission Download" }, Download(ribbon, new DateTime(2026, 11, 1), new DateTime(2026, 11, 30),
                    dialog => listed = StandIn.Control<ComboBox>(dialog, "cboAppNames").Items.Cast<CanvasForm>().Select(form => form.Name).ToList()));

                // Both forms are offered, in this order.
                Assert.Equal(new[] { "Site Inspection", "Delivery Check" }, listed);
                Assert.Equal(new[] { "500100000001", "500200000002", "500300000003" }, Column(workbook, "Site Inspection", ResponseIdColumn));
                Assert.Equal(new[] { "North yard", "Main office", "South gate" }, Column(workbook, "Site Inspection", "Site"));
                // Numbers are compared as the cells display them, so 7 appears without decimals.
                Assert.Equal(new[] { "12.5", "4.25", "7" }, Column(workbook, "Site Inspection", "Load kg"));
                Assert.Equal(new[] { "Field", "Office", "Field" }, Column(workbook, "Site Inspection", "Department"));
                Excel.Worksheet sheet = workbook.Worksheets["Site Inspection"];
                // The ninth header cell, the Response ID column, carries this note.
                Assert.Equal("CXLID^Response ID", sheet.Cells[1, 9].Comment.text);
                // The end of the download, saved in the settings sheet, reads back when the workbook opens again.
                long lastReceived = CanvasApplication.ApplicationSettings.LastSubmissionReceived;
                // A nonzero value shows the download recorded where it ended.
                Assert.NotEqual(0, lastReceived);
                // Loading a new settings store over the workbook replaces the value in memory with
                // the one on the sheet, so equality proves it was saved.
                new WorksheetApplicationSettingStore(workbook).Load();
                Assert.Equal(lastReceived, CanvasApplication.ApplicationSettings.LastSubmissionReceived);
            }
        }

        [Fact]
        public void AnsweringNoToTheOverwriteQuestionAppendsBelowAndAppendingNeedsTheSheet()
        {
            using (CanvasApi server = StandIn.Start())
            {
                Ribbon ribbon = LoggedIn(server, out Excel.Workbook workbook);

                // Append is ticked while no Site Inspection sheet exists. The download reports an
                // error box, then the usual closing box.
                Assert.Equal(new[] { "Submission Download Error", "Submission Download" }, Download(ribbon, new DateTime(2026, 11, 1), new DateTime(2026, 11, 3),
                    dialog => StandIn.Control<CheckBox>(dialog, "chkAppendData").Checked = true));
                // The failed append must not create the sheet.
                Assert.DoesNotContain(workbook.Worksheets.Cast<Excel.Worksheet>(), sheet => sheet.Name == "Site Inspection");

                // This first download creates the sheet with the ids of 1 to 3 November.
                Download(ribbon, new DateTime(2026, 11, 1), new DateTime(2026, 11, 3));
                // The sheet now exists, so the overwrite question comes. Answering No appends the
                // later window below the rows already there.
                Assert.Equal(new[] { "Overwrite Submission Data", "Submission Download" }, Download(ribbon, new DateTime(2026, 11, 4), new DateTime(2026, 11, 30)));
                // Two rows from the first window plus one from the second make the three ids.
                Assert.Equal(new[] { "500100000001", "500200000002", "500300000003" }, Column(workbook, "Site Inspection", ResponseIdColumn));

                // Answering Yes clears the sheet first, leaving only the later window's single id.
                Download(ribbon, new DateTime(2026, 11, 4), new DateTime(2026, 11, 30), answer: DialogResult.Yes);
                Assert.Equal(new[] { "500300000003" }, Column(workbook, "Site Inspection", ResponseIdColumn));

                // Overwriting clears the whole of a sheet whose cells begin below row 1 and after column A.
                Excel.Worksheet sheet = workbook.Worksheets["Site Inspection"];
                sheet.Cells.Clear();
                sheet.Cells[30, 3].Value2 = "old note";
                sheet.Cells[31, 4].Value2 = "old note";
                Download(ribbon, new DateTime(2026, 11, 4), new DateTime(2026, 11, 30), answer: DialogResult.Yes);
                Assert.Equal(new[] { "500300000003" }, Column(workbook, "Site Inspection", ResponseIdColumn));
                // Row 31, column 4 lies beyond anything the download writes, so its emptiness
                // shows the clear reached the whole used area.
                Assert.Equal("", sheet.Cells[31, 4].Text);
            }
        }

        [Fact]
        public void ContinueFromLastFetchesOnlyWhatCameAfterTheLastDownload()
        {
            using (CanvasApi server = StandIn.Start())
            {
                Ribbon ribbon = LoggedIn(server, out Excel.Workbook workbook);
                // Turns on the configuration option so that the dialog offers Continue From Last.
                CanvasApplication.Configuration.ContinueFromLast = true;
                // A first download that fetches nothing stores a history without a response id, which the add-in loads when the workbook next opens.
                Download(ribbon, new DateTime(2026, 12, 1), new DateTime(2026, 12, 2));
                ApplicationRequestsHistory reopened = new ApplicationRequestsHistory(workbook);
                reopened.Load();
                // An empty id, not a missing history, is what a download that found nothing
                // leaves.
                Assert.Equal("", reopened.getRequestHistory("Site Inspection", ApplicationRequestHistory.REQUEST_TYPE.SUBMISSION).LastResponseID);
                // Writes the ids of 1 to 3 November, which the continued download must follow.
                Download(ribbon, new DateTime(2026, 11, 1), new DateTime(2026, 11, 3));
                // The starting values are the opposite of what is asserted, so the asserts fail if
                // the callback never runs.
                bool datesEnabled = true;
                string shownResponseId = null;
                Action<frmSubmissions> continueAppending = dialog =>
                {
                    StandIn.Control<CheckBox>(dialog, "chkContinueFromLast").Checked = true;
                    StandIn.Control<CheckBox>(dialog, "chkAppendData").Checked = true;
                    // Read after Continue From Last is ticked, so it records whether ticking it
                    // disables the date panel.
                    datesEnabled = StandIn.Control<Panel>(dialog, "pnlDateContainer").Enabled;
                    shownResponseId = StandIn.Control<Label>(dialog, "lblLastResponseIDValue").Text;
                };

                // Today's dates are passed but ignored, because the continued download starts
                // after the last response id instead.
                Download(ribbon, DateTime.Today, DateTime.Today, continueAppending);

                Assert.False(datesEnabled);
                // Only the third id was fetched and appended below the first two.
                Assert.Equal(new[] { "500100000001", "500200000002", "500300000003" }, Column(workbook, "Site Inspection", ResponseIdColumn));

                // Field and Office ticked, not All, downloaded with the log showing: Field's 5001 and 5003 are written before Office's 5002, and the history keeps the latest.
                Download(ribbon, new DateTime(2026, 11, 1), new DateTime(2026, 11, 30), dialog =>
                {
                    ((CheckBox)StandIn.Control<Panel>(dialog, "pnlDepartments").Controls[0]).Checked = false;
                    // Switching to the second tab before the click makes the download run with the
                    // log showing.
                    StandIn.Control<TabControl>(dialog, "tbcSubmissionContainer").SelectedIndex = 1;
                }, DialogResult.Yes);
                // A second continued run. It overwrites shownResponseId with the id the dialog
                // shows now, and it finds nothing after the latest response.
                Download(ribbon, DateTime.Today, DateTime.Today, continueAppending);

                // The label shows the latest response id, 5003, even though it was written before
                // 5002.
                Assert.Equal("500300000003", shownResponseId);
                Assert.Equal(new[] { "500100000001", "500300000003", "500200000002" }, Column(workbook, "Site Inspection", ResponseIdColumn));
                ApplicationRequestsHistory stored = new ApplicationRequestsHistory(workbook);
                stored.Load();
                ApplicationRequestHistory history = stored.getRequestHistory("Site Inspection", ApplicationRequestHistory.REQUEST_TYPE.SUBMISSION);
                Assert.Equal("500300000003", history.LastResponseID);
                // The stored end second converts back to the exact UTC moment shown here.
                Assert.Equal(new DateTime(2026, 11, 5, 8, 5, 30, DateTimeKind.Utc), UnixTimeUtility.ConvertToUtcDateTime(history.LastEndSecond));
            }
        }

        /// <summary>The request the dialog builds for Site Inspection and a date window, into its sheet.</summary>
        private static SubmissionImportRequest Request(DateTime from, DateTime to)
        {
            // Builds the request the dialog would build for Site Inspection, with form id 101.
            SubmissionImportRequest request = new SubmissionImportRequest { Application = "Site Inspection", FormID = 101 };
            // A new history for the form holds no last response id from any earlier download.
            request.ApplicationRequestHistory = new ApplicationRequestHistory(request.Application, ApplicationRequestHistory.REQUEST_TYPE.SUBMISSION);
            // One target sheet named after the form, with Append false, so an existing sheet is
            // replaced, not extended.
            request.Worksheets.Add(new SubmissionImportRequestWorksheet { WorksheetName = "Site Inspection", Append = false });
            // The date window is sent as Unix seconds.
            request.SecondsRange = new SubmissionImportRequestSecondsRange { StartSeconds = UnixTimeUtility.ConvertToUnixTimestamp(from), EndSeconds = UnixTimeUtility.ConvertToUnixTimestamp(to) };
            return request;
        }

        [Fact]
        public void AMapSheetWritesOnlyItsColumnsInItsOrderAndItsFaultsAreNamed()
        {
            using (CanvasApi server = StandIn.Start())
            {
                Ribbon ribbon = LoggedIn(server, out Excel.Workbook workbook);
                // Each fault gets its own sheet, Fault1, Fault2 and so on, because a workbook
                // cannot hold two sheets with one name.
                int faults = 0;
                string MapFault(params string[][] rows)
                {
                    string name = "Fault" + ++faults;
                    StandIn.Sheet(workbook, name, rows);
                    // The map loader is private, so it is called by reflection on a new dialog.
                    MethodInfo load = typeof(frmSubmissions).GetMethod("LoadRequestWorksheetColumnsFromMapSheet", BindingFlags.NonPublic | BindingFlags.Instance);
                    // Invoke wraps what the method throws in TargetInvocationException, so the map
                    // exception is read from InnerException.
                    TargetInvocationException thrown = Assert.Throws<TargetInvocationException>(() => load.Invoke(new frmSubmissions(), new object[] { new SubmissionImportRequestWorksheet { MapSheetName = name } }));
                    return Assert.IsType<CanvasSubmissionMapException>(thrown.InnerException).Message;
                }

                // Mapped returns a callback that picks download-by-map and selects the named map
                // sheet.
                Action<frmSubmissions> Mapped(string map) => dialog =>
                {
                    StandIn.Control<RadioButton>(dialog, "rdoDownloadMap").Checked = true;
                    StandIn.Control<ComboBox>(dialog, "cboMapConfiguration").SelectedItem = map;
                };

                // The first header is Versions, not Version.
                Assert.Equal("Missing Version Header Label", MapFault(new[] { "Versions", "Place" }));
                // A Version header with no column headers after it.
                Assert.Equal("No Columns Found", MapFault(new[] { "Version" }));
                // Place and PLACE collide because column names are compared without regard to
                // case; only the message's start is fixed.
                Assert.StartsWith("Duplicate column names", MapFault(new[] { "Version", "Place", "PLACE" }, new[] { "2", "Site", "Site" }));
                Assert.Equal("Non-numeric Version ID.", MapFault(new[] { "Version", "Place" }, new[] { "two", "Site" }));
                // A * cell needs a wildcard row, and this map has none.
                Assert.Equal("Wildcard(s) were found but no Wildcard row was found.", MapFault(new[] { "Version", "Place" }, new[] { "2", "*" }));
                // A version row with no value under Place.
                Assert.Equal("No Values Found", MapFault(new[] { "Version", "Place" }, new[] { "2" }));

                // Version 2 maps Username to a column headed Who, and Site to one headed Place.
                StandIn.Sheet(workbook, "Map", new[] { "Version", "Who", "Place" }, new[] { "2", "Username", "Site" });
                Assert.Equal(new[] { "Submission Download" }, Download(ribbon, new DateTime(2026, 11, 1), new DateTime(2026, 11, 30), Mapped("Map")));
                Excel.Worksheet sheet = workbook.Worksheets["Site Inspection"];
                // Only the two mapped columns are written, in the map's order; the third header
                // stays empty.
                Assert.Equal(new[] { "Who", "Place", "" }, Enumerable.Range(1, 3).Select(col => (string)sheet.Cells[1, col].Text));
                Assert.Equal(new[] { "carl@example.com", "ann@example.com", "carl@example.com" }, Column(workbook, "Site Inspection", "Who"));
                Assert.Equal(new[] { "North yard", "Main office", "South gate" }, Column(workbook, "Site Inspection", "Place"));

                // Text other than the tag under Submission Info keeps the later columns where the header puts them.
                StandIn.Sheet(workbook, "Tagged", new[] { "Version", "Submission Info", "Place" }, new[] { "1", "Submission Info", "Site" }, new[] { "2", "none", "Site" });
                // Yes answers the overwrite question, since the sheet exists from the previous
                // download.
                Download(ribbon, new DateTime(2026, 11, 1), new DateTime(2026, 11, 30), Mapped("Tagged"), DialogResult.Yes);
                Assert.Equal(new[] { "North yard", "Main office", "South gate" }, Column(workbook, "Site Inspection", "Place"));
                // A map whose only row leaves Submission Info empty still heads the later columns.
                StandIn.Sheet(workbook, "Untagged", new[] { "Version", "Submission Info", "Place" }, new[] { "2", "", "Site" });
                Download(ribbon, new DateTime(2026, 11, 1), new DateTime(2026, 11, 30), Mapped("Untagged"), DialogResult.Yes);
                Assert.Equal(new[] { "North yard", "Main office", "South gate" }, Column(workbook, "Site Inspection", "Place"));

                // The dialog keeps one CanvasSubmissionData: a download without the map after a mapped one writes every column.
                CanvasSubmissionData data = new CanvasSubmissionData();
                SubmissionImportRequest mapped = Request(new DateTime(2026, 11, 1), new DateTime(2026, 11, 30));
                mapped.Worksheets[0].MapSheetName = "Map";
                // The mapped request carries one column by hand: Place at position 1, taken from
                // Site in version 2.
                mapped.Worksheets[0].Columns.Add(new SubmissionImportRequestWorksheetColumn { AppVersion = 2, ColumnName = "Place", ColumnPosition = 1, Label = "Site" });
                data.GetSubmissionData(mapped, new SubmissionRequestStats(), new CancelAction(), null);
                data.GetSubmissionData(Request(new DateTime(2026, 11, 1), new DateTime(2026, 11, 30)), new SubmissionRequestStats(), new CancelAction(), null);
                // The response id column is back, so the unmapped request was not held to the
                // mapped one's columns.
                Assert.Equal(new[] { "500100000001", "500200000002", "500300000003" }, Column(workbook, "Site Inspection", ResponseIdColumn));
            }
        }

        [Fact]
        public void ASheetNameExcelRefusesIsCleanedForTheSheetAndEveryLookupOfIt()
        {
            using (CanvasApi server = StandIn.Start(pageSize: 2))
            {
                // Only the login's effects are needed; the ribbon is not used.
                LoggedIn(server, out Excel.Workbook workbook);
                SubmissionImportRequest request = Request(new DateTime(2026, 11, 1), new DateTime(2026, 11, 30));
                // Excel does not allow a slash in a sheet name.
                request.Worksheets[0].WorksheetName = "Site/Inspection";
                // A fresh Progress object gives the download somewhere to report, since no dialog
                // supplies one.
                CanvasApplication.IProgressStatusProgressAsync = new Progress<StatusProgressAsync>();

                // Two pages, downloaded twice: the second page and the second download find the sheet made by the first.
                new CanvasSubmissionData().GetSubmissionData(request, new SubmissionRequestStats(), new CancelAction(), null);
                new CanvasSubmissionData().GetSubmissionData(request, new SubmissionRequestStats(), new CancelAction(), null);
                // The slash became an underscore. Three ids, not six, show that the second
                // download replaced the rows, since Append is false.
                Assert.Equal(new[] { "500100000001", "500200000002", "500300000003" }, Column(workbook, "Site_Inspection", ResponseIdColumn));
            }
        }
    }
}
