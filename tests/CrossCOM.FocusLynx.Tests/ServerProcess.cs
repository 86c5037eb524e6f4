using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CrossCOM.FocusLynx.Tests
{
    /// <summary>
    /// Runs the real server program as its own process (its idle exit would end a test process
    /// that hosted it), against the hub stand-in on 127.0.0.1.
    /// </summary>
    internal sealed class ServerProcess : IDisposable
    {
        internal const int Port = 4260;
        internal const string Focuser1Guid = "679a6748-5f62-45dc-9c64-e47a332ed988";
        internal const string Focuser2Guid = "fba4bc92-a6b9-420a-a327-4c5723b33391";
        internal static readonly string DataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/Jalrobex/";
        private static readonly string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CrossCOM.Focuser.Server.exe");
        private static HubStandIn.Hub hub;

        /// <summary>
        /// Mono's web requests hold thread-pool threads while they run, and beyond its minimum (the
        /// number of cores) the pool adds a thread only every half second, so the requests of this
        /// process (the test's own, the client library's poke timers) would otherwise queue behind
        /// each other past their timeouts.
        /// </summary>
        static ServerProcess() => ThreadPool.SetMinThreads(32, 32);

        private readonly StringBuilder output = new StringBuilder();

        internal Process Process { get; }

        /// <summary>
        /// What the server has printed so far; it is read as it comes so the server never blocks.
        /// </summary>
        internal string Output
        {
            get { lock (output) return output.ToString(); }
        }
        internal HttpClient Client { get; }

        private ServerProcess(Process process, int port)
        {
            Client = new HttpClient { BaseAddress = new Uri("http://localhost:" + port + "/CrossCOM/FocusLynx/V1/api/Focuser/"), Timeout = TimeSpan.FromSeconds(20) };
            Process = process;
            Process.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
            Process.BeginOutputReadLine();
        }

        /// <summary>
        /// Runs the server with these arguments to its end and returns what it printed.
        /// </summary>
        internal static string Run(params string[] args)
        {
            using (Process process = Launch(args))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// Starts a server on the port, configured with the options, with no saved instances or hub
        /// settings, as on a first start.
        /// </summary>
        internal static ServerProcess Start(int port = Port, params string[] options)
        {
            StartHub();
            Run(new[] { "-Config", "-Reset", "-Port:" + port }.Concat(options).ToArray());
            if (Directory.Exists(DataPath + "FocuserData")) Directory.Delete(DataPath + "FocuserData", true);
            ServerProcess server = new ServerProcess(Launch(), port);
            for (int i = 0; i < 100 && !server.Process.HasExited; i++)
            {
                try
                {
                    if (server.Client.GetAsync("Instances/Default/").Result.IsSuccessStatusCode) return server;
                }
                catch (AggregateException) { }
                Thread.Sleep(200);
            }
            throw new InvalidOperationException("The server did not answer: " + server.Output);
        }

        internal static void StartHub()
        {
            if (hub != null) return;
            try { hub = HubStandIn.Hub.Start(); }
            catch (SocketException) { /* a stand-in started by hand already listens */ }
        }

        /// <summary>
        /// Closes the hub stand-in and every link to it, and starts it again after the pause.
        /// </summary>
        internal static void RestartHub(int pauseMilliseconds)
        {
            hub.Dispose();
            Thread.Sleep(pauseMilliseconds);
            hub = HubStandIn.Hub.Start();
        }

        private static Process Launch(params string[] args)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process process = Process.Start(info);
            return process;
        }

        internal string Get(string path)
        {
            HttpResponseMessage response = Client.GetAsync(path).Result;
            string body = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode) throw new HttpRequestException(body);
            return body;
        }

        internal void Delete(string path)
        {
            Assert.True(Client.DeleteAsync(path).Result.IsSuccessStatusCode);
        }

        internal void Put(string path, string json)
        {
            HttpResponseMessage response = Client.PutAsync(path, new StringContent(json, Encoding.UTF8, "application/json")).Result;
            if (!response.IsSuccessStatusCode) throw new HttpRequestException(response.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// The server's error body for a call that must fail: its exception serialized as JSON.
        /// </summary>
        internal string Error(string path)
        {
            HttpResponseMessage response = Client.GetAsync(path).Result;
            Assert.Equal(500, (int)response.StatusCode);
            return response.Content.ReadAsStringAsync().Result;
        }

        internal string Action(string focuser, string name, string parameters = "none")
        {
            return Get(focuser + "/0/Action/" + name + "/" + Uri.EscapeDataString(parameters));
        }

        /// <summary>
        /// Waits for a value that the hub reports on its next poll.
        /// </summary>
        internal static void Eventually(Func<bool> condition, int seconds = 30)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "Timed out waiting for the hub");
                Thread.Sleep(250);
            }
        }

        public void Dispose()
        {
            Client.Dispose();
            if (!Process.HasExited) Process.Kill();
            Process.Dispose();
            Run("-Config", "-Reset");
        }
    }
}
