/*
 * Entry point for a console host. When "-Config" is the first argument, it applies each argument
 * to the saved settings and returns. Otherwise it starts an OWIN self-hosted Web API on the
 * configured port and keeps the main thread alive. Errors during startup are printed, and the
 * process waits for Enter so the message stays on screen.
 */
using System;
using System.Threading;
using Microsoft.Owin;
using Microsoft.Owin.Hosting;
using Owin;

namespace CrossCOM.FocuserServer
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("Starting Server");

            // "-Config" must come first. The loop passes it to ProcessCommandArg as well, where
            // its own case ignores it. Example: "-Config -Port:8080 -UseLocalHost" saves port 8080
            // and the localhost-only binding.
            if (args.Length != 0 && args[0] == "-Config")
            {
                foreach (string arg in args)
                {
                    ProcessCommandArg(arg);
                }
                return;
            }

            try { Start(args); }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine("An error occurred. Press Enter to Exit.");
                Console.ReadLine();
            }
        }

        private static void ProcessCommandArg(string arg)
        {
            // "-Port:8080" splits into "-Port" and "8080"; an argument with no colon yields one
            // element.
            var splitArg = arg.Split(':');
            string command = splitArg[0];
            switch (command)
            {
                case "-Reset":
                    // Reset already writes the file; Save writes the same defaults again.
                    ServerSettings.Reset();
                    ServerSettings.Save();
                    break;
                case "-Port":
                    if (splitArg.Length > 1)
                    {
                        ushort newPort;
                        // ushort.TryParse limits the port to 0–65535, so "-Port:70000" is reported
                        // as unchangeable.
                        if (ushort.TryParse(splitArg[1], out newPort))
                        {
                            ServerSettings.Default.Port = newPort;
                            ServerSettings.Save();
                            Console.WriteLine("Changed Port To: " + newPort);
                        }
                        else
                        {
                            Console.WriteLine("Unable to change Port to: " + splitArg[1]);
                        }
                    }
                    else
                    {
                        Console.WriteLine("Please enter the target port in the form \"-Port:8080\"");
                    }
                    break;
                case "-UseLocalHost":
                    ServerSettings.Default.UseLocalHost = true;
                    ServerSettings.Save();
                    Console.WriteLine("Using Local Host");
                    break;
                case "-UseRemoteIP":
                    ServerSettings.Default.UseLocalHost = false;
                    ServerSettings.Save();
                    Console.WriteLine("Using another IP. This may require the server to be run as administrator");
                    break;
                case "-Config":
                    break;
                default:
                    Console.WriteLine("Unrecognized command: " + arg);
                    break;
            }
        }

        /// <summary>
        /// The loop never ends, so the service is not stopped here; the process ends through
        /// Environment.Exit in FocuserStorage's timer or by being killed.
        /// </summary>
        public static void Start(string[] args)
        {
            OwinService service = new OwinService();

            service.Start();

            while (true)
            {
                Thread.Sleep(1000);
            }
        }

        public class OwinService
        {
            private IDisposable _webApp;

            public void Start()
            {
                StartOptions options = new StartOptions();
                // Localhost is always bound; the "+" wildcard for all host names is only added
                // when UseLocalHost is false.
                options.Urls.Add("http://localhost:" + ServerSettings.Default.Port);
                if (!ServerSettings.Default.UseLocalHost)
                {
                    try
                    {
                        options.Urls.Add("http://+:" + ServerSettings.Default.Port);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        Console.WriteLine("Failed to bind to local IP. This could mean that the program does not have permission.");
                    }
                }
                // WebApp.Start runs Startup.Configuration, and the returned IDisposable stops
                // hosting when disposed.
                _webApp = WebApp.Start<Startup>(options);
                // Reading FocuserInstanceIDs runs FocuserStorage's static constructor if nothing
                // touched it earlier. That loads every driver and starts the idle timer.
                Console.WriteLine("Loading instances, Found: " + FocuserStorage.FocuserInstanceIDs.Count);
            }

            public void Stop()
            {
                // Calling this before Start throws NullReferenceException, since _webApp is only
                // set there.
                _webApp.Dispose();
            }
        }
    }
}
