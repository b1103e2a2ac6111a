using System;
using System.Collections.Generic;

namespace SolleVex.Configuration
{
    /// <summary>
    /// The add-in's configuration for one workbook, as kept on the configuration worksheet. The
    /// optional settings keep a Set flag and read as their defaults while it is false; the writer
    /// writes only the ones that are set.
    /// </summary>
    public class Configuration : ConfigurationElementBase, IConfiguration
    {
        /// <summary>
        /// Empty until read or set, never null, so Write can compare it without a null check.
        /// </summary>
        private String version = "";
        private bool isActivated = false;
        private bool isActivating = false;
        private String password;
        private Dictionary<string, CredentialSet> credentialSets = new Dictionary<string, CredentialSet>();

        /// <summary>
        /// An empty set stands in until a default set is given, so DefaultCredentialSet is never
        /// null; DefaultCredentialSetSet tells it apart from a real one.
        /// </summary>
        private CredentialSet defaultCredentialSet = new CredentialSet();
        private bool defaultCredentialSetSet = false;

        private bool? failOnHookError = WorksheetConfigurationStoreConstants.CONFIG_DEFAULT_FAIL_ON_HOOK_ERROR;
        private bool failOnHookErrorSet = false;
        private int? maxCommunicationsRetries = WorksheetConfigurationStoreConstants.CONFIG_DEFAULT_MAX_COMMUNICATIONS_RETRIES;
        private bool maxCommunicationsRetriesSet = false;
        private String baseCanvasAPIURL = WorksheetConfigurationStoreConstants.CONFIG_DEFAULT_BASE_CANVAS_API_URL;
        private bool baseCanvasAPIURLSet = false;
        private bool continueFromLast = false;

        private List<ReferenceUpdateRequest> referenceUpdateRequests = new List<ReferenceUpdateRequest>();
        private Dictionary<string, IRequest> requests = new Dictionary<string, IRequest>();
        private List<MenuSection> menuSections = new List<MenuSection>();

        /// <summary>
        /// Null until the logger first needs it; the worksheet does not hold it.
        /// </summary>
        private LoggingConfiguration loggingConfiguration;

        /// <summary>
        /// True gives the default sample configuration written to a new configuration worksheet:
        /// the current version, the default password and one default credential set, with the
        /// optional settings set to their defaults. False gives an empty configuration for the
        /// reader to fill.
        /// </summary>
        public Configuration(bool defaultConfiguration)
        {
            if (defaultConfiguration)
            {
                this.Version = WorksheetConfigurationStoreConstants.CONFIG_VERSION;
                this.Password = WorksheetConfigurationStoreConstants.CONFIG_DEFAULT_PASSWORD;

                CredentialSet credentialSet = new CredentialSet();
                credentialSet.Name = WorksheetConfigurationStoreConstants.CONFIG_DEFAULT_CS_NAME;
                credentialSet.Username = WorksheetConfigurationStoreConstants.CONFIG_DEFAULT_CS_USERNAME;
                credentialSet.Password = WorksheetConfigurationStoreConstants.CONFIG_DEFAULT_CS_PASSWORD;
                credentialSet.Description = WorksheetConfigurationStoreConstants.CONFIG_DEFAULT_CS_DESCRIPTION;
                credentialSet.DefaultCredential = true;
                this.DefaultCredentialSet = credentialSet;

                this.FailOnHookError = WorksheetConfigurationStoreConstants.CONFIG_DEFAULT_FAIL_ON_HOOK_ERROR;
                this.MaxCommunicationsRetries = WorksheetConfigurationStoreConstants.CONFIG_DEFAULT_MAX_COMMUNICATIONS_RETRIES;
                this.BaseCanvasAPIURL = WorksheetConfigurationStoreConstants.CONFIG_DEFAULT_BASE_CANVAS_API_URL;
            }
        }

        public String Version
        {
            get
            {
                return this.version;
            }
            set
            {
                this.version = value;
            }
        }

        public Boolean IsActivated
        {
            get
            {
                return this.isActivated;
            }
            set
            {
                this.isActivated = value;
            }
        }

        /// <summary>
        /// True while the settings dialog is logging in for the first time.
        /// </summary>
        public Boolean IsActivating
        {
            get
            {
                return this.isActivating;
            }
            set
            {
                this.isActivating = value;
            }
        }

        public String Password
        {
            get
            {
                return this.password;
            }
            set
            {
                this.password = value;
            }
        }

        /// <summary>
        /// Keyed by set name, the default set included, since the writer writes only these.
        /// </summary>
        public Dictionary<string, CredentialSet> CredentialSets
        {
            get
            {
                return this.credentialSets;
            }
        }

        public CredentialSet DefaultCredentialSet
        {
            get
            {
                return this.defaultCredentialSet;
            }
            set
            {
                // Null restores an empty set and clears the flag. The reader hands the default set
                // only to this property, while the writer writes only CredentialSets, so the
                // default set is also kept there under its name for it to be written back.
                setOptProp(ref this.defaultCredentialSet, ref this.defaultCredentialSetSet,
                    value, new CredentialSet());
                if (this.defaultCredentialSetSet)
                {
                    this.credentialSets[value.Name] = value;
                }
            }
        }

        public Boolean DefaultCredentialSetSet
        {
            get
            {
                return this.defaultCredentialSetSet;
            }
        }

        public bool? FailOnHookError
        {
            get
            {
                return this.failOnHookError;
            }
            set
            {
                setOptProp(ref this.failOnHookError, ref this.failOnHookErrorSet,
                    value, WorksheetConfigurationStoreConstants.CONFIG_DEFAULT_FAIL_ON_HOOK_ERROR);
            }
        }

        public Boolean FailOnHookErrorSet
        {
            get
            {
                return this.failOnHookErrorSet;
            }
        }

        /// <summary>
        /// Reads as the default of 3 while unset, as the submission download retries up to this
        /// many times.
        /// </summary>
        public int? MaxCommunicationsRetries
        {
            get
            {
                return this.maxCommunicationsRetries;
            }
            set
            {
                setOptProp(ref this.maxCommunicationsRetries, ref this.maxCommunicationsRetriesSet,
                    value, WorksheetConfigurationStoreConstants.CONFIG_DEFAULT_MAX_COMMUNICATIONS_RETRIES);
            }
        }

        public Boolean MaxCommunicationsRetriesSet
        {
            get
            {
                return this.maxCommunicationsRetriesSet;
            }
        }

        /// <summary>
        /// Reads as the default service address while unset; requests fall back to it when they
        /// name no address of their own.
        /// </summary>
        public String BaseCanvasAPIURL
        {
            get
            {
                return this.baseCanvasAPIURL;
            }
            set
            {
                setOptProp(ref this.baseCanvasAPIURL, ref this.baseCanvasAPIURLSet,
                    value, WorksheetConfigurationStoreConstants.CONFIG_DEFAULT_BASE_CANVAS_API_URL);
            }
        }

        public Boolean BaseCanvasAPIURLSet
        {
            get
            {
                return this.baseCanvasAPIURLSet;
            }
        }

        public bool ContinueFromLast
        {
            get
            {
                return this.continueFromLast;
            }
            set
            {
                this.continueFromLast = value;
            }
        }

        public List<ReferenceUpdateRequest> ReferenceUpdateRequests
        {
            get
            {
                return this.referenceUpdateRequests;
            }
        }

        /// <summary>
        /// Every named request, keyed by its name.
        /// </summary>
        public Dictionary<string, IRequest> Requests
        {
            get
            {
                return this.requests;
            }
        }

        public List<MenuSection> MenuSections
        {
            get
            {
                return this.menuSections;
            }
        }

        /// <summary>
        /// Case-sensitive, like the reader's other duplicate checks.
        /// </summary>
        public bool menuSectionExists(string name)
        {
            foreach (MenuSection menuSection in this.menuSections)
            {
                if (menuSection.Name.Equals(name))
                {
                    return true;
                }
            }
            return false;
        }

        public LoggingConfiguration LoggingConfiguration
        {
            get
            {
                return this.loggingConfiguration;
            }
            set
            {
                this.loggingConfiguration = value;
            }
        }
    }
}
