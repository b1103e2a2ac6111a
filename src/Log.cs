/*
 * Holds log entries as a level plus a message that is stamped with the local time when it is set,
 * and routes each entry to listeners. Logger.Log can pause briefly, then report the entry through
 * the application's async progress reporter when both the caller and the application ask for it,
 * then raise the application's status-message event with the entry wrapped in LogEventArgs. The
 * Rolling setter writes its value into the application configuration and persists that
 * configuration each time it is set.
 */
using System;
using log4net;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.IO.Compression;
using System.Configuration;
using System.Threading;
using System.Net.Http;
using System.Net.NetworkInformation;

namespace SolleVex
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class Log
    {
        public enum LogLevels { ERROR, WARN, INFO, DEBUG, TEST };
        LogLevels logLevel;
        string message;

        public LogLevels LogLevel
        {
            get
            {
                return logLevel;
            }
            set
            {
                logLevel = value;
            }
        }

        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                DateTime t = DateTime.Now;


                // The stored text is the local time in 12-hour form with AM/PM, then a space, then
                // the value; a time of 14:05:09 appears as 02:05:09 PM. The getter returns the
                // stamped text, so reading Message and assigning it back adds a second stamp.
                message = String.Format("{0} {1}", t.ToString("MM/dd/yyyy hh:mm:ss tt"), value);
            }
        }
    }

    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class LogEventArgs : EventArgs
    {
        public LogEventArgs(Log log)
        {
            _log = log;
        }

        private Log _log;
        public Log Log
        {
            get
            {

                return _log;
            }
        }

    }
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class Logger : Configuration.LoggingBase
    {
        bool rolling = true;
        public override bool Rolling
        {
            get
            {
                return rolling;
            }
            set
            {
                rolling = value;
                // A missing logging section is created before it is written to, so the assignment
                // below never hits a null section.
                if (CanvasApplication.Configuration.LoggingConfiguration == null)
                {
                    CanvasApplication.Configuration.LoggingConfiguration = new Configuration.LoggingConfiguration();
                }
                CanvasApplication.Configuration.LoggingConfiguration.Rolling = value;
                // The whole configuration is written on every assignment, not only when the value
                // changes.
                CanvasApplication.ConfigurationStore.Write(CanvasApplication.Configuration);
            }
        }

        List<Log> logList = new List<Log>();
        public List<Log> LogList
        {
            get
            {
                return logList;
            }
        }

        public void LogBlank(Log.LogLevels logLevel, bool notifyProgressAsync, bool pause = false)
        {
            // The empty message still gets the timestamp prefix, so the entry shows only the time
            // and a trailing space.
            this.Log(new Log { LogLevel = logLevel, Message = "" }, notifyProgressAsync, pause);
        }

        public void Log(Log log, bool notifyProgressAsync, bool pause = false)
        {
            if (pause)
            {
                // A 1 ms sleep yields the thread before the entry is reported.
                System.Threading.Thread.Sleep(1);
            }
            // Both the caller's flag and the application-wide NotifyAsync must be true. A new
            // StatusProgressAsync is built for each report, so earlier reports keep their own
            // object.
            if (notifyProgressAsync && CanvasApplication.NotifyAsync)
            {
                CanvasApplication.StatusProgressAsync = new StatusProgressAsync();
                CanvasApplication.StatusProgressAsync.LogMessage = log;
                CanvasApplication.IProgressStatusProgressAsync.Report(CanvasApplication.StatusProgressAsync);
            }

            // The handler is copied to a local before the null check, so an unsubscribe between
            // the check and the call cannot lead to invoking null.
            EventHandler<LogEventArgs> handler = CanvasApplication.OnStatusMessageLogged;
            if (handler != null)
            {
                handler(this, new LogEventArgs(log));
            }
        }
    }
}
