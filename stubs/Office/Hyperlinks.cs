// Stand-in for Excel's Hyperlinks collection (Microsoft Excel's object model) written for this
// project, not Microsoft's interop assembly.

using System.Reflection;

namespace Microsoft.Office.Interop.Excel
{
    public class Hyperlinks
    {
        private readonly Worksheet sheet;

        internal Hyperlinks(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        // Only the shown text is kept: the anchor cell gets TextToDisplay, or the address when no
        // text is given and the cell is empty, as in Excel. The link target itself is not stored.
        public void Add(object Anchor, string Address, object SubAddress = null, object ScreenTip = null, object TextToDisplay = null)
        {
            if (!(Anchor is Range cell) || cell.Worksheet != sheet)
            {
                throw ExcelErrors.Refused("The hyperlink anchor must be a range on this sheet.");
            }
            if (TextToDisplay != null && !(TextToDisplay is Missing))
            {
                cell.Value2 = TextToDisplay;
            }
            else if (cell.Value2 == null)
            {
                cell.Value2 = Address;
            }
        }
    }
}
