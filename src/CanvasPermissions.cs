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
            return;
        }

        public bool ConvertRawtoObject(string rawPermissions)
        {

            string permissionState = (from enabledAttribute in XDocument.Parse(rawPermissions).Element("CanvasResult").Elements("Enabled") select enabledAttribute.Value).FirstOrDefault();
            bool toReturn = false;

            if(permissionState != null && permissionState.Equals("true"))
            {
                toReturn = true;
            }

            return toReturn;
        }
    }
}
