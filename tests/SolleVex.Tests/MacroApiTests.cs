/*
 * Exercises the automation object that workbook macros reach through COMAddIns, on a test Excel
 * that registers named macros as lambdas. AddIn logs a workbook in, sets whether the configuration
 * is activated, registers the add-in's AutomationObject under SolleVex and hooks a Done macro that
 * collects finished requests. Request builds an import request over a fixed window that names Done
 * as its completion macro. Completed polls for that call, because the import finishes on another
 * thread. The tests cover a successful import with its listeners and events, an empty window,
 * continued imports, a map sheet, refusals with code 1, and code 2 for a workbook that is not
 * activated.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SolleVex.Classes;
using SolleVex.COM;
using Xunit;
using CanvasApi = CanvasServer.CanvasServer;
using Excel = Microsoft.Office.Interop.Excel;

namespace SolleVex.Tests
{
    public class MacroApiTests
    {
        /// <summary>A macro object for the submission listeners, keeping what it and the add-in's events are told.</summary>
        public class Listener
        {
            /// <summary>
            /// Entries are kept in the order they arrive, so the test can check how events and
            /// listener calls interleave.
            /// </summary>
            public List<string> Heard { get; } = new List<string>();

            public void OnPreSubmissionReq(string message) => Heard.Add("Pre: " + message);

            public void OnPostSubmissionReq(string message) => Heard.Add("Post: " + message);
        }

        /// <summary>
        /// What a workbook macro reaches through Application.COMAddIns("SolleVex").Object, on a
        /// workbook logged in as ann when <paramref name="activated"/>, with a completion macro
        /// "Done" that keeps its requests in <paramref name="completed"/>.
        /// </summary>
        private static dynamic AddIn(CanvasApi server, bool activated, out Excel.Workbook workbook, out List<SubmissionImportRequest> completed)
        {
            workbook = new Excel.Workbook(new Excel.Application());
            ThisAddIn addIn = StandIn.LogIn(server, workbook);
            // Set after LogIn, so it replaces whatever activation state the login left.
            CanvasApplication.Configuration.IsActivated = activated;
            workbook.Application.COMAddIns.Register("SolleVex", addIn.AutomationObject);
            // The lambda captures a local copy, because C# does not allow an out parameter to be
            // used inside a lambda.
            List<SubmissionImportRequest> requests = completed = new List<SubmissionImportRequest>();
            workbook.Application.RegisterMacro("Done", args => { requests.Add((SubmissionImportRequest)args[0]); return null; });
            // Returned as dynamic, so the tests call its members by name through late binding, as
            // a macro does.
            return workbook.Application.COMAddIns.Item("SolleVex").Object;
        }

        private static SubmissionImportRequest Request(string appName)
        {
            return new SubmissionImportRequest
            {
                AppName = appName,
                StartDate = new DateTime(2026, 11, 1),
                EndDate = new DateTime(2026, 11, 30, 23, 59, 0),
                CompletionCallbackFunctionName = "Done",
            };
        }

        /// <summary>The request the completion macro is given, within half a minute.</summary>
        private static SubmissionImportRequest Completed(List<SubmissionImportRequest> completed)
        {
            // SpinUntil polls for up to 30000 ms; if no completion arrives, the assert fails
            // instead of the test hanging.
            Assert.True(SpinWait.SpinUntil(() => completed.Count > 0, 30000));
            // Single also fails if the completion macro ran more than once for one request.
            return Assert.Single(completed);
        }

        [Fact]
        public void RunSubmissionImportRequestImportsTheAppAndReportsToTheListenersAndMacros()
        {
            using (CanvasApi server = StandIn.Start())
            {
                dynamic solleVex = AddIn(server, true, out Excel.Workbook workbook, out List<SubmissionImportRequest> completed);
                List<SubmissionWritePostResults> written = new List<SubmissionWritePostResults>();
                // Written collects the write results passed to the request's
                // SubmissionWritePostCallbackFunctionName macro.
                workbook.Application.RegisterMacro("Written", args => { written.Add((SubmissionWritePostResults)args[0]); return null; });
                SubmissionImportRequest request = Request("Delivery Check");
                request.SubmissionWritePostCallbackFunctionName = "Written";
                Listener listener = new Listener();
                solleVex.SetOnPreSubmissionReqListener(listener);
                solleVex.SetOnPostSubmissionReqListener(listener);
                ((SolleVexCOM)solleVex).OnApplySubmissionPreProcessing += message => listener.Heard.Add("Pre event: " + message);
                ((SolleVexCOM)solleVex).OnApplySubmissionPostProcessing += message => listener.Heard.Add("Post event: " + message);

                // Called without the test runner's context, so that the import's continuation runs on
                // the thread pool and takes none of the runner's threads: Mono binds WinForms' context
                // to the first of them, on which the dialog tests have to run.
                SynchronizationContext runner = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(null);
                solleVex.RunSubmissionImportRequest(request);
                // The context is restored right after the call, so only the import started by that
                // call runs without it.
                SynchronizationContext.SetSynchronizationContext(runner);

                SubmissionImportRequest result = Completed(completed);
                Assert.Equal(0, result.ResultCode);
                Assert.Equal("Success", result.ResultMessage);
                Assert.Equal(1, result.TotalSubmissionsProcessed);
                Assert.Equal(1, result.TotalRowsWritten);
                Assert.Equal("500400000004", result.LastResponseIdProcessed);
                SubmissionWritePostResults only = Assert.Single(written);
                Assert.Equal("Delivery Check", only.ApplicationName);
                Assert.Equal(1, only.TotalSubmissionsProcessed);
                // At each stage the event is heard before the listener call, and both pre messages
                // come before both post messages.
                Assert.Equal(new[] { "Pre event: Submission Request Processing Started.", "Pre: Submission Request Processing Started.", "Post event: Submission Request Processing Completed.", "Post: Submission Request Processing Completed." }, listener.Heard);
                // The one imported submission writes its Site value into the app's sheet.
                Assert.Equal(new[] { "Dock 4" }, SubmissionsTests.Column(workbook, "Delivery Check", "Site"));

                // A window without submissions reports that no response id was processed.
                completed.Clear();
                SubmissionImportRequest empty = Request("Delivery Check");
                empty.StartDate = new DateTime(2026, 12, 1);
                empty.EndDate = new DateTime(2026, 12, 2);
                SynchronizationContext.SetSynchronizationContext(null);
                solleVex.RunSubmissionImportRequest(empty);
                SynchronizationContext.SetSynchronizationContext(runner);
                result = Completed(completed);
                Assert.Equal(new[] { "NONE", "NONE" }, new[] { result.FirstResponseIdProcessed, result.LastResponseIdProcessed });

                // A continuation that fails (appending to a sheet not there yet) leaves the next continuation where it was.
                foreach (bool append in new[] { true, false })
                {
                    completed.Clear();
                    SubmissionImportRequest continued = Request("Site Inspection");
                    // AdHoc is cleared because a continuation with AdHoc also set is refused, as
                    // the next test shows.
                    continued.ContinueFromLast = true;
                    continued.AdHoc = false;
                    continued.Append = append;
                    SynchronizationContext.SetSynchronizationContext(null);
                    solleVex.RunSubmissionImportRequest(continued);
                    SynchronizationContext.SetSynchronizationContext(runner);
                    result = Completed(completed);
                    // With Append the import targets a sheet that does not exist yet and ends with
                    // code 3. The following pass, without Append, succeeds with code 0.
                    Assert.Equal(append ? 3 : 0, result.ResultCode);
                }
                // The successful pass still processes three submissions, so the failed pass did
                // not move the continuation point.
                Assert.Equal(3, result.TotalSubmissionsProcessed);

                // Text other than the tag under Submission Info keeps the later columns where the header puts them.
                completed.Clear();
                // Row 1 is the header. The row for version 1 carries the Submission Info tag, and
                // the row for version 2 has other text there; both map Site to the column headed
                // Place.
                StandIn.Sheet(workbook, "Map", new[] { "Version", "Submission Info", "Place" }, new[] { "1", "Submission Info", "Site" }, new[] { "2", "none", "Site" });
                SubmissionImportRequest mapped = Request("Site Inspection");
                mapped.MapSheetName = "Map";
                SynchronizationContext.SetSynchronizationContext(null);
                solleVex.RunSubmissionImportRequest(mapped);
                SynchronizationContext.SetSynchronizationContext(runner);
                Assert.Equal(0, Completed(completed).ResultCode);
                // The three site values land under Place, the header the map gives them.
                Assert.Equal(new[] { "North yard", "Main office", "South gate" }, SubmissionsTests.Column(workbook, "Site Inspection", "Place"));
            }
        }

        [Fact]
        public void AnInvalidRequestIsRefusedWithItsMessageBothByTheCheckAndToTheCompletionMacro()
        {
            using (CanvasApi server = StandIn.Start())
            {
                dynamic solleVex = AddIn(server, true, out Excel.Workbook workbook, out List<SubmissionImportRequest> completed);
                SubmissionImportRequest later = Request("Site Inspection");
                // A StartDate equal to EndDate is refused, as the message says greater or equal.
                later.StartDate = later.EndDate;
                SubmissionImportRequest continued = Request("Site Inspection");
                // AdHoc is left at the value Request gives it, unlike the continued import in the
                // first test, so this request sets both.
                continued.ContinueFromLast = true;
                SubmissionImportRequest mapped = Request("Site Inspection");
                mapped.MapSheetName = "Map";
                Dictionary<string, SubmissionImportRequest> refusals = new Dictionary<string, SubmissionImportRequest>
                {
                    ["App name is blank."] = Request(" "),
                    ["StartDate is greater or equal to EndDate."] = later,
                    ["ContinueFromLast and AdHoc cannot both be set"] = continued,
                    ["MapSheet Map does not exist in the workbook."] = mapped,
                    ["App named \"Site Survey\" does not exist"] = Request("Site Survey"),
                };
                foreach (KeyValuePair<string, SubmissionImportRequest> refusal in refusals)
                {
                    // The check records its verdict on the request itself, setting code 1 and the
                    // message that the loop compares.
                    Assert.False(solleVex.isValidSubmissionImportRequest(refusal.Value, true));
                    Assert.Equal(1, refusal.Value.ResultCode);
                    Assert.Equal(refusal.Key, refusal.Value.ResultMessage);
                }
                Assert.True(solleVex.isValidSubmissionImportRequest(Request("Delivery Check"), true));

                // With true as the second argument, the invalid request still ends in the
                // completion macro with code 1, and no sheet is created for the app.
                solleVex.RunSubmissionImportRequest(Request("Site Survey"), true);

                SubmissionImportRequest result = Completed(completed);
                Assert.Equal(1, result.ResultCode);
                Assert.Equal("App named \"Site Survey\" does not exist", result.ResultMessage);
                Assert.False(ExcelUtility.WorkSheetExists("Site Survey"));
            }
        }

        [Fact]
        public void AWorkbookNotActivatedGetsCodeTwoAndNoImport()
        {
            using (CanvasApi server = StandIn.Start())
            {
                dynamic solleVex = AddIn(server, false, out Excel.Workbook workbook, out List<SubmissionImportRequest> completed);

                solleVex.RunSubmissionImportRequest(Request("Site Inspection"));

                SubmissionImportRequest result = Completed(completed);
                // Code 2 reports the workbook that is not activated, and no sheet is created for
                // the app.
                Assert.Equal(2, result.ResultCode);
                Assert.False(ExcelUtility.WorkSheetExists("Site Inspection"));
            }
        }
    }
}
