// Stand-in for Excel's Workbook (Microsoft Excel's object model) written for this project, not
// Microsoft's interop assembly.

using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbook
    {
        internal readonly List<Worksheet> SheetList = new List<Worksheet>();
        internal Worksheet ActiveSheet;

        // Host hook: like a new Excel workbook, it starts with one sheet "Sheet1" and becomes the
        // application's active workbook.
        public Workbook(Application application, string name = "Book1")
        {
            Application = application;
            Name = name;
            Worksheets = new Sheets(this);
            Names = new Names();
            ActiveSheet = new Worksheet(this, "Sheet1");
            SheetList.Add(ActiveSheet);
            application.ActiveWorkbook = this;
        }

        public Application Application { get; }

        public string Name { get; }

        public Sheets Worksheets { get; }

        public Sheets Sheets => Worksheets;

        public Names Names { get; }

        public void Activate()
        {
            Application.ActiveWorkbook = this;
            Application.RaiseWorkbookActivate(this);
        }

        // Closes without saving (the host saves); handlers of WorkbookBeforeClose may cancel it.
        public void Close()
        {
            if (!Application.RaiseWorkbookBeforeClose(this) && Application.ActiveWorkbook == this)
            {
                Application.ActiveWorkbook = null;
            }
        }
    }
}
