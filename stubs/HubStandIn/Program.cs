// Entry point of the stand-in for the two-focuser hub device (a device that is not rebuilt here).
// It answers the hub's text protocol on 127.0.0.1 only: port 9760 (wired) and 9761 (WiFi).
using System;
using System.Threading;

namespace HubStandIn
{
    /// <summary>
    /// Starts the stand-in hub and keeps it running until the process is killed. Stdin is not
    /// read, so the program can run with no stdin at all.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            using (Hub.Start())
            {
                Console.WriteLine("Hub stand-in listening on 127.0.0.1:9760 and 127.0.0.1:9761");
                Console.Out.Flush();
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
