/*
 * Uploads dispatch rows from worksheets of the active Excel workbook to the Canvas
 * "dispatch_items" endpoint and records each row's outcome in a status column on the sheet.
 * PostDispatchData drives the sequence. It copies the request's per-sheet settings into packets
 * and validates each sheet, adding the status column when absent. It then reads headings and
 * undelivered rows while marking them Pending, turns each row into a DI XML element, and posts one
 * small XML document per row. Rows whose status already contains DELIVERED are skipped on later
 * runs, and a row is stamped DELIVERED only when the server answers OK. The XML build relies on
 * static fields that track which row is being emitted; these are reset for each packet.
 */
using SolleVex.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using SolleVex.Exceptions;
using SolleVex.Configuration;
using Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using System.Diagnostics;
using dispatchData = SolleVex.DispatchUpdateDataPacket;

namespace SolleVex
{
    /// <summary>
    /// Exposes the class to COM with an automatically generated dual interface, so COM clients can
    /// call its public members either late-bound by name or early-bound through the interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class CanvasDispatchData : CanvasApiBase
    {
        /// <summary>
        /// Captured once in the constructor. Every later sheet lookup by name uses this workbook,
        /// even if another workbook becomes active afterwards.
        /// </summary>
        private Workbook thisWorkbook;
        /// <summary>
        /// Labels already emitted as DIEntry elements for the row currently being built.
        /// GetNonUserDestinationValue clears it when the row position changes, and
        /// CreateXMLPostPackets resets it for each packet. Being static, it is shared by all
        /// instances.
        /// </summary>
        private static List<string> fieldsList;

        /// <summary>
        /// Used only to ask whether departments are enabled, which decides whether a Department
        /// heading is mapped to the Department attribute.
        /// </summary>
        private CanvasDepartment department;
        // The dialog that starts the upload; its message boxes are shown on the dialog's thread.
        internal System.Windows.Forms.Control Dialog { get; set; }
        /// <summary>
        /// Sheet row number of the row whose DIEntry elements are being built. A change in this
        /// value tells GetNonUserDestinationValue that a new row has started.
        /// </summary>
        private static int currentRowPosition;
        /// <summary>
        /// True until the first DIEntry of a packet is considered, so the first row sets
        /// currentRowPosition without clearing fieldsList.
        /// </summary>
        private static bool firstRow;

        /// <summary>
        /// Must run while a workbook is active, because every sheet named in a later request is
        /// looked up in the workbook taken here.
        /// </summary>
        public CanvasDispatchData()
        {
            thisWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;
            department = new CanvasDepartment();
        }

        public EventHandler ApplyDispatchPreProcessing;
        /// <summary>
        /// Tells COM clients, through the shared SolleVexCOM object, that the upload is starting;
        /// the EventArgs argument is not read.
        /// </summary>
        public void OnApplyDispatchPreProcessing(EventArgs e)
        {
            CanvasApplication.SolleVexCOM.raiseApplyDispatchPreProcessing("Starting Dispatch Data Upload");
        }

        public EventHandler ApplyDispatchPostProcessing;
        /// <summary>
        /// Tells COM clients the upload finished. It is reached only when PostDispatchData runs to
        /// the end without an exception.
        /// </summary>
        public void OnApplyDispatchPostProcessing(EventArgs e)
        {
            CanvasApplication.SolleVexCOM.raiseApplyDispatchPostProcessing("Completed Dispatch Data Upload");
        }

        /// <summary>
        /// A status cell containing this text, in any letter case, marks a row that
        /// LoadFromSpreadSheet skips on later runs.
        /// </summary>
        private const string DELIVERED = "DELIVERED";
        /// <summary>
        /// Heading text of the status column. ValidateWorkSheet appends it when missing, and the
        /// header scan compares it exactly, case included, to leave it out of Columns.
        /// </summary>
        private const string STATUS_COLUMN = "Dispatch Status Column";

        /// <summary>
        /// Runs the whole upload and returns the server reply of the last row posted, or an empty
        /// string when no sheet had rows to send. Per-row failures are collected and shown in a
        /// dialog rather than thrown. Validation and XML creation can still throw before anything
        /// is posted.
        /// </summary>
        public string PostDispatchData(DispatchRequest dispatchRequest, CancellationToken cancellationToken)
        {
            Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = string.Format("Starting Dispatch Data Upload") }, IsAsync, true);
            var stopwatch = new Stopwatch();

           // Raised before any sheet is read, so COM clients see the start even if validation then
           // throws.
           OnApplyDispatchPreProcessing(EventArgs.Empty);
            // Works on a fresh packet list, so heading positions, rows and XML found during this
            // run are kept apart from the request object.
            var dispatchData = CreateClone(dispatchRequest);
            Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = string.Format("Validation Starting") }, IsAsync, true);

            stopwatch.Start();
            // Must precede CreateXMLPostPackets: it creates the status column that
            // LoadFromSpreadSheet looks up for every row and that MarkLoadState writes into.
            Validate(dispatchData);
            stopwatch.Stop();
            var ts = stopwatch.Elapsed;
            // Elapsed time is printed as hours:minutes:seconds with two digits each; for example,
            // 75 seconds logs 00:01:15.
            CanvasBase.Logger.Log(new Log {LogLevel = Log.LogLevels.INFO, Message = string.Format("Validation Completed (Elapsed time: {0:00}:{1:00}:{2:00})", ts.Hours, ts.Minutes, ts.Seconds)}, IsAsync, true);

            var connection = new CanvasConnection { RequestUri = "dispatch_items" };

            if (IsAsync)
            {
                connection.IsAsync = true;
            }
            // Holds only the latest reply. An earlier failure is overwritten by a later OK, so the
            // return value reflects just the last row posted.
            string retval = string.Empty;

            Logger.Log(new Log { LogLevel = Log.LogLevels.DEBUG, Message = string.Format("XML Creation Starting") }, IsAsync, true);
            stopwatch.Restart();

            // Fills each packet's Rows and XmlTransformDispatchList. The i-th XML string belongs
            // to Rows[i], which the post loop below relies on to mark the right sheet row.
            CreateXMLPostPackets(dispatchData);
            stopwatch.Stop();
            ts = stopwatch.Elapsed;
            CanvasBase.Logger.Log(new Log {LogLevel = Log.LogLevels.DEBUG, Message = string.Format("XML Creation Completed (Elapsed time: {0:00}:{1:00}:{2:00})", ts.Hours, ts.Minutes, ts.Seconds)}, IsAsync, true);

            // A base URL or credential set named on the request overrides the configured defaults;
            // the credential set is looked up in CredentialSets by its name.
            var baseApiURL = dispatchRequest.BaseCanvasAPIURLSet ? dispatchRequest.BaseCanvasAPIURL : CanvasApplication.Configuration.BaseCanvasAPIURL;
            var credentialSet = dispatchRequest.CredentialSetNameSet ? CanvasApplication.Configuration.CredentialSets[dispatchRequest.CredentialSetName] : CanvasApplication.Configuration.DefaultCredentialSet;

            var canvasPermissions = new CanvasPermissions { IsAsync = IsAsync};
            // Checked once, with the same URL and credentials, before the first row is posted.
            canvasPermissions.checkThatExcelConnectorIsEnabled(baseApiURL, credentialSet.Username, credentialSet.Password, cancellationToken, credentialSet.UseApiKey, credentialSet.ApiKey);

            foreach (var item in dispatchData)
            {
                string errorList = "";
                int successfullRows = 0;
                Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = string.Format("Uploading Dispatch Data from {0}", item.WorksheetName) }, IsAsync, true);

                // Rows holds only rows not already delivered, so a sheet that was fully sent on an
                // earlier run lands in the else branch and is only logged.
                if (item.Rows.Count > 0)
                {
                    DateTime dt = DateTime.Now;
                    // Stamp appended after "DELIVERED - " in the status cell, using a 12-hour
                    // clock with AM/PM. Later runs only look for the DELIVERED part, so the
                    // stamp's format does not affect skipping.
                    string format = "MM/dd/yyyy  hh:mm:ss tt";
                    
                    for (int i=0; i < item.XmlTransformDispatchList.Count; i++)
                    {
                        // One request per row, so a failed row does not stop the others; the
                        // cancellation token is handed to the connection for each post.
                        retval = connection.PostDispatchData(baseApiURL, credentialSet.Username, credentialSet.Password, item.XmlTransformDispatchList[i], cancellationToken,
                            credentialSet.UseApiKey, credentialSet.ApiKey);

                        // Only the exact reply OK counts as success. Any other text is treated as
                        // an error message and collected.
                        if (retval == "OK")
                        {
                            dt = DateTime.Now;
                            // Marks the sheet row that produced this XML, found through
                            // Rows[i].Position, so a rerun skips it.
                            MarkLoadState(item.WorksheetName, item.Rows[i].Position, string.Format("{0} - {1}", DELIVERED, dt.ToString(format)));
                            successfullRows = successfullRows + 1;
                        }
                        else
                        {
                            // Error replies are joined one per line for the summary dialog.
                            errorList += string.Format("{0}{1}", retval, Environment.NewLine);
                        }
                        
                    }

                    if (successfullRows > 0)
                    {
                        // Control.Invoke waits until the message box is closed, so the upload
                        // pauses for the user. Dialog must be set before this point, or the call
                        // throws a NullReferenceException.
                        Dialog.Invoke((System.Windows.Forms.MethodInvoker)delegate { System.Windows.Forms.MessageBox.Show("Successful upload of " + successfullRows + " rows.", "Dispatch Upload", System.Windows.Forms.MessageBoxButtons.OK); });
                    }

                    if (!string.IsNullOrWhiteSpace(errorList))
                    {
                        // Keeps the dialog a manageable size: error text beyond 2000 characters is
                        // cut and ends with "...".
                        Dialog.Invoke((System.Windows.Forms.MethodInvoker)delegate { System.Windows.Forms.MessageBox.Show(
                            "Dispatch Errors List:" + "\n " + (errorList.Length <= 2000 ? errorList : errorList.Substring(0, 2000) + "..."),
                                "Dispatch Errors", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error); });
                    }
                    
                    Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = string.Format("Upload Dispatch Data from {0} complete", item.WorksheetName) }, IsAsync, true);

                }
                else
                {
                    Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = string.Format("No data to Dispatch in {0}", item.WorksheetName) }, IsAsync, true);
                }
                
            }
            
            Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = string.Format("Completed Dispatch Data Upload") }, IsAsync, true);
            OnApplyDispatchPostProcessing(EventArgs.Empty);            
            return retval;
        }

        /// <summary>
        /// Builds one packet per requested worksheet, copying the sheet name and the configured
        /// heading names. Column numbers, rows and XML are not set here; LoadFromSpreadSheet and
        /// CreateXMLPostPackets fill them in.
        /// </summary>
        private List<dispatchData> CreateClone(DispatchRequest dispatchRequest)
        {
            var retlist = new List<dispatchData>();
            
            for (int i = 0; i <= dispatchRequest.Worksheets.Count - 1; i++)
            {
                var item = new dispatchData();
                var tempItem = dispatchRequest.Worksheets[i];
                item.WorksheetName = tempItem.WorksheetName;
                item.DestinationFormName = tempItem.DestinationFormName;
                item.DestinationUserColumnName = tempItem.DestinationUserColumnName;
                item.DispatchDescriptionColumnName = tempItem.DispatchDescriptionColumnName;
                item.ScheduleAtColumnName = tempItem.ScheduleAtColumnName;
                // The request's names for the optional columns go into the ...NameSet fields.
                // LoadFromSpreadSheet replaces them with the fixed heading text whenever that
                // heading is found on the sheet.
                item.DispatchNameColumnNameSet = tempItem.DispatchName;
                item.DepartmentColumnNameSet = tempItem.Department;
                item.DurationColumnNameSet = tempItem.Duration;
                item.ReminderColumnNameSet = tempItem.Reminder;
                item.SendInviteColumnNameSet = tempItem.SendInvite;
                
                retlist.Add(item);
            }
            return retlist;
        }

        /// <summary>
        /// For each packet, maps heading positions from row 1, then reads every row from 2 to the
        /// last used row whose status cell lacks DELIVERED, writing Pending into each row it takes.
        /// Headings are matched case-insensitively, and a recognised heading seen twice throws.
        /// </summary>
        private void LoadFromSpreadSheet(ref List<dispatchData> dispatchData)
        {
            bool departmentEnabled = department.HasDepartmentsEnabled();

            for (var i = 0; i <= dispatchData.Count - 1; i++)
            {
                var dispPacket = dispatchData[i];
                Worksheet sheet = thisWorkbook.Sheets[dispPacket.WorksheetName];

                // Rows are read across this many columns, so each data row yields one Cell per
                // column up to the last used one.
                int columnCount = ExcelUtility.GetLastColumn(sheet);
                string values;
                // Walks row 1 and skips blank cells; cell.Column gives the 1-based position stored
                // in the ...ColumnNumber fields.
                foreach (Range cell in sheet.Rows[1].Cells)
                {
                    if (cell.Value != null)
                    {
                        values = cell.Value.ToString();

                        if (values.ToUpper() == dispPacket.DestinationUserColumnName.ToUpper())
                        {
                            if (dispPacket.DestinationUserColumnNumber != 1)
                            {
                                throw new Exception("Duplicate column heading is not allowed: " + dispPacket.DestinationUserColumnName + ".");
                            }
                            else
                            {
                                dispPacket.UserSet = true;
                                dispPacket.DestinationUserColumnNumber = cell.Column;
                            }
                        }
                        else if (values.ToUpper() == "App Name".ToUpper())
                        {
                            // A non-zero number means the heading was already seen, so a second
                            // App Name heading throws.
                            if (dispPacket.AppNameColumnNumber != 0)
                            {
                                throw new Exception("Duplicate column heading is not allowed: App Name.");
                            }
                            else
                            {
                                dispPacket.AppNameColumnNameSet = "App Name";
                                dispPacket.AppNameColumnNumber = cell.Column;
                            }
                        }
                        else if (dispPacket.ScheduleAtColumnName.ToUpper() == values.ToUpper())
                        {
                            if (dispPacket.ScheduleAtColumnNumber != 0)
                            {
                                throw new Exception("Duplicate column heading is not allowed: " + dispPacket.ScheduleAtColumnName + ".");
                            }
                            else
                            {
                                dispPacket.ScheduleAtColumnNumber = cell.Column;
                            }
                        }
                        else if (values.ToUpper() == "Dispatch Description".ToUpper())
                        {

                            // Dispatch Description and Description share one column number, so a
                            // sheet carrying both headings throws on whichever comes second.
                            if (dispPacket.DispatchDescriptionColumnNumber != 0)
                            {
                                throw new Exception("Duplicate column heading is not allowed: Dispatch Description.");
                            }
                            else
                            {
                                dispPacket.DispatchDescriptionColumnName = "Dispatch Description";
                                dispPacket.DispatchDescriptionColumnNumber = cell.Column;

                            }
                        }
                        else if (values.ToUpper() == "Description".ToUpper())
                        {
                            if (dispPacket.DispatchDescriptionColumnNumber != 0)
                            {
                                throw new Exception("Duplicate column heading is not allowed: Description.");
                            }
                            else
                            {
                                dispPacket.DispatchDescriptionColumnName = "Description";
                                dispPacket.DispatchDescriptionColumnNumber = cell.Column;

                            }

                        }
                        else if (values.ToUpper() == "Department".ToUpper())
                        {
                            if (dispPacket.DepartmentColumnNumber != 0)
                            {
                                throw new Exception("Duplicate column heading is not allowed: Department.");
                            }
                            else
                            {
                                // With departments disabled, the column number is left unchanged,
                                // and the heading still goes into Columns below like any other
                                // label.
                                if (departmentEnabled)
                                {
                                    dispPacket.DepartmentColumnNameSet = "Department";
                                    dispPacket.DepartmentColumnNumber = cell.Column;
                                }
                            }
                        }
                        else if (values.ToUpper() == "Dispatch Name".ToUpper())
                        {
                            if (dispPacket.DispatchNameColumnNumber != 0)
                            {
                                throw new Exception("Duplicate column heading is not allowed: Dispatch Name.");
                            }
                            else
                            {
                                dispPacket.DispatchNameColumnNameSet = "Dispatch Name";
                                dispPacket.DispatchNameColumnNumber = cell.Column;

                            }
                        }
                        else if (values.ToUpper() == "Duration".ToUpper())
                        {
                            if (dispPacket.DurationColumnNumber != 0)
                            {
                                throw new Exception("Duplicate column heading is not allowed: Duration.");
                            }
                            else
                            {
                                dispPacket.DurationColumnNameSet = "Duration";
                                dispPacket.DurationColumnNumber = cell.Column;

                            }
                        }
                        else if (values.ToUpper() == "Reminder".ToUpper())
                        {
                            if (dispPacket.ReminderColumnNumber != 0)
                            {
                                throw new Exception("Duplicate column heading is not allowed: Reminder.");
                            }
                            else
                            {
                                dispPacket.ReminderColumnNameSet = "Reminder";
                                dispPacket.ReminderColumnNumber = cell.Column;
                            }
                        }
                        else if (values.ToUpper() == "Send Invite".ToUpper())
                        {
                            if (dispPacket.SendInviteColumnNumber != 0)
                            {
                                throw new Exception("Duplicate column heading is not allowed: Send Invite.");
                            }
                            else
                            {
                                dispPacket.SendInviteColumnNameSet = "Send Invite";
                                dispPacket.SendInviteColumnNumber = cell.Column;

                            }
                        }

                        // Don't create column entries for the Status column
                        if (values != STATUS_COLUMN)
                        {
                            // Every other heading, including the recognised ones, goes into
                            // Columns in sheet order, so the Nth entry pairs with the Nth cell of
                            // each row when CreateXMLPostPackets joins them by index. That pairing
                            // assumes no blank heading sits between used columns, because blanks
                            // are skipped here but not in the rows.
                            dispPacket.Columns.Add(new Column { Name = values.Trim() });
                        }
                    }

                }


                // Rows below the heading row, up to the last used row, are candidates. A blank row
                // with an empty status cell still produces a Row of empty cells.
                int lastRow = ExcelUtility.GetLastRow(sheet);
                for (int r = 2; r <= lastRow; r++)
                {
                    object cellData = "";
                    Range row = sheet.Rows[r];
                    bool check = false;
                    int StatusCellColumn = 0;
                    // Looked up for every row. ValidateWorkSheet has already added this heading if
                    // it was missing, so the lookup finds a real column.
                    StatusCellColumn = ExcelUtility.GetExcelColumnbyHeader(sheet, STATUS_COLUMN);  // This gets status column
                    if (row.Cells[1, StatusCellColumn].Value != null)
                    {
                        // The text is uppercased before the test, so Delivered or delivered in the
                        // status cell also skips the row.
                        if (row.Cells[1, StatusCellColumn].Value.ToString().ToUpper().Contains(DELIVERED))
                        {
                            check = true;
                        }
                    }

                    if (!check)
                    {
                        // Position keeps the sheet row number so MarkLoadState and error reports
                        // can point back at the row.
                        Row R = new Row();
                        R.Position = r;

                        for (int c = 1; c <= columnCount; c++)
                        {
                            Range cell = row.Cells[1, c];

                            // Reset for each cell, so an empty cell gives an empty string rather
                            // than the previous cell's value.
                            cellData = null;

                            if (cell.Value != null)
                            {
                                // IsDateCell accepts only DateTime values and IsTimeCell only
                                // doubles. A cell matching neither is sent in its plain ToString
                                // form.
                                char? dateOrder = IsDateCell(cell);
                                if (dateOrder != null)
                                {
                                    cellData = ConvertCellValueToCanvasDate((char)dateOrder, cell);
                                }
                                else
                                {
                                    char? timeOrder = IsTimeCell(cell);
                                    if(timeOrder != null)
                                    {
                                        cellData = ConvertCellValueToCanvasTime((char)timeOrder, cell);
                                    }
                                    else
                                    {
                                        cellData = cell.Value.ToString();
                                    }
                                }
                            }

                            if (cellData == null)
                            {
                                R.Cells.Add(new Cell { Data = "" });
                            }
                            else if (cellData.ToString() != STATUS_COLUMN)
                            {
                                R.Cells.Add(new Cell { Data = cellData.ToString() });
                            }

                            if (c == columnCount)
                            {
                                dispPacket.Rows.Add(R);
                                break;
                            }

                        }
                        // Writes Pending into the last used column, which is the status column.
                        // DELIVERED replaces it only after a successful post.
                        MarkLoadState(dispPacket.WorksheetName, r, "Pending");
                    }
                }

            }
        }

        /// <summary>
        /// Returns the first letter of the date pattern found in the number format, uppercased: Y
        /// for y/m/d, M for m/d/y and D for d/m/y. For example, dd/mm/yyyy gives D and m/d/yyyy
        /// h:mm gives M. A format using other separators, such as dashes, or a value that is not a
        /// DateTime gives null.
        /// </summary>
        private char? IsDateCell(Range cell) //returns Y, M or D depending on the placement of the y, m and d.
        {
            Type cellType = cell.Value.GetType();
            if (cellType.FullName == "System.DateTime")
            {
                DateTime cellValue = cell.Value;
                string format = cell.NumberFormat;
                
                Regex pattern = new Regex("(?i)(y+/m+/d+)|(m+/d+/y+)|(d+/m+/y+)");       // Order matters!

                MatchCollection matches = pattern.Matches(format);
                
                if (matches.Count > 0)
                {
                    return matches[0].ToString().ToUpper()[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Classifies a double whose number format contains h:m or m:s. AM/PM gives A, no hour
        /// gives M, hours with seconds gives S, and anything else gives H. For example, h:mm AM/PM
        /// gives A, mm:ss gives M, h:mm:ss gives S and h:mm gives H. AM/PM is tested first, so
        /// h:mm:ss AM/PM loses its seconds. A format such as 0.00 gives null, so the number is sent
        /// as text.
        /// </summary>
        private char?IsTimeCell(Range cell)
        {
            Type cellType = cell.Value.GetType();
            if (cellType.FullName == "System.Double")
            {
                double cellValue = cell.Value;
                // Uppercased so the AM/PM, H and S tests below ignore case; the regex itself
                // ignores case through (?i).
                string format = cell.NumberFormat.ToUpper();
                
                Regex pattern = new Regex("(?i)(h+:m+)|(m+:s+)");

                MatchCollection matches = pattern.Matches(format);
                
                if(matches.Count > 0)
                {
                    if(format.IndexOf("AM/PM") != -1)
                    {
                        return 'A';
                    }
                    else if(format.IndexOf("H") == -1)
                    {
                        return 'M';
                    }
                    else if(format.IndexOf("S") != -1)
                    {
                        return 'S';
                    }                    
                    else
                    {
                        return 'H';
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Rewrites the date in the order IsDateCell found, adding a time part when the format
        /// shows hours and minutes. For example, a D cell formatted dd/mm/yyyy h:mm:ss comes out as
        /// dd/MM/yyyy HH:mm:ss. The slashes and colons are written as the current culture's date
        /// and time separators.
        /// </summary>
        private String ConvertCellValueToCanvasDate(char dateOrder, Range cell)
        {
            DateTime dateTime = cell.Value;
            // A format that shows a time too (m/d/yyyy h:mm) keeps it, written as a time cell of that format is.
            string format = ((string)cell.NumberFormat).ToUpper();
            // The time part follows the same precedence as IsTimeCell: AM/PM gives 12-hour time
            // with the designator, a seconds field gives HH:mm:ss, and anything else gives HH:mm.
            // Without an H+:M+ run in the format, only the date is returned.
            string time = !Regex.IsMatch(format, "H+:M+") ? "" : dateTime.ToString(format.Contains("AM/PM") ? " hh:mm tt" : format.Contains("S") ? " HH:mm:ss" : " HH:mm");

            switch (dateOrder)
            {
                case 'D':                               // DMY
                    return dateTime.ToString("dd/MM/yyyy") + time;

                case 'Y':                               // YMD
                    return dateTime.ToString("yyyy/MM/dd") + time;

                default:                                // MDY and everything else
                    return dateTime.ToString("MM/dd/yyyy") + time;
            }
        }

        /// <summary>
        /// Turns the cell's double, a fraction of a day, into time text of the kind IsTimeCell
        /// chose. For example, 0.75 is 18:00 as H, 06:00 PM as A and 18:00:00 as S. As M, 0.001 of
        /// a day is 86.4 seconds and reads 01:26. Whole days are dropped, so 1.25 also gives 06:00
        /// as H.
        /// </summary>
        private String ConvertCellValueToCanvasTime(char timeOrder, Range cell)
        {
            //  It has been agreed with the Canvas server team, that for now we will
            //  always ship times that are either 12 or 24. IE: We will either always
            //  ship them in 12 hour format, or in 24 hour format. It is not expected that
            //  customers will need an override for this.
            DateTime dateTime = DateTime.FromOADate(cell.Value);

            switch (timeOrder)
            {
                case 'M':                                                   // Minutes:Seconds
                    return dateTime.ToString("mm:ss");

                case 'A':                                                   // 12 Hour time
                    return dateTime.ToString("hh:mm tt");

                case 'S':                                                   // Hours:Minutes:Seconds
                    return dateTime.ToString("HH:mm:ss");
                    
                default:                                                    // Hours:Minutes and everything else
                    return dateTime.ToString("HH:mm");
            }
        }

        /// <summary>
        /// Loads rows from every sheet, checks App Name, then builds one List document per packet
        /// with a DI element per row. Mapped columns become attributes, and every other non-empty
        /// column becomes a DIEntry with Label and Value. The document is then split so each DI is
        /// posted as its own List, while XmlTransform keeps the whole list.
        /// </summary>
        private void CreateXMLPostPackets(List<dispatchData> dispatchData)
        {
            LoadFromSpreadSheet(ref dispatchData);

            foreach (var dudp in dispatchData)
            {
                foreach (var tempRow in dudp.Rows)
                {
                    //Check of the AppName is the correct value
                    string appName = GetAppName(dudp, tempRow);
                    // With an App Name column, every row's cell must equal DestinationFormName
                    // exactly, case included. An empty cell is an empty string, not null, so it
                    // also throws; sheets without the column skip this check.
                    if (appName != null && appName != dudp.DestinationFormName)
                    {
                        throw new Exception("App Name from row(s) must match selected Application.");
                    }
                }

                // Resets the static row tracking for this packet, so labels from a previous sheet
                // never count as duplicates.
                fieldsList = new List<string>();
                firstRow = true;
                currentRowPosition = -1;

                // LINQ to XML ignores null content, so the helpers return null to leave an
                // attribute or DIEntry out. XElement enumerates the query while it is constructed,
                // which makes GetNonUserDestinationValue see rows one after another in Rows order.
                // Cells and Columns are paired by list index, so a cell past the last heading,
                // such as the status cell, has no partner and is dropped.
                XDocument postXMLPacket = new XDocument(
                     new XDeclaration("1.0", "utf-8", "yes"),
                     new XElement("List",
                     from tempRow in dudp.Rows
                     select new XElement("DI",
                         new XAttribute("FormName", dudp.DestinationFormName),
                         GetDispatchNameXAttribute(dudp, tempRow),
                         GetDispatchDescriptionXAttribute(dudp, tempRow),
                         new XAttribute("User", GetDestinationUser(dudp, tempRow)),
                         GetScheduleAtXAttribute(dudp, tempRow),
                         GetDurationXAttribute(dudp, tempRow),
                         GetReminderXAttribute(dudp, tempRow),
                         GetSendInviteXAttribute(dudp, tempRow),
                         GetDepartmentXAttribute(dudp, tempRow),
                     from rowValue in tempRow.Cells.Select((item, index) => new { Position = index, Item = item })
                     join column in dudp.Columns.Select((item, index) => new { Position = index, Item = item })
                      on rowValue.Position equals column.Position
                     select GetNonUserDestinationValue(dudp, column.Item.Name, rowValue.Item.Data, rowValue.Item, tempRow.Position ) )));

                // Replaced on each call, so the list holds exactly one string per row in Rows
                // order, matching the Rows[i] pairing in PostDispatchData.
                dudp.XmlTransformDispatchList = new List<string>();

                foreach (XElement element in postXMLPacket.Document.Element("List").Elements("DI"))
                {
                    // Each posted string carries its own XML declaration and a List wrapper around
                    // a single DI.
                    dudp.XmlTransformDispatchList.Add(string.Format("{0}\n <List>\n {1} \n</List>", postXMLPacket.Declaration.ToString(), element.ToString()));
                }

                dudp.XmlTransform = postXMLPacket.Declaration.ToString() + "\n" + postXMLPacket.ToString();
            }  
        }
   
        /// <summary>
        /// Validates every packet's sheet in order. The first failing sheet throws and stops the
        /// upload before any row is read or posted.
        /// </summary>
        private void Validate(List<dispatchData> dispatchDataPacket)
        {
            for (int i = 0; i <= dispatchDataPacket.Count - 1; i++)
            {
                var dispatchWorkPacket = dispatchDataPacket[i];
                Worksheet worksheet = thisWorkbook.Sheets[dispatchWorkPacket.WorksheetName];
                ValidateWorkSheet(dispatchWorkPacket, worksheet);
            }
        }

        /// <summary>
        /// Checks the user e-mail heading and values, logging and throwing CanvasDispatchException
        /// on the first gap. It then appends the status heading right after the last used column if
        /// the sheet has none, which keeps that column rightmost as MarkLoadState expects.
        /// </summary>
        private void ValidateWorkSheet(dispatchData dispatchDataPacket, Worksheet workSheet)
        {
            //There are 3 things that every workbook needs to have
            string workSheetName = workSheet.Name;  //workSheet isn't by reference so I also need its name returned to DoesUserEmailColumnExists
            if (!DoesUserEmailColumnExists(dispatchDataPacket, ref workSheetName))
            {
                string message = string.Format("{0} in worksheet {1}", "Missing User E-mail Column. Please add the User E-mail column with the user to assign the dispatch to", workSheetName);
                Logger.Log(new Log { LogLevel = Log.LogLevels.ERROR, Message = message }, IsAsync, true);
                throw new CanvasDispatchException(message);
            }
            if (!DoesUserEmailRowsExists(dispatchDataPacket, ref workSheetName))
            {
                string message = string.Format("{0} in worksheet {1}", "Missing User E-mail Value. Please add the User E-mail to assign the dispatch to", workSheetName);
                Logger.Log(new Log { LogLevel = Log.LogLevels.ERROR, Message = message }, IsAsync, true);
                throw new CanvasDispatchException(message);
            }

            if (ExcelUtility.GetExcelColumnbyHeader(workSheet, STATUS_COLUMN) == -1)
            {
                //There is no status column yet, so add one after the last populated column
                int lastPopulatedColumn = ExcelUtility.GetLastColumn(workSheet);
                workSheet.Cells[1, lastPopulatedColumn + 1] = STATUS_COLUMN;
            }
        }

        /// <summary>
        /// Returns true only when a row-1 heading matches the destination user heading
        /// case-insensitively and no data row from 2 to the last used row has an empty cell at
        /// column index 1. A blank line inside the data therefore reports a missing e-mail column.
        /// </summary>
        private bool DoesUserEmailColumnExists(dispatchData dispatchWorkPacket, ref string workSheetName)
        {
            bool retval = false;
            var workSheet = thisWorkbook.Sheets[dispatchWorkPacket.WorksheetName];
            int lastRow = ExcelUtility.GetLastRow(workSheet);
            int lastColumn = ExcelUtility.GetLastColumn(workSheet);
            var columns = workSheet.Rows[1];

            for (int col = 1; col <= lastColumn; col++)
            {
                try
                {
                    if (columns.Columns[col].Value.ToString().ToUpper() == dispatchWorkPacket.DestinationUserColumnName.ToUpper())
                    {
                        // Reported back so the caller's message names the packet's sheet; when the
                        // heading is not found, the caller keeps the worksheet's own Name.
                        workSheetName = dispatchWorkPacket.WorksheetName;
                        retval = true;
                        break;
                    }
                }
                catch (Exception)
                { } //if col.Value is null we don't care
            }

            //check for valid values in the column
            for (int rowNum = 2; rowNum <= lastRow; rowNum++)
            {
                var row = workSheet.Rows[rowNum];
                // check for empty row
                var firstCell = row.Cells[System.Type.Missing, 1];
                // Clears the result even after the heading was found, so any such empty cell fails
                // the whole check.
                if (firstCell.Value == null)
                {
                    retval = false;
                }
            }
            return retval;
        }
        
        /// <summary>
        /// Returns false if any row from 2 to the last used row has no value in the destination
        /// user column. Every data row, including rows already delivered, must therefore carry an
        /// address.
        /// </summary>
        private bool DoesUserEmailRowsExists(dispatchData dispatchWorkPacket, ref string workSheetName)
        {

            bool retval = true;
            var workSheet = thisWorkbook.Sheets[dispatchWorkPacket.WorksheetName];
            int lastRow = ExcelUtility.GetLastRow(workSheet);
            int destinationUserColumnNumber = ExcelUtility.GetExcelColumnbyHeader(workSheet, dispatchWorkPacket.DestinationUserColumnName);
            for (int rowNum = 2; rowNum <= lastRow; rowNum++)
            {
                var row = workSheet.Rows[rowNum];
                var column = row.Cells[System.Type.Missing, destinationUserColumnNumber];
                if (column.Value == null)
                {
                    retval = false;
                }
            }
            return retval;
        }

        /// <summary>
        /// Writes the status into the given sheet row at the last used column, which is taken to be
        /// the status column; row is a sheet row number, as kept in Row.Position.
        /// </summary>
        private void MarkLoadState(string workSheetName, int row, string status)
        {
            var workSheet = thisWorkbook.Sheets[workSheetName];
            var workSheetRow = workSheet.Rows[row];
            int statusColumn = ExcelUtility.GetLastColumn(workSheet);
            workSheetRow.Columns[statusColumn].Value = status;
        }

        /// <summary>
        /// Decides whether one row cell becomes a DIEntry. Mapped columns, the user column and
        /// empty values return null and are left out, and a repeated label throws. For example,
        /// with two Notes headings, a row with the first Notes filled throws whatever the second
        /// holds. A row with only the second Notes filled sends it once.
        /// </summary>
        private static XElement GetNonUserDestinationValue(dispatchData dudp, string columnName, string value, object item, int rowPosition)
        {
            if (firstRow)
            {
                currentRowPosition = rowPosition;
                firstRow = false;
            }
            else
            {
                if (currentRowPosition != rowPosition)
                {
                    currentRowPosition = rowPosition;
                    fieldsList = new List<string>();
                }
            }

            // The user column is always excluded, with no column number check, because its value
            // already goes into the User attribute.
            if (columnName.ToUpper().Equals(dudp.DestinationUserColumnName.ToUpper()))
            {
                return null;
            }
            else if (dudp.DispatchDescriptionColumnNumber != 0 && columnName.ToUpper().Equals(dudp.DispatchDescriptionColumnName.ToUpper()))
            {
                // The remaining mapped columns are excluded only when their column number is set.
                // A configured name whose heading was never found therefore cannot hide an
                // ordinary column with that label.
                return null;
            }
            else if (dudp.ScheduleAtColumnNumber != 0 && columnName.ToUpper().Equals(dudp.ScheduleAtColumnName.ToUpper()))
            {
                return null;
            }
            else if (dudp.DispatchNameColumnNumber != 0 && columnName.ToUpper().Equals(dudp.DispatchNameColumnNameSet.ToUpper()))
            {
                return null;
            }
            else if (dudp.DurationColumnNumber != 0 && columnName.ToUpper().Equals(dudp.DurationColumnNameSet.ToUpper()))
            {
                return null;
            }
            else if (dudp.ReminderColumnNumber != 0 && columnName.ToUpper().Equals(dudp.ReminderColumnNameSet.ToUpper()))
            {
                return null;
            }
            else if (dudp.SendInviteColumnNumber != 0 && columnName.ToUpper().Equals(dudp.SendInviteColumnNameSet.ToUpper()))
            {
                return null;
            }
            else if (dudp.DepartmentColumnNumber != 0 && columnName.ToUpper().Equals(dudp.DepartmentColumnNameSet.ToUpper()))
            {
                return null;
            }
            else if (fieldsList.FindAll(x => x == columnName).Count > 0)
            {
                // Checked before the empty test, so once a label has a value in this row, any
                // later column with the same label throws, even if empty.
                throw new Exception("Duplicate column heading is not allowed: " + columnName + ".");
            }
            else if (!string.IsNullOrEmpty(value))
            {
                // Only labels with values are recorded, so an empty earlier duplicate does not
                // block a later filled one.
                fieldsList.Add(columnName);
            }
            else
            {
                return null;
            }

            return new XElement("DIEntry",
                        new XAttribute("Label", columnName),
                        new XAttribute("Value", value)
                    );
        }

        /// <summary>
        /// Column numbers are 1-based and Cells is 0-based, so an address in column C (3) is read
        /// from Cells[2]. This holds because every column up to the last used one adds one cell,
        /// with empty cells stored as empty strings.
        /// </summary>
        private static string GetDestinationUser(dispatchData dudp, Row row)
        {
            return row.Cells[dudp.DestinationUserColumnNumber - 1].Data;
        }

        /// <summary>
        /// Sent whenever the column exists, even with an empty value. Dispatch name, duration,
        /// reminder and send invite below behave the same, unlike department and schedule, which
        /// leave out empty values.
        /// </summary>
        private static XAttribute GetDispatchDescriptionXAttribute(dispatchData dudp, Row row)
        {
            if (dudp.DispatchDescriptionColumnNumber != 0)
            {
                return new XAttribute("Description", row.Cells[dudp.DispatchDescriptionColumnNumber - 1].Data);
            }

            return null;
        }

        /// <summary>
        /// Parses the text with the current culture, treats it as local time, converts it to UTC
        /// and sends it as MM/dd/yyyy HH:mm. For instance, a value read as 14:30 on a machine at
        /// UTC+2 goes out as 12:30. Unparseable text throws CanvasDispatchException carrying the
        /// sheet name, row and column.
        /// </summary>
        private static XAttribute GetScheduleAtXAttribute(dispatchData dudp, Row row)
        {
            if (dudp.ScheduleAtColumnNumber != 0)
            {
                string DT = row.Cells[dudp.ScheduleAtColumnNumber - 1].Data;
                if (DT != null && DT != "")
                {
                    try
                    {
                        DateTime dateTime = DateTime.Parse(DT);
                        DT = dateTime.ToUniversalTime().ToString("MM/dd/yyyy HH:mm");
                    }
                    catch (Exception)
                    {
                        throw new CanvasDispatchException("Invalid Scheduled At Date.",
                                                            dudp.WorksheetName,
                                                            row.Position,
                                                            dudp.ScheduleAtColumnNumber);
                    }
                   
                    return new XAttribute("ScheduleAt", DT);
                }              
            }

            return null;
        }

        /// <summary>
        /// An empty department cell gives no attribute. The column number is set only when
        /// departments were enabled while the headings were read.
        /// </summary>
        private static XAttribute GetDepartmentXAttribute(dispatchData dudp, Row row)
        {
            if (dudp.DepartmentColumnNumber != 0)
            {
                string data = row.Cells[dudp.DepartmentColumnNumber - 1].Data;

                if (string.IsNullOrEmpty(data))
                { return null; }

                return new XAttribute("Department", data);
            }

            return null;
        }

        /// <summary>
        /// Returns null when the sheet has no App Name column, which makes CreateXMLPostPackets
        /// skip the form name check.
        /// </summary>
        private static string GetAppName(dispatchData dudp, Row row)
        {
            if(dudp.AppNameColumnNumber != 0)
            {
                return row.Cells[dudp.AppNameColumnNumber - 1].Data;
            }

            return null;
        }

        private static XAttribute GetDispatchNameXAttribute(dispatchData dudp, Row row)
        {
            if (dudp.DispatchNameColumnNumber != 0)
            {
                return new XAttribute("DispatchName", row.Cells[dudp.DispatchNameColumnNumber - 1].Data);
            }

            return null;
        }

        /// <summary>
        /// Duration is sent as the cell text. A time-formatted cell has already been turned into
        /// text such as 01:30 by ConvertCellValueToCanvasTime.
        /// </summary>
        private static XAttribute GetDurationXAttribute(dispatchData dudp, Row row)
        {
            if(dudp.DurationColumnNumber != 0)
            {
                return new XAttribute("Duration", row.Cells[dudp.DurationColumnNumber - 1].Data);
            }

            return null;
        }

        private static XAttribute GetReminderXAttribute(dispatchData dudp, Row row)
        {
            if (dudp.ReminderColumnNumber != 0)
            {
                return new XAttribute("Reminder", row.Cells[dudp.ReminderColumnNumber - 1].Data);
            }

            return null;
        }

        /// <summary>
        /// Sent as the cell's text form; a boolean cell, for instance, arrives as True or False
        /// from ToString.
        /// </summary>
        private static XAttribute GetSendInviteXAttribute(dispatchData dudp, Row row)
        {
            if (dudp.SendInviteColumnNumber != 0)
            {
                return new XAttribute("SendInvite", row.Cells[dudp.SendInviteColumnNumber - 1].Data);
            }

            return null;
        }
    }
}
