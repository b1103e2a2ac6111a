using System;
using System.Net.Mail;

namespace SolleVex
{
    public static class Utility
    {
        /// <summary>
        /// One of the fixed leading columns of a submission import. columnName is the header and
        /// column name the import gives it (its column ID is "CXLID^" + columnName); xmlName is
        /// where the value is read in a Submission element of the response, null when it does
        /// not come from the response.
        /// </summary>
        public struct SubmissionInfoColumn
        {
            public string columnName;
            public string xmlName;
        }

        /// <summary>
        /// The columns a "Submission Info" tag of a map sheet stands for, in the order the import
        /// writes them ahead of the responses. The names must stay equal to the ones the import
        /// uses, because mapped columns are matched by name. The Department column, which the
        /// import adds first only when departments are enabled, is not one of them.
        /// </summary>
        public static readonly SubmissionInfoColumn[] submissionInfoColumns = new SubmissionInfoColumn[]
        {
            // Start and End Date come from the request's date range, not from the response.
            new SubmissionInfoColumn { columnName = "Start Date", xmlName = null },
            new SubmissionInfoColumn { columnName = "End Date", xmlName = null },
            new SubmissionInfoColumn { columnName = "Submission Number", xmlName = "SubmissionNumber" },
            new SubmissionInfoColumn { columnName = "Export App Name", xmlName = "Form/Name" },
            new SubmissionInfoColumn { columnName = "Username", xmlName = "UserName" },
            new SubmissionInfoColumn { columnName = "User Last Name", xmlName = "LastName" },
            new SubmissionInfoColumn { columnName = "User First Name", xmlName = "FirstName" },
            new SubmissionInfoColumn { columnName = "Response ID", xmlName = "ResponseID" },
            new SubmissionInfoColumn { columnName = "Response Date/Time", xmlName = "Date" },
            new SubmissionInfoColumn { columnName = "Device Date/Time", xmlName = "DeviceDate" },
            new SubmissionInfoColumn { columnName = "Submission Form Name", xmlName = "Form/Name" },
            new SubmissionInfoColumn { columnName = "Submission Form Version", xmlName = "Form/Version" }
        };

        /// <summary>
        /// A column ID is "^"-separated with the column name as its last part, so
        /// "CXLID^Screen1^3^Age" gives "Age". An ID without "^" is returned as it is.
        /// </summary>
        public static string getColumnNameFromColumnID(string columnID)
        {
            return columnID.Substring(columnID.LastIndexOf('^') + 1);
        }

        /// <summary>
        /// True when the text is a plain e-mail address (user@host), with no display name or
        /// angle brackets around it.
        /// </summary>
        public static bool IsValidEmail(string email)
        {
            if (string.IsNullOrEmpty(email))
            {
                return false;
            }
            try
            {
                MailAddress address = new MailAddress(email);
                return address.Address == email;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
