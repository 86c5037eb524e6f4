/*
 * Checks whether the focuser service answers over HTTP and launches the bundled server executable
 * when it doesn't. The probe URL is built from the same settings as ApiAccess's base address, with
 * the default-instance path added.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;

namespace ServerAccess
{
    public static class NetworkHelpers
    {
        /// <summary>
        /// Only the Mono runtime defines this type, so the test chooses the server file name
        /// without .exe.
        /// </summary>
        internal static bool IsMono { get; } = Type.GetType("Mono.Runtime") != null;

        public static bool RemoteFileExists(string url, int timeout = 3000)
        {
            try
            {
                var request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "GET";
                request.Timeout = timeout;
                var response = request.GetResponse() as HttpWebResponse;
                response.Close();
                // Only status 200 counts as found. Error statuses, timeouts and refused
                // connections make HttpWebRequest throw, and every exception gives false.
                return (response.StatusCode == HttpStatusCode.OK);
            }
            catch
            {
                return false;
            }
        }



        public static bool TryStartServer(string testpath)
        {
            var process = new Process
            {
                StartInfo =
                {
                    WorkingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                }
            };




            var folder = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Server");

            if (!IsMono)
            {
  

                process.StartInfo.FileName = Path.Combine(folder, "CrossCOM.Focuser.Server.exe");

            }
            else
            {


                process.StartInfo.FileName = Path.Combine(folder, "CrossCOM.Focuser.Server");

            }

            process.Start();
            // Dispose releases only the process handle; the started server keeps running.
            process.Dispose();

            var attempt = 0; //Sleep 10 ms
            Thread.Sleep(10);
             
            // The body runs 12 times, with attempt going from 0 to 11. The wait totals about 3 s
            // when each probe fails at once, and about 6 s when each probe uses its full 250 ms.
            do
            { //Poll the server until it answers

                if (RemoteFileExists(testpath, 250))
                {
                    return true;
                }
                // A refused connection fails at once, so each try also waits its 250 ms here.
                Thread.Sleep(250);
            }
            while (attempt++ <= 10);

            return false;
        }


        public static string TestString
        {
            get
            {
                var hostname = "localhost";

                if (!InstancedSettings.Settings.UseLocalHost)
                {
                    hostname = InstancedSettings.Settings.ServerIP;
                }


                return "http://" + hostname + ":" + InstancedSettings.Settings.PortNumber + "/CrossCOM/FocusLynx/V1/api/Focuser/Instances/Default/";
            }
        }

    }
}
