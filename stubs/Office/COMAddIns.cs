// Stand-in for Office's COMAddIns collection (Microsoft Office's object model) written for this
// project, not Microsoft's interop assembly. Macros reach an add-in's automation object through
// Application.COMAddIns(ProgId).Object.

using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class COMAddIns
    {
        private readonly List<COMAddIn> addIns = new List<COMAddIn>();

        // Host hook: what Office does when it loads a COM add-in.
        public void Register(string progId, object automationObject)
        {
            addIns.Add(new COMAddIn(progId, automationObject));
        }

        // By ProgId (case-insensitive) or by 1-based position; anything else throws, as Office.
        public COMAddIn Item(object Index)
        {
            COMAddIn found = Index is string progId
                ? addIns.Find(a => string.Equals(a.ProgId, progId, StringComparison.OrdinalIgnoreCase))
                : Index is int position && position >= 1 && position <= addIns.Count ? addIns[position - 1] : null;
            return found ?? throw ExcelErrors.BadIndex();
        }
    }

    public class COMAddIn
    {
        internal COMAddIn(string progId, object automationObject)
        {
            ProgId = progId;
            Object = automationObject;
        }

        public string ProgId { get; }

        public object Object { get; set; }
    }
}
