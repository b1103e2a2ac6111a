using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace SolleVex
{
    /// <summary>
    /// Counters and timings of one submission import. The caller starts the stopwatch before the
    /// import; the import stops it when it writes its summary, and Elapsed reads it.
    /// Each Total...Millis is a sum of milliseconds and its Count... the number of timings added,
    /// so Total / Count is the average.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class SubmissionRequestStats
    {
        private Stopwatch stopWatch = new Stopwatch();

        private int totalPagesProcessed;
        private int totalSubmissionsProcessed;
        private int totalRowsProcessed;
        private int totalRowsWritten;
        private string firstResponseIdProcessed = "NONE";
        private string lastResponseIdProcessed = "NONE";
        private DateTime? lastResponseUploadDateTime;

        private double totalCanvasGetSubmissionsMillis;
        private int countCanvasGetSubmissions;
        private double totalXMLToDocMillis;
        private int countXMLToDoc;
        private double totalDocToSubmissionResultMillis;
        private int countDocToSubmissionResult;
        private double totalProcessMillis;
        private int countProcess;

        public void StartStopWatch()
        {
            stopWatch.Start();
        }

        public void StopStopWatch()
        {
            stopWatch.Stop();
        }

        /// <summary>
        /// Time measured so far; still growing while the stopwatch runs.
        /// </summary>
        public TimeSpan Elapsed
        {
            get { return stopWatch.Elapsed; }
        }

        public int TotalPagesProcessed { get => totalPagesProcessed; set => totalPagesProcessed = value; }
        public int TotalSubmissionsProcessed { get => totalSubmissionsProcessed; set => totalSubmissionsProcessed = value; }
        public int TotalRowsProcessed { get => totalRowsProcessed; set => totalRowsProcessed = value; }
        public int TotalRowsWritten { get => totalRowsWritten; set => totalRowsWritten = value; }
        public string FirstResponseIdProcessed { get => firstResponseIdProcessed; set => firstResponseIdProcessed = value; }
        public string LastResponseIdProcessed { get => lastResponseIdProcessed; set => lastResponseIdProcessed = value; }

        /// <summary>
        /// Creation date of the latest submission processed, whose id LastResponseIdProcessed holds; null until one is processed.
        /// </summary>
        public DateTime? LastResponseUploadDateTime { get => lastResponseUploadDateTime; set => lastResponseUploadDateTime = value; }

        public double TotalCanvasGetSubmissionsMillis { get => totalCanvasGetSubmissionsMillis; set => totalCanvasGetSubmissionsMillis = value; }
        public int CountCanvasGetSubmissions { get => countCanvasGetSubmissions; set => countCanvasGetSubmissions = value; }
        public double TotalXMLToDocMillis { get => totalXMLToDocMillis; set => totalXMLToDocMillis = value; }
        public int CountXMLToDoc { get => countXMLToDoc; set => countXMLToDoc = value; }
        public double TotalDocToSubmissionResultMillis { get => totalDocToSubmissionResultMillis; set => totalDocToSubmissionResultMillis = value; }
        public int CountDocToSubmissionResult { get => countDocToSubmissionResult; set => countDocToSubmissionResult = value; }
        public double TotalProcessMillis { get => totalProcessMillis; set => totalProcessMillis = value; }
        public int CountProcess { get => countProcess; set => countProcess = value; }

        /// <summary>
        /// Splits a millisecond count into whole minutes, the seconds left over and the
        /// milliseconds left over (fractions of a millisecond are dropped). Hours are not split
        /// out, so 3,725,250 ms gives 62 minutes, 5 seconds, 250 milliseconds.
        /// </summary>
        public SubmissionRequestStatsElapsedTime convertMsToElapsedTime(double ms)
        {
            long wholeMs = (long)ms;
            SubmissionRequestStatsElapsedTime elapsedTime = new SubmissionRequestStatsElapsedTime();
            elapsedTime.minutes = (int)(wholeMs / 60000);
            elapsedTime.seconds = (int)(wholeMs % 60000 / 1000);
            elapsedTime.milliseconds = (int)(wholeMs % 1000);
            return elapsedTime;
        }
    }
}
