using System;

namespace SolleVex
{
    /// <summary>
    /// Converts between DateTime and Unix time, the whole seconds since 1970-01-01 00:00:00 UTC
    /// used by the submissions request and the request history.
    /// </summary>
    public static class UnixTimeUtility
    {
        private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// A Utc date is taken as it is; a Local or Unspecified one (DateTime.Now, the date
        /// pickers) is taken as local time. Fractions of a second are dropped.
        /// </summary>
        public static long ConvertToUnixTimestamp(DateTime date)
        {
            return (long)Math.Floor((date.ToUniversalTime() - epoch).TotalSeconds);
        }

        /// <summary>
        /// Returns a date of kind Utc.
        /// </summary>
        public static DateTime ConvertToUtcDateTime(long unixTimestamp)
        {
            return epoch.AddSeconds(unixTimestamp);
        }

        /// <summary>
        /// Returns a date of kind Local, in the machine's time zone.
        /// </summary>
        public static DateTime ConvertToLocalDateTime(long unixTimestamp)
        {
            return ConvertToUtcDateTime(unixTimestamp).ToLocalTime();
        }
    }
}
