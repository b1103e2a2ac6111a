namespace SolleVex.Exceptions
{
    using System;

    /// <summary>
    /// Represents a base exception class for the plugin.
    /// </summary>
    internal class CanvasException : Exception
    {
        /// <summary>
        ///  Initializes a new instance of the CanvasException class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public CanvasException(string message)
            : base(message)
        {
        }
    }
}
