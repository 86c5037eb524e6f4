/*
 * A stopwatch started at construction that reports seconds since creation or the last Reset, used
 * as an idle timer.
 */
using System.Diagnostics;

namespace CrossCOM.FocuserServer
{
    internal class Status
    {
        readonly Stopwatch stopwatch;

        internal Status()
        {
            stopwatch = new Stopwatch();
            stopwatch.Start();
        }

        internal void Reset()
        {
            stopwatch.Restart();
        }

        /// <summary>
        /// Fractional seconds, such as 1.5 after one and a half seconds.
        /// </summary>
        internal double TimeFromLastCommand => stopwatch.Elapsed.TotalSeconds;
    }
}
