/*
 * Declares an IDispatch-only COM interface with a fixed GUID for pre- and post-processing
 * callbacks that each carry a message string.
 */
using System;
using System.Runtime.InteropServices;

namespace SolleVex
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("D779A933-6DB5-49DD-BFC1-40B3A5785F26")]
    public interface ICanvasSubmissionDataEvents
    {
        void OnApplySubmissionPreProcessing(string Message);
        void OnApplySubmissionPostProcessing(string Message);
    }
}
