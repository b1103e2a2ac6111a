/*
 * Holds an elapsed time split into minutes, seconds and milliseconds as public fields.
 */
namespace SolleVex
{
    public struct SubmissionRequestStatsElapsedTime
    {
        public int minutes;
        public int seconds;
        public int milliseconds;
    }
}
