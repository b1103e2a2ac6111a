// Stand-in for Office's ribbon interface (Microsoft Office's object model) written for this project,
// not Microsoft's interop assembly. The add-in only stores an IRibbonUI and calls nothing on it.

namespace Microsoft.Office.Core
{
    public interface IRibbonUI
    {
    }
}
