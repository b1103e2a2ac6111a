// Plays Excel's part for the add-in, and no more: it opens a workbook from a folder (one CSV file a
// sheet), makes it active on the Excel stand-in, starts the add-in, shows one button for each button
// of the add-in's ribbon, registers the add-in's automation object under Application.COMAddIns, and
// saves every sheet back into the folder when its window closes.
// Usage: ExcelHost <workbook folder>

using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using SolleVex;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelHost
{
    internal static class Program
    {
        // The ProgId under which macros find the add-in: Application.COMAddIns("SolleVex").Object.
        private const string AddInProgId = "SolleVex";

        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: ExcelHost <workbook folder>");
                return 2;
            }
            string folder = Path.GetFullPath(args[0]).TrimEnd(Path.DirectorySeparatorChar);
            Application.EnableVisualStyles();

            Excel.Application excel = new Excel.Application();
            Excel.Workbook workbook = WorkbookFolder.Open(excel, folder);

            ThisAddIn addIn = new ThisAddIn { Application = excel };
            addIn.Start();
            IRibbonExtensibility ribbon = addIn.Ribbon;
            excel.COMAddIns.Register(AddInProgId, addIn.AutomationObject);

            Application.Run(new RibbonWindow(ribbon, workbook.Name + " - " + folder));

            WorkbookFolder.Save(workbook, folder);
            workbook.Close();
            return 0;
        }
    }

    /// <summary>
    /// The ribbon as a window: one button per button of the ribbon XML, calling its onAction callback.
    /// </summary>
    internal sealed class RibbonWindow : Form
    {
        private sealed class RibbonUI : IRibbonUI
        {
        }

        private sealed class RibbonControl : IRibbonControl
        {
        }

        private readonly object ribbon;

        public RibbonWindow(IRibbonExtensibility ribbon, string title)
        {
            this.ribbon = ribbon;
            Text = title;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FlowLayoutPanel panel = new FlowLayoutPanel { AutoSize = true, Padding = new Padding(8) };
            Controls.Add(panel);

            XElement customUI = XElement.Parse(ribbon.GetCustomUI("Microsoft.Excel.Workbook"));
            string onLoad = (string)customUI.Attribute("onLoad");
            if (onLoad != null)
            {
                Call(onLoad, new RibbonUI());
            }
            foreach (XElement button in customUI.Descendants(customUI.Name.Namespace + "button"))
            {
                string onAction = (string)button.Attribute("onAction");
                Button control = new Button { Text = (string)button.Attribute("label"), AutoSize = true, Name = (string)button.Attribute("id") };
                control.Click += (sender, e) => Call(onAction, new RibbonControl());
                panel.Controls.Add(control);
            }
        }

        // Office reports a callback that fails; so does the host, and carries on.
        private void Call(string callback, object argument)
        {
            try
            {
                ribbon.GetType().GetMethod(callback).Invoke(ribbon, new[] { argument });
            }
            catch (TargetInvocationException ex)
            {
                MessageBox.Show(this, ex.InnerException.ToString(), "Add-in error in " + callback, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
