using SolleVex.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SolleVex.Classes
{
    /// <summary>
    /// Class to manage the result set of a CanvasDepartment object retrieved from Canvas
    /// </summary>
    public class CanvasDepartmentModel
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Class to manage the data responsible for the proxy CanvasDepartment.
    /// </summary>
    public class CanvasDepartment : CanvasApiBase, iCanvasDepartment
    {

        /// <summary>
        /// The API URL and credentials are captured when the object is created, so later
        /// configuration changes do not affect this instance.
        /// </summary>
        private string baseCanvasAPIURLToUse = CanvasApplication.Configuration.BaseCanvasAPIURL;
        private Configuration.CredentialSet credentialSetToUse = CanvasApplication.Configuration.DefaultCredentialSet;

        /// <summary>
        /// Method to get departments from Canvas using the default credential set.
        /// </summary>
        /// <returns>Collection of type CanvasDepartmentModel containing Departments associated with the default credential set</returns>
        /// <exception cref="CanvasPermissionsException">Error returned from Canvas while checking permissions</exception>
        /// <exception cref="CanvasException">Error returned from Canvas while trying to retrieve departments</exception>
        public List<CanvasDepartmentModel> GetDepartments()
        {
            const string REQUEST_URL = "departments.xml";

            var canvasRequest = new CanvasConnection
            {
                RequestUri = REQUEST_URL
            };

            var cancelAction = new CancelAction();
            bool checkedPermissions = false;

            var deptList = new List<CanvasDepartmentModel>();

            try
            {
                // checkedPermissions is local and always false here, so the permission check runs
                // on every call.
                if (!checkedPermissions)
                {
                    var permissions = new CanvasPermissions();

                    permissions.IsAsync = IsAsync;

                    //throws CanvasPermissionsException
                    permissions.checkThatExcelConnectorIsEnabled(
                        baseCanvasAPIURLToUse,
                        credentialSetToUse.Username,
                        credentialSetToUse.Password,
                        cancelAction.CancelTokenSource.Token,
                        credentialSetToUse.UseApiKey,
                        credentialSetToUse.ApiKey
                        );

                    checkedPermissions = true;
                }

                var xmlResponse = canvasRequest.GetDepartments(
                    baseCanvasAPIURLToUse,
                    credentialSetToUse.Username,
                    credentialSetToUse.Password,
                    cancelAction,
                    credentialSetToUse.UseApiKey,
                    credentialSetToUse.ApiKey
                    );

                if (xmlResponse != null)
                {
                    // Assumes a CanvasResult root. If it is missing, Element returns null and
                    // Elements throws NullReferenceException, which is not caught here. A
                    // Department with a missing or blank Name gets a null Name.
                    deptList =
                    (
                        from depts in XDocument.Parse(xmlResponse).Element("CanvasResult").Elements("Departments")
                        from dept in depts.Elements("Department")
                        select new CanvasDepartmentModel
                        {
                            Name = GetStringOrNull(dept.Element("Name")),
                        }
                    ).ToList();
                }
            }
            catch (SolleVex.Exceptions.CanvasPermissionsException ex)
            {
                // `throw ex` resets the exception's stack trace to this line.
                throw ex;
            }
            catch (SolleVex.Exceptions.CanvasException ex)
            {
                // Only the generic "REQUEST FAILURE" message is logged as a warning and replaced
                // with a departments-specific message. Other Canvas errors pass through unchanged.
                if (ex.Message.Equals("REQUEST FAILURE"))
                {
                    var exceptionMessage = string.Format("Problem getting departments");
                    CanvasBase.Logger.Log(new Log()
                    {
                        LogLevel = Log.LogLevels.WARN,
                        Message = exceptionMessage
                    }, IsAsync, false);
                    throw new SolleVex.Exceptions.CanvasException(exceptionMessage);
                }

                throw ex;
            }


            return deptList;
        }

        /// <summary>
        /// Method to check if Canvas subscription has departments enabled and the user has permission to access
        /// </summary>
        /// <returns>True if departments enabled and user has permission. False otherwise</returns>
        public bool HasDepartmentsEnabled()
        {
            const string REQUEST_URL = "departments.xml";

            var canvasRequest = new CanvasConnection
            {
                RequestUri = REQUEST_URL
            };

            var cancelAction = new CancelAction();
            bool checkedPermissions = false;

            var deptList = new List<CanvasDepartmentModel>();

            try
            {
                if (!checkedPermissions)
                {
                    var permissions = new CanvasPermissions();

                    permissions.IsAsync = IsAsync;

                    //throws CanvasPermissionsException
                    permissions.checkThatExcelConnectorIsEnabled(
                        baseCanvasAPIURLToUse,
                        credentialSetToUse.Username,
                        credentialSetToUse.Password,
                        cancelAction.CancelTokenSource.Token,
                        credentialSetToUse.UseApiKey,
                        credentialSetToUse.ApiKey
                        );

                    checkedPermissions = true;
                }

                var xmlResponse = canvasRequest.GetDepartments(
                    baseCanvasAPIURLToUse,
                    credentialSetToUse.Username,
                    credentialSetToUse.Password,
                    cancelAction,
                    credentialSetToUse.UseApiKey,
                    credentialSetToUse.ApiKey
                    );

                if (xmlResponse != null)
                {
                    deptList =
                    (
                        from depts in XDocument.Parse(xmlResponse).Element("CanvasResult").Elements("Departments")
                        from dept in depts.Elements("Department")
                        select new CanvasDepartmentModel
                        {
                            Name = GetStringOrNull(dept.Element("Name")),
                        }
                    ).ToList();
                }

                if (deptList.Count == 0)
                {
                    return false;
                }
                else if (deptList.Count == 1)
                {
                    // Exact, case-sensitive match. A renamed or null-named single department
                    // counts as enabled.
                    if (deptList[0].Name == "First Department") //The default department name
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }


            }
            catch (SolleVex.Exceptions.CanvasPermissionsException ex)
            {
                throw ex;
            }
            catch (SolleVex.Exceptions.CanvasException ex)
            {
                if (ex.Message.Equals("REQUEST FAILURE"))
                {
                    var exceptionMessage = string.Format("Problem getting departments");
                    CanvasBase.Logger.Log(new Log()
                    {
                        LogLevel = Log.LogLevels.WARN,
                        Message = exceptionMessage
                    }, IsAsync, false);
                    throw new SolleVex.Exceptions.CanvasException(exceptionMessage);
                }

                throw ex;
            }
        }

        /// <summary>
        /// Method to transform string value to a int or NULL value if empty string or white space
        /// </summary>
        /// <param name="xmlElement">XML XElement xmlElement to transform</param>
        /// <returns>int value from string or null</returns>
        private int? GetIntegerOrNull(XElement xmlElement)
        {
            if (xmlElement != null)
            {
                if (String.IsNullOrWhiteSpace(xmlElement.Value))
                {
                    return null;
                }
                else
                {
                    return Convert.ToInt32(xmlElement.Value);
                }
            }

            return null;
        }


        /// <summary>
        /// Method to transform string value to a string or NULL value if empty string or white space
        /// </summary>
        /// <param name="xmlElement">XML XElement xmlElement to transform</param>
        /// <returns>string value from string or null</returns>
        private string GetStringOrNull(XElement xmlElement)
        {
            // A missing element and a blank value both yield null, so callers cannot tell them
            // apart. Non-blank values are returned untrimmed.
            if (xmlElement != null)
            {
                if (String.IsNullOrWhiteSpace(xmlElement.Value))
                {
                    return null;
                }
                else
                {
                    return xmlElement.Value;
                }
            }

            return null;
        }
    }
}
