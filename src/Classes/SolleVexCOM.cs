/*
 * Lets Excel macro callers register listener objects and callback macro names, then notifies them
 * before and after reference-data uploads, dispatches and submissions. Listeners are held as
 * dynamic and called late-bound by fixed method names; an exception they throw stays inside the
 * raise method. Submission imports run asynchronously through SubmissionImportRequestHelper, and
 * the result reaches the caller only when a named workbook macro is run through Application.Run.
 * During an import, this code keeps CanvasApplication.NotifyAsync false and puts the write-post
 * macro name on the shared CanvasApplication.SolleVexCOM instance.
 */
namespace SolleVex.Classes
{
    using System;
    using System.Threading;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    
    using Microsoft.Office.Interop.Excel;

    using SolleVex;
    using SolleVex.COM;

    /// <summary>Defines a class to provide Com Interoperability for SolleVex.</summary>
    [ComVisible(true)]
    [Guid("D03CE9D7-AECD-4E65-AB2F-8D5BF6457E6B")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComSourceInterfaces(typeof(ISolleVexEvents))]
    public class SolleVexCOM : ICanvasCOMXL
    {
        /* Defines methods that developers can call. */

        public void SetOnPreRefDataUpdateReqListener(object onPreRefDataUpdateReqListener)
        {
            // Stored as dynamic, so any object with an OnPreRefDataUpdateReq method works; passing
            // null switches the notification off, because the raise method checks for null.
            this.onPreRefDataUpdateReqListener = onPreRefDataUpdateReqListener;
        }

        /// <summary>
        /// Same pattern; the listener needs an OnPostRefDataUpdateReq method.
        /// </summary>
        public void SetOnPostRefDataUpdateReqListener(object onPostRefDataUpdateReqListener)
        {
            this.onPostRefDataUpdateReqListener = onPostRefDataUpdateReqListener;
        }

        /// <summary>
        /// The listener needs an OnPreDispatchReq method.
        /// </summary>
        public void SetOnPreDispatchReqListener(object onPreDispatchReqListener)
        {
            this.onPreDispatchReqListener = onPreDispatchReqListener;
        }

        /// <summary>
        /// The listener needs an OnPostDispatchReq method.
        /// </summary>
        public void SetOnPostDispatchReqListener(object onPostDispatchReqListener)
        {
            this.onPostDispatchReqListener = onPostDispatchReqListener;
        }

        /// <summary>Set the caller's OnPreSubmissionReqListener function. </summary>
        public void SetOnPreSubmissionReqListener(object onPreSubmissionReqListener)
        {
            this.onPreSubmissionReqListener = onPreSubmissionReqListener;
        }

        /// <summary>Set the caller's OnPostSubmissionReqListener function. </summary>
        public void SetOnPostSubmissionReqListener(object onPostSubmissionReqListener)
        {
            this.onPostSubmissionReqListener = onPostSubmissionReqListener;
        }

        public void RunRequest(string requestName)
        {
            MessageBox.Show("This method has not been implemented:  " + requestName);
        }

        public void RunRequestTest(string requestMessage)
        {
            // The test needs a macro name set through RunRequestTestCallbackFunctionName; without
            // one it does nothing.
            if (runRequestTestCallbackFunctionName == null)
            {
                return;
            }

            Workbook workbook = CanvasApplication.WorkbookContext.Workbook;
            // A fresh request is handed to the macro, and the message box then shows whatever
            // ResultMessage the macro left on it.
            SolleVex.COM.SubmissionImportRequest sir = new COM.SubmissionImportRequest();

            try
            {
                // Application.Run calls the workbook macro by name with sir as its argument; a
                // missing macro or a macro error lands in the catch below.
                workbook.Application.Run(runRequestTestCallbackFunctionName, sir);
                MessageBox.Show(sir.ResultMessage);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to call " + runRequestTestCallbackFunctionName + ": " + ex.Message);
            }
        }

        #region ServerResponse To FormsHandler

        public bool isValidSubmissionImportRequest(dynamic comSir, bool verifyAppNameAgainstCanvas = false)
        {
            // A new helper is made on every call, so no validation state carries over between
            // requests.
            SubmissionImportRequestHelper sirHelper = new SubmissionImportRequestHelper();
            return sirHelper.isValidSubmissionImportRequest(comSir, verifyAppNameAgainstCanvas);
        }

        /// <summary>
        /// async void, so the COM caller gets control back at the first await and learns the
        /// outcome only through the completion callback macro; an exception from the import reaches
        /// that macro as a retrieval error, not the caller.
        /// </summary>
        public async void RunSubmissionImportRequest(dynamic comSir, bool verifyAppNameAgainstCanvas = false)
        {
            // NotifyAsync is held false while the import runs and set back to true afterwards,
            // also when the import throws.
            CanvasApplication.NotifyAsync = false;

            // The write-post callback name is published on the shared
            // CanvasApplication.SolleVexCOM instance, not on this object, so the import can find
            // it while it runs; it is cleared to null once the import has finished.
            CanvasApplication.SolleVexCOM.SubmissionWritePostCallbackFunctionName =
                comSir.SubmissionWritePostCallbackFunctionName;

            SubmissionImportRequestHelper sirHelper = new SubmissionImportRequestHelper();
            SolleVex.COM.SubmissionImportRequest sirResult;
            try
            {
                // The caller's thread returns here at the first incomplete await; everything below
                // runs when the import finishes.
                sirResult = await sirHelper.RunSubmissionImportRequest(comSir, verifyAppNameAgainstCanvas);
            }
            catch (Exception ex)
            {
                // A failed import becomes a RETRIEVAL_ERROR result with the exception text, so the
                // completion macro still runs instead of the caller hearing nothing.
                sirResult = new COM.SubmissionImportRequest();
                sirResult.ResultCode = (int)COM.SubmissionImportRequest.RESULT.RETRIEVAL_ERROR;
                sirResult.ResultMessage = String.Format("Error retrieving submission data:  {0}", ex.Message);
            }

            // Reached on success and on failure alike, because the catch above does not rethrow.
            CanvasApplication.NotifyAsync = true;
            CanvasApplication.SolleVexCOM.SubmissionWritePostCallbackFunctionName = null;

            // The completion macro name is read from comSir only now, after the import has
            // finished.
            executeSubmissionRequestCompletionCallback(comSir.CompletionCallbackFunctionName, sirResult);
        }

        public void executeSubmissionRequestCompletionCallback(
            string completionCallbackFunctionName, 
            SolleVex.COM.SubmissionImportRequest sir)
        {
            // A null name means the caller asked for no completion notice, and the result is
            // dropped.
            if (completionCallbackFunctionName == null)
            {
                return;
            }

            Workbook workbook = CanvasApplication.WorkbookContext.Workbook;

            try
            {
                // The macro gets the result object itself, so it can read ResultCode and
                // ResultMessage.
                workbook.Application.Run(completionCallbackFunctionName, sir);
            }
            catch (Exception ex)
            {
                // A failed macro call is reported in a message box and not passed back to the
                // import.
                MessageBox.Show("Unable to call " + completionCallbackFunctionName + ": " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// The empty catch below means a failing or missing OnPreRefDataUpdateReq on the listener
        /// never interrupts the step that raises this notice.
        /// </summary>
        public void raiseApplyReferenceDataUploadPreProcessing(string message)
        {
            if (onPreRefDataUpdateReqListener != null)
            {
                try
                {
                    onPreRefDataUpdateReqListener.OnPreRefDataUpdateReq(message);
                }
                catch (Exception)
                {
                }
            }
        }

        public void raiseApplyReferenceDataUploadPostProcessing(string message)
        {
            if (onPostRefDataUpdateReqListener != null)
            {
                try
                {
                    onPostRefDataUpdateReqListener.OnPostRefDataUpdateReq(message);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Follows the same pattern for dispatch: a null listener is skipped, and listener
        /// exceptions are dropped.
        /// </summary>
        public void raiseApplyDispatchPreProcessing(string message)
        {
            if (onPreDispatchReqListener != null)
            {
                try
                {
                    onPreDispatchReqListener.OnPreDispatchReq(message);
                }
                catch (Exception)
                {
                }
            }
        }

        public void raiseApplyDispatchPostProcessing(string message)
        {
            if (onPostDispatchReqListener != null)
            {
                try
                {
                    onPostDispatchReqListener.OnPostDispatchReq(message);
                }
                catch (Exception)
                {
                }
            }
        }

        #region raiseOnApplySubmission___cessing
        public void raiseOnApplySubmissionPreProcessing(string message)
        {
            // In-process event subscribers run first and are not wrapped in try, so an exception
            // from one of them propagates and the COM listener is not called.
            OnApplySubmissionPreProcessing?.Invoke(message);
            if (onPreSubmissionReqListener != null)
            {
                try
                {
                    onPreSubmissionReqListener.OnPreSubmissionReq(message);
                }
                catch (Exception)
                {
                }
            }
        }

        public void raiseOnApplySubmissionPostProcessing(string message)
        {
            // Event subscribers run first here too, and their exceptions are not caught.
            OnApplySubmissionPostProcessing?.Invoke(message);
            if (onPostSubmissionReqListener != null)
            {
                try
                {
                    onPostSubmissionReqListener.OnPostSubmissionReq(message);
                }
                catch (Exception)
                {
                    // Unlike the other raise methods, this one shows a message box; any exception,
                    // including one thrown from inside a working handler, gives this same text.
                    MessageBox.Show("Method OnPostSubmissionReq not implemented");
                }
            }
        }
        #endregion

        /// <summary>
        /// Read while an import runs; RunSubmissionImportRequest sets it on the shared instance and
        /// clears it to null when the import ends.
        /// </summary>
        public string SubmissionWritePostCallbackFunctionName
        {
            get
            {
                return submissionWritePostCallbackFunctionName;
            }
            set
            {
                submissionWritePostCallbackFunctionName = value;
            }
        }

        /// <summary>
        /// Must be set before RunRequestTest, which otherwise returns at once.
        /// </summary>
        public string RunRequestTestCallbackFunctionName
        {
            get
            {
                return runRequestTestCallbackFunctionName;
            }
            set
            {
                runRequestTestCallbackFunctionName = value;
            }
        }

        //
        // The caller should set these with their handlers to
        // be notified by events.
        //
        private dynamic onPreRefDataUpdateReqListener;
        private dynamic onPostRefDataUpdateReqListener;
        private dynamic onPreDispatchReqListener;
        private dynamic onPostDispatchReqListener;
        private dynamic onPreSubmissionReqListener;
        private dynamic onPostSubmissionReqListener;

        private CancellationTokenSource cancellation;

        //Members
        private string submissionWritePostCallbackFunctionName;
        private string runRequestTestCallbackFunctionName;

        /// <summary>Enum of submission import requests (SIR) results</summary>
        private enum SIR_RESULT
        {
            SUCCESS = 0,
            INVALID_REQUEST = 1,
        }

        /// <summary>
        /// Signatures for the in-process events below; each receives the same message string as the
        /// COM listener.
        /// </summary>
        public delegate void ApplySubmissionPreProcessingDel(string message);
        public delegate void ApplySubmissionPostProcessingDel(string message);

        /// <summary>
        /// Raised by raiseOnApplySubmissionPreProcessing, before the onPreSubmissionReqListener
        /// call.
        /// </summary>
        public event ApplySubmissionPreProcessingDel OnApplySubmissionPreProcessing;
        /// <summary>
        /// Raised by raiseOnApplySubmissionPostProcessing, before the onPostSubmissionReqListener
        /// call.
        /// </summary>
        public event ApplySubmissionPostProcessingDel OnApplySubmissionPostProcessing;
    }
}
