/*
 * Checks whether a remote service reports the connector as enabled. The check points the inherited
 * RequestUri at the configured permissions path, fetches the raw XML with the caller's
 * credentials, and throws CanvasException when the fetch fails or CanvasPermissionsException when
 * the XML does not say enabled.
 */
using log4net;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Web;
using System.Xml.Linq;

namespace SolleVex
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class CanvasPermissions : CanvasApiBase
    {
        public void checkThatExcelConnectorIsEnabled(String url, String username, String password, CancellationToken cancellationToken, Boolean useApiKey, String apiKey)
        {
            RequestUri = Configuration.WorksheetConfigurationStoreConstants.CONFIG_DEFAULT_PERMISSIONS_CHECK_URI;
            string rawPermissions = getExcelConnectorPermissions(url, username, password, cancellationToken, useApiKey, apiKey);
            // getExcelConnectorPermissions logs the reason of a failure and answers "proxyfail".
            if (rawPermissions == "proxyfail")
            {
                throw new Exceptions.CanvasException("The service could not be reached or refused the request; the log shows the reason.");
            }
            if (!ConvertRawtoObject(rawPermissions))
            {
                throw new Exceptions.CanvasPermissionsException();
            }
        }

        public bool ConvertRawtoObject(string rawPermissions)
        {

            // Reads the first Enabled element under the root CanvasResult; malformed XML makes
            // Parse throw, and a root with another name throws NullReferenceException.
            string permissionState = (from enabledAttribute in XDocument.Parse(rawPermissions).Element("CanvasResult").Elements("Enabled") select enabledAttribute.Value).FirstOrDefault();
            bool toReturn = false;

            // The match is exact and case-sensitive, so "True", padded text or a missing Enabled
            // element all yield false.
            if(permissionState != null && permissionState.Equals("true"))
            {
                toReturn = true;
            }

            return toReturn;
        }
    }
}
