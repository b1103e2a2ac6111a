/*
 * Drives the dispatch upload end to end. Each test starts a local server with StandIn.Start, logs
 * a new workbook in against it, builds a sheet of jobs and uploads it to a form. It then checks
 * the items the server received and the status column written back to the sheet. Dispatch calls
 * CanvasDispatchData.PostDispatchData directly, using an invisible control as the dialog and a
 * WinForms timer that records and closes each message box, so the modal boxes the upload raises do
 * not stall the test. Other tests reach the upload through the Ribbon and frmDispatch with
 * StandIn.Drive. Together they cover column mapping, cell formats, skipped and refused rows, input
 * checks and cancelling a running upload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using SolleVex.Configuration;
using SolleVex.Exceptions;
using Xunit;
using CanvasApi = CanvasServer.CanvasServer;
using Excel = Microsoft.Office.Interop.Excel;

namespace SolleVex.Tests
{
    public class DispatchTests
    {
        /// <summary>
        /// Uploads the sheet to the form as frmDispatch's Upload does, from a dialog on this thread,
        /// closing each message box that comes; gives the boxes as "caption: text" (Mono's message
        /// box holds its text in msgbox_text).
        /// </summary>
        private static List<string> Dispatch(string sheet, string form)
        {
            // One worksheet mapped to one destination form.
            DispatchRequest request = new DispatchRequest();
            request.Worksheets.Add(new DispatchRequestWorksheet { WorksheetName = sheet, DestinationFormName = form });
            // A new Progress object on each call gives this upload its own progress sink, not one
            // left over from an earlier test.
            CanvasApplication.IProgressStatusProgressAsync = new Progress<StatusProgressAsync>();
            List<string> boxes = new List<string>();
            // The control stays invisible and only serves as the upload's dialog; it is disposed
            // together with the timer once the upload returns.
            using (Control dialog = new Control())
            using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                // CreateControl gives the control a window handle, which a Control needs before
                // Invoke or BeginInvoke can send work to its thread.
                dialog.CreateControl();
                // A WinForms timer ticks through this thread's message loop, which a modal message
                // box keeps pumping, so the handler runs even while the upload waits on a box.
                closer.Tick += (sender, e) =>
                {
                    // ToList copies OpenForms first, because Close removes the form from that
                    // collection while it is being walked.
                    foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
                    {
                        // The text field is read by reflection. For a form without msgbox_text the
                        // null-conditional yields null, which concatenates as empty, so the entry
                        // is just the caption and a colon.
                        boxes.Add(box.Text + ": " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box));
                        box.Close();
                    }
                };
                closer.Start();
                // The token source is never cancelled, so the upload runs until it finishes or
                // throws.
                new CanvasDispatchData { IsAsync = true, Dialog = dialog }.PostDispatchData(request, new CancellationTokenSource().Token);
            }
            // Boxes are listed in the order they were closed, and the tests compare them as exact
            // lists.
            return boxes;
        }

        private static List<string> Items(Form dialog, string comboBox)
        {
            // Items may hold objects rather than strings, so GetItemText gives the text the combo
            // box shows for each one.
            ComboBox box = StandIn.Control<ComboBox>(dialog, comboBox);
            return box.Items.Cast<object>().Select(box.GetItemText).ToList();
        }

        private static string Status(Excel.Worksheet sheet, int row)
        {
            // The status is read from the last column of the used range, which is where the upload
            // puts its status column once it has been added.
            return sheet.Cells[row, sheet.UsedRange.Columns.Count].Text;
        }

        [Fact]
        public void ASheetOfThreeRowsReachesTheServiceAsThreeItemsAndEachRowShowsItDelivered()
        {
            using (CanvasApi server = StandIn.Start())
            {
                Excel.Workbook workbook = new Excel.Workbook(new Excel.Application(), "Book1");
                Ribbon ribbon = (Ribbon)StandIn.LogIn(server, workbook).Ribbon;
                // The second data row has an eleventh value with no header, so the used range is
                // eleven columns wide before the upload.
                Excel.Worksheet jobs = StandIn.Sheet(workbook, "Jobs",
                    new[] { "User e-mail", "App Name", "Scheduled At", "Dispatch Name", "Description", "Duration", "Reminder", "Send Invite", "Department", "Site" },
                    new[] { "carl@example.com", "Site Inspection", "'12/14/2026 10:30", "North yard check", "Check the north yard", "60", "15", "TRUE", "Field", "North yard" },
                    new[] { "ann@example.com", "Site Inspection", "", "Main office check", "", "", "", "", "Office", "Main office", "note without a header" },
                    new[] { "carl@example.com", "Site Inspection", "", "South gate check", "", "", "", "", "Field", "South gate" });

                // The dialog offers the workbook's own sheets and the published forms.
                List<string> sheets = null;
                List<string> forms = null;
                // The dialog is opened only to read its two lists and is then closed without
                // uploading.
                StandIn.Drive<frmDispatch>(() => ribbon.OnDispatch(null), dialog =>
                {
                    sheets = Items(dialog, "cboWorkSheets");
                    forms = Items(dialog, "cboCanvasForms");
                    dialog.Close();
                }, captions => true);
                // Sheet1 is the new workbook's own sheet, and Jobs, added after it, comes second.
                Assert.Equal(new[] { "Sheet1", "Jobs" }, sheets);
                Assert.Equal(new[] { "Site Inspection" }, forms);

                // Exactly one box, the success report for three rows, must appear; any error box
                // would make the list longer.
                Assert.Equal(new[] { "Dispatch Upload: Successful upload of 3 rows." }, Dispatch("Jobs", forms[0]));
                Assert.Equal(new[] { "carl@example.com", "ann@example.com", "carl@example.com" }, server.DispatchItems.Select(item => (string)item.Attribute("User")));
                XElement first = server.DispatchItems[0];
                Assert.Equal("Site Inspection", (string)first.Attribute("FormName"));
                Assert.Equal("North yard check", (string)first.Attribute("DispatchName"));
                Assert.Equal("Check the north yard", (string)first.Attribute("Description"));
                // Scheduled At is read as local time and goes in UTC.
                Assert.Equal(new DateTime(2026, 12, 14, 10, 30, 0, DateTimeKind.Local).ToUniversalTime().ToString("MM/dd/yyyy HH:mm"), (string)first.Attribute("ScheduleAt"));
                Assert.Equal("60", (string)first.Attribute("Duration"));
                Assert.Equal("15", (string)first.Attribute("Reminder"));
                // The sheet's TRUE is sent in the form True.
                Assert.Equal("True", (string)first.Attribute("SendInvite"));
                Assert.Equal(new[] { "Field", "Office", "Field" }, server.DispatchItems.Select(item => (string)item.Attribute("Department")));
                // Site has no attribute of its own, so each item carries it as a DIEntry element
                // whose Label is the header text.
                Assert.Equal(new[] { "North yard", "Main office", "South gate" }, server.DispatchItems.Select(item => (string)item.Elements("DIEntry").Single(entry => (string)entry.Attribute("Label") == "Site").Attribute("Value")));

                // The status column goes after the note, whose header cell is blank.
                Assert.Equal("Dispatch Status Column", jobs.Cells[1, 12].Text);
                // Every data row, including the one with the unheaded note, gets DELIVERED
                // followed by a timestamp.
                Assert.All(new[] { 2, 3, 4 }, row => Assert.StartsWith("DELIVERED - ", Status(jobs, row)));
            }
        }

        [Fact]
        public void AUserWhoseNameAndPasswordHoldPlusAmpersandAndHashDispatchesToTheRowsDepartment()
        {
            using (CanvasApi server = StandIn.Start(dee: true))
            {
                Excel.Workbook workbook = new Excel.Workbook(new Excel.Application());
                // The name and password contain +, & and #, which change meaning in a URL or form
                // body unless encoded; a successful upload shows they arrive intact.
                StandIn.LogIn(server, workbook, "dee+ops@example.com", "p&ss+w#rd");
                StandIn.Sheet(workbook, "Jobs", new[] { "User e-mail", "Department" }, new[] { "carl@example.com", "Field" });

                // Only the two columns User e-mail and Department are needed for a row to go out.
                Assert.Equal(new[] { "Dispatch Upload: Successful upload of 1 rows." }, Dispatch("Jobs", "Site Inspection"));
                Assert.Equal(new[] { "Field" }, server.DispatchItems.Select(item => (string)item.Attribute("Department")));
            }
        }

        [Fact]
        public void AnUploadCancelledAndStartedAgainKeepsCancelOnTheButtonAndClosingTheDialogWhileItRunsEndsIt()
        {
            using (CanvasApi server = StandIn.Start())
            {
                Excel.Workbook workbook = new Excel.Workbook(new Excel.Application());
                Ribbon ribbon = (Ribbon)StandIn.LogIn(server, workbook).Ribbon;
                StandIn.Sheet(workbook, "Jobs", new[] { "User e-mail", "Site" }, new[] { "carl@example.com", "North yard" });
                // Silent returns an address whose connections are never answered, so an upload
                // sent there keeps waiting.
                TcpListener silent = StandIn.Silent(out string address);

                // Upload to a service that does not answer, cancel, upload again, and close the dialog
                // while that upload waits; the first upload's end must leave the second alone, though
                // the dialog is to close after an upload.
                string button = null;
                Progress<StatusProgressAsync> progress = null;
                StandIn.Drive<frmDispatch>(() => ribbon.OnDispatch(null), async dialog =>
                {
                    Button upload = StandIn.Control<Button>(dialog, "btnDispatch");
                    StandIn.Control<ComboBox>(dialog, "cboWorkSheets").SelectedItem = "Jobs";
                    StandIn.Control<CheckBox>(dialog, "checkBoxReferenceClose").Checked = true;
                    // The address is changed only after the dialog is open, so the uploads started
                    // from it go to the silent listener.
                    CanvasApplication.Configuration.BaseCanvasAPIURL = address;
                    upload.PerformClick();
                    while (!silent.Pending()) await Task.Delay(50);
                    silent.AcceptTcpClient();
                    // While an upload runs, the button cancels it. The first click therefore ends
                    // the hung upload, and the second starts a new one.
                    upload.PerformClick();
                    upload.PerformClick();
                    while (!silent.Pending()) await Task.Delay(50);
                    // The two-second wait gives the cancelled upload's ending time to act on the
                    // dialog before its state is read.
                    await Task.Delay(2000);
                    // Records Cancel only if the dialog is still open and the second upload still
                    // runs; if the first upload's ending closed the dialog, the test records
                    // "closed".
                    button = dialog.Visible ? upload.Text : "closed";
                    // The progress object is captured while the dialog is open, so AfterClose can
                    // use it after the dialog has closed.
                    progress = CanvasApplication.ProgressStatusProgressAsync;
                    // btnCancel closes the dialog while the second upload is still waiting on the
                    // silent listener.
                    StandIn.Control<Button>(dialog, "btnCancel").PerformClick();
                }, captions => false);
                StandIn.AfterClose(progress);
                silent.Stop();

                Assert.Equal("Cancel", button);
            }
        }

        [Fact]
        public void ARefusedRowKeepsItsStatusAndItsErrorIsListedAndADeliveredRowIsNotSentAgain()
        {
            using (CanvasApi server = StandIn.Start())
            {
                Excel.Workbook workbook = new Excel.Workbook(new Excel.Application());
                StandIn.LogIn(server, workbook);
                // The first row already has a DELIVERED status, the second names a user the server
                // refuses and the third has nothing special.
                Excel.Worksheet jobs = StandIn.Sheet(workbook, "Jobs",
                    new[] { "User e-mail", "Site", "Dispatch Status Column" },
                    new[] { "carl@example.com", "North yard", "DELIVERED - 12/01/2026  09:00:00 AM" },
                    new[] { "dave@example.com", "Back lot" },
                    new[] { "ann@example.com", "Main office" });

                List<string> boxes = Dispatch("Jobs", "Site Inspection");
                // Only one row counts as uploaded: the row already delivered is skipped and the
                // refused row fails.
                Assert.Equal("Dispatch Upload: Successful upload of 1 rows.", boxes[0]);
                // Contains rather than Equal, since the error box may wrap the listed error in
                // more text.
                Assert.Contains("Error Id: 22 Error Description: There is no user dave@example.com.", boxes[1]);
                Assert.Equal(new[] { "ann@example.com" }, server.DispatchItems.Select(item => (string)item.Attribute("User")));
                // The earlier status is kept word for word, so a delivered row is neither sent
                // again nor stamped again.
                Assert.Equal("DELIVERED - 12/01/2026  09:00:00 AM", Status(jobs, 2));
                // The refused row gets no DELIVERED mark.
                Assert.DoesNotContain("DELIVERED", Status(jobs, 3));
                Assert.StartsWith("DELIVERED - ", Status(jobs, 4));
            }
        }

        [Fact]
        public void NoRowIsSentFromASheetWithoutTheUserEmailColumnOrWithABlankRowOrAnotherAppName()
        {
            using (CanvasApi server = StandIn.Start())
            {
                Excel.Workbook workbook = new Excel.Workbook(new Excel.Application());
                StandIn.LogIn(server, workbook);
                // The header says User, not User e-mail, so the required column is absent.
                StandIn.Sheet(workbook, "NoEmail", new[] { "User", "Site" }, new[] { "carl@example.com", "North yard" });
                StandIn.Sheet(workbook, "BlankRow", new[] { "User e-mail", "Site" }, new[] { "carl@example.com", "North yard" }, new string[0], new[] { "ann@example.com", "Main office" });
                // The second row has only a Site value, so its User e-mail cell is empty.
                StandIn.Sheet(workbook, "NoValue", new[] { "Site", "User e-mail" }, new[] { "North yard", "carl@example.com" }, new[] { "Main office" });
                // The second row's App Name differs from the form targeted by the upload.
                StandIn.Sheet(workbook, "OtherApp", new[] { "User e-mail", "App Name" }, new[] { "carl@example.com", "Site Inspection" }, new[] { "ann@example.com", "Delivery Check" });

                string missingColumn = "Missing User E-mail Column. Please add the User E-mail column with the user to assign the dispatch to in worksheet ";
                Assert.Equal(missingColumn + "NoEmail", Assert.ThrowsAny<CanvasException>(() => Dispatch("NoEmail", "Site Inspection")).Message);
                Assert.Equal(missingColumn + "BlankRow", Assert.ThrowsAny<CanvasException>(() => Dispatch("BlankRow", "Site Inspection")).Message);
                Assert.Equal("Missing User E-mail Value. Please add the User E-mail to assign the dispatch to in worksheet NoValue", Assert.ThrowsAny<CanvasException>(() => Dispatch("NoValue", "Site Inspection")).Message);
                // This refusal is accepted as any Exception type, not only a CanvasException like
                // the three above.
                Assert.Equal("App Name from row(s) must match selected Application.", Assert.ThrowsAny<Exception>(() => Dispatch("OtherApp", "Site Inspection")).Message);
                // Nothing reached the server from any of the four sheets, so each refusal happens
                // before anything is posted.
                Assert.Empty(server.DispatchItems);
            }
        }

        [Fact]
        public void DatesAndTimesGoInTheOrderTheirCellFormatShowsAndAnUnreadableScheduledAtIsRefused()
        {
            using (CanvasApi server = StandIn.Start())
            {
                Excel.Workbook workbook = new Excel.Workbook(new Excel.Application());
                StandIn.LogIn(server, workbook);
                Excel.Worksheet jobs = StandIn.Sheet(workbook, "Jobs",
                    new[] { "User e-mail", "Visit Date", "Due Date", "Start", "Length", "Lap", "Arrive", "Scheduled At" },
                    new[] { "carl@example.com" });
                // Each format pairs with the value at the same index and goes to column i + 2,
                // right after User e-mail.
                string[] formats = { "dd/mm/yyyy", "yyyy/mm/dd", "h:mm AM/PM", "[h]:mm:ss", "mm:ss", "h:mm", "m/d/yyyy h:mm" };
                // Time values are fractions of a day. 0.5625 of 24 hours is 13.5 hours, or 13:30,
                // and adding 15/86400 adds fifteen seconds. 90/86400 is ninety seconds, which
                // mm:ss shows as 01:30.
                object[] values = { new DateTime(2026, 12, 13), new DateTime(2026, 12, 13), 0.5625, 0.5625 + 15 / 86400.0, 90 / 86400.0, 0.5625, new DateTime(2026, 12, 20, 9, 30, 0) };
                for (int i = 0; i < formats.Length; i++)
                {
                    jobs.Cells[2, i + 2].NumberFormat = formats[i];
                    jobs.Cells[2, i + 2].Value = values[i];
                }

                Dispatch("Jobs", "Site Inspection");
                XElement item = server.DispatchItems.Single();
                // Each value follows its cell's format: the two date orders stay as formatted,
                // h:mm AM/PM gives 01:30 PM, [h]:mm:ss gives 13:30:15, mm:ss gives 01:30 and h:mm
                // gives 13:30.
                Assert.Equal(new[] { "13/12/2026", "2026/12/13", "01:30 PM", "13:30:15", "01:30", "13:30" },
                    new[] { "Visit Date", "Due Date", "Start", "Length", "Lap", "Arrive" }.Select(label => (string)item.Elements("DIEntry").Single(entry => (string)entry.Attribute("Label") == label).Attribute("Value")));
                // A date and time cell keeps its time.
                Assert.Equal(new DateTime(2026, 12, 20, 9, 30, 0, DateTimeKind.Local).ToUniversalTime().ToString("MM/dd/yyyy HH:mm"), (string)item.Attribute("ScheduleAt"));

                // The apostrophe stores "next week" as text, which cannot be read as a date.
                StandIn.Sheet(workbook, "BadDate", new[] { "User e-mail", "Scheduled At" }, new[] { "ann@example.com", "'next week" });
                Assert.Equal("Invalid Scheduled At Date.", Assert.ThrowsAny<CanvasException>(() => Dispatch("BadDate", "Site Inspection")).Message);
                // The server still holds one item, so the refused sheet sent nothing.
                Assert.Single(server.DispatchItems);
            }
        }
    }
}
