/*
 * Copies an application name and the counters and first and last response ids from a
 * SubmissionRequestStats into a COM-visible object. Script code such as the write-post callback
 * can then read them. Values are taken once in the constructor, so later changes to the stats
 * object do not show here. Setting a property changes only this copy.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System;
using SolleVex.Classes;
using SolleVex.Exceptions;
using System.Runtime.InteropServices;

namespace SolleVex.COM
{
    [ComVisible(true)]
    [Guid("96EAF108-437B-4538-B816-956A7CCC07FD")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class SubmissionWritePostResults
    {
        private int totalPagesProcessed;
        private int totalSubmissionsProcessed;
        private int totalRowsProcessed;
        private int totalRowsWritten;
        private string applicationName = "";
        private string firstResponseIdProcessed = "NONE";
        private string lastResponseIdProcessed = "NONE";

        /// <summary>
        /// stats must not be null, because the first property read would throw a
        /// NullReferenceException. Every field, including the response ids, is overwritten from
        /// stats.
        /// </summary>
        public SubmissionWritePostResults(string applicationName, SubmissionRequestStats stats)
        {
            this.applicationName = applicationName;
            totalPagesProcessed = stats.TotalPagesProcessed;
            totalSubmissionsProcessed = stats.TotalSubmissionsProcessed;
            totalRowsProcessed = stats.TotalRowsProcessed;
            totalRowsWritten = stats.TotalRowsWritten;
            firstResponseIdProcessed = stats.FirstResponseIdProcessed;
            lastResponseIdProcessed = stats.LastResponseIdProcessed;
        }

        /// <summary>
        /// The setters let a COM caller change this copy; the SubmissionRequestStats it came from
        /// is not touched.
        /// </summary>
        public string ApplicationName
        {
            get { return applicationName; }
            set { applicationName = value; }
        }

        public int TotalPagesProcessed
        {
            get { return totalPagesProcessed; }
            set { totalPagesProcessed = value; }
        }

        public int TotalSubmissionsProcessed
        {
            get { return totalSubmissionsProcessed; }
            set { totalSubmissionsProcessed = value; }
        }

        public int TotalRowsProcessed
        {
            get { return totalRowsProcessed; }
            set { totalRowsProcessed = value; }
        }

        public int TotalRowsWritten
        {
            get { return totalRowsWritten; }
            set { totalRowsWritten = value; }
        }

        public string FirstResponseIdProcessed
        {
            get { return firstResponseIdProcessed; }
            set { firstResponseIdProcessed = value; }
        }

        public string LastResponseIdProcessed
        {
            get { return lastResponseIdProcessed; }
            set { lastResponseIdProcessed = value; }
        }


    }
}
