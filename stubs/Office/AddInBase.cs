// Stand-in for the Office tools' add-in base class written for this project, not Microsoft's
// assembly. The host creates the add-in, gives it the Application, then calls the hooks below in
// the order Office does: Start, then Ribbon and AutomationObject.

using System;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools
{
    public abstract class AddInBase
    {
        public event EventHandler Startup;

        protected virtual IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return null;
        }

        protected virtual object RequestComAddInAutomationService()
        {
            return null;
        }

        // Host hooks.
        public void Start()
        {
            Startup?.Invoke(this, EventArgs.Empty);
        }

        public IRibbonExtensibility Ribbon => CreateRibbonExtensibilityObject();

        public object AutomationObject => RequestComAddInAutomationService();
    }
}
