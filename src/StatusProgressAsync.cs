namespace SolleVex
{
    /// <summary>
    /// One progress report carrying a single log entry; Log.Log creates a new one per entry and
    /// hands it to the dialogs' Progress handlers.
    /// </summary>
    public class StatusProgressAsync
    {
        private Log logMessage;

        public StatusProgressAsync()
        {
        }

        public Log LogMessage
        {
            get { return this.logMessage; }
            set { this.logMessage = value; }
        }
    }
}
