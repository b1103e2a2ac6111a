namespace SolleVex.Configuration
{
    /// <summary>
    /// Holds the kinds of request a configuration can name; IRequest.Type reports one of them.
    /// </summary>
    public static class Request
    {
        public enum RequestType
        {
            ReferenceUpdate
        }
    }
}
