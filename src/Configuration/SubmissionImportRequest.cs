using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SolleVex.Configuration
{
    /// <summary>
    /// Exposed to COM with a fixed GUID so Office-side code can create it; changing the GUID breaks
    /// existing COM callers.
    /// </summary>
    [Guid("853D679B-48AB-43BF-B808-ED0F93D28E32"),
    ComVisible(true),
    ClassInterface(ClassInterfaceType.AutoDual)]
    public class SubmissionImportRequestSimple
    {
        private string name = "";

        public SubmissionImportRequestSimple()
        {
        }

        public void setName(string newName)
        {
            name = newName;
        }

        public string Name()
        {
            return name;
        }
    }

    public class SubmissionImportRequestDateRange : ConfigurationElementBase
    {
        /// <summary>
        /// Each optional value keeps a separate Set flag; setting null clears both the value and
        /// the flag, and any non-null value sets the flag.
        /// </summary>
        private DateTime? startDate = null;
        private bool startDateSet = false;

        private DateTime? endDate = null;
        private bool endDateSet = false;

        public DateTime? StartDate
        {
            get
            {
                return this.startDate;

            }
            set
            {
                // A DateTime? holding a value boxes to DateTime, so this test is false only for
                // null.
                if (!(value is DateTime))
                {
                    this.startDateSet = false;
                    this.startDate = null;
                }
                else
                {
                    this.startDateSet = true;
                    this.startDate = value;
                }
            }
        }

        public bool StartDateSet
        {
            get
            {
                return this.startDateSet;
            }
        }

        public DateTime? EndDate
        {
            get
            {
                return this.endDate;

            }
            set
            {
                if (!(value is DateTime))
                {
                    this.endDateSet = false;
                    this.endDate = null;
                }
                else
                {
                    this.endDateSet = true;
                    this.endDate = value;
                }
            }
        }

        public bool EndDateSet
        {
            get
            {
                return this.endDateSet;
            }
        }
    }

    /// <summary>
    /// Same optional-value pattern as the date range, measured in seconds as long values.
    /// </summary>
    public class SubmissionImportRequestSecondsRange : ConfigurationElementBase
    {
        private long? startSeconds = null;
        private bool startSecondsSet = false;

        private long? endSeconds = null;
        private bool endSecondsSet = false;

        public long? StartSeconds
        {
            get
            {
                return this.startSeconds;

            }
            set
            {
                if (!(value is long))
                {
                    this.startSecondsSet = false;
                    this.startSeconds = null;
                }
                else
                {
                    this.startSecondsSet = true;
                    this.startSeconds = value;
                }
            }
        }

        public bool StartSecondsSet
        {
            get
            {
                return this.startSecondsSet;
            }
        }

        public long? EndSeconds
        {
            get
            {
                return this.endSeconds;

            }
            set
            {
                if (!(value is long))
                {
                    this.endSecondsSet = false;
                    this.endSeconds = null;
                }
                else
                {
                    this.endSecondsSet = true;
                    this.endSeconds = value;
                }
            }
        }
    }

    /// <summary>
    /// COM-visible with a fixed GUID, like SubmissionImportRequestSimple.
    /// </summary>
    [Guid("A936F176-C909-4A6D-9AD2-B7556FB35932"),
    ComVisible(true),
    ClassInterface(ClassInterfaceType.AutoDual)]
    public class SubmissionImportRequestWorksheet : ConfigurationElementBase
    {
        private string worksheetName = "";

        private string mapSheetName;
        private bool mapSheetNameSet = false;

        /// <summary>
        /// Append defaults to true while AppendSet stays false, so callers can tell a default true
        /// from an explicit one.
        /// </summary>
        private bool? append = true;
        private bool appendSet = false;

        private List<SubmissionImportRequestWorksheetColumn> columns = new List<SubmissionImportRequestWorksheetColumn>();

        public string WorksheetName
        {
            get { return this.worksheetName; }
            set { this.worksheetName = value; }
        }

        public string MapSheetName
        {
            get
            {
                return this.mapSheetName;
            }
            set
            {
                // The shared helper records the value and its Set flag; null is passed as the
                // value that counts as unset.
                ConfigurationElementBase.setOptProp<string>(ref this.mapSheetName, ref this.mapSheetNameSet, value, null);
            }
        }

        public bool MapSheetNameSet
        {
            get
            {
                return this.mapSheetNameSet;
            }
        }

        public bool? Append
        {
            get
            {
                return this.append;
            }
            set
            {
                // Assigning null restores the default of true and clears AppendSet rather than
                // storing null.
                if (!(value is bool))
                {
                    this.appendSet = false;
                    this.append = true;
                }
                else
                {
                    this.appendSet = true;
                    this.append = value;
                }
            }
        }

        public bool AppendSet
        {
            get
            {
                return this.appendSet;
            }
        }

        /// <summary>
        /// No setter: callers add to and remove from this one list instance, which always exists.
        /// </summary>
        public List<SubmissionImportRequestWorksheetColumn> Columns
        {
            get 
            { 
                return this.columns; 
            }
        }
    }

    public class SubmissionImportRequestWorksheetColumn : ConfigurationElementBase
    {
        private string columnID = "";
        private string columnName = "";
        private string label = "";
        /// <summary>
        /// Positions start at 1, matching Excel's 1-based column numbering.
        /// </summary>
        private int columnPosition = 1;
        private int appVersion;

        public int AppVersion
        {
            get { return this.appVersion; }
            set { this.appVersion = value; }
        }

        public string ColumnID
        {
            get { return this.columnID; }
            set { this.columnID = value; }
        }

        public string ColumnName
        {
            get { return this.columnName; }
            set { this.columnName = value; }
        }

        public string Label
        {
            get { return this.label; }
            set { this.label = value; }
        }

        public int ColumnPosition
        {
            get { return this.columnPosition; }
            set { this.columnPosition = value; }
        }
    }
}
