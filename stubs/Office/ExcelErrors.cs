// Stand-in for Excel (Microsoft Excel's object model) written for this project, not Microsoft's
// interop assembly. Builds the COM errors Excel raises through interop.

using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    internal static class ExcelErrors
    {
        // DISP_E_BADINDEX: an unknown sheet name or a sheet index out of range.
        public static COMException BadIndex()
        {
            return new COMException("Invalid index. (Exception from HRESULT: 0x8002000B (DISP_E_BADINDEX))", unchecked((int)0x8002000B));
        }

        // 0x800A03EC: Excel's general error for a call it refuses.
        public static COMException Refused(string message)
        {
            return new COMException(message + " (Exception from HRESULT: 0x800A03EC)", unchecked((int)0x800A03EC));
        }
    }
}
