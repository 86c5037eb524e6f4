using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using CrossCOM.Focuser;
using FocusLynxTypes.Shared;
using Jalrobex.DriverAccess;
using ServerAccess;
using Xunit;
using static CrossCOM.FocusLynx.Tests.ServerProcess;

namespace CrossCOM.FocusLynx.Tests
{
    /// <summary>
    /// Points the server and this process's client settings at a free port on which no server
    /// runs yet, so that the library starts one from its Server folder.
    /// </summary>
    public sealed class ClientFixture : IDisposable
    {
        internal int Port { get; }

        public ClientFixture()
        {
            StartHub();
            // Binding port 0 lets the system pick a free loopback port, and stopping the listener
            // releases it so the server can take it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The server's configuration is reset with this port here; Dispose resets it again
            // without one.
            Run("-Config", "-Reset", "-Port:" + Port);
            UseClientPort(Port);

            // This is checked before GetFocuser1, because that call is what starts the server; the
            // first test asserts it was false.
            ServerAnsweredBefore = NetworkHelpers.RemoteFileExists(NetworkHelpers.TestString, 500);
            Focuser1 = FocuserProvider.GetFocuser1();
            Focuser1.Action("SetWiredConnectionIPAddress", "127.0.0.1");
            Focuser1.Action("SetConnectionType", "WiredEthernet");
        }

        internal bool ServerAnsweredBefore { get; }

        /// <summary>
        /// Focuser 1 from the provider, with its hub pointed at the stand-in as a caller sets it up.
        /// </summary>
        internal IFocuser Focuser1 { get; }

        /// <summary>
        /// Writes the port into the process-wide client settings and saves them, so the provider
        /// and the connection form both read it; the connection-form test uses it to aim at a dead
        /// port.
        /// </summary>
        internal static void UseClientPort(int port)
        {
            InstancedSettings.Settings.PortNumber = port;
            InstancedSettings.Settings.UseLocalHost = true;
            InstancedSettings.Save();
        }

        public void Dispose() => Run("-Config", "-Reset");
    }

    [CollectionDefinition("Client")]
    public class ClientCollection : ICollectionFixture<ClientFixture> { }

    [Collection("Client")]
    public class ClientLibraryTests
    {
        private readonly ClientFixture fixture;

        public ClientLibraryTests(ClientFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ProviderStartsTheServerAndDrivesAFocuser()
        {
            // No server answered until the provider's focuser started one.
            Assert.False(fixture.ServerAnsweredBefore);
            IFocuser focuser = fixture.Focuser1;

            focuser.Connected = true;
            // Move returns before the focuser arrives, so the position is polled until it has
            // stopped at 2500.
            focuser.Move(2500);
            Eventually(() => !focuser.IsMoving && focuser.Position == 2500);
            Assert.True(focuser.Temperature > -100);
            Assert.Equal("CrossCOM.FocusLynx1.Focuser", focuser.Name);
            Assert.StartsWith("This driver is written by", focuser.Description);
            Assert.Equal(("3.0.0", "CrossCOM.FocusLynx1.Focuser", "FocusLynx Focuser 1"), (focuser.DriverVersion, focuser.DriverName, focuser.FriendlyName));
            Assert.StartsWith("This driver is served", focuser.DriverInfo);
            focuser.Halt();
            focuser.Home();
            Eventually(() => focuser.IsHomed);
            focuser.Connected = false;
            Assert.False(focuser.Connected);

            // Focuser 2 is a separate driver on the same hub; its number action answers TWO where
            // focuser 1 answers ONE.
            IFocuser focuser2 = FocuserProvider.GetFocuser2();
            focuser2.Connected = true;
            Assert.Equal("TWO", focuser2.Action("GetFocuserNumber", ""));
            focuser2.Connected = false;
        }

        [Fact]
        public void ConnectedIsCountedPerClient()
        {
            IFocuser first = fixture.Focuser1;
            // A second driver object for the same focuser counts as its own client. The server's
            // count rises to 2 and falls by one per disconnect, and the hub reports disconnected
            // only once the count is 0.
            IFocuser second = FocuserProvider.GetFocuser1();
            first.Connected = true;
            second.Connected = true;
            Assert.Equal(2, first.ConnectedCount);
            second.Connected = false;
            Assert.Equal((true, false, 1), (first.Connected, second.Connected, first.ConnectedCount));
            first.Connected = false;
            Assert.Equal(0, first.ConnectedCount);
            Assert.Equal("False", first.Action("GetHubConnected", ""));
        }

        [Fact]
        public void ActionsTakeEmptyAndLongParametersAndServerErrorsAreRethrown()
        {
            IFocuser focuser = fixture.Focuser1;
            // An empty parameter is accepted, even before Connected is set.
            Assert.Equal("ONE", focuser.Action("GetFocuserNumber", ""));
            focuser.Connected = true;
            IPSettings settings = new IPSettings { StaticIP = IPAddress.Parse("10.1.2.3"), StaticMask = IPAddress.Parse("255.0.0.0"), Gateway = IPAddress.Parse("10.0.0.1"), DHCP = true };
            string data = IPSettings.Serialize(settings);
            // The serialized settings exceed 199 characters once URL-encoded, so this action sends
            // a long parameter.
            Assert.True(WebUtility.UrlEncode(data).Length > 199);
            Assert.Equal("", focuser.Action("ConfigureWiFiIPSettings", data));
            // The WiFi settings are read back repeatedly until the stored static address matches
            // the one sent.
            Eventually(() => IPSettings.Deserialize<IPSettings>(focuser.Action("GetWiFiIPData", "")).StaticIP.ToString() == "10.1.2.3", 40);

            // Errors raised on the server come back to the caller as exceptions carrying the
            // server's message.
            Assert.Equal("An invalid IP address was specified.", Assert.ThrowsAny<Exception>(() => focuser.Action("SetWiredConnectionIPAddress", "hub.local")).Message);
            // A command with "?" and "#" in it reaches the driver, which takes no commands.
            Assert.Equal("The method or operation is not implemented.", Assert.ThrowsAny<Exception>(() => focuser.CommandString("F1HALT? #2", false)).Message);
            focuser.Connected = false;
            // After disconnecting, property reads throw the not-connected error instead of
            // returning a value.
            Assert.Equal("Operation cannot be completed. Device is not connected.", Assert.ThrowsAny<Exception>(() => focuser.Position).Message);
        }

        [Fact]
        public void ConnectionFormIsShownWhenTheServerCannotBeReachedAndSavesAWorkingPort()
        {
            // This port was free and is now released, so nothing answers on it and StartServer
            // falls back to the connection form.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int deadPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            ClientFixture.UseClientPort(deadPort);

            // Each message box is answered No and its text kept. The handler tests the dead
            // connection and tries OK, whose save prompt is declined. It then types the fixture's
            // port and restarts the server.
            List<string> messages = Ui.Drive(() => Jalrobex.DriverAccess.Focuser.StartServer(true), form =>
            {
                if (!(form is SetupServerConnectionForm)) return false;
                ((Button)form.Controls.Find("buttonTestConnection", true)[0]).PerformClick();
                ((Button)form.Controls.Find("buttonOK", true)[0]).PerformClick();
                // Restart Server waits for the server at the port typed in the form, not the saved one.
                ((NumericUpDown)form.Controls.Find("numericUpDownPortNumber", true)[0]).Value = fixture.Port;
                ((Button)form.Controls.Find("buttonRestartServer", true)[0]).PerformClick();
                // Returning false while the form is still open makes Drive hand it over again on a
                // later tick.
                return form.IsDisposed || !form.Visible;
            });

            Assert.Equal("Unable to connect to the remote server. Starting the server connection form.", messages[0]);
            Assert.StartsWith("Could not find the server.", messages[1]);
            // Only the save prompt follows the two earlier messages; the restart at the fixture's
            // port adds no message box.
            Assert.Equal(new[] { "The system was unable to connect to the Focuser server. Do you still want to save your settings?" }, messages.Skip(2));
            Assert.Equal(fixture.Port, InstancedSettings.Settings.PortNumber);
        }

        [Fact]
        public void OnlyDottedQuadsAreValidServerAddresses()
        {
            Assert.True(SetupServerConnectionForm.ValidateIPv4("127.0.0.1"));
            Assert.False(SetupServerConnectionForm.ValidateIPv4("10.1"));
            Assert.False(SetupServerConnectionForm.ValidateIPv4("10.0.0.x"));
        }
    }

    /// <summary>
    /// Answers the forms an action opens on this thread: message boxes are closed and their texts
    /// kept, other forms are handed to the handler until it has dealt with them.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// A WinForms timer ticks on this thread every 200 ms while the action runs; it can tick
        /// because the modal dialogs the action opens run their own message loop. Message boxes are
        /// recognised by type name, their text is read from a private field by reflection, and
        /// setting DialogResult closes them.
        /// </summary>
        internal static List<string> Drive(Action action, Func<Form, bool> handle)
        {
            List<string> messages = new List<string>();
            HashSet<Form> handled = new HashSet<Form>();
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (form.GetType().Name == "MessageBoxForm" && !handled.Contains(form))
                        {
                            handled.Add(form);
                            messages.Add((string)form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form));
                            form.DialogResult = DialogResult.No;
                        }
                        else if (form.Visible && !handled.Contains(form))
                        {
                            // Handled after this tick, since a busy timer does not tick again to
                            // answer a message box that the handling shows. A form that keeps
                            // failing is closed after 20 messages, so the test ends.
                            handled.Add(form);
                            form.BeginInvoke(new Action(() => { if (handle(form)) return; if (messages.Count < 20) handled.Remove(form); else form.Close(); }));
                        }
                    }
                };
                timer.Start();
                action();
            }
            // The texts are in the order in which the boxes were found.
            return messages;
        }
    }
}
