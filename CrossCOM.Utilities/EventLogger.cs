using System;
using System.Diagnostics;
using CrossCOM.Utilities;

namespace Jalrobex
{
    /// <summary>
    /// Writes driver and client messages to the trace listeners of the process.
    /// </summary>
    public static class EventLogger
    {
        public static void LogMessage(string message, TraceLevel level)
        {
            Trace.WriteLine(DateTime.Now.ToString("s") + " " + level + ": " + message);
        }

        public static void LogMessage(Exception ex)
        {
            LogMessage(ex.ToString(), TraceLevel.Error);
        }
    }

    /// <summary>
    /// Passes the messages at or above LoggingLevel on to EventLogger.
    /// </summary>
    public class EventLoggerInstance : ILoggingProvider
    {
        public LogEventLevel LoggingLevel { get; set; } = LogEventLevel.Information;

        public void LogMessage(string message, LogEventLevel messageType)
        {
            if (messageType < LoggingLevel) return;
            EventLogger.LogMessage(message, messageType >= LogEventLevel.Error ? TraceLevel.Error : messageType == LogEventLevel.Warning ? TraceLevel.Warning : TraceLevel.Info);
        }

        public void LogMessage(Exception ex)
        {
            EventLogger.LogMessage(ex);
        }
    }
}
