namespace SolleVex.Exceptions
{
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
