namespace SolleVex.Exceptions
{
    /// <summary>
    /// This class has no access modifier, so it is internal by default, the same as the other
    /// plugin exceptions.
    /// </summary>
    class CanvasSettingLoginException : CanvasException
    {
        /// <summary>
        /// Initializes a new instance of the CanvasSettingLoginException class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public CanvasSettingLoginException(string message)
            : base(message)
        {
        }
    }
}
