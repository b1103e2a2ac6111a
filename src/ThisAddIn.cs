using Microsoft.Office.Interop.Excel;

namespace SolleVex
{
    /// <summary>
    /// The add-in object that Excel creates and hands its Application to.
    /// </summary>
    public partial class ThisAddIn
    {
        public Application Application { get; set; }
    }

    /// <summary>
    /// Reaches the running add-in, as the Office tools generate it.
    /// </summary>
    internal sealed partial class Globals
    {
        private Globals()
        {
        }

        internal static ThisAddIn ThisAddIn { get; set; }
    }
}
