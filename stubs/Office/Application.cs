// Stand-in for Excel's Application (Microsoft Excel's object model) written for this project, not
// Microsoft's interop assembly.

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        private readonly Dictionary<string, Func<object[], object>> macros =
            new Dictionary<string, Func<object[], object>>(StringComparer.OrdinalIgnoreCase);

        // Set by the host; a new Workbook makes itself active, as Excel does when one is opened.
        public Workbook ActiveWorkbook { get; set; }

        public bool DisplayAlerts { get; set; } = true;

        // The COM add-ins the host has loaded, each with the object it hands to macros.
        public COMAddIns COMAddIns { get; } = new COMAddIns();

        // Excel raises WorkbookActivate for a workbook that is opened, created or switched to, and
        // WorkbookBeforeClose before one closes; Workbook.Activate and Workbook.Close raise them here.
        public event AppEvents_WorkbookActivateEventHandler WorkbookActivate;

        public event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;

        internal void RaiseWorkbookActivate(Workbook Wb)
        {
            WorkbookActivate?.Invoke(Wb);
        }

        internal bool RaiseWorkbookBeforeClose(Workbook Wb)
        {
            bool cancel = false;
            WorkbookBeforeClose?.Invoke(Wb, ref cancel);
            return cancel;
        }

        // Host hook: makes a macro callable through Run. Names are case-insensitive, as in Excel.
        public void RegisterMacro(string name, Func<object[], object> macro)
        {
            macros[name] = macro;
        }

        // Excel's Run takes the macro name and up to 30 arguments; trailing Type.Missing arguments
        // are dropped before the macro is called, as Excel does.
        public dynamic Run(string Macro, params object[] Args)
        {
            if (Macro == null || !macros.TryGetValue(Macro, out Func<object[], object> macro))
            {
                throw ExcelErrors.Refused("Cannot run the macro '" + Macro + "'. The macro may not be available in this workbook or all macros may be disabled.");
            }
            List<object> args = (Args ?? new object[0]).ToList();
            while (args.Count > 0 && args[args.Count - 1] is Missing)
            {
                args.RemoveAt(args.Count - 1);
            }
            return macro(args.ToArray());
        }
    }

    public delegate void AppEvents_WorkbookActivateEventHandler(Workbook Wb);

    public delegate void AppEvents_WorkbookBeforeCloseEventHandler(Workbook Wb, ref bool Cancel);
}
