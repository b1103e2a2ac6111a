/*
 * Declares an IDispatch-only COM interface with a fixed GUID for building submission data from an
 * import request and for processing XML elements into row cells.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using SolleVex.Configuration;

namespace SolleVex
{
    [ComVisible(true)]
    [Guid("3DC5AC9F-4D45-47D8-B3BA-8BAEA53F0FFF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface iCanvasSubmissionData
    {
        /// <summary>
        /// Returns the submission data as a string, given stats, a cancel action and a department
        /// list.
        /// </summary>
        string GetSubmissionData(SubmissionImportRequest submissionRequest, SubmissionRequestStats stats, CancelAction cancelAction, System.Collections.Generic.List<Classes.CanvasDepartmentModel> depatmentsList);

        void Process(List<string> columnIDPrefixArrayList, XElement element, List<Cell> rowCells, Submission submission, bool writeRow, bool firstResponseGroupColumn);

    }
}
