/*
 * Holds one worksheet of a dispatch request: the worksheet and destination form names, the column
 * headings to read each dispatch field from, and a list of column names. Five headings are fixed,
 * with getters only, while the user, description and status headings are optional settings with
 * Set flags; the user heading reads as "User e-mail" while unset, the other two as null.
 */
namespace SolleVex.Configuration
{
    using System;
    using System.Collections.Generic;

    public class DispatchRequestWorksheet : ConfigurationElementBase
    {
        private String worksheetName = "";
        private String destinationFormName = "";
        /// <summary>
        /// These headings have no setter, so every dispatch worksheet uses exactly these column
        /// names.
        /// </summary>
        private String department = "Department";
        private String dispatchName = "Dispatch Name";
        private String duration = "Duration";
        private String reminder = "Reminder";
        private String sendInvite = "Send Invite";
        private string scheduleAtColumnName = "Scheduled At";
        /// <summary>
        /// Starts at the same value the setter restores on null, so unset and cleared read alike.
        /// </summary>
        private string destinationUserColumnName = "User e-mail";
        private Boolean destinationUserColumnNameSet = false;        
        /// <summary>
        /// Null while unset, so a caller must check DispatchDescriptionColumnNameSet or null before
        /// looking the column up.
        /// </summary>
        private String dispatchDescriptionColumnName = null;
        private Boolean dispatchDescriptionColumnNameSet = false;
        private String dispatchStatusColumnName = null;
        private Boolean dispatchStatusColumnNameSet = false;
        private List<string> columns = new List<string>();

        public String WorksheetName
        {
            get
            {
                return worksheetName;
            }
            set
            {
                this.worksheetName = value;
            }
        }

        public String DestinationFormName
        {
            get
            {
                return destinationFormName;
            }
            set
            {
                this.destinationFormName = value;
            }
        }

        public String Department
        {
            get
            {
                return department;
            }
        }

        public String DispatchName
        {
            get
            {
                return dispatchName;
            }
        }

        public String Duration
        {
            get
            {
                return duration;
            }
        }

        public String Reminder
        {
            get
            {
                return reminder;
            }
        }

        public String SendInvite
        {
            get
            {
                return sendInvite;
            }
        }

        public String ScheduleAtColumnName
        {
            get
            {
                return this.scheduleAtColumnName;
            }
        }

        public String DestinationUserColumnName
        {
            get
            {
                return destinationUserColumnName;
            }
            set
            {
                // Null restores "User e-mail" and clears the flag, matching the field's starting
                // value.
                setOptProp(ref destinationUserColumnName,
                    ref destinationUserColumnNameSet,
                    value, defaultValue: "User e-mail");
            }
        }

        public Boolean DestinationUserColumnNameSet
        {
            get
            {
                return destinationUserColumnNameSet;
            }
        }

        public String DispatchDescriptionColumnName
        {
            get
            {
                return dispatchDescriptionColumnName;
            }
            set
            {
                // With a null default, clearing the setting makes the property read as null again.
                setOptProp(ref dispatchDescriptionColumnName,
                    ref dispatchDescriptionColumnNameSet,
                    value, defaultValue: null);
            }
        }

        public Boolean DispatchDescriptionColumnNameSet
        {
            get
            {
                return dispatchDescriptionColumnNameSet;
            }
        }

        public String DispatchStatusColumnName
        {
            get
            {
                return dispatchStatusColumnName;
            }
            set
            {
                setOptProp(ref dispatchStatusColumnName,
                    ref dispatchStatusColumnNameSet,
                    value, defaultValue: null);
            }
        }

        public Boolean DispatchStatusColumnNameSet
        {
            get
            {
                return dispatchStatusColumnNameSet;
            }
        }

        public List<string> Columns
        {
            get
            {
                return columns;
            }
            // Assigning replaces the list object, so a reference taken from the getter earlier
            // keeps the old list, and null can be stored here.
            set
            {
                columns = value;
            }
        }

    }
}
