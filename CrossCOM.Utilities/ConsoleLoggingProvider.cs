/*
 * Writes log output to standard output, one line per call, whatever the level; the exception
 * overload prints only the exception's Message.
 */
using System;

namespace CrossCOM.Utilities
{
    public class ConsoleLoggingProvider : ILoggingProvider
    {
        public LogEventLevel LoggingLevel { get; set; }

        public void LogMessage(Exception ex)
        {
            Console.WriteLine(ex.Message);
        }

        public void LogMessage(string message, LogEventLevel messageType)
        {
            Console.WriteLine(message);
        }
    }
}
