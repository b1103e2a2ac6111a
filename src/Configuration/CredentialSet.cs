namespace SolleVex.Configuration
{
    /// <summary>
    /// One named login for the Canvas service, with the proxy it goes through. The strings start
    /// empty, never null, as they read back from the configuration sheet when left empty.
    /// </summary>
    public class CredentialSet : ConfigurationElementBase
    {
        private string name = "";
        private string username = "";
        private string password = "";
        private string apiKey = "";
        private bool useApiKey = false;

        private string description = null;
        private bool descriptionSet = false;

        /// <summary>
        /// DefaultCredential reads false while DefaultCredentialSet stays false, so a set read
        /// without a Default row counts as not the default one.
        /// </summary>
        private bool? defaultCredential = false;
        private bool defaultCredentialSet = false;

        private bool proxyEnabled = false;
        private string proxyServer = "";
        private int proxyPort = 0;
        private string proxyDomain = "";
        private string proxyUsername = "";
        private string proxyPassword = "";

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public string Username
        {
            get { return this.username; }
            set { this.username = value; }
        }

        public string Password
        {
            get { return this.password; }
            set { this.password = value; }
        }

        public string ApiKey
        {
            get { return this.apiKey; }
            set { this.apiKey = value; }
        }

        public bool UseApiKey
        {
            get { return this.useApiKey; }
            set { this.useApiKey = value; }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                setOptProp(ref this.description, ref this.descriptionSet, value, null);
            }
        }

        public bool DescriptionSet
        {
            get
            {
                return this.descriptionSet;
            }
        }

        public bool? DefaultCredential
        {
            get
            {
                return this.defaultCredential;
            }
            set
            {
                // Assigning null restores false and clears DefaultCredentialSet, so the value is
                // never null.
                setOptProp(ref this.defaultCredential, ref this.defaultCredentialSet, value, false);
            }
        }

        public bool DefaultCredentialSet
        {
            get
            {
                return this.defaultCredentialSet;
            }
        }

        public bool ProxyEnabled
        {
            get { return this.proxyEnabled; }
            set { this.proxyEnabled = value; }
        }

        public string ProxyServer
        {
            get { return this.proxyServer; }
            set { this.proxyServer = value; }
        }

        /// <summary>
        /// Zero until set, which the settings dialog rejects when the proxy is enabled.
        /// </summary>
        public int ProxyPort
        {
            get { return this.proxyPort; }
            set { this.proxyPort = value; }
        }

        public string ProxyDomain
        {
            get { return this.proxyDomain; }
            set { this.proxyDomain = value; }
        }

        public string ProxyUsername
        {
            get { return this.proxyUsername; }
            set { this.proxyUsername = value; }
        }

        public string ProxyPassword
        {
            get { return this.proxyPassword; }
            set { this.proxyPassword = value; }
        }
    }
}
