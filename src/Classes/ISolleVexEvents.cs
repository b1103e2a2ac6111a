/*
 * Declares an IDispatch-only COM interface of two message callbacks, fixed to dispatch IDs 1 and 2
 * for late-bound callers.
 */
using System.Runtime.InteropServices;

namespace SolleVex.Classes
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISolleVexEvents
    {
        [DispId(1)]
        void OnApplySubmissionPreProcessing(string Message );
        [DispId(2)]
        void OnApplySubmissionPostProcessing(string Message );
    }
}
