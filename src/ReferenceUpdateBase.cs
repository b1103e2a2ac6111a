/*
 * Holds the options for a reference update driven from a worksheet: worksheet name, update or
 * append action, and user-group settings. UserGroup, UserGroupColumn and Append each pair a value
 * with a read-only Set flag, which tells an explicitly assigned value apart from one that was
 * never given or was cleared with null. Assigning Append also sets Action to match, so Append
 * should be assigned before Action when a caller wants to override the action.
 */
using System;
using System.Runtime.InteropServices;

namespace SolleVex
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ReferenceUpdateBase
    {
        public enum ActionOptions { Update, Append }
        private string worksheetName = "";
        ActionOptions action;
        string userGroup;
        bool userGroupSet = false;
        string userGroupColumn;
        bool userGroupColumnSet = false;

        protected bool firstColumnIsUserGroup = false;
        protected bool? append = false;
        bool appendSet = false;

        public string WorksheetName
        {
            get { return worksheetName; }
            set
            {
                worksheetName = value;
            }
        }

        public ActionOptions Action
        {
            get { return action; }
            set
            {
                action = value;
            }
        }

        public string UserGroup
        {
            get { return userGroup; }
            set
            {
                // Null clears both the value and its flag; any non-null string, empty included,
                // counts as set.
                if (value == null)
                {
                    userGroupSet = false;
                    userGroup = null;
                }
                else
                {
                    userGroupSet = true;
                    userGroup = value;
                }
            }
        }

        public bool UserGroupSet { get { return userGroupSet; } }

        public string UserGroupColumn
        {
            get { return userGroupColumn; }
            set
            {
                if (value == null)
                {
                    userGroupColumnSet = false;
                    userGroupColumn = null;
                }
                else
                {
                    userGroupColumnSet = true;
                    userGroupColumn = value;
                }
            }
        }

        public bool UserGroupColumnSet { get { return userGroupColumnSet; } }

        public bool FirstColumnIsUserGroup
        {
            get
            {
                return firstColumnIsUserGroup;
            }
            set
            {
                firstColumnIsUserGroup = value;
            }
        }

        public bool? Append
        {
            get { return append; }
            set
            {
                // A null assignment stores false rather than null, so Append never reads back as
                // null, and AppendSet is the only sign it was cleared.
                if (!value.HasValue)
                {
                    appendSet = false;
                    append = false;
                }
                else
                {
                    appendSet = true;
                    append = value;
                }
               
                // Because Append is never null at this point, the cast is valid: true gives
                // Append, while false or a cleared value gives Update. A later direct assignment
                // to Action overrides this without changing Append.
                action = (bool)Append ? ActionOptions.Append : ActionOptions.Update;
            }
        }

        public bool AppendSet { get { return appendSet; } }
    }
}
