/*
 * Retrieves forms from the server and turns the forms.xml response into CanvasForm objects. Each
 * public fetch method creates a fresh CanvasConnection pointed at forms.xml and first runs
 * CanvasPermissions.checkThatExcelConnectorIsEnabled with the same credentials. It then calls
 * GetForms and parses the body with ConvertRawtoObject. A fresh connection is needed on every call
 * because GetForms appends its query to RequestUri, so a reused one would still carry the previous
 * query.
 */
using SolleVex.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using SolleVex.Configuration;
using System.Data;
using Microsoft.Office.Interop.Excel;

namespace SolleVex
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class CanvasFormsData : CanvasApiBase
    {
        private CanvasDepartment canvasDepartment;
    
        public CanvasFormsData()
        {
            canvasDepartment = new CanvasDepartment();
        }

        /// <summary>
        /// True when the server lists at least one form for formName; a null formName sends no name
        /// filter, so any listed form makes the result true.
        /// </summary>
        public Boolean FormExists(string url, string username, string password, string formName, CancellationToken cancellationToken, bool useApiKey, string apiKey)
        {
            string rawresult = string.Empty;
            CanvasConnection canvasConnection = new CanvasConnection();
            canvasConnection.RequestUri = "forms.xml";
            // The permission check runs before the form request on every call, with this object's
            // IsAsync copied across.
            CanvasPermissions canvasPermissions = new CanvasPermissions { IsAsync = IsAsync };
            canvasPermissions.checkThatExcelConnectorIsEnabled(url, username, password, cancellationToken, useApiKey, apiKey);
            CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = "Connecting" }, IsAsync);
            rawresult = canvasConnection.GetForms(url, username, password, cancellationToken, null, useApiKey, apiKey, formName);
            List<CanvasForm> forms = ConvertRawtoObject(rawresult);
            CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = "Completed Test Connect" }, IsAsync);
            if (forms.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Returns the first parsed form, or null when the response lists none; when several forms
        /// match, only the first in document order is returned.
        /// </summary>
        public CanvasForm GetForm(string url, string username, string password, string formName, CancellationToken cancellationToken, bool useApiKey, string apiKey)
        {
            string rawresult = string.Empty;
            CanvasConnection canvasConnection = new CanvasConnection();
            canvasConnection.RequestUri = "forms.xml";
            CanvasPermissions canvasPermissions = new CanvasPermissions { IsAsync = IsAsync };
            canvasPermissions.checkThatExcelConnectorIsEnabled(url, username, password, cancellationToken, useApiKey, apiKey);
            CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = "Connecting" }, IsAsync);
            rawresult = canvasConnection.GetForms(url, username, password, cancellationToken, null, useApiKey, apiKey, formName);
            CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = "Completed Test Connect" }, IsAsync);
            List<CanvasForm> canvasForms = ConvertRawtoObject(rawresult);
            if (canvasForms.Count > 0)
            {
                return canvasForms[0];
            }
            else
            {
                return null;
            }
        }
        public List<CanvasForm> GetAllFormsData(string url, string username, string password, CancellationToken cancellationToken, bool useApiKey, string apiKey)
        {
            List<CanvasForm> allForms = new List<CanvasForm>();

            // Get forms for department
            string department = "all";

            // The literal "all" contains no & or #, so GetForms appends it as &department=all.
            allForms.AddRange(GetFormsData(url, username, password, cancellationToken, department, useApiKey, apiKey));
            return allForms;
        }

        public List<CanvasForm> GetFormsData(string url, string username, string password, CancellationToken cancellationToken, string department, bool useApiKey, string apiKey)
        {
            string RawResult = string.Empty;
            CanvasConnection canvasConnection = new CanvasConnection();
            canvasConnection.RequestUri = "forms.xml";
            CanvasPermissions canvasPermissions = new CanvasPermissions { IsAsync = IsAsync };
            canvasPermissions.checkThatExcelConnectorIsEnabled(url, username, password, cancellationToken, useApiKey, apiKey);
            CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = "Connecting" }, IsAsync);
            RawResult = canvasConnection.GetForms(url, username, password, cancellationToken, department, useApiKey, apiKey);
            List<CanvasForm> canvasFormList = ConvertRawtoObject(RawResult);
            CanvasBase.Logger.Log(new Log { LogLevel = Log.LogLevels.INFO, Message = "Completed Test Connect" }, IsAsync);
            return canvasFormList;
        }

        /// <summary>
        /// Maps every child element of CanvasResult/Forms, whatever its name, to a CanvasForm: Id,
        /// GUID and OriginatingLibraryTemplateId come from attributes, and Name, Status and Version
        /// come from child elements. A missing attribute or element raises NullReferenceException,
        /// and a non-numeric Id or Version makes Convert.ToInt32 throw FormatException. Nothing is
        /// caught, so one bad form fails the whole list, and an empty Forms element yields an empty
        /// list.
        /// </summary>
        public List<CanvasForm> ConvertRawtoObject(string rawForms)
        {
            return XDocument.Parse(rawForms).Element("CanvasResult").Element("Forms").Elements()
                                 .Select(form => new CanvasForm
                                {
                                    Id = Convert.ToInt32(form.Attribute("Id").Value),
                                    FormGuid = form.Attribute("GUID").Value,
                                    OriginatingLibraryTemplateId = form.Attribute("OriginatingLibraryTemplateId").Value,
                                    Name = form.Element("Name").Value,
                                    Status = form.Element("Status").Value,
                                    Version = Convert.ToInt32(form.Element("Version").Value),
                                 }
                             ).ToList();
        }
    }
}
