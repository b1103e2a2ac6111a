/*
 * Holds one update request as a bag of settable values: a worksheet name, a user, a destination
 * form name, pairs of column names and column numbers, lists of columns and rows, and an XML
 * transform with a string list. No method here reads or checks these values; they are only stored
 * and handed back. Two setters do more than store. Setting User also sets UserSet to true, and
 * setting DispatchDescriptionColumnName keeps DispatchDescriptionColumnNameSet in step with
 * whether the name is null. The object can be filled in any order.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace SolleVex
{
#region Dispatch
    
    /// <summary>
    /// AutoDual makes the runtime generate a class interface for COM clients. It exposes the public
    /// properties through IDispatch late binding and through an early-bound vtable, so adding,
    /// removing or reordering public members changes that interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class DispatchUpdateDataPacket
    {
        public string WorksheetName
        {
            get { return worksheetName; }
            set { worksheetName = value; }
        }
        /// <summary>
        /// Starts as an empty string rather than null, so a reader that never sets it gets "" back.
        /// </summary>
        private string worksheetName = "";

        /// <summary>
        /// Set to true by the User setter, but it can also be written on its own. Setting it to
        /// false leaves the stored user unchanged, so the flag and the user can disagree.
        /// </summary>
        public bool UserSet
        {
            get { return userSet; }
            set { userSet = value; }
        }
        private bool userSet = false;

        public string User
        {
            
            // Any assignment marks the user as set, null included. For example, User = null leaves
            // user null and UserSet true.
            set
            {
                this.user = value;
                userSet = true;
            }
            get { return this.user; }
        }
        private string user;


        public string DestinationFormName
        {
            set { this.destinationFormName = value; }
            get { return this.destinationFormName; }
        }
        private string destinationFormName;


        public string AppNameColumnNameSet
        {
            set { this.appNameColumnNameSet = value; }
            get { return this.appNameColumnNameSet; }
        }
        private string appNameColumnNameSet;

        public int AppNameColumnNumber
        {
            set { appNameColumnNumber = value; }
            get { return appNameColumnNumber; }
        }
        private int appNameColumnNumber;

        public string ScheduleAtColumnName
        {
            set { this.scheduleAtColumnName = value; }
            get { return this.scheduleAtColumnName; }
        }
        private string scheduleAtColumnName;

        public int ScheduleAtColumnNumber
        {
            set { this.scheduleAtColumnNumber = value; }
            get { return this.scheduleAtColumnNumber; }
        }
        private int scheduleAtColumnNumber;

        public string DestinationUserColumnName
        {
            set { this.destinationUserColumnName = value; }
            get { return this.destinationUserColumnName; }
        }
        private string destinationUserColumnName;

        public int DestinationUserColumnNumber
        {
            set { destinationUserColumnNumber = value; }
            get { return destinationUserColumnNumber; }
        }
        /// <summary>
        /// Defaults to 1, while every other column number here starts at the int default of 0.
        /// </summary>
        private int destinationUserColumnNumber = 1;

        /// <summary>
        /// Normally kept in step by the DispatchDescriptionColumnName setter. Writing it directly
        /// can leave it true while the name is null, or false while a name is stored.
        /// </summary>
        public bool DispatchDescriptionColumnNameSet
        {
            set { this.dispatchDescriptionColumnNameSet = value; }
            get { return this.dispatchDescriptionColumnNameSet; }
        }
        private bool dispatchDescriptionColumnNameSet = false;

        public string DispatchDescriptionColumnName
        {
            set
            {
                // Only null clears the flag. Any other value, including an empty string, sets the
                // flag to true and stores the value.
                if (value == null)
                {
                    this.dispatchDescriptionColumnNameSet = false;
                    this.dispatchDescriptionColumnName = null;
                }
                else
                {
                    this.dispatchDescriptionColumnNameSet = true;
                    this.dispatchDescriptionColumnName = value;
                }
            }
            get { return this.dispatchDescriptionColumnName; }
        }
        private string dispatchDescriptionColumnName;

        public int DispatchDescriptionColumnNumber
        {
            set { dispatchDescriptionColumnNumber = value; }
            get { return dispatchDescriptionColumnNumber; }
        }
        private int dispatchDescriptionColumnNumber;

        public string DepartmentColumnNameSet
        {
            set { this.departmentColumnNameSet = value; }
            get { return this.departmentColumnNameSet; }
        }
        private string departmentColumnNameSet;

        public int DepartmentColumnNumber
        {
            set { departmentColumnNumber = value; }
            get { return departmentColumnNumber; }
        }
        private int departmentColumnNumber;

        public string DispatchNameColumnNameSet
        {
            set { this.dispatchNameColumnNameSet = value; }
            get { return this.dispatchNameColumnNameSet; }
        }
        private string dispatchNameColumnNameSet;

        public int DispatchNameColumnNumber
        {
            set { dispatchNameColumnNumber = value; }
            get { return dispatchNameColumnNumber; }
        }
        private int dispatchNameColumnNumber;    
        
        public string DurationColumnNameSet
        {
            set { this.durationColumnNameSet = value; }
            get { return this.durationColumnNameSet; }
        }
        private string durationColumnNameSet;

        public int DurationColumnNumber
        {
            set { durationColumnNumber = value; }
            get { return durationColumnNumber; }
        }
        private int durationColumnNumber;
 
        public string ReminderColumnNameSet
        {
            set { this.reminderColumnNameSet = value; }
            get { return this.reminderColumnNameSet; }
        }
        private string reminderColumnNameSet;

        public int ReminderColumnNumber
        {
            set { reminderColumnNumber = value; }
            get { return reminderColumnNumber; }
        }
        private int reminderColumnNumber; 
        
        public string SendInviteColumnNameSet
        {
            set { this.sendInviteColumnNameSet = value; }
            get { return this.sendInviteColumnNameSet; }
        }
        private string sendInviteColumnNameSet;

        public int SendInviteColumnNumber
        {
            set { sendInviteColumnNumber = value; }
            get { return sendInviteColumnNumber; }
        }
        private int sendInviteColumnNumber;


        /// <summary>
        /// Starts as an empty list, so callers can Add columns without creating the list first. The
        /// setter accepts any list, including null, which would replace that default.
        /// </summary>
        public List<Column> Columns
        {
            get { return this.columns; }
            set { this.columns = value; }
        }
        private List<Column> columns = new List<Column>();


        /// <summary>
        /// Starts as an empty list for the same reason as Columns, and its setter can likewise
        /// replace it with another list or null.
        /// </summary>
        public List<Row> Rows
        {
            get { return this.rows; }
            set { this.rows = value; }
        }
        private List<Row> rows = new List<Row>();


        /// <summary>
        /// Has no initializer, so it is null until assigned.
        /// </summary>
        public string XmlTransform
        {
            set { this.xmlTransform = value; }
            get { return this.xmlTransform; }
        }
        private string xmlTransform;

        public List<string> XmlTransformDispatchList
        {
            set { this.xmlTransformDispatchList = value; }
            get { return this.xmlTransformDispatchList; }
        }
        /// <summary>
        /// Unlike columns and rows, this list is not created up front, so it is null until a list
        /// is assigned and callers must assign one before adding to it.
        /// </summary>
        private List<string> xmlTransformDispatchList;

    }
    
    #endregion

}
