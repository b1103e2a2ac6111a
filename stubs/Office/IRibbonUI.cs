// Stand-in for Office's ribbon interfaces (Microsoft Office's object model) written for this project,
// not Microsoft's interop assembly. The add-in only stores an IRibbonUI and reads nothing of an
// IRibbonControl; the host hands both to the callbacks that the ribbon XML names.

namespace Microsoft.Office.Core
{
    public interface IRibbonUI
    {
    }

    public interface IRibbonControl
    {
    }

    public interface IRibbonExtensibility
    {
        // The ribbon XML (customUI) for the given ribbon, e.g. "Microsoft.Excel.Workbook".
        string GetCustomUI(string RibbonID);
    }
}
