namespace SolleVex.Configuration
{
    /// <summary>
    /// The configuration's logging section. It adds nothing to LoggingBase, so it starts with the
    /// same defaults: 100 entries, rolling on, the "Canvas Log" sheet.
    /// </summary>
    public class LoggingConfiguration : LoggingBase
    {
        public LoggingConfiguration()
        {
        }
    }
}
