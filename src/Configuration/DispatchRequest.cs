using System.Collections.Generic;

namespace SolleVex.Configuration
{
    /// <summary>
    /// A dispatch upload of one or more worksheets. The service address and credential set are
    /// optional: while their Set flags are false, the configuration's own address and default
    /// credential set are used.
    /// </summary>
    public class DispatchRequest : ConfigurationElementBase
    {
        private string baseCanvasAPIURL = null;
        private bool baseCanvasAPIURLSet = false;
        private string credentialSetName = null;
        private bool credentialSetNameSet = false;
        private List<DispatchRequestWorksheet> worksheets = new List<DispatchRequestWorksheet>();

        public string BaseCanvasAPIURL
        {
            get
            {
                return this.baseCanvasAPIURL;
            }
            set
            {
                setOptProp(ref this.baseCanvasAPIURL, ref this.baseCanvasAPIURLSet, value, null);
            }
        }

        public bool BaseCanvasAPIURLSet
        {
            get
            {
                return this.baseCanvasAPIURLSet;
            }
        }

        public string CredentialSetName
        {
            get
            {
                return this.credentialSetName;
            }
            set
            {
                setOptProp(ref this.credentialSetName, ref this.credentialSetNameSet, value, null);
            }
        }

        public bool CredentialSetNameSet
        {
            get
            {
                return this.credentialSetNameSet;
            }
        }

        /// <summary>
        /// No setter: callers add to this one list, which always exists.
        /// </summary>
        public List<DispatchRequestWorksheet> Worksheets
        {
            get
            {
                return this.worksheets;
            }
        }
    }
}
