/*
 * Models a submission import request as a tree of mutable settings objects: the request names an
 * application and holds optional date and seconds ranges, an optional service address and
 * credential set, and a list of worksheets, each with its own list of columns. Optional values are
 * paired with a Set flag so a reader can tell a value that was never given from one that was.
 * Reference-typed options are assigned through setOptProp in the base class, while nullable value
 * types check for null in their own setters. Two of the classes are exposed to COM under fixed
 * GUIDs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SolleVex.Configuration
{
    /// <summary>
    /// A submission download for one application into one or more worksheets (the download uses
    /// the first). The service address and credential set are optional: while their Set flags are
    /// false, the configuration's own address and default credential set are used.
    /// </summary>
    public class SubmissionImportRequest : ConfigurationElementBase
    {
        /// <summary>
        /// Starts as an empty string, not null, so Application is non-null until a caller assigns
        /// null.
        /// </summary>
        private string application = "";
        private bool adHoc;
        private bool continueFromLast;
        private ApplicationRequestHistory applicationRequestHistory;
        /// <summary>
        /// Null until a form is chosen.
        /// </summary>
        private int? formID = null;

        /// <summary>
        /// Created with the object and never replaced inside this class, so a reference taken from
        /// Worksheets stays valid and sees later additions.
        /// </summary>
        private List<SubmissionImportRequestWorksheet> worksheets = new List<SubmissionImportRequestWorksheet>();

        /// <summary>
        /// Each range is sent as query parameters only while its Set flag is true; assigning null
        /// clears the flag.
        /// </summary>
        private SubmissionImportRequestDateRange dateRange = null;
        /// <summary>
        /// Changed only through the DateRange setter, so it cannot drift from the field; there is
        /// no public way to set it on its own.
        /// </summary>
        private bool dateRangeSet = false;

        private SubmissionImportRequestSecondsRange secondsRange = null;
        private bool secondsRangeSet = false;

        private string baseCanvasAPIURL = null;
        private bool baseCanvasAPIURLSet = false;

        private string credentialSetName = null;
        private bool credentialSetNameSet = false;

        /// <summary>
        /// Unlike the options above, it has no Set flag: null alone marks that no value was given,
        /// and the setter stores any value, including zero or a negative number, unchanged.
        /// </summary>
        private int? maxSubmissions = null;
        private string searchApplication = null;

        public string Application
        {
            get { return this.application; }
            set { this.application = value; }
        }

        public bool AdHoc
        {
            get { return this.adHoc; }
            set { this.adHoc = value; }
        }

        public bool ContinueFromLast
        {
            get { return this.continueFromLast; }
            set { this.continueFromLast = value; }
        }

        public ApplicationRequestHistory ApplicationRequestHistory
        {
            get { return this.applicationRequestHistory; }
            set { this.applicationRequestHistory = value; }
        }

        public int? FormID
        {
            get { return this.formID; }
            set { this.formID = value; }
        }

        /// <summary>
        /// No setter: callers add to this one list, which always exists.
        /// </summary>
        public List<SubmissionImportRequestWorksheet> Worksheets
        {
            get
            {
                return this.worksheets;
            }
        }

        public SubmissionImportRequestDateRange DateRange
        {
            get
            {
                return this.dateRange;
            }
            set
            {
                // Passes the field and its flag by reference with null as the unset value, so
                // setOptProp updates both in one call; the same pattern serves SecondsRange,
                // BaseCanvasAPIURL, CredentialSetName and MapSheetName.
                ConfigurationElementBase.setOptProp<SubmissionImportRequestDateRange>(ref this.dateRange, ref this.dateRangeSet, value, null);
            }
        }

        /// <summary>
        /// Read-only: the flag follows assignments to DateRange and cannot be set apart from them.
        /// </summary>
        public bool DateRangeSet
        {
            get
            {
                return this.dateRangeSet;
            }
        }

        public SubmissionImportRequestSecondsRange SecondsRange
        {
            get
            {
                return this.secondsRange;
            }
            set
            {
                ConfigurationElementBase.setOptProp<SubmissionImportRequestSecondsRange>(ref this.secondsRange, ref this.secondsRangeSet, value, null);
            }
        }

        public bool SecondsRangeSet
        {
            get
            {
                return this.secondsRangeSet;
            }
        }

        public string BaseCanvasAPIURL
        {
            get
            {
                return this.baseCanvasAPIURL;
            }
            set
            {
                ConfigurationElementBase.setOptProp<string>(ref this.baseCanvasAPIURL, ref this.baseCanvasAPIURLSet, value, null);
            }
        }

        public bool BaseCanvasAPIURLSet
        {
            get
            {
                return this.baseCanvasAPIURLSet;
            }
        }

        public string CredentialSetName
        {
            get
            {
                return this.credentialSetName;
            }
            set
            {
                ConfigurationElementBase.setOptProp<string>(ref this.credentialSetName, ref this.credentialSetNameSet, value, null);
            }
        }

        public bool CredentialSetNameSet
        {
            get
            {
                return this.credentialSetNameSet;
            }
        }

        public int? MaxSubmissions
        {
            get { return this.maxSubmissions; }
            set { this.maxSubmissions = value; }
        }

        public string SearchApplication
        {
            get { return this.searchApplication; }
            set { this.searchApplication = value; }
        }
    }

    /// <summary>
    /// Exposed to COM with a fixed GUID and an AutoDual class interface, which gives COM callers
    /// both early-bound and late-bound access to its public members; the name is read and written
    /// through methods rather than a property.
    /// </summary>
    [Guid("853D679B-48AB-43BF-B808-ED0F93D28E32"),
    ComVisible(true),
    ClassInterface(ClassInterfaceType.AutoDual)]
    public class SubmissionImportRequestSimple
    {
        private string name = "";

        /// <summary>
        /// COM creation needs a public parameterless constructor, so this one must stay even if
        /// other constructors are added.
        /// </summary>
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

    /// <summary>
    /// Each end of the range keeps a value and a flag; the flag is true exactly while the value is
    /// non-null, so either end can be left open on its own.
    /// </summary>
    public class SubmissionImportRequestDateRange : ConfigurationElementBase
    {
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
                // For a DateTime? the is-test is false only when it is null, so assigning null
                // clears both fields, and any date, even DateTime.MinValue, sets the flag.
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
    /// Same pattern as the date range, with long values: each end holds a value and a flag that is
    /// true only while the value is non-null.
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
                // Assigning null clears the value and the flag; any number, including 0, counts as
                // set. Example: StartSeconds = 0 gives StartSecondsSet true and StartSeconds 0.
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
    /// Exposed to COM under a fixed GUID with an AutoDual class interface, like
    /// SubmissionImportRequestSimple.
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
        /// Starts as true with its flag false, so an untouched worksheet reads as appending while
        /// AppendSet still reports that no choice was made.
        /// </summary>
        private bool? append = true;
        private bool appendSet = false;

        /// <summary>
        /// Created once; Columns has only a getter, so columns are added to this list in place.
        /// </summary>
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
                // Assigning null restores true rather than storing null, so Append never reads
                // null and only the flag shows it was cleared. Example: Append = false gives false
                // with AppendSet true; a later Append = null gives true with AppendSet false.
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
        /// Starts at 1 when no position is assigned; the setter accepts any int, including 0 and
        /// negatives.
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
