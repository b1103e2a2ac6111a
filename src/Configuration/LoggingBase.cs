/*
 * Holds logging settings as plain get/set properties over private fields, with no checks on
 * assigned values: a file path, a level from Log.LogLevels, an entry cap, a rolling flag and a
 * sheet name. Fields that are never assigned keep their initial values: the cap from the worksheet
 * store's default constant, rolling on, the sheet named "Canvas Log", a null path and the enum's
 * default level.
 */
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using SolleVex.Exceptions;
using System.Security.Cryptography;

using log4net;

namespace SolleVex.Configuration
{
    public class LoggingBase: ConfigurationElementBase
    {
        private string filePath;
        private Log.LogLevels logLevel;
        private int maxEntries = WorksheetConfigurationStoreConstants.CONFIG_DEFAULT_LOGGING_MAX_ENTRIES;
        private bool rolling = true;
        private string sheetName = "Canvas Log";

        public LoggingBase()
        {
        }

        public int MaxEntries
        {
            get
            {
                return this.maxEntries;
            }
            set
            {
                this.maxEntries = value;
            }
        }

        /// <summary>
        /// The only virtual property, so a derived class can change how the rolling flag is read or
        /// stored.
        /// </summary>
        public virtual bool Rolling
        {
            get
            {
                return this.rolling;
            }
            set
            {
                this.rolling = value;
            }
        }

        public string SheetName
        {
            get
            {
                return this.sheetName;
            }
            set
            {
                this.sheetName = value;
            }
        }

        public string FilePath
        {
            get
            {
                return this.filePath;
            }
            set
            {
                this.filePath = value;
            }
        }

        public Log.LogLevels LogLevel
        {
            get
            {
                return this.logLevel;
            }
            set
            {
                this.logLevel = value;
            }
        }
    }
}
