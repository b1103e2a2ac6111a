/*
 * Bundles a name, an Excel ribbon UI handle and an Excel workbook into one mutable holder; each
 * property reads and writes its backing field directly, with no checks or events.
 */
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Core;

namespace SolleVex
{
    public class RibbonContainer
    {
        private string name;
        public string Name
        {
            get { return name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Stays null until a caller assigns it.
        /// </summary>
        private Microsoft.Office.Core.IRibbonUI ribbonUI;       
        public Microsoft.Office.Core.IRibbonUI RibbonUI
        {
            get { return ribbonUI; }
            set { this.ribbonUI = value; }
        }

        private Microsoft.Office.Interop.Excel.Workbook workBook;
        public Microsoft.Office.Interop.Excel.Workbook WorkBook
        {
            get { return workBook; }
            set { this.workBook = value; }
        }
    }
}
