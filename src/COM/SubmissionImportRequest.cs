/*
 * Holds the settings for one submission import and reports its outcome back to COM callers. The
 * settings are the map sheet, app name, date range, the append, ad hoc and continue flags, and the
 * callback function names; the outcome is the result code, message, counters and first and last
 * response ids. isValid runs its checks in a fixed order: activation, the ContinueFromLast and
 * AdHoc conflict, the map sheet if named, the date range unless continuing, then the app name. The
 * first failing check sets resultCode and resultMessage and stops. Callers should read ResultCode
 * and ResultMessage after isValid, a helper or getForm returns false or null.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System;
using SolleVex.Classes;
using SolleVex.Exceptions;
using System.Runtime.InteropServices;
using System.Threading;

namespace SolleVex.COM
{
    /// <summary>
    /// With an AutoDual class interface, COM sees every public member, so adding, removing or
    /// reordering members changes the interface that script callers bind to.
    /// </summary>
    [ComVisible(true)]
    [Guid("2603FB33-1A9A-4AFF-8439-0F3893D71AA5")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class SubmissionImportRequest
    {
        /// <summary>
        /// These values are stored in resultCode as plain ints: SUCCESS is 0 and the others follow
        /// declaration order as 1, 2 and 3.
        /// </summary>
        public enum RESULT
        {
            SUCCESS = 0,
            INVALID_REQUEST,
            NOT_ACTIVATED,
            RETRIEVAL_ERROR
        };

        private string mapSheetName;
        private string appName;
        private DateTime startDate;
        private DateTime endDate;
        private bool append;
        /// <summary>
        /// AdHoc starts true, so a caller that sets ContinueFromLast must also set AdHoc to false,
        /// or isValid rejects the request.
        /// </summary>
        private bool adHoc = true;
        private bool continueFromLast;
        private int resultCode;
        /// <summary>
        /// The response id fields read "NONE" until a caller assigns them.
        /// </summary>
        private string firstResponseIdProcessed = "NONE";
        private string lastResponseIdProcessed = "NONE";
        /// <summary>
        /// Only failing checks write this message; a successful isValid sets resultCode to SUCCESS
        /// but keeps any earlier text.
        /// </summary>
        private string resultMessage = "";
        private string completionCallbackFunctionName;
        private string submissionWritePostCallbackFunctionName;

        private int totalPagesProcessed;
        private int totalSubmissionsProcessed;
        private int totalRowsProcessed;
        private int totalRowsWritten;

        public SubmissionImportRequest()
        {
        }

        public string MapSheetName
        {
            get { return mapSheetName; }
            set { mapSheetName = value; }
        }

        public string AppName
        {
            get { return appName; }
            set { appName = value; }
        }

        public DateTime StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }

        public DateTime EndDate
        {
            get { return endDate; }
            set { endDate = value; }
        }

        public bool Append
        {
            get { return append; }
            set { append = value; }
        }

        public bool AdHoc
        {
            get { return adHoc; }
            set { adHoc = value; }
        }

        public bool ContinueFromLast
        {
            get { return continueFromLast; }
            set { continueFromLast = value; }
        }

        public int ResultCode
        {
            get { return resultCode; }
            set { resultCode = value; }
        }

        public int TotalPagesProcessed
        {
            get { return totalPagesProcessed; }
            set { totalPagesProcessed = value; }
        }

        public int TotalSubmissionsProcessed
        {
            get { return totalSubmissionsProcessed; }
            set { totalSubmissionsProcessed = value; }
        }

        public int TotalRowsProcessed
        {
            get { return totalRowsProcessed; }
            set { totalRowsProcessed = value; }
        }

        public int TotalRowsWritten
        {
            get { return totalRowsWritten; }
            set { totalRowsWritten = value; }
        }

        public string FirstResponseIdProcessed
        {
            get { return firstResponseIdProcessed; }
            set { firstResponseIdProcessed = value; }
        }

        public string LastResponseIdProcessed
        {
            get { return lastResponseIdProcessed; }
            set { lastResponseIdProcessed = value; }
        }

        /// <summary>
        /// The flag passes straight to validAppName; with the default false, only the blank-name
        /// test runs and no remote call is made. For example, ContinueFromLast true, AdHoc false
        /// and no dates passes, because the date check is skipped.
        /// </summary>
        public bool isValid(bool verifyAppNameAgainstCanvas = false)
        {
            if (CanvasApplication.Configuration.IsActivated == false)
            {
                resultCode = (int)RESULT.NOT_ACTIVATED;
                resultMessage = String.Format("SelriTec Connect has not been activated");
                return false;
            }

            if (continueFromLast && adHoc)
            {
                resultCode = (int)RESULT.INVALID_REQUEST;
                resultMessage = String.Format("ContinueFromLast and AdHoc cannot both be set");
                return false;
            }

            // A null sheet name skips the sheet check entirely, while an empty string still goes
            // to WorkSheetExists.
            if (mapSheetName != null)
            {
                if (validMapSheetName() == false) return false;
            }

            // When continuing from the last import, the dates are ignored, so unset dates cannot
            // fail here.
            if (continueFromLast == false)
            {
                if (validDateRange() == false) return false;
            }


            if (validAppName(verifyAppNameAgainstCanvas) == false) return false;

            // Reached only when every applicable check passed, which overwrites any earlier
            // failure code.
            resultCode = (int)RESULT.SUCCESS;
            return true;
        }

        public string ResultMessage
        {
            get { return resultMessage; }
            set { resultMessage = value; }
        }

        public bool validMapSheetName()
        {
            if (ExcelUtility.WorkSheetExists(mapSheetName) == false)
            {
                resultCode = (int)RESULT.INVALID_REQUEST;
                resultMessage = String.Format("MapSheet {0} does not exist in the workbook.", mapSheetName);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Equal dates fail as well, so the range must be non-empty. Two unset fields both hold
        /// DateTime.MinValue and therefore fail.
        /// </summary>
        public bool validDateRange()
        {
            if (startDate >= endDate)
            {
                resultCode = (int)RESULT.INVALID_REQUEST;
                resultMessage = String.Format("StartDate is greater or equal to EndDate.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fetches the form for appName synchronously with the default credential set. The token
        /// comes from a source that is not kept, so nothing can cancel the call. Any exception
        /// becomes null plus INVALID_REQUEST with the exception text. A null returned without an
        /// exception passes through and leaves the result fields as they were.
        /// </summary>
        public CanvasForm getForm()
        {
            var cf = new CanvasFormsData();
            cf.IsAsync = false;

            CanvasForm form = null;

            try
            {
                form = cf.GetForm(CanvasApplication.Configuration.BaseCanvasAPIURL,
                                   CanvasApplication.Configuration.DefaultCredentialSet.Username,
                                   CanvasApplication.Configuration.DefaultCredentialSet.Password,
                                   appName,
                                   new CancellationTokenSource().Token,
                                   CanvasApplication.Configuration.DefaultCredentialSet.UseApiKey,
                                   CanvasApplication.Configuration.DefaultCredentialSet.ApiKey);
            }
            catch (Exception ex)
            {
                resultCode = (int)RESULT.INVALID_REQUEST;
                resultMessage = String.Format("Error getting application info \"{0}\" from SelriTec: {1}", appName, ex.Message);

                return null;
            }

            return form;
        }

        /// <summary>
        /// A name that is only whitespace counts as blank. The remote check reports a missing app
        /// and a failed lookup with the same INVALID_REQUEST code but different messages.
        /// </summary>
        public bool validAppName(bool verifyAppNameAgainstCanvas)
        {
            if (appName == null || appName.Trim() == "")
            {
                resultCode = (int)RESULT.INVALID_REQUEST;
                resultMessage = String.Format("App name is blank.");
                return false;
            }
            if (verifyAppNameAgainstCanvas)
            {
                var cf = new CanvasFormsData();
                cf.IsAsync = false;

                try
                {
                    if (cf.FormExists(CanvasApplication.Configuration.BaseCanvasAPIURL,
                                      CanvasApplication.Configuration.DefaultCredentialSet.Username,
                                      CanvasApplication.Configuration.DefaultCredentialSet.Password,
                                      appName,
                                      new CancellationTokenSource().Token,
                                      CanvasApplication.Configuration.DefaultCredentialSet.UseApiKey,
                                      CanvasApplication.Configuration.DefaultCredentialSet.ApiKey) == false)
                    {
                        resultCode = (int)RESULT.INVALID_REQUEST;
                        resultMessage = String.Format("App named \"{0}\" does not exist", appName);
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    resultCode = (int)RESULT.INVALID_REQUEST;
                    resultMessage = String.Format("Error validating application \"{0}\" against SelriTec: {1}", appName, ex.Message);
                    return false;
                }
            }

            return true;
        }

        public string CompletionCallbackFunctionName
        {
            get { return completionCallbackFunctionName; }
            set { completionCallbackFunctionName = value; }
        }

        public string SubmissionWritePostCallbackFunctionName
        {
            get { return submissionWritePostCallbackFunctionName; }
            set { submissionWritePostCallbackFunctionName = value; }
        }

    }
}
