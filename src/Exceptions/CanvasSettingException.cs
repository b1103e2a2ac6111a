namespace SolleVex.Exceptions
{
    /// <summary>
    /// Represents an exception for setting the plugin.
    /// </summary>
    internal class CanvasSettingException : CanvasException
    {
        /// <summary>
        /// Initializes a new instance of the CanvasSettingException class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public CanvasSettingException(string message)
            : base(message)
        {
        }
    }
}
