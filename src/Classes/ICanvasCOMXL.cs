/*
 * Declares a dual COM interface, callable by late-bound IDispatch or by direct vtable calls, for
 * running requests, validating and running submission imports, and registering listeners.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;


namespace SolleVex.Classes
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICanvasCOMXL
    {
        void RunRequest(String requestName);

        void RunRequestTest(String requestMessage);

        /// <summary>
        /// comSir is typed object so COM callers can pass any late-bound object;
        /// verifyAppNameAgainstCanvas is false when omitted.
        /// </summary>
        void RunSubmissionImportRequest(object comSir, bool verifyAppNameAgainstCanvas = false);

        /// <summary>
        /// COMsir is dynamic, so member lookups on it are bound at run time.
        /// </summary>
        bool isValidSubmissionImportRequest(dynamic COMsir, bool verifyAppNameAgainstCanvas = false);

        //Request listners
        void SetOnPreRefDataUpdateReqListener(Object onPreRefDataUpdateReqListener);
        /// <summary>
        /// Listeners are typed Object so any COM object can be passed in.
        /// </summary>
        void SetOnPostRefDataUpdateReqListener(Object onPostRefDataUpdateReqListener);
        void SetOnPreDispatchReqListener(Object onPreDispatchReqListener);
        void SetOnPostDispatchReqListener(Object onPostDispatchReqListener);
        void SetOnPreSubmissionReqListener(Object onPreSubmissionReqListener);
        void SetOnPostSubmissionReqListener(Object onPostSubmissionReqListener);
    }
}
