/*
 * Holds mutable per-application request state: a name, a request kind, the last end second, the
 * last response ID and a storage row. Each value is a plain field behind a get/set property, with
 * no validation or synchronization.
 */
namespace SolleVex.Configuration
{
    using log4net;
    using System.Collections.Concurrent;


    public class ApplicationRequestHistory
    {
        /// <summary>
        /// UNKNOWN is 0, so a history built with the parameterless constructor reports UNKNOWN
        /// until RequestType is set.
        /// </summary>
        public enum REQUEST_TYPE
        {
            UNKNOWN = 0, 
            SUBMISSION = 1,
            REFERENCE = 2,
            DISPATCH = 3
        }
 
        /// <summary>
        /// The empty-string defaults here and on lastResponseID mean getters return "" rather than
        /// null on a parameterless instance.
        /// </summary>
        private string applicationName = "";
        private REQUEST_TYPE requestType;
        private long lastEndSecond;
        private string lastResponseID = "";
        private int storageRow = 0;


        public ApplicationRequestHistory()
        {
        }

        /// <summary>
        /// A null applicationName passed here replaces the "" default. An omitted storageRow stays
        /// 0.
        /// </summary>
        public ApplicationRequestHistory(string applicationName, REQUEST_TYPE requestType, int storageRow = 0)
        {
            this.applicationName = applicationName;
            this.requestType = requestType; 
            this.storageRow = storageRow;
        }

        public string ApplicationName
        {
            get { return this.applicationName; }
            set { this.applicationName = value; }
        }

        public REQUEST_TYPE RequestType
        {
            get { return this.requestType; }
            set { this.requestType = value; }
        }
        public long LastEndSecond
        {
            get { return this.lastEndSecond; }
            set { this.lastEndSecond = value; }
        }

        public string LastResponseID
        {
            get { return this.lastResponseID; }
            set { this.lastResponseID = value; }
        }

        public int StorageRow
        {
            get { return this.storageRow; }
            set { this.storageRow = value; }
        }
    }
}
