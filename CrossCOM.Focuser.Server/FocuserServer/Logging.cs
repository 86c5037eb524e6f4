/*
 * Holds the one shared logger that server code writes messages and exceptions through, a
 * ConsoleLoggingProvider.
 */
using CrossCOM.Utilities;

namespace CrossCOM.FocuserServer
{
    internal static class Logging
    {
        internal static ILoggingProvider Logger { get; private set; } = new ConsoleLoggingProvider();
    }
}
