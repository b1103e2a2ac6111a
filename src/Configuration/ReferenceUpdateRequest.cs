using System.Collections.Generic;

namespace SolleVex.Configuration
{
    /// <summary>
    /// A reference data upload of one or more worksheets. The service address and credential set
    /// are optional: while their Set flags are false, the configuration's own address and default
    /// credential set are used.
    /// </summary>
    public class ReferenceUpdateRequest : ConfigurationElementBase, IRequest
    {
        private string name = "";
        private string baseCanvasAPIURL = null;
        private bool baseCanvasAPIURLSet = false;
        private string credentialSetName = null;
        private bool credentialSetNameSet = false;
        private List<ReferenceUpdateWorksheet> worksheets = new List<ReferenceUpdateWorksheet>();

        public Request.RequestType Type
        {
            get
            {
                return Request.RequestType.ReferenceUpdate;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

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
        public List<ReferenceUpdateWorksheet> Worksheets
        {
            get
            {
                return this.worksheets;
            }
        }
    }
}
