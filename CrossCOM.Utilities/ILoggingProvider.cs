/*
 * Contract for log sinks, plus the severity scale they use.
 */
using System;

namespace CrossCOM.Utilities
{
    public enum LogEventLevel
    {
        /// <summary>
        /// Values run from 0 to 6 in this order, with Verbose lowest and Off highest.
        /// </summary>
        Verbose,
        Debug,
        Information,
        Warning,
        Error,
        Fatal,
        Off
    }

    public interface ILoggingProvider
    {
        LogEventLevel LoggingLevel{ get; set; }
        void LogMessage(string message, LogEventLevel messageType);
        void LogMessage(Exception ex);
    }
}
