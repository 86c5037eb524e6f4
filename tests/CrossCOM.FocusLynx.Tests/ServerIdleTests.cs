/*
 * Checks the server's idle shutdown. A server is started on a free port of its own, serving also
 * on this machine's network address. The test connects one focuser and then sends no further
 * requests. The server must then disconnect the hub and exit by itself with code 0, within a fixed
 * window after the last call.
 */
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Xunit;
using static CrossCOM.FocusLynx.Tests.ServerProcess;

namespace CrossCOM.FocusLynx.Tests
{
    [Collection("Idle")]
    public class ServerIdleTests
    {
        [Fact]
        public void IdleFocuserIsDisconnectedAndTheServerEndsItself()
        {
            // A port of its own, which no client of this test process polls.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            // Port 0 makes the system choose a free port. The listener is stopped at once so the
            // server can bind that port.
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using (ServerProcess server = ServerProcess.Start(port, "-UseRemoteIP"))
            {
                // -UseRemoteIP also serves on this machine's own network address.
                IPAddress own = NetworkInterface.GetAllNetworkInterfaces().SelectMany(n => n.GetIPProperties().UnicastAddresses).Select(u => u.Address)
                    .First(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a));
                // Reaching the default instance through the non-loopback address shows that
                // -UseRemoteIP took effect.
                Assert.Contains(Focuser1Guid, server.Get("http://" + own + ":" + port + "/CrossCOM/FocusLynx/V1/api/Focuser/Instances/Default/"));
                server.Action(Focuser1Guid, "SetWiredConnectionIPAddress", "127.0.0.1");
                server.Action(Focuser1Guid, "SetConnectionType", "WiredEthernet");
                server.Put(Focuser1Guid + "/0/Connected/", "true");
                // Timing starts right after the last request, so the interval measured below is
                // idle time alone.
                Stopwatch sinceLastCall = Stopwatch.StartNew();

                Assert.True(server.Process.WaitForExit(150000), "The server did not end itself");
                // The exit must come 85 to 150 s after the last call, and the output must show
                // that the hub connection was closed first.
                Assert.InRange(sinceLastCall.Elapsed.TotalSeconds, 85, 150);
                Assert.Equal(0, server.Process.ExitCode);
                Assert.Contains("Disconnecting and Nulling tcp socket object", server.Output);
            }
        }
    }
}
