// Stand-in for Excel (Microsoft Excel's object model) written for this project, not Microsoft's
// interop assembly. Only the enum members the add-in uses, with Excel's numeric values.

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSheetVisibility
    {
        xlSheetVisible = -1,
        xlSheetHidden = 0,
        xlSheetVeryHidden = 2
    }

    public enum XlCellType
    {
        xlCellTypeLastCell = 11
    }
}
