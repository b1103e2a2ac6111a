using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using System.Xml.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using SolleVex.Exceptions;
using SolleVex.Configuration;
using System.Threading;
using System.Windows.Forms;


namespace SolleVex
{
    /// <summary>
    /// Provides operations that allow the processing of Reference Data.
    /// </summary>
    /// <remarks>
    /// Each configured worksheet is read, validated, turned into an XML packet and posted to the Canvas service
    /// as a reference table.
    /// </remarks>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class CanvasReferenceData : CanvasApiBase
    {

        //workbook object to get acess to all worksheets in the workbook
        private Workbook thisWorkbook;

        //the dialog that starts the upload; its message boxes are shown on the dialog's thread
        internal Control Dialog { get; set; }

        //to be invoked in the beginning of reference data upload process
        public EventHandler ApplyReferenceDataUploadPreProcessing;
        //to be invoked in the end of reference data upload process
        public EventHandler ApplyReferenceDataUploadPostProcessing;

        /// <summary>
        /// method to be invoked in the beginning of reference data upload process to show 
        /// a msg indicating reference data upload is starting
        /// 
        /// </summary>
        /// <param name="e"></param>
        public void OnApplyReferenceDataUploadPreProcessing(EventArgs e)
        {
            // The passed event args are not used. The text comes from here and is raised through
            // the COM object.
            CanvasApplication.SolleVexCOM.raiseApplyReferenceDataUploadPreProcessing("Reference Data Upload Starting");
        }

        /// <summary>
        /// method to be invoked in the end of reference data upload process to show 
        /// a msg indicating reference data upload is complete
        /// 
        /// </summary>
        public void OnApplyReferenceDataUploadPostProcessing(EventArgs e)
        {
            CanvasApplication.SolleVexCOM.raiseApplyReferenceDataUploadPostProcessing("Reference Data Upload Completed");
        }

        /// <summary>
        /// method to be invoked to upload the reference data of the configured worksheets
        /// 
        /// </summary>
        /// <param name="referenceUpdateData"></param>
        /// <param name="cancellationToken"></param>
        /// <param name="selectedDepartment"></param>
        public string PostReferenceData(ReferenceUpdateRequest referenceUpdateData, CancellationToken cancellationToken,string selectedDepartment)
        {
            CanvasBase.Logger.Log(new Log(){
                LogLevel = Log.LogLevels.INFO,
                Message = string.Format("Starting Reference Data Upload")
            }, IsAsync, pause: true);          

            OnApplyReferenceDataUploadPreProcessing(EventArgs.Empty);

            //Create clone of received object (during async this is important since the original object will be lost)
            var referenceUpdateDataPackets = CreateClone(referenceUpdateData);


            CanvasBase.Logger.Log(new Log()
            {
                LogLevel = Log.LogLevels.INFO,
                Message = string.Format("Validation Starting")
            }, IsAsync, pause: true);

            var validationTimer = new System.Diagnostics.Stopwatch();
            validationTimer.Start();

            // Validation reads the worksheets now, and CreateXMLPostPackets reads them again
            // later. Changes made to a sheet between the two steps are not validated again.
            Validate(referenceUpdateData, referenceUpdateDataPackets);
           
           
            validationTimer.Stop();
            var validationElapsed = validationTimer.Elapsed;

            CanvasBase.Logger.Log(new Log()
            {
                LogLevel = Log.LogLevels.INFO,
                Message = string.Format("Validation Completed (Elapsed time: {0:00}:{1:00}:{2:00})",
                        validationElapsed.Hours, validationElapsed.Minutes, validationElapsed.Seconds)
            }, IsAsync, pause: true);

            //Connect to Canvas with the defined data
            CanvasConnection canvasConnection = new CanvasConnection()
            {
                RequestUri = "reference_datas"
            };

            if (IsAsync)
            {
                canvasConnection.IsAsync = true;
            }

            string result = String.Empty;

            CanvasBase.Logger.Log(new Log()
            {
                LogLevel = Log.LogLevels.DEBUG,
                Message = string.Format("XML Creation Starting")
            }, IsAsync, pause: true);

            var creationTimer = new System.Diagnostics.Stopwatch();
            creationTimer.Start();

            //the data is read from excel and the xml of every packet is built here, after validation
            CreateXMLPostPackets(referenceUpdateDataPackets,selectedDepartment);

            creationTimer.Stop();
            var creationElapsed = creationTimer.Elapsed;

            CanvasBase.Logger.Log(new Log()
            {
                LogLevel = Log.LogLevels.DEBUG,
                Message = string.Format("XML Creation Completed (Elapsed time: {0:00}:{1:00}:{2:00})",
                        creationElapsed.Hours, creationElapsed.Minutes, creationElapsed.Seconds)
            }, IsAsync, pause: true);
        
            
            var url = (referenceUpdateData.BaseCanvasAPIURLSet) ? referenceUpdateData.BaseCanvasAPIURL : CanvasApplication.Configuration.BaseCanvasAPIURL;
            // This indexer throws for an unknown credential set name. ValidateRequest has already
            // rejected that case, which is why it must run before this line.
            var credSet = (referenceUpdateData.CredentialSetNameSet) ? CanvasApplication.Configuration.CredentialSets[referenceUpdateData.CredentialSetName] : CanvasApplication.Configuration.DefaultCredentialSet;

            var permissions = new CanvasPermissions() { IsAsync = IsAsync };

            // The connector check comes after all sheets are read and the XML is built, so a
            // disabled connector is found only after that work is done.
            permissions.checkThatExcelConnectorIsEnabled(url, credSet.Username, credSet.Password, cancellationToken, credSet.UseApiKey, credSet.ApiKey);

            //Canvas Poster
            foreach (var referenceUpdateDataPacket in referenceUpdateDataPackets)
            {
                CanvasBase.Logger.Log(new Log()
                                        {
                                            LogLevel = Log.LogLevels.INFO,
                                            Message = string.Format("Uploading Reference Data from {0}", referenceUpdateDataPacket.WorksheetName)
                                        }, IsAsync, pause: true);

                // This is true whenever Append has any value, including false. It is not used
                // further in this method.
                bool append = referenceUpdateDataPacket.Append.HasValue;

                //Post the xml to Canvas and return the results
                result = canvasConnection.PostReferenceData(url, credSet.Username, credSet.Password,
                    referenceUpdateDataPacket.XmlTransform, cancellationToken, referenceUpdateDataPacket,selectedDepartment, credSet.UseApiKey, credSet.ApiKey);

                CanvasBase.Logger.Log(new Log()
                {
                    LogLevel = Log.LogLevels.INFO,
                    Message = string.Format("Upload Reference Data from {0} complete", referenceUpdateDataPacket.WorksheetName)
                }, IsAsync, pause: true);
            }
                                       
            CanvasBase.Logger.Log(new Log(){
                LogLevel = Log.LogLevels.INFO,
                Message = string.Format("Completed All Reference Data Upload")
            }, IsAsync, pause: false);

            OnApplyReferenceDataUploadPostProcessing(EventArgs.Empty);

            // The counts shown come from the worksheets' used ranges read again now, not from the
            // rows that were posted.
            SuccessMessage(referenceUpdateData);

            return result;
        }

        /// <summary>
        /// method to show for every worksheet of the request how many rows were uploaded
        /// </summary>
        /// <remarks>
        /// the number of rows is the used range of the worksheet without its header row; a worksheet 
        /// without rows is reported as an unsuccessful upload
        /// </remarks>
        /// <param name="referenceUpdateData"></param>
        private void SuccessMessage(ReferenceUpdateRequest referenceUpdateData)
        {
            // This clone is not used. The messages are built from the request's worksheets.
            var referenceUpdateDataPackets = CreateClone(referenceUpdateData);

            foreach (var refData in referenceUpdateData.Worksheets)
            {
                var rowCount = ((Worksheet)thisWorkbook.Sheets[refData.WorksheetName]).UsedRange.Rows.Count;
                // The header row is subtracted, so a sheet with only a header gives 0. Because the
                // used range can start below row 1 or include blank rows, the number can differ
                // from the rows actually sent.
                rowCount = (rowCount - 1);

                if (rowCount == 0)
                {
                    Dialog.Invoke((MethodInvoker)delegate { MessageBox.Show("Unsuccessful upload for worksheet " + refData.WorksheetName + ". No rows to upload.", "Reference Data Upload", MessageBoxButtons.OK); });
                }
                else
                {
                    Dialog.Invoke((MethodInvoker)delegate { MessageBox.Show("Successful upload of " + rowCount + " rows for the reference table " + refData.WorksheetName + ".", "Reference Data Upload", MessageBoxButtons.OK); });
                }
            }

        }

        /// <summary>
        /// method to call all validation methods
        /// 
        /// </summary>
        /// <param name="referenceUpdateData">Reference Update Request</param>
        /// <param name="referenceUpdateDataPackets">Reference Update Packet</param>
        private void Validate(ReferenceUpdateRequest referenceUpdateData, List<ReferenceUpdateDataPacket> referenceUpdateDataPackets)
        {
            CanvasBase.Logger.Log(new Log(){
                LogLevel = Log.LogLevels.INFO,
                Message = "Starting Validation"
            }, IsAsync, pause: false);

            //validations at the request level
            ValidateRequest(referenceUpdateData);

            // Only the first worksheet's group column is passed, and ValidateWorkSheet does not
            // read it. The per-sheet values come from the cloned packets.
            ValidateWorkSheet(referenceUpdateDataPackets,referenceUpdateData.Worksheets[0].UserGroupColumn);            

            CanvasBase.Logger.Log(new Log(){
                LogLevel = Log.LogLevels.INFO,
                Message = "Validation Complete"
            }, IsAsync, pause: false);

        }

        /// <summary>
        /// method to validate that the credential set exists in the configuration and that every worksheet exists
        /// </summary>
        /// <remarks>
        /// method throws an exception if the credential set does not exist or if a worksheet is missing
        /// otherwise method returns
        /// </remarks>
        /// <param name="request">Reference Update Request</param>
        private void ValidateRequest(ReferenceUpdateRequest request)
        {
                       
            // Check if credential set exists
            if (request.CredentialSetNameSet && !CanvasApplication.Configuration.CredentialSets.ContainsKey(request.CredentialSetName))
            {               
                //msg if credential set does not exist
                CanvasBase.Logger.Log(new Log()
                {
                    LogLevel = Log.LogLevels.INFO,
                    Message = string.Format("Credential set {0} does not exist", request.CredentialSetName)
                }, IsAsync, pause: false);

                //exception if credential set does not exist
                throw new SolleVex.Exceptions.CanvasReferenceUpdateException(string.Format("Credential set {0} does not exist", request.CredentialSetName));
            }

            foreach (var referenceUpdateWorksheet in request.Worksheets)
            {
                try
                {
                    // The workbook indexer throws for an unknown sheet name. That exception is the
                    // only thing this check relies on, and any exception is reported as a missing
                    // sheet.
                    Worksheet workSheet = thisWorkbook.Sheets[referenceUpdateWorksheet.WorksheetName];

                    //check if there is worksheet with the same name as reference data
                    //if there is none then add/append will not work, it should be a valid wroksheet that deals with reference data
                    //for a correct configuration
                }
                catch (Exception e)
                {                   
                    //info msg to print in the log
                    CanvasBase.Logger.Log(new Log()
                    {
                        LogLevel = Log.LogLevels.INFO,
                        Message = string.Format("{0} worksheet is missing", referenceUpdateWorksheet.WorksheetName)
                    }, IsAsync, pause: false);

                    //throw ex with message of worksheet is missing
                    throw new SolleVex.Exceptions.CanvasReferenceUpdateException(string.Format("{0} worksheet is missing", referenceUpdateWorksheet.WorksheetName));
                }

            }
        }

        /// <summary>
        /// method to check if there are more than 15 columns, no worksheet is empty, and the user group column exists
        /// </summary>
        /// <remarks>
        /// method throws an exception if there are more than 15 columns, if any of the worksheet is empty,
        /// if the user group column cannot be found on a worksheet or if a worksheet holds invalid data
        /// </remarks>
        /// <param name="referenceUpdateDataPackets">Reference Update Packet</param>
        /// <param name="userGroupColumn">User Group Column (string)</param>
        private void ValidateWorkSheet(List<ReferenceUpdateDataPacket> referenceUpdateDataPackets, string userGroupColumn)
        {
            string workSheetName = string.Empty;
           
            // The column check runs before the group column and empty-data checks, so an empty
            // sheet is reported from the column count before it reaches CheckForEmptyData.
            if(ValidateColumnLength(referenceUpdateDataPackets, ref workSheetName))
            {
             //throw ex if there are more than 15 columns
                var message = string.Format("Too many columns for the reference data upload.  Maximum number of columns allowed is 15.");
                CanvasBase.Logger.Log(new Log()
                {
                    LogLevel = Log.LogLevels.ERROR,
                    Message = message
                }, IsAsync, pause: false);

                //throw message that says number of columns is greater than 15
                throw new SolleVex.Exceptions.CanvasReferenceUpdateException(message);
            }

            workSheetName = string.Empty;
              if (!validUserGroupColumnsExist(referenceUpdateDataPackets, ref workSheetName))
            {
                // This message is not used. The same text is built again for the exception.
                var s = string.Format("No first column user group column found in worksheet {0}", workSheetName);
             
                //throw ex with message that indicates there is no user group column in the worksheet              
                throw new SolleVex.Exceptions.CanvasReferenceUpdateException(string.Format("No first column user group column found in worksheet {0}", workSheetName));

            }

            CheckWorkSheetforInvalidData(referenceUpdateDataPackets);
        }

        /// <summary>
        /// method to check if any worksheet of the reference update packets holds empty data
        /// </summary>
        /// <param name="referenceUpdateData">Reference Update Packet</param>
        private void CheckWorkSheetforInvalidData(List<ReferenceUpdateDataPacket> referenceUpdateData)
        {
            for (int iRow = 0; iRow <= referenceUpdateData.Count - 1; iRow++)
            {
                var referenceData = referenceUpdateData[iRow];
                Worksheet workSheet = thisWorkbook.Sheets[referenceData.WorksheetName];

                try
                {
                    //method to check if the workseet is not empty
                    ExcelUtility.CheckForEmptyData(referenceData, workSheet, false);

                }
                catch (InvalidOperationException ex)
                {
                    var msg = ex.Message;
                    CanvasBase.Logger.Log(new Log()
                    {
                        LogLevel = Log.LogLevels.ERROR,
                        Message = msg
                    }, IsAsync, pause: false);

                    // An empty-data failure is raised as a dispatch exception, unlike the other
                    // validation failures, which use the reference update exception.
                    throw new SolleVex.Exceptions.CanvasDispatchException(msg);
                }
            }
        }

        /// <summary>
        /// Check to see if the user group column exists
        /// </summary>
        /// <remarks>
        /// For every worksheet whose first column is the user group column, the first cell of the header row is checked
        /// and the user group column is set to A.
        /// </remarks>
        /// <param name="referenceUpdateData"></param>
        /// <param name="workSheetName"></param>
        private bool validUserGroupColumnsExist(List<ReferenceUpdateDataPacket> referenceUpdateData, ref string workSheetName)
        {
            bool valid=true;
            for (int iRow = 0; iRow <= referenceUpdateData.Count - 1; iRow++)
            {
                var referenceData = referenceUpdateData[iRow];

                if (referenceUpdateData[iRow].FirstColumnIsUserGroup == true)
                {

                    Worksheet workSheet = thisWorkbook.Sheets[referenceData.WorksheetName];
                    Range usedRange = workSheet.Rows[1];

                    // Cells[1] of a row range returns a Range object rather than the cell value,
                    // so this check is on the object and not on whether the header cell holds
                    // text.
                    if (usedRange.Cells[1] == null)
                    {
                        workSheetName = referenceData.WorksheetName;
 
                        valid = false;
                        break;
                    }

                    // Marks column A as the group column, which is what UserGroupColumnSet and the
                    // first header name used in the XML rely on. Only packets flagged
                    // FirstColumnIsUserGroup get this value.
                    referenceUpdateData[iRow].UserGroupColumn = "A";
                    referenceUpdateData[iRow].UsingUserGroups = true;
                    referenceUpdateData[iRow].UserGroupColumnPosition = 1;
                   
                }
            }
            return valid;
        }

        /// <summary>
        /// method to check if there are more than 15 columns
        /// </summary>
        /// <remarks>
        /// method returns true if any worksheet has more than 15 header columns and throws an exception
        /// if a worksheet is empty
        /// </remarks>
        /// <param name="referenceUpdateData">Reference update packet</param>
        private bool ValidateColumnLength(List<ReferenceUpdateDataPacket> referenceUpdateData,ref string workSheetName)
        {
            bool morethan15Cols = false;
            for (int iRow = 0; iRow <= referenceUpdateData.Count - 1; iRow++)
            {
                var referenceData = referenceUpdateData[iRow];
                Worksheet workSheet = thisWorkbook.Sheets[referenceData.WorksheetName];

                //get the header row for the worksheet to count the header columns
                var headerRow = workSheet.Rows[1];

                var headerCols = 0;
                // Empty header cells are not counted, as no column is sent for them. For example,
                // headers in A to C, a blank D and more in E to T count as 19.
                foreach(Range headerCell in headerRow.Cells)
                {
                    if(headerCell.Value == null)
                    {
                        continue;                  
                    }
                    headerCols++;
                }

                // A sheet whose first row is empty counts as empty here and stops the whole upload
                // before any XML is built or posted.
                if(headerCols == 0)
                {
                    CanvasBase.Logger.Log(new Log()
                    {
                        LogLevel = Log.LogLevels.INFO,
                        Message = string.Format("{0} is an empty worksheet.", referenceData.WorksheetName)
                    }, IsAsync, pause: false);
                    throw new SolleVex.Exceptions.CanvasReferenceUpdateException(string.Format("{0} is an empty worksheet.", referenceData.WorksheetName));
                }

                // The flag is set but the loop goes on, so a later empty sheet still throws its
                // own error first. The caller reports only that some sheet is too wide, not which
                // one.
                if (headerCols > 15)
                {
                    morethan15Cols = true;
                }
             
            }
            return morethan15Cols;
        }

        /// <summary>
        /// method to check if the community worksheet has user group as the header string
        /// </summary>
        /// <param name="referenceUpdateData"></param>
        /// <param name="workSheetName"></param>
        private bool DoesUserGroupExists(List<ReferenceUpdateDataPacket> referenceUpdateData, ref string workSheetName)
        {
            bool valid = true;
            for (int iRow = 0; iRow <= referenceUpdateData.Count - 1; iRow++)
            {
                var referenceData = referenceUpdateData[iRow];
                Worksheet workSheet = thisWorkbook.Sheets[referenceData.WorksheetName];

                // Rows.Count and Columns.Count give the sheet's full grid size, not the used area,
                // and they are not used below.
                int rows = workSheet.Rows.Count;
                int cols = workSheet.Columns.Count;

                var usedRange = workSheet.Rows[1];
                var firstColumn = usedRange.Columns[1];
                // An empty A1 makes Value null, and ToString then throws before the header
                // comparison is reached.
                var UserGroupColumnHeader = firstColumn.Value.ToString();

                // The comparison is exact and case-sensitive with no trimming, so " User Group" or
                // "user group" fails.
                if (UserGroupColumnHeader != "User Group")
                {
                    workSheetName = referenceData.WorksheetName;
                    valid = false;
                    break;
                }

                referenceData.UserGroup = UserGroupColumnHeader;               
            }
            return valid;
        }

        /// <summary>
        /// method to check if the community worksheet has user group as one of the header strings but not necessarily as the first column
        /// </summary>
        /// <param name="referenceUpdateData"></param>
        /// <param name="workSheetName"></param>
        /// <param name="columnName"></param>
        /// <param name="columnPosition"></param>
        private bool DoesUserGroupColumnExists(List<ReferenceUpdateDataPacket> referenceUpdateData, ref string workSheetName, string columnName, ref int columnPosition)
        {
            bool valid = true;
            for (int iRow = 0; iRow <= referenceUpdateData.Count - 1; iRow++)
            {
                var referenceData = referenceUpdateData[iRow];
                Worksheet workSheet = thisWorkbook.Sheets[referenceData.WorksheetName];

                //check to see which column has user group header
                int position = ExcelUtility.GetExcelColumnbyHeader(workSheet, columnName);
                // -1 means the header was not found. The search stops at the first sheet without
                // it, leaving workSheetName set to that sheet.
                if(position == -1)
                {
                    workSheetName = referenceData.WorksheetName;
                    valid = false;
                    break;
                }
                // Only the last matching sheet's position is kept, because one ref value is shared
                // by every packet.
                columnPosition = position;
                referenceData.UserGroup = columnName;
            }
            return valid;
        }

       
        /// <summary>
        /// Creates and returns the data to post to the Canvas instance.
        /// </summary>
        /// <remarks>
        /// The general XML should be: 
        /// <code>
        /// <List Name="Users" Action="Add"
        ///         UserGroupColumn="A">
        ///             <Columns>
        ///                 <c>UserGroup</c>
        ///                 <c>Name</c>
        ///                 <c>Role</c>
        ///                 <c>CanvasRole</c>
        ///                 <c>UserID</c>                  
        ///             </Columns>
        ///         <Rows>
        ///         <r>
        ///             <v>800</v>
        ///             <v>NameTest1</v>
        ///             <v>Admin</v>
        ///             <v>teacher</v>
        ///             <v>B93313</v>
        ///             </r>
        ///         </Rows>        
        ///  </List>
        /// </code>        
        /// </remarks>
        /// <param name="referenceUpdateData"></param>
        /// <param name="selectedDepartment"></param>
        private void CreateXMLPostPackets(List<ReferenceUpdateDataPacket> referenceUpdateData,string selectedDepartment)
        {          
            var result = new List<string>();

            //Load up the data from the spreadsheet
            LoadFromSpreadSheet(ref referenceUpdateData);
       
            foreach (var referencePacket in referenceUpdateData)
            {
                var referenceDataList = new List<ReferenceUpdateDataPacket>();
                referenceDataList.Add(referencePacket);
                var xml = string.Empty;

                // The UserGroupColumn attribute carries the first header name, not the column
                // letter set earlier.
                if (referencePacket.UserGroupColumnSet == true)
                {
                    XDocument xmlFile = new XDocument(
                       new XDeclaration("1.0", "utf-8", "yes"),                    
                       new XElement("List"
                           , from refData in referenceDataList
                             select new XAttribute("Name", refData.WorksheetName)
                           , from refData in referenceDataList
                             select new XAttribute("Action", refData.Action)
                           , from refData in referenceDataList
                             select new XAttribute("UserGroupColumn", refData.Columns[0].Name)
                           , from refData in referenceDataList
                            select new XAttribute((string.IsNullOrEmpty(selectedDepartment) || selectedDepartment.Equals("(default)")) ? "Ignore" : "Department", (string.IsNullOrEmpty(selectedDepartment)) ? "" :  selectedDepartment) 
                           , from refData1 in referenceDataList
                             select new XElement("Columns",
                             from col in refData1.Columns
                             select new XElement(new XElement("c", col.Name)))
                           , from refDataNext in referenceDataList
                             select new XElement("Rows", from row in refDataNext.Rows
                                 select new XElement("r", from val in row.Cells
                                 select new XElement("v",val.Data)))
                           ));

                        // ToString on XDocument leaves out the declaration, so it is added back in
                        // front with a newline.
                        referencePacket.XmlTransform = xmlFile.Declaration.ToString() + "\n" + xmlFile.ToString();
                }
                else
                {
                    XDocument xmlFile = new XDocument(
                       new XDeclaration("1.0", "utf-8", "yes"),
                       new XElement("List"
                           , from refData in referenceDataList
                             select new XAttribute("Name", refData.WorksheetName)
                           , from refData in referenceDataList
                             select new XAttribute("Action", refData.Action.ToString())
                           , from refData in referenceDataList
                             select new XAttribute((string.IsNullOrEmpty(selectedDepartment) || selectedDepartment.Equals("(default)")) ? "Ignore" : "Department", (string.IsNullOrEmpty(selectedDepartment)) ? "" :  selectedDepartment)  
                           , from refData1 in referenceDataList
                             select new XElement("Columns",
                             from col in refData1.Columns
                             select new XElement(new XElement("c", col.Name)))
                           , from refDataNext in referenceDataList
                             select new XElement("Rows", from row in refDataNext.Rows
                                 select new XElement("r", from val in row.Cells
                                                          select new XElement("v", val.Data)))
                       ));

                    referencePacket.XmlTransform = xmlFile.Declaration.ToString() + "\n" + xmlFile.ToString();
                }             
            }
        }


        /// <summary>
        /// Builds the reference update data packet by reading data from excel and building the row col structure.
        /// </summary>
        /// <param name="referenceUpdateData"></param>
        private void LoadFromSpreadSheet(ref List<ReferenceUpdateDataPacket> referenceUpdateData)
        {

            // Columns and Rows are added to each packet. Calling this twice on the same packets
            // would double them.
            for (int iRow = 0; iRow <= referenceUpdateData.Count - 1; iRow++)
            {           
                var referenceData = referenceUpdateData[iRow];
                Worksheet workSheet = thisWorkbook.Sheets[referenceData.WorksheetName];
                var startRow = 1;
              

                //Create the columns
                var usedRange = workSheet.Rows[startRow];
                var headerColumns = new List<int>();

                foreach (Range headerCell in usedRange.Cells)
                {
                        var val = headerCell.Value;
                        // Blank header cells are skipped, not treated as the end of the header. The
                        // sheet column of each name is kept, so the data is read from the same
                        // columns and a column under a blank header is not sent.
                        if(val != null)
                        {                          
                            referenceData.Columns.Add(new Column(){Name = val.ToString().Trim()});
                            headerColumns.Add(headerCell.Column);
                        }
                }

                //get the number of columns added in previous step
                int numCols = referenceData.Columns.Count;

                //Create the rows from the data below the header row
                var rowCount = ExcelUtility.GetLastRow(workSheet);              
                // Data starts at row 2 because row 1 is the header row. If GetLastRow returns 1 or
                // less, the packet gets no rows.
                for (int r = 2; r <= rowCount; r++)
                {
                    var range = workSheet.Rows[r];

                    var stringArray = new List<string>();

                    var row = new Row();
                    var c = 0;
                    foreach (Range val in range.Cells)
                    {
                        var myVal = val.Value;
                          // Only the cells under the numCols header names are kept, so every row has
                          // as many cells as there are header columns. An empty cell among them
                          // becomes "" so the positions stay lined up with the headers.
                          if (c < numCols)
                        {
                            if (val.Column != headerColumns[c])
                            {
                                continue;
                            }
                            c += 1;

                            if (val.Value != null)
                            {
                                row.Cells.Add(new Cell() { Data = val.Value.ToString() });                                
                            }
                            else
                            {
                                row.Cells.Add(new Cell() { Data = "" });
                            }
                        }
                        else
                        {
                            // A row is added to the packet only when the loop reaches a cell past
                            // the header width. The loop runs over the whole worksheet row, so
                            // with fewer than the maximum sheet columns of headers this branch is
                            // always hit.
                            referenceData.Rows.Add(row);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a clone Reference Update Data Packet from the received Reference Update Data
        /// </summary>
        /// <param name="referenceUpdateData">Reference Update Data Update</param>
        /// <returns>Reference Update Data Packet</returns>
        private List<ReferenceUpdateDataPacket> CreateClone(ReferenceUpdateRequest referenceUpdateData)
        {
            //Create clone of received object (during async this is important since the original object will be lost)


            var result = new List<ReferenceUpdateDataPacket>();

            for (int iRow = 0; iRow <= referenceUpdateData.Worksheets.Count - 1; iRow++)
            {
                var singleClone = new ReferenceUpdateDataPacket();
                var referenceData = referenceUpdateData.Worksheets[iRow];

                singleClone.WorksheetName = referenceData.WorksheetName;
                singleClone.FirstColumnIsUserGroup = referenceData.FirstColumnIsUserGroup;
                singleClone.Append = referenceData.Append;
                singleClone.UserGroupColumn = referenceData.UserGroupColumn;

                result.Add(singleClone);
            }
          
            return result;
        }

        /// <summary>
        /// Sets the action that should occur 
        /// </summary>
        /// <param name="referenceUpdateDataPackets"></param>
        /// <param name="action"></param>
        private void SetAction(List<ReferenceUpdateDataPacket> referenceUpdateDataPackets, ReferenceUpdateBase.ActionOptions action)
        {           
            foreach (var referencePacket in referenceUpdateDataPackets)
            {
                referencePacket.Action = action;
            }
        }

        /// <summary>
        /// Sets the user group setting on the object
        /// </summary>
        /// <param name="referenceUpdateDataPackets"></param>
        /// <param name="userGroup"></param>
        private void SetUserGroup(List<ReferenceUpdateDataPacket> referenceUpdateDataPackets, string userGroup)
        {        
            foreach (var referencePacket in referenceUpdateDataPackets)
            {
                referencePacket.UserGroup = userGroup;
            }
        }

        /// <summary>
        /// Sets the user group column on the object
        /// </summary>
        /// <param name="referenceUpdateDataPackets"></param>
        /// <param name="userGroupColumn"></param>
        private void SetUserGroupColumn(List<ReferenceUpdateDataPacket> referenceUpdateDataPackets, string userGroupColumn)
        {         
            foreach (var referencePacket in referenceUpdateDataPackets)
            {
                referencePacket.UserGroupColumn = userGroupColumn;
            }
        }

        /// <summary>
        /// Sets the user group column position on the object
        /// </summary>
        /// <param name="referenceUpdateDataPackets"></param>
        /// <param name="userGroupColumnPosition"></param>
        private void SetUserGroupColumnPosition(List<ReferenceUpdateDataPacket> referenceUpdateDataPackets, int userGroupColumnPosition)
        {      
            foreach (var referencePacket in referenceUpdateDataPackets)
            {
                referencePacket.UserGroupColumnPosition = userGroupColumnPosition;
            }
        }

        public CanvasReferenceData()
        {
            // The workbook is taken once, when the object is built. Later lookups use that
            // workbook even if another one becomes active.
            thisWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;

        }

    }
}
