namespace SolleVex.Exceptions
{
    /// <summary>
    /// Represents an permissions exception for setting the plugin.
    /// </summary>
    internal class CanvasPermissionsException : CanvasException
    {
        /// <summary>
        /// Initializes a new instance of the CanvasPermissionsException class.
        /// </summary>
        public CanvasPermissionsException()
            : base("Business Insights is not enabled for your account.  Contact SelriTec to enable Business Insights.")
        {
        }
    }
}
