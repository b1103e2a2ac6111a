/*
 * Holds the fixed text and numbers used by the configuration-worksheet code of an Excel add-in:
 * sheet names, default settings, worksheet property labels, menu item definitions, validation
 * error texts, and templates for progress and summary log lines. Every member is a public const on
 * one static class, so there is no shared state and no call order to keep. Many strings are
 * composite format templates, and their {n} placeholders must not refer to more arguments than
 * string.Format is given, or it throws FormatException. Several labels have identical text, so
 * anything that compares by value treats them as the same label.
 */
namespace SolleVex.Configuration
{
    using System;

    /// <summary>
    /// Holds only consts, so each value is fixed at build time in every assembly that refers to it,
    /// and a change here reaches other assemblies only after they are rebuilt.
    /// </summary>
    public static class WorksheetConfigurationStoreConstants
    {
        /// <summary>
        /// Excel allows at most 31 characters in a sheet name. The three sheet names below are 28,
        /// 26 and 26 characters long, so they fit. Any new or renamed sheet name must also stay
        /// within this limit.
        /// </summary>
        public const int EXCEL_SPREADSHEET_NAME_MAX = 31;
        public const string CONFIGURATION_SHEET_NAME = "CanvasConfigurationWorksheet";
        public const string APP_SETTINGS_SHEET_NAME = "CanvasAppSettingsWorksheet";
        public const string APP_REQ_HISTORY_SHEET_NAME = "CanvasAppReqsHistWorksheet";
        public const int CONFIGURATION_SHEET_DEFAULT_WIDTH = 20;
        /// <summary>
        /// Paired by name with CONFIG_LABEL_VERSION and with the missing-version and
        /// invalid-version read messages further down.
        /// </summary>
        public const string CONFIG_VERSION = "1.0";
        public const string CONFIG_DEFAULT_PASSWORD = "!Canvas!";
        public const bool CONFIG_DEFAULT_FAIL_ON_HOOK_METHOD = true;
        public const string CONFIG_DEFAULT_CS_NAME = "Default User";
        public const string CONFIG_DEFAULT_CS_USERNAME = "XXXXX@XXXXX.XXX";
        public const string CONFIG_DEFAULT_CS_PASSWORD = "!CanvasUser!";
        public const string CONFIG_DEFAULT_CS_DESCRIPTION = "Default User";
        /// <summary>
        /// Default for the value labelled CONFIG_LABEL_FAIL_ON_HOOK_ERROR, whose invalid-value text
        /// is CONFIG_READ_EXCEPTION_INVALID_FAIL_ON_HOOK_ERROR.
        /// </summary>
        public const bool CONFIG_DEFAULT_FAIL_ON_HOOK_ERROR = true;
        /// <summary>
        /// Default for the Max Communication Retries label. With this value,
        /// SUBMISSIONS_REQUEST_WARN formatted for page 4 on the second try reads "attempt 2 of 3".
        /// </summary>
        public const int CONFIG_DEFAULT_MAX_COMMUNICATIONS_RETRIES = 3;
        /// <summary>
        /// Ends with a slash, so joining it directly to one of the relative request names below
        /// gives exactly one separator between the two parts.
        /// </summary>
        public const string CONFIG_DEFAULT_BASE_CANVAS_API_URL = "https://www.gocanvas.com/apiv2/";
        /// <summary>
        /// A separate base from the API base above, and it also ends with a slash.
        /// </summary>
        public const string CANVAS_IMAGE_URL = "https://www.gocanvas.com/values/";
        /// <summary>
        /// Default log sheet name. It is 10 characters long, well inside
        /// EXCEL_SPREADSHEET_NAME_MAX.
        /// </summary>
        public const string CONFIG_DEFAULT_LOGGING_SHEETNAME = "Canvas Log";
        /// <summary>
        /// Logging defaults that go with the Logging, Sheet Name, Max Entries, Rolling and Level
        /// labels. The level is stored as upper-case text rather than as a number.
        /// </summary>
        public const int CONFIG_DEFAULT_LOGGING_MAX_ENTRIES = 100;
        public const bool CONFIG_DEFAULT_LOGGING_ROLLING = true;
        public const string CONFIG_DEFAULT_LOGGING_LEVEL = "ERROR";
                                                        
        /// <summary>
        /// Default for the Append label used by reference update request worksheets.
        /// </summary>
        public const bool CONFIG_DEFAULT_REFERENCE_REQUEST_WORKSHEET_APPEND = false;

        /// <summary>
        /// The prefix is 6 characters long. A sheet name that joins it directly to more text has 25
        /// characters left under EXCEL_SPREADSHEET_NAME_MAX.
        /// </summary>
        public const string CONFIGRUATION_DEFAULT_SUBMISSION_SHEET_PREFIX = "Canvas";

        /// <summary>
        /// Relative request names for the API base. The .xml suffix is part of the value where it
        /// appears, so this set mixes suffixed names with bare ones.
        /// </summary>
        public const string CONFIG_DEFAULT_PERMISSIONS_CHECK_URI = "permissions_check";
        public const string CONFIG_DEFAULT_FORMS_REQUEST_URI = "forms.xml";
        public const string CONFIG_DEFAULT_REFERENCE_DATA_URI = "reference_datas";
        public const string CONFIG_DEFAULT_DISPATCH_DATA_URI = "dispatch_items";
        public const string CONFIG_DEFAULT_SUBMISSIONS_DATA_URI = "submissions.xml";
        public const string CONFIG_DEFAULT_DEPARTMENT_DATA_URI = "departments.xml";

        /// <summary>
        /// Label texts for configuration properties. Several share the same value:
        /// CONFIG_LABEL_NAME, CONFIG_LABEL_MENU_SECTION_NAME and CONFIG_LABEL_MENU_ITEM_NAME are
        /// all "Name", and CONFIG_LABEL_WORKSHEET and
        /// CONFIG_LABEL_REFERENCE_UPDATE_REQUEST_WORKSHEET are both "Worksheet". A match on text
        /// alone cannot tell these apart.
        /// </summary>
        public const string CONFIG_LABEL_VERSION = "Version";
        public const string CONFIG_LABEL_XXXXX = "XXXXXXX";
        public const string CONFIG_LABEL_CONTINUE_FROM_LAST = "ContinueFromLast";
        public const string CONFIG_LABEL_PROXY_ENABLED = "ProxyEnabled";
        public const string CONFIG_LABEL_PROXY_SERVER = "ProxyServer";
        public const string CONFIG_LABEL_PROXY_PORT = "ProxyPort";
        public const string CONFIG_LABEL_PROXY_DOMAIN = "ProxyDomain";
        public const string CONFIG_LABEL_PROXY_USERNAME = "ProxyUsername";
        public const string CONFIG_LABEL_PROXY_PASSWORD = "ProxyPassword";
        public const string CONFIG_LABEL_PASSWORD = "Password";
        /// <summary>
        /// The singular label is a prefix of the plural one. The same holds for the Reference
        /// Update Request, Menu Item and Column Name pairs, so a prefix test for the singular form
        /// also matches the plural.
        /// </summary>
        public const string CONFIG_LABEL_CREDENTIAL_SETS = "Credential Sets";
        public const string CONFIG_LABEL_CREDENTIAL_SET = "Credential Set";        
        public const string CONFIG_LABEL_NAME = "Name";
        public const string CONFIG_LABEL_USERNAME = "Username";
        public const string CONFIG_LABEL_APIKEY = "ApiKey";
        public const string CONFIG_LABEL_USEAPIKEY = "UseApiKey";
        public const string CONFIG_LABEL_DESCRIPTION = "Description";
        public const string CONFIG_LABEL_DEFAULT = "Default";
        public const string CONFIG_LABEL_FAIL_ON_HOOK_ERROR = "Fail On Hook Error";
        public const string CONFIG_LABEL_MAX_COMMUNICATION_RETRIES = "Max Communication Retries";
        public const string CONFIG_LABEL_BASE_CANVAS_API_URL = "Base Canvas API URL";
        public const string CONFIG_LABEL_LOGGING = "Logging";
        public const string CONFIG_LABEL_SHEET_NAME = "Sheet Name";
        public const string CONFIG_LABEL_FILE_PATH = "File Path";
        public const string CONFIG_LABEL_MAX_ENTRIES = "Max Entries";
        public const string CONFIG_LABEL_ROLLING = "Rolling";
        public const string CONFIG_LABEL_LEVEL = "Level";
        public const string CONFIG_LABEL_SUBMISSION_REQUESTS = "Submission Requests";
        public const string CONFIG_LABEL_DISPATCH_REQUESTS = "Dispatch Requests";
        public const string CONFIG_LABEL_REFERENCE_UPDATE_REQUESTS = "Reference Update Requests";
        public const string CONFIG_LABEL_REFERENCE_UPDATE_REQUEST = "Reference Update Request";
        public const string CONFIG_LABEL_REFERENCE_UPDATE_REQUEST_CREDENTIAL_SET_NAME = "Credential Set Name";
        public const string CONFIG_LABEL_REFERENCE_UPDATE_REQUEST_WORKSHEETS = "Worksheets";
        public const string CONFIG_LABEL_REFERENCE_UPDATE_REQUEST_WORKSHEET = "Worksheet";
        public const string CONFIG_LABEL_WORKSHEET = "Worksheet";
        public const string CONFIG_LABEL_WORKSHEET_NAME = "Worksheet Name";
        /// <summary>
        /// The reference column limit. CONFIG_READ_EXCEPTION_COUMN_EXCEEDED_REFERENCE_UPDATE spells
        /// out 15 in its text instead of formatting this value, so the two have to be kept equal by
        /// hand.
        /// </summary>
        public const int CONFIG_DEFAULT_REFERENCE_COLUMNS_MAX_ENTRIES = 15;
        /// <summary>
        /// Dispatch column texts. There are two accepted spellings of the description column, and
        /// the second one has the same text as CONFIG_LABEL_DESCRIPTION.
        /// </summary>
        public const string CONFIG_DEFAULT_DISPATCH_STATUS_COLUMN = "Dispatch Status Column";
        public const string CONFIG_DEFAULT_DISPATCH_DESCRIPTION_COLUMN1 = "Dispatch Description";
        public const string CONFIG_DEFAULT_DISPATCH_DESCRIPTION_COLUMN2 = "Description";
        public const string CONFIG_DEFAULT_DISPATCH_APP_NAME = "App Name";

        /// <summary>
        /// Labels for the menu definition. Every section and item name label is "Name", and every
        /// item description label is "Description", the same text as other labels of those names.
        /// </summary>
        public const string CONFIG_LABEL_MENU = "Menu";
        public const string CONFIG_LABEL_MENU_SECTION = "Menu Section";
        public const string CONFIG_LABEL_MENU_SECTION_NAME = "Name";
        public const string CONFIG_LABEL_MENU_ITEMS = "Menu Items";
        public const string CONFIG_LABEL_MENU_ITEM = "Menu Item";
        public const string CONFIG_LABEL_MENU_ITEM_NAME = "Name";
        public const string CONFIG_LABEL_MENU_ITEM_DESCRIPTION = "Description";
        public const string CONFIG_LABEL_MENU_ITEM_COMMAND = "Command";
        public const string CONFIG_LABEL_MENU_ITEM_VISIBLE = "Visible";
        /// <summary>
        /// CONFIG_LABEL_USER_GROUP and CONFIG_LABEL_USER_GROUP_COLUMN_NAME have the same text.
        /// CONFIG_LABEL_USER_GROUP_COLUMN differs from them only by the trailing " Column".
        /// </summary>
        public const string CONFIG_LABEL_USER_GROUP = "User Group";
        public const string CONFIG_LABEL_USER_GROUP_COLUMN = "User Group Column";
        public const string CONFIG_LABEL_USER_GROUP_COLUMN_NAME = "User Group";
        public const string CONFIG_LABEL_DATASET = "Data Set";
        public const string CONFIG_LABEL_APPEND = "Append";
        public const string CONFIG_LABEL_COLUMN_NAMES = "Column Names";
        public const string CONFIG_LABEL_COLUMN_NAME = "Column Name";
        public const string CONFIG_LABEL_USER = "User";
        public const string CONFIG_LABEL_USER_EMAIL = "User e-mail";

        /// <summary>
        /// A prompt text together with its caption. The later pairs ending in _CAPTION follow the
        /// same text-plus-title pattern.
        /// </summary>
        public const string CONFIG_EXIT_MESSAGE = "Are you sure you want to clear the Configuration?";
        public const string CONFIG_EXIT_CAPTION = "Clear Configuration Worksheet";

        public const string MESSAGE_CONFIGURATION_WORKSHEET_VALIDATION_CAPTION = "Configuration Worksheet Validation";

        public const string MESSAGE_CONFIGURATION_WORKSHEET_VALIDATION_INVALID = "Invalid configuration worksheet.";
        public const string MESSAGE_CONFIGURATION_WORKSHEET_VALIDATION_VALID = "Valid configuration worksheet.";
        /// <summary>
        /// Takes one argument. For example, "Invalid name." gives "Invalid configuration worksheet:
        /// Invalid name."
        /// </summary>
        public const string MESSAGE_CONFIGURATION_WORKSHEET_VALIDATION_INVALID_WITH_MESSAGE = "Invalid configuration worksheet: {0}";
        /// <summary>
        /// Takes row, column and message in that order. For example, 4, 2 and "Invalid name." give
        /// "Invalid configuration worksheet at row 4 column 2: Invalid name."
        /// </summary>
        public const string MESSAGE_CONFIGURATION_WORKSHEET_VALIDATION_INVALID_WITH_MESSAGE_AND_ROWCOLUMN = "Invalid configuration worksheet at row {0} column {1}: {2}";

        /// <summary>
        /// Uses the same placeholders as the two templates above, then adds a blank line (two \n)
        /// and an instruction to correct, validate and reload the worksheet.
        /// </summary>
        public const string MESSAGE_CONFIGURATION_WORKSHEET_VALIDATION_INVALID_INITIAL_READ_WITH_MESSAGE = "Invalid configuration worksheet: {0}. \n\n Correct, validate, and reload the configuration worksheet before continuing any other work.";
        public const string MESSAGE_CONFIGURATION_WORKSHEET_VALIDATION_INVALID_INITIAL_READ_WITH_MESSAGE_AND_ROWCOLUMN = "Invalid configuration worksheet at row {0} column {1}: {2}. \n\n Correct, validate, and reload the configuration worksheet before continuing any other work.";
        
        public const string MESSAGE_CONFIGURATION_WORKSHEET_LOAD_CONFIGURATION_CAPTION = "Load Configuration Worksheet.";
        public const string MESSAGE_CONFIGURATION_WORKSHEET_LOAD_CONFIGURATION_SUCCESS = "Configuration successfully loaded.";

        public const string ACTIVATION_NOT_ACTIVATED = "You have not entered credentials to use this application. Before using any of the Business Insights tools, you must login. "; 
        public const string ACTIVATION_NOT_ACTIVATED_CAPTION = "Business Insights Login";

        /// <summary>
        /// The \n\n puts the warning and the question in separate paragraphs.
        /// </summary>
        public const string INACTIVATE_ARE_YOU_SURE = "Clearing will remove the Business Insights configuration information including credentials.\n\nAre you sure you want to clear?";
        public const string INACTIVATE_ARE_YOU_SURE_CAPTION = "Business Insights Clearing";

        /// <summary>
        /// Each menu item below is a triple of name, description and command. Each command is a
        /// dotted identifier text.
        /// </summary>
        public const string CONFIG_MENU_SECTION_INACTIVATED_MENU_ITEM_ACTIVATE_NAME = "Activate";
        public const string CONFIG_MENU_SECTION_INACTIVATED_MENU_ITEM_ACTIVATE_DESCRIPTION = "Select this option to activate the Business Insights Add-In";
        public const string CONFIG_MENU_SECTION_INACTIVATED_MENU_ITEM_ACTIVATE_COMMAND = "CanvasExcel.Activate";

        /// <summary>
        /// The Reference Update section has two items: an ad-hoc request and a regular request.
        /// Each one has its own name, description and command.
        /// </summary>
        public const string CONFIG_MENU_SECTION_REFERENCE_UPDATE_NAME = "Reference Update";
        public const string CONFIG_MENU_SECTION_REFERENCE_UPDATE_MENU_ITEM_ADHOC_REFERENCE_UPDATE_NAME = "Run Ad-Hoc User Reference Data Request";
        public const string CONFIG_MENU_SECTION_REFERENCE_UPDATE_MENU_ITEM_ADHOC_REFERENCE_UPDATE_DESCRIPTION = "Run an ad-hoc user reference data update request";
        public const string CONFIG_MENU_SECTION_REFERENCE_UPDATE_MENU_ITEM_ADHOC_REFERENCE_UPDATE_COMMAND = "CanvasExcel.RunAdHocReferenceDataUpateRequest";
        public const string CONFIG_MENU_SECTION_REFERENCE_UPDATE_MENU_ITEM_REQUEST_REFERENCE_UPDATE_NAME = "Run User Reference Data Request";
        public const string CONFIG_MENU_SECTION_REFERENCE_UPDATE_MENU_ITEM_REQUEST_REFERENCE_UPDATE_DESCRIPTION = "Run a user reference data update request";
        public const string CONFIG_MENU_SECTION_REFERENCE_UPDATE_MENU_ITEM_REQUEST_REFERENCE_UPDATE_COMMAND = "CanvasExcel.RunReferenceDataUpateRequest";
        
        /// <summary>
        /// Items for the activated state: inactivate, show the configuration worksheet, and hide
        /// it. The activate item above is the counterpart for the inactivated state.
        /// </summary>
        public const string CONFIG_MENU_SECTION_ACTIVATED_MENU_ITEM_INACTIVATE_NAME = "Inactivate";
        public const string CONFIG_MENU_SECTION_ACTIVATED_MENU_ITEM_INACTIVATE_DESCRIPTION = "Select this option to inactivate the Business Insights Add-In";
        public const string CONFIG_MENU_SECTION_ACTIVATED_MENU_ITEM_INACTIVATE_COMMAND = "CanvasExcel.InActivate";

        public const string CONFIG_MENU_SECTION_ACTIVATED_MENU_ITEM_SHOW_CONFIGURATION_NAME = "Show Configuration Worksheet";
        public const string CONFIG_MENU_SECTION_ACTIVATED_MENU_ITEM_SHOW_CONFIGURATION_DESCRIPTION = "Select this option to show the configuration worksheet";
        public const string CONFIG_MENU_SECTION_ACTIVATED_MENU_ITEM_SHOW_CONFIGURATION_COMMAND = "CanvasExcel.ShowConfigurationWorksheet";

        public const string CONFIG_MENU_SECTION_ACTIVATED_MENU_ITEM_HIDE_CONFIGURATION_NAME = "Hide Configuration Worksheet";
        public const string CONFIG_MENU_SECTION_ACTIVATED_MENU_ITEM_HIDE_CONFIGURATION_DESCRIPTION = "Select this option to hide the configuration worksheet";
        public const string CONFIG_MENU_SECTION_ACTIVATED_MENU_ITEM_HIDE_CONFIGURATION_COMMAND = "CanvasExcel.HideConfigurationWorksheet";

        /// <summary>
        /// Texts for configuration read errors. When one is passed into a validation template, it
        /// appears there word for word. Most end with a period and a few do not.
        /// </summary>
        public const string CONFIG_READ_EXCEPTION_NO_CONFIGURATION_FOUND = "No Configuration Found";
        public const string CONFIG_READ_EXCEPTION_INVALID_CONFIGURATION_PROPERTY = "Invalid Configuration Property";
        public const string CONFIG_READ_EXCEPTION_INVALID_NAME = "Invalid name.";
        public const string CONFIG_READ_EXCEPTION_MISSING_WORKSHEET = "Please select a sheet.";
        public const string CONFIG_READ_EXCEPTION_MISSING_NAME = "Missing name property.";
        public const string CONFIG_READ_EXCEPTION_INVALID_USERNAME = "Invalid E-mail.";
        public const string CONFIG_READ_EXCEPTION_MISSING_USERNAME = "Missing Username property.";
        public const string CONFIG_READ_EXCEPTION_MISSING_VERSION = "Missing version property.";
        public const string CONFIG_READ_EXCEPTION_INVALID_VERSION = "Invalid version.";

        public const string CONFIG_READ_EXCEPTION_MISSING_PASSWORD = "Missing Password property";

        public const string CONFIG_READ_EXCEPTION_INVALID_PASSWORD = "Invalid Password.";
        public const string CONFIG_READ_EXCEPTION_INVALID_APIKEY = "Invalid ApiKey.";
        public const string CONFIG_READ_EXCEPTION_INVALID_USEAPIKEY = "Invalid use ApiKey.";
        public const string CONFIG_READ_EXCEPTION_INVALID_DESCRIPTION = "Invalid description.";
        public const string CONFIG_READ_EXCEPTION_INVALID_DEFAULT = "Invalid default.";
        public const string CONFIG_READ_EXCEPTION_INVALID_FAIL_ON_HOOK_ERROR = "Invalid Fail On Hook Error.";
        public const string CONFIG_READ_EXCEPTION_INVALID_MAX_COMMUNICATIONS_ERROR = "Invalid Max Communication Retries.";
        public const string CONFIG_READ_EXCEPTION_INVALID_BASE_API_URL = "Invalid Web Services URL.";
        /// <summary>
        /// Taken together, these messages describe the credential set rules: names must be unique,
        /// and exactly one set must be the default.
        /// CONFIG_READ_EXCEPTION_MORE_THAN_ONE_DEFAULT_CREDENTIAL_SET covers more than one default,
        /// and CONFIG_READ_EXCEPTION_DEFAULT_CREDENTIAL_SET_SPECIFIED covers none.
        /// </summary>
        public const string CONFIG_READ_EXCEPTION_DUPLICATE_CREDENTIAL_SET_NAME = "Duplicate credential set name";
        public const string CONFIG_READ_EXCEPTION_MORE_THAN_ONE_DEFAULT_CREDENTIAL_SET = "More than one default credential set specified.";
        public const string CONFIG_READ_EXCEPTION_DEFAULT_CREDENTIAL_SET_SPECIFIED = "No default credential set specified.";
        public const string CONFIG_READ_EXCEPTION_MISSING_MENU = "Missing menu property.";
        public const string CONFIG_READ_EXCEPTION_MISSING_USERGROUP = "The UserGroup is required.";
        public const string CONFIG_READ_EXCEPTION_INVALID_PROXY_SERVER_URL = "Invalid Proxy Server.";
        public const string CONFIG_READ_EXCEPTION_INVALID_PROXY_PORT = "Invalid Proxy Server Port.";
        public const string CONFIG_READ_EXCEPTION_INVALID_PROXY_DOMAIN = "Invalid Proxy Domain.";
        public const string CONFIG_READ_EXCEPTION_INVALID_PROXY_USERNAME = "Invalid Proxy Username.";
        public const string CONFIG_READ_EXCEPTION_INVALID_PROXY_PASSWORD = "Invalid Proxy Password.";
        public const string CONFIG_READ_EXCEPTION_MENU_ITEM_INVALID_VISIBLE = "Invalid Visible Value.";
        /// <summary>
        /// The menu item rules these texts describe: a name and a command are required, and names
        /// must not repeat. This missing-name text is the same as
        /// CONFIG_READ_EXCEPTION_MISSING_NAME.
        /// </summary>
        public const string CONFIG_READ_EXCEPTION_MENU_ITEM_MISSING_NAME = "Missing name property.";
        public const string CONFIG_READ_EXCEPTION_MENU_ITEM_MISSING_COMMAND = "Missing command property.";
        public const string CONFIG_READ_EXCEPTION_MENU_ITEM_DUPLICATE_NAME = "Duplicate name.";
        public const string CONFIG_READ_EXCEPTION_MENU_ITEM_INVALID_DESCRIPTION = "Invalid Description.";        
        public const string CONFIG_READ_EXCEPTION_MISSING_CREDENTIAL_SETS = "Missing credential sets property.";
        /// <summary>
        /// The reference update request rules these texts describe: request names are unique, each
        /// worksheet appears once per request, User Group and User Group Column may each be given
        /// only once, and column names do not repeat.
        /// </summary>
        public const string CONFIG_READ_EXCEPTION_DUPLICATE_REFERENCE_UPDATE_REQUEST_NAME = "Duplicate reference update request names";
        public const string CONFIG_READ_EXCEPTION_INVALID_REFERENCE_UPDATE_REQUEST_BASE_CANVAS_API_URL = "Invalid Web Services URL";
        public const string CONFIG_READ_EXCEPTION_INVALID_REFERENCE_UPDATE_REQUEST_CREDENTIAL_SET_NAME = "Invalid Credential Set Name";
        public const string CONFIG_READ_EXCEPTION_DUPLICATE_REFERENCE_UPDATE_REQUEST_WORKSHEET_NAME = "Duplicate reference update request worksheet";
        public const string CONFIG_READ_EXCEPTION_INVALID_REFERENCE_UPDATE_REQUEST_WORKSHEET_INVALID_DATASET = "Invalid Dataset";
        public const string CONFIG_READ_EXCEPTION_INVALID_REFERENCE_UPDATE_REQUEST_WORKSHEET_INVALID_USERGROUP = "Invalid User Group";
        public const string CONFIG_READ_EXCEPTION_INVALID_REFERENCE_UPDATE_REQUEST_WORKSHEET_INVALID_USERGROUP_COLUMN = "Invalid User Group Column";
        public const string CONFIG_READ_EXCEPTION_INVALID_REFERENCE_UPDATE_REQUEST_WORKSHEET_INVALID_APPEND = "Invalid Append Value";
        public const string CONFIG_READ_EXCEPTION_INVALID_REFERENCE_UPDATE_REQUEST_WORKSHEET_USERGROUPCOLUMN_ALREADY_SPECIFIED = "User Group Column has already been specified";
        public const string CONFIG_READ_EXCEPTION_INVALID_REFERENCE_UPDATE_REQUEST_WORKSHEET_USERGROUP_ALREADY_SPECIFIED = "User Group has already been specified";
        public const string CONFIG_READ_EXCEPTION_INVALID_REFERENCE_UPDATE_REQUEST_WORKSHEET_INVALID_COLUMN_NAME = "Invalid Column Name";
        public const string CONFIG_READ_EXCEPTION_INVALID_REFERENCE_UPDATE_REQUEST_WORKSHEET_COLUMN_NAME_ALREADY_SPECIFIED = "Column name already specified";
        public const string CONFIG_READ_EXCEPTION_COUMN_EXCEEDED_REFERENCE_UPDATE = "Too many columns for the reference data upload.  Maximum number of columns allowed is 15.";

        /// <summary>
        /// The dispatch messages call the user group column "User E-mail", while the dispatch check
        /// itself is built on the User Group labels.
        /// </summary>
        public const string CONFIG_READ_EXCEPTION_DISPATCH_REQUEST_WORKSHEET_MISSING_USERGROUP_COLUMN = "Missing User E-mail Column. Please add the User E-mail column with the user to assign the dispatch to";
        public const string CONFIG_READ_EXCEPTION_DISPATCH_REQUEST_WORKSHEET_MISSING_USERGROUP_VALUE = "Missing User E-mail Value. Please add the User E-mail to assign the dispatch to";
        /// <summary>
        /// This text begins in lower case and has no subject, so it reads as a sentence only after
        /// something is placed before it. The User Group variant below begins with a space so that
        /// it can be joined straight after its prefix.
        /// </summary>
        public const string CONFIG_READ_EXCEPTION_INVALID_DISPATCH_REQUEST_COLUMN = "must have a value. Please enter a value in this cell to proceed.";
        public const string CONFIG_READ_EXCEPTION_INVALID_DISPATCH_REQUEST_COLUMN_USER_GROUP = " is the User Group cell and must have a value. Please enter a value in this cell to proceed.";
        public const string CONFIG_READ_EXCEPTION_INVALID_SCHEDULEAT_DATE = "Invalid Scheduled At Date.";

        public const string REFERENCE_UPLOAD_ERROR_CAPTION = "Reference Data Error";

        /// <summary>
        /// Progress lines for a reference upload. The elapsed-time templates pad each field to two
        /// digits, so 0, 1 and 5 give "00:01:05". A value of 100 or more is printed in full.
        /// </summary>
        public const string REFERENCE_REQUEST_STARTING = "Starting Reference Data Upload";
        public const string REFERENCE_REQUEST_COMPLETED = "Completed All Reference Data Upload";
        public const string REFERENCE_REQUEST_VALIDATION_STARTING = "Validation Starting";
        public const string REFERENCE_REQUEST_VALIDATION_COMPLETED = "Validation Completed (Elapsed time: {0:00}:{1:00}:{2:00})";
        public const string REFERENCE_REQUEST_XML_CREATION_STARTING = "XML Creation Starting";
        public const string REFERENCE_REQUEST_XML_CREATION_COMPLETED = "XML Creation Completed (Elapsed time: {0:00}:{1:00}:{2:00})";
        /// <summary>
        /// {0} is a worksheet name in these lines, and in the missing-credential-set line it is a
        /// credential set name.
        /// </summary>
        public const string REFERENCE_REQUEST_UPLOADING_DATA_FROM_WORKSHEET = "Uploading Reference Data from {0}";
        public const string REFERENCE_REQUEST_UPLOAD_FROM_WORKSHEET_COMPLETE = "Upload Reference Data from {0} complete";
        public const string REFERENCE_REQUEST_VALIDATION_MISSING_WORKSHEET = "{0} worksheet is missing";
        public const string REFERENCE_REQUEST_VALIDATION_MISSING_CREDENTIAL_SET = "Credential set {0} does not exist";
        public const string REFERENCE_REQUEST_VALIDATION_WORKSHEET_IS_EMPTY = "{0} is an empty worksheet.";            
        public const string REFERENCE_REQUEST_VALIDATION_NO_FIRST_COLUMN_FOUND_FOR_USERGROUP = "No first column user group column found in worksheet {0}";
        /// <summary>
        /// {0} appears twice and both places take the same argument. For example, "Products" fills
        /// both occurrences with that name.
        /// </summary>
        public const string REFERENCE_REQUEST_APPEND_ERROR = "GoCanvas does not support appending to the {0} reference data table.  You are attempting to append when the {0} reference data table does not exist, or exists but does not support user groups.";
            
        public const string SUBMISSION_IMPORT_COMPLETED = "Completed Submission Import";
        public const string SUBMISSION_NONE_TO_IMPORT = "No Submissions to Import";
        public const string SUBMISSION_APPEND_INVALID_WORKSHEET = "The download cannot be appended to the worksheet because no downloaded rows exist on the worksheet for the selected application.";
            public const string SUBMISSION_INVALID_VERSION_PROCESSING = "Cannot load the Application because the versions of the Application does contain the same columns. The columns must match between versions.";

            public const string SUBMISSION_DOWNLOAD_ERROR_CAPTION = "Submission Download Error";
        public const string SUBMISSION_OVERWRITE_PROMPT = "Data currently exists. Would you like to overwrite?";
        public const string SUBMISSION_OVERWRITE_CAPTION = "Overwrite Submission Data";
        /// <summary>
        /// For example, 2, 5 and 40 give "Downloaded Page 2 of 5 (40 raw submission(s) on page)
        /// from GoCanvas".
        /// </summary>
        public const string SUBMISSION_RAW_SUBMISSIONS_FOUND = "Downloaded Page {0} of {1} ({2} raw submission(s) on page) from GoCanvas";
        
        /// <summary>
        /// ({0}/{1}) is the position and the total. For example, 3, 10, 12 and 12 give "Submission
        /// (3/10): 12 row(s) processed.  12 row(s) written."
        /// </summary>
        public const string SUBMISSION_SUBMISSION_STARTING_WRITE = "Submission ({0}/{1}): Writing to spreadsheet";
        public const string SUBMISSION_SUBMISSION_WRITE_COMPLETED = "Submission ({0}/{1}): {2} row(s) processed.  {3} row(s) written.";
        
        /// <summary>
        /// The header line for the summary. The lines after it start with a tab, so they print
        /// indented below it.
        /// </summary>
        public const string SUBMISSION_SUBMISSION_REQUEST_SUMMARY = "Submission Request Summary:";
        public const string SUBMISSION_SUBMISSION_REQUEST_SUMMARY_TOTAL_PAGES = "\t{0} Page(s) Processed.";
        public const string SUBMISSION_SUBMISSION_REQUEST_SUMMARY_TOTAL_SUBMISSIONS = "\t{0} Submission(s) Processed.";
        public const string SUBMISSION_SUBMISSION_REQUEST_SUMMARY_TOTAL_ROWS = "\t{0} Row(s) Processed.";
        public const string SUBMISSION_SUBMISSION_REQUEST_SUMMARY_TOTAL_ROWS_WRITTEN = "\t{0} Row(s) Written.";
        public const string SUBMISSION_SUBMISSION_REQUEST_SUMMARY_FIRST_RESPONSE_ID = "\tFirst Response ID Processed: {0}";
        public const string SUBMISSION_SUBMISSION_REQUEST_SUMMARY_LAST_RESPONSE_ID = "\tLast Response ID Processed: {0}";
        /// <summary>
        /// The average templates format their third field to three digits. For example, 0, 3 and 45
        /// give "00:03.045".
        /// </summary>
        public const string SUBMISSION_SUBMISSION_REQUEST_SUMMARY_RAW_XML_DOC_FROM_RAW_XML_AVERAGE_ELAPSED_TIME = "\tRaw XML to XML Doc Average Elapsed Time: {0:00}:{1:00}.{2:000}";
        public const string SUBMISSION_SUBMISSION_REQUEST_SUMMARY_RESULT_FROM_RAW_XML_DOC_AVERAGE_ELAPSED_TIME = "\tXML Doc to Submission Result Average Elapsed Time: {0:00}:{1:00}.{2:000}";
        public const string SUBMISSION_SUBMISSION_REQUEST_SUMMARY_PROCESS_LEVEL_AVERAGE_ELAPSED_TIME = "\tLevel Process Average Elapsed Time: {0:00}:{1:00}.{2:000}";
        public const string SUBMISSION_SUBMISSION_REQUEST_SUMMARY_GET_SUBMISSIONS_FROM_CANVAS_AVERAGE_ELAPSED_TIME = "\tAverage Time to Get Submissions From GoCanvas: {0:00}:{1:00}.{2:000}";

        /// <summary>
        /// Unlike the summary lines around it, this line has no leading tab.
        /// </summary>
        public const string SUBMISSION_SUBMISSION_REQUEST_TOTAL_ROWS_WRITTEN = "{0} Total Row(s) Written.";
        public const string SUBMISSION_SUBMISSION_REQUEST_SUMMARY_ELAPSED_TIME = "\tElapsed Time:  {0:00}:{1:00}:{2:00}";


        public const string SUBMISSION_SUBMISSION_REQUEST_CREATING_RAW_XML_DOC_FROM_RAW_XML_STARTING = "Creation of Raw XML Doc from Raw XML Starting";
        public const string SUBMISSION_SUBMISSION_REQUEST_CREATING_RAW_XML_DOC_FROM_RAW_XML_COMPLETED = "Creation of Raw XML Doc from Raw XML Completed ({0:00}:{1:00}:{2:00})";
        public const string SUBMISSION_SUBMISSION_REQUEST_CREATING_SUBMISSION_RESULT_FROM_XML_STARTING = "Creation of SubmissionResult from Raw XML Doc Starting";
        public const string SUBMISSION_SUBMISSION_REQUEST_CREATING_SUBMISSION_RESULT_FROM_XML_COMPLETED = "Creation of SubmissionResult from Raw XML Doc Completed ({0:00}:{1:00}:{2:00})";
        /// <summary>
        /// {0} is the screen. The completed form moves the elapsed time to {1} through {3}, so it
        /// needs four arguments.
        /// </summary>
        public const string SUBMISSION_SUBMISSION_REQUEST_PROCESSING_SUBMISSION_RESULT_LEVELS_STARTING = "Processing Submission Result Levels Starting for Screen {0}";
        public const string SUBMISSION_SUBMISSION_REQUEST_PROCESSING_SUBMISSION_RESULT_LEVELS_COMPLETED = "Processing Submission Result Levels Completed for Screen {0} ({1:00}:{2:00}:{3:00})";

        /// <summary>
        /// {0} names the kind of request in both lines. The response line needs four arguments: the
        /// kind and then three time fields.
        /// </summary>
        public const string CONNECTION_REQUEST_SENT = "{0} Request sent to GoCanvas at {1}";
        public const string CONNECTION_RESPONSE_RECEIVED = "{0} Response received from GoCanvas (Elapsed time: {1:00}:{2:00}:{3:00})";
        public const string CONNECTION_SUBMISSION_REQUEST_SENT = "Submission Request (requesting page {0}) sent to GoCanvas ({1})";
        /// <summary>
        /// Inserts the page total as {1}, which moves the trailing argument to {2}. The two
        /// submission-request templates therefore need different argument lists.
        /// </summary>
        public const string CONNECTION_SUBMISSION_REQUEST_SENT_W_TOTAL_PAGES = "Submission Request (requesting page {0} of {1}) sent to GoCanvas ({2})";
        public const string CONNECTION_SUBMISSION_RESPONSE_RECEIVED = "Submission Response received (received page {0}) from GoCanvas (Elapsed time: {1:00}:{2:00}:{3:00})";

        /// <summary>
        /// Dispatch column texts. CONFIG_READ_EXCEPTION_INVALID_SCHEDULEAT_DATE is the message tied
        /// to the Scheduled At column.
        /// </summary>
        public const string DISPATCH_DISPATCH_NAME_COLUMN_NAME = "Dispatch Name";
        public const string DISPATCH_DURATION_COLUMN_NAME = "Duration";
        public const string DISPATCH_REMINDER_COLUMN_NAME = "Reminder";
        public const string DISPATCH_SEND_INVITE_COLUMN_NAME = "Send Invite";
        public const string DISPATCH_DEPARTMENT_COLUMN_NAME = "Department";
        public const string DISPATCH_SCHEDULED_AT_COLUMN_NAME = "Scheduled At";

        /// <summary>
        /// Dispatch progress lines. They mirror the reference upload lines, with the same two-digit
        /// elapsed-time fields and a worksheet name in {0}.
        /// </summary>
        public const string DISPATCH_STARTING = "Starting Dispatch Data Upload";
        public const string DISPATCH_COMPLETED = "Completed Dispatch Data Upload";
        public const string DISPATCH_VALIDATION_STARTING = "Validation Starting";
        public const string DISPATCH_VALIDATION_COMPLETED = "Validation Completed (Elapsed time: {0:00}:{1:00}:{2:00})";
        public const string DISPATCH_XML_CREATION_STARTING = "XML Creation Starting";
        public const string DISPATCH_XML_CREATION_COMPLETED = "XML Creation Completed (Elapsed time: {0:00}:{1:00}:{2:00})";
        public const string DISPATCH_UPLOADING_DATA_FROM_WORKSHEET = "Uploading Dispatch Data from {0}";
        public const string DISPATCH_UPLOAD_FROM_WORKSHEET_COMPLETE = "Upload Dispatch Data from {0} complete";
        /// <summary>
        /// Used for a worksheet that has nothing to dispatch. Like the others, {0} takes the
        /// worksheet name.
        /// </summary>
        public const string DISPATCH_UPLOAD_FROM_WORKSHEET_NO_ROWS = "No data to Dispatch in {0}";

        public const string CONNECTION_DISPATCH_REQUEST_SENT = "Dispatch Request sent to GoCanvas ({0})";
        public const string CONNECTION_DISPATCH_RESPONSE_RECEIVED = "Dispatch Response received from GoCanvas (Elapsed time: {0:00}:{1:00}:{2:00})";

        /// <summary>
        /// Texts for map sheet validation. Together with the wildcard texts further down, they
        /// describe the rules: at most one Submission Info tag, at most one wildcard row, and
        /// numeric version IDs.
        /// </summary>
        public const string SUBMISSIONS_VALIDATION_MAPSHEET_SHEET_NOT_FOUND = "Submission Map Sheet Not Found";
        public const string SUBMISSIONS_VALIDATION_MAPSHEET_MISSING_VERSION_HEADER_LABEL = "Missing Version Header Label";
        public const string SUBMISSIONS_VALIDATION_MAPSHEET_NO_COLUMNS_FOUND = "No Columns Found";
        public const string SUBMISSIONS_VALIDATION_MAPSHEET_NO_VALUES_FOUND = "No Values Found";
        public const string SUBMISSIONS_VALIDATION_MAPSHEET_NON_NUMERIC_VERSION_ID = "Non-numeric Version ID.";
        public const string SUBMISSIONS_VALIDATION_MAPSHEET_DUPLICATE_SUBMISSION_INFO_TAG_FOUND = "Duplicate Submission Info Tag Found.";
        public const string SUBMISSIONS_VALIDATION_MAPSHEET_DUPICATE_WILDCARD_ROW_FOUND = "Duplicate Wildcard row found.";
        /// <summary>
        /// Takes two column positions and the shared name. For example, 3, 7 and "Date" give
        /// "...Column at column 3 and column at 7 have the same name (Date)."
        /// </summary>
        public const string SUBMISSIONS_VALIDATION_MAPSHEET_DUPLICATE_COLUMNS = "Duplicate column names:  Column at column {0} and column at {1} have the same name ({2}).";

        public const string SUBMISSIONS_APPEND_MAPSHEET_NON_MAPPED_COLUMNS_FOUND = "Non-Mapped Columns found in worksheet during Append.";
        public const string SUBMISSIONS_APPEND_MAPSHEET_COLUMNS_DO_NOT_MATCH = "Existing Columns Do Not Match Mapped Columns.";
        /// <summary>
        /// This text names the same CXLID as SOLLEVEX_ID_PREFIX, the header-row comment text that
        /// an append looks for.
        /// </summary>
        public const string SUBMISSIONS_APPEND_MISSING_CXLID_COMMENT = "Missing Header Row CXLID Comment";

        public const string SUBMISSIONS_MAPSHEET_SUBMISSION_INFO_TAG = "Submission Info";
        /// <summary>
        /// Wildcard rules: no * may appear on the wildcard row itself, and a * anywhere else
        /// requires a wildcard row to exist.
        /// </summary>
        public const string SUBMISSIONS_MAPSHEET_WILDCARD_FOUND_ON_WILDCARD_ROW = "Wildcards (*) are not allowed not allowed on the wildcard row.";
        public const string SUBMISSIONS_MAPSHEET_WILDCARD_FOUNDS_WITHOUT_WILDCARD_ROW = "Wildcard(s) were found but no Wildcard row was found.";
        /// <summary>
        /// A pair of retry messages: the warning carries page, attempt and limit, and the failure
        /// carries only the page.
        /// </summary>
        public const string SUBMISSIONS_REQUEST_WARN = "Problem placing submission request for page {0}, retrying (attempt {1} of {2})";
        public const string SUBMISSIONS_REQUEST_FAILURE = "Problem placing submission request for page {0}, too many retries";

        public const string PERMISSIONS_FAILURE = "Business Insights is not enabled for your account.  Contact GoCanvas to enable Business Insights.";
        public const string PERMISSIONS_FAILURE_CAPTION = "Permissions Failure";

        public const string SETTING_INVALID_LOGIN = "We do not recognize the provided user credentials.";
        /// <summary>
        /// The minimum password length of 6 is written into this text only, so any check of length
        /// has to use the same number.
        /// </summary>
        public const string SETTING_INVALID_PASSWORD_LENGTH = "The Password must be at least 6 characters.";
        public const string SETTING_INVALID_EMAIL = "The email must be a valid email address.";
        public const string SETTING_INVALID_APIKEY = "Api Key should not be null";
        public const string SETTING_CAPTION_LOGIN_ERROR = "Login Error";
        public const string SETTING_CAPTION_LOGIN_VALIDATION_ERROR = "Login Validation Error";

        public const string DISPATCH_APPLICATION_CAPTION_LOAD_ERROR = "GoCanvas Application Load Error";
        public const string DISPATCH_UPLOAD_CAPTION_ERROR = "Dispatch Upload Error";
        public const string DEPARTMENTS_REQUEST_FAILURE = "Problem getting departments";

        /// <summary>
        /// A five-character prefix. SUBMISSIONS_APPEND_MISSING_CXLID_COMMENT refers to the same
        /// text.
        /// </summary>
        public const string SOLLEVEX_ID_PREFIX = "CXLID";
    }
}
