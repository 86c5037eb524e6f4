/*
 * Adds local, per-process behaviour on top of the REST focuser client. On construction it reloads
 * the settings and makes sure the server answers, launching a local server executable when the
 * settings point at localhost. It also starts a 30-second timer that keeps sending probe requests.
 * Its Connected property replaces the base one, pairing a per-object flag with a connection
 * counter stored on the server, so several clients can share one device and only the last to
 * disconnect turns it off. The instance number in every URL comes from the saved settings, and
 * LoadFocuserIDSettings may switch it to the server's default instance before connecting.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CrossCOM.Device;
using CrossCOM.Focuser;
using CrossCOM.Utilities;

namespace ServerAccess
{
	public class Focuser : InternalFocuser, IFocuser, IDevice, IDisposable
	{
        private readonly Timer PokeTimer;

        /// <summary>
        /// The base call reads Settings before this body runs. That first access runs
        /// InstancedSettings' static constructor, which loads them. The base constructor's
        /// InstanceID assignment runs this class's override, which saves only when the value
        /// differs, so passing the stored number causes no write.
        /// </summary>
        public Focuser(Guid driverGuid)
            : base(driverGuid, InstancedSettings.Settings?.InstanceId ?? 0)
        {
            InstancedSettings.Load();
            InstanceTarget = driverGuid;
            StartServer();
            // A due time of 0 fires the first probe at once, then once every 30000 ms (30 s) until
            // Cleanup disposes the timer.
            PokeTimer = new Timer(TimerCallback, null, 0, 30000);
        }

        ~Focuser()
        {
            Cleanup();
        }

        /// <summary>
        /// This only stops the probe timer. The Dispose inherited from InternalFocuser sends a
        /// request to the server and leaves the timer running.
        /// </summary>
        public void Cleanup()
        {
            try
            {
                PokeTimer.Dispose();
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Runs the probe on a separate task with a 50 ms timeout and ignores the result;
        /// RemoteFileExists already turns its own failures into false.
        /// </summary>
        private static void TimerCallback(object o)
        {
            try
            {
                Task.Factory.StartNew(() =>
                {
                    NetworkHelpers.RemoteFileExists(NetworkHelpers.TestString, 50);
                });
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
                //Cant test web
                //Obviously web isnt available.
            }
        }

        public static bool StartServer()
        {
            try
            {

                if (CheckServerState() == false)
                {
                    return false;
                }

                return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// For localhost it first probes for 200 ms and, if nothing answers, launches the server
        /// and waits for it. For a remote host it launches nothing. Either way the answer comes
        /// from a final probe with a 3000 ms timeout, and any exception gives false.
        /// </summary>
        public static bool CheckServerState()
        {
            try
            {
                if (InstancedSettings.Settings.UseLocalHost)
                {
                    //Check for existing server
                    if (NetworkHelpers.RemoteFileExists(NetworkHelpers.TestString, 200))
                    {
                        return true;
                    }

                    //If it doesnt exist, start it
                    NetworkHelpers.TryStartServer(NetworkHelpers.TestString);
                }

                if (NetworkHelpers.RemoteFileExists(NetworkHelpers.TestString, 3000)) 
                    return true;
                return false;
            }
            catch
            {
                return false;
            }

        }

        public void LoadFocuserIDSettings() 
        {
            try
            {

                try
                {
                    // ReSharper disable once AssignmentIsFullyDiscarded
                    if (InstancedSettings.Settings.InstanceId.ToString() == null)
                    {
                        Console.WriteLine("Instance Load Failure");
                    }
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch
                {
                }
                

                // An empty path requests the base address itself, whose reply is read as the list
                // of instances.
                var instances = ApiAccess.Access.Get<System.Collections.Generic.List<FocuserInstance>>("");


                if (0 < instances.Count)
                {
                    // If the saved number is missing from the list, the number of the server's
                    // default instance is saved instead; a null reply falls back to a new
                    // FocuserInstance's number. InstanceID reads the settings, so ApiString and
                    // every later request switch at once.
                    if (!instances.Any(instance => instance.InstanceID == InstancedSettings.Settings.InstanceId))
                    {
                        InstancedSettings.Settings.InstanceId =
                            (ApiAccess.Access.Get <FocuserInstance>("Instances/Default/") ??
                             new FocuserInstance()).InstanceID;
                        InstancedSettings.Save();
                    }
                }
                else
                {
                    isConnected = false;
                }
            }

            catch
            {
                throw;
            }
        }
        private bool isConnected;

        /// <summary>
        /// This hides the base property. Because the class lists IFocuser again, calls made through
        /// the interface also reach this one.
        /// </summary>
        public bool Connected
        {
            get
            {

                try
                {
                    // The server is asked first on every read. The result is true only when the
                    // server reports connected and this object has connected.
                    return base.Connected && isConnected;
                }
                catch
                {
                    isConnected = false;
                    throw;
                }
            }

            set
            {

                try
                {
                    if (value)
                    {
                        //Already Connected
                        if (base.Connected && isConnected) { return; }
                        // This branch runs when this object has already counted itself but the
                        // server reports disconnected; it reconnects without counting again.
                        if (isConnected)
                        {
                            //Do connection parameter handling here

                            LoadFocuserIDSettings();

                            base.Connected = value;
                        }

                        else
                        {
                            //Do Individual connection parameter handling

                            LoadFocuserIDSettings();


                            if (base.Connected != value)
                            {
                                base.Connected = value;
                            }

                            //Indicate connected
                            ConnectedCount = ConnectedCount + 1;
                            // ConnectedCount is read and then written on the server, so if another
                            // client is already counted, 1 becomes 2.
                            isConnected = true;
                        }
                    }

                    else
                    {
                        //Already Disconnected
                        if (!isConnected && !base.Connected) { return; }
                        // Only an object that counted itself decrements. One whose flag is false
                        // leaves the device untouched, even when the server reports connected.
                        if (isConnected)
                        {
                            //Indicate Disconnected
                            ConnectedCount = ConnectedCount - 1;
                            isConnected = false;

                            //End connection parameter handling here
                            if (ConnectedCount < 1)
                            {
                                // Example: two clients give a count of 2. The first disconnect
                                // leaves 1 and the device on; the second reaches 0 and sends
                                // false.
                                base.Connected = value;
                                ConnectedCount = 0;
                            }
                        }
                    }
                }
                catch
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Reads and writes the saved settings rather than a field, so every ApiString follows the
        /// stored number. The setter writes the file only when the number changes.
        /// </summary>
        public override int InstanceID
        {
            get
            {
                return InstancedSettings.Settings?.InstanceId ?? 0;
            }
            set
            {
                if (InstancedSettings.Settings?.InstanceId != value)
                {
                    InstancedSettings.Settings.InstanceId = value;
                    InstancedSettings.Save();
                }
            }
        }


    }
}
