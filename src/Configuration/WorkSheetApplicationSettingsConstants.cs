/*
 * Holds the fixed sheet name, sizes, setting keys and user-facing message texts for the
 * application settings worksheet. The settings store finds, creates and removes that sheet by
 * APPSETTINGS_SHEET_NAME, comparing names case-insensitively, and sets the first 20 columns of a
 * new sheet to APPSETTINGS_SHEET_DEFAULT_WIDTH.
 */
namespace SolleVex.Configuration
{
    internal class WorkSheetApplicationSettingsConstants
    {
        /// <summary>
        /// Excel allows at most 31 characters in a sheet name; APPSETTINGS_SHEET_NAME has 26,
        /// within that limit.
        /// </summary>
        public const int EXCEL_SPREADSHEET_NAME_MAX = 31;
        public const string APPSETTINGS_SHEET_NAME = "CanvasAppSettingsWorksheet";
        public const int APPSETTINGS_SHEET_DEFAULT_WIDTH = 20;

        public const string APP_SETTING_LAST_SUBMISSION_RETRIEVED = "LastSubmissionRetrieved";
        public const string APP_SETTING_LAST_SUBMISSION_APP_SELECTED = "LastSubmissionAppSelected";
        public const string APP_SETTING_LAST_SUBMISSION_MAP_SELECTED = "LastSubmissionMapSelected";
        public const string APP_SETTING_LAST_APP_SELECTED = "LastAppSelected";

        public const string MESSAGE_APPSETTINGS_WORKSHEET_VALIDATION_CAPTION = "Application Settings Worksheet Validation";
        public const string MESSAGE_APPSETTINGS_WORKSHEET_VALIDATION_INVALID = "Invalid Application Settings worksheet.";
        public const string MESSAGE_APPSETTINGS_WORKSHEET_VALIDATION_VALID = "Valid Application Settings worksheet.";
        /// <summary>
        /// Format strings: here {0} is the message; in the row and column variant {0} is the row,
        /// {1} the column and {2} the message.
        /// </summary>
        public const string MESSAGE_APPSETTINGS_WORKSHEET_VALIDATION_INVALID_WITH_MESSAGE = "Invalid Application Settings worksheet: {0}";
        public const string MESSAGE_APPSETTINGS_WORKSHEET_VALIDATION_INVALID_WITH_MESSAGE_AND_ROWCOLUMN = "Invalid Application Settings worksheet at row {0} column {1}: {2}";

        /// <summary>
        /// The initial-read variants put a period after {0}, add a blank line and tell the user to
        /// correct, validate and reload the sheet before other work, so a message that already ends
        /// in a period shows two.
        /// </summary>
        public const string MESSAGE_APPSETTINGS_WORKSHEET_VALIDATION_INVALID_INITIAL_READ_WITH_MESSAGE = "Invalid Application Settings worksheet: {0}. \n\n Correct, validate, and reload the Application Settings worksheet before continuing any other work.";
        public const string MESSAGE_APPSETTINGS_WORKSHEET_VALIDATION_INVALID_INITIAL_READ_WITH_MESSAGE_AND_ROWCOLUMN = "Invalid Application Settings worksheet at row {0} column {1}: {2}. \n\n Correct, validate, and reload the Application Settings worksheet before continuing any other work.";

        public const string APPSETTINGS_READ_EXCEPTION_INVALID_CONFIGURATION_PROPERTY = "Invalid Application Setting Property";

        public const string MESSAGE_APPLICATIONSETTINGS_WORKSHEET_LOAD_CONFIGURATION_CAPTION = "Load Application Settings Worksheet.";
        public const string MESSAGE_APPLICATIONSETTINGS_WORKSHEET_LOAD_CONFIGURATION_SUCCESS = "Application Settings successfully loaded.";

        public const string APPSETTING_READ_EXCEPTION_MISSING_LAST_RETRIEVED_SUBMISSION = "Missing last submission retrieved property.";

        /// <summary>
        /// {0} takes the name of the worksheet that was not found.
        /// </summary>
        public const string REFERENCE_REQUEST_VALIDATION_MISSING_WORKSHEET = "{0} worksheet is missing";
    }
}
