/*
 * Holds one static Logger shared by every instance of every subclass, plus per-instance
 * retry-count and fail-on-error settings exposed as properties. Replacing Logger affects all
 * instances at once.
 */
using SolleVex.Classes;

namespace SolleVex
{
    public class CanvasBase
    {
        private static Logger logger = new Logger();
        private int maxCommunicationRetries;
        private bool failOnError;

        public int MaxCommunicationRetires
        {
            get { return maxCommunicationRetries; }
            set { maxCommunicationRetries = value; }
        }

        public bool FaliOnError
        {
            get { return failOnError; }
            set { failOnError = value; }
        }
        public static Logger Logger
        {
            get 
            { 
                return logger; 
            }
            set
            {
                logger = value;
            }
        }
    }
}
