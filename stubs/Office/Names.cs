// Stand-in for Excel's Names collection (Microsoft Excel's object model) written for this project,
// not Microsoft's interop assembly.

using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class Names
    {
        private readonly Dictionary<string, object> names = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal Names()
        {
        }

        // Defines, or redefines, a workbook-level name. Only Name and RefersTo are kept; the other
        // parameters are there so that calls passing Excel's eleven arguments compile.
        public void Add(object Name, object RefersTo, object Visible = null, object MacroType = null,
            object ShortcutKey = null, object Category = null, object NameLocal = null, object RefersToLocal = null,
            object CategoryLocal = null, object RefersToR1C1 = null, object RefersToR1C1Local = null)
        {
            names[(string)Name] = RefersTo;
        }
    }
}
