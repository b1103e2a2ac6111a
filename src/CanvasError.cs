namespace SolleVex
{
    /// <summary>
    /// The ErrorCode and Description of an Error element in a CanvasResult response.
    /// </summary>
    public class CanvasError
    {
        private string errorCode;
        private string errorDescription;

        public CanvasError(string errorCode, string description)
        {
            this.errorCode = errorCode;
            this.errorDescription = description;
        }

        public string ErrorCode
        {
            get { return this.errorCode; }
            set { this.errorCode = value; }
        }

        public string ErrorDescription
        {
            get { return this.errorDescription; }
            set { this.errorDescription = value; }
        }
    }
}
