/*
 * Drives the setup controls and forms against a server process and checks both what they show and
 * what the hub reports back afterwards. One fixture per collection starts the server, points UDP
 * discovery and hub 0 at loopback, and creates the two focusers that every test here shares. Tests
 * first connect or disconnect the hub through the fixture, so each one starts from a known
 * connection state. Controls are hosted in throwaway forms and their private fields are read by
 * reflection. Modal dialogs are answered by WinForms timers that tick inside the dialog's own
 * message loop, and a second timer closes message boxes and records their titles.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CrossCOM.Focuser;
using FocusLynxSetup.SetupDialog;
using FocusLynxTypes.Shared;
using Jalrobex.DriverAccess;
using ServerAccess;
using Xunit;
using static CrossCOM.FocusLynx.Tests.ServerProcess;

namespace CrossCOM.FocusLynx.Tests
{
    /// <summary>
    /// The real server and hub stand-in, reached through the client library as the dialogs reach
    /// them. Discovery is pointed at 127.0.0.1 before anything can send.
    /// </summary>
    public sealed class SetupDialogFixture : IDisposable
    {
        /// <summary>
        /// The property initializer runs before the constructor body, so the server process is
        /// running before any setting is changed or any focuser is created. It is disposed together
        /// with the fixture.
        /// </summary>
        internal ServerProcess Server { get; } = ServerProcess.Start();
        internal IFocuser Focuser1 { get; }
        internal IFocuser Focuser2 { get; }

        public SetupDialogFixture()
        {
            // Set before either focuser exists, so every discovery packet sent during the
            // collection goes to loopback.
            MicrochipUdpDiscovery.Address = IPAddress.Loopback;
            // Port comes from ServerProcess through the using static directive, and the client
            // library reads it from these settings.
            InstancedSettings.Settings.PortNumber = Port;
            // Both focusers are built with the same second argument, 0, which the interface setup
            // test also passes to FocuserInstance.
            Focuser1 = new InternalFocuser(new Guid(Focuser1Guid), 0);
            Focuser2 = new InternalFocuser(new Guid(Focuser2Guid), 0);
            // Hub 0 points at the stand-in before any test, so that every connection goes there.
            Focuser1.Action("SetWiredConnectionIPAddress", "127.0.0.1");
            // Selects the wired connection, whose address is set on the line before.
            Focuser1.Action("SetConnectionType", "WiredEthernet");
        }

        /// <summary>
        /// Connects both focusers of hub 0, unless they already are.
        /// </summary>
        internal void Connect()
        {
            // An open connection is kept as it is, so tests that run one after another don't tear
            // it down and reopen it.
            if (Focuser1.Connected && Focuser2.Connected) return;
            Focuser1.Connected = true;
            Focuser2.Connected = true;
        }

        internal void Disconnect()
        {
            // Waits until the client itself reports the hub gone, so a test that expects the
            // disconnected state does not race the teardown.
            Focuser1.ForceHubDisconnect();
            Eventually(() => !Focuser1.GetHubConnected());
        }

        /// <summary>
        /// Only the server is disposed; the focusers are left as they are.
        /// </summary>
        public void Dispose() => Server.Dispose();
    }

    /// <summary>
    /// xUnit runs the tests of one collection one after another, which these tests rely on because
    /// they share one hub and one set of static Application state.
    /// </summary>
    [CollectionDefinition("SetupDialog")]
    public class SetupDialogCollection : ICollectionFixture<SetupDialogFixture> { }

    /// <summary>
    /// The setup dialog's controls and forms on the xvfb display, driven by clicks and by setting
    /// their fields. A timer on the test thread answers the modal dialogs and message boxes they
    /// open, as a user would.
    /// </summary>
    [Collection("SetupDialog")]
    public class SetupDialogTests
    {
        private readonly SetupDialogFixture fixture;
        private IFocuser Focuser1 => fixture.Focuser1;
        private IFocuser Focuser2 => fixture.Focuser2;

        public SetupDialogTests(SetupDialogFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void HubConnectionConnectsShowsTheHubAndSetsTheLedBrightness()
        {
            // Starts disconnected, so the control shows "?" for the firmware and has its focuser
            // tabs disabled; the grey power light is kept to compare against after connecting.
            fixture.Disconnect();
            using (Form host = Host(new HubSettingsControl(Focuser1, Focuser2)))
            {
                HubSettingsControl hub = (HubSettingsControl)host.Controls[0];
                Assert.Equal("?", Field<Label>(hub, "firmVerLbl").Text);
                Assert.False(Field<FocuserSettingsControl>(hub, "focuserSettingsControl1").Enabled);
                Image greyLight = Field<PictureBox>(hub, "PowerLight").Image;

                Field<RadioButton>(hub, "EthernetRB").Checked = true;
                // The name lookup fails on this machine without a query (RES_OPTIONS), and
                // discovery still finds the stand-in.
                Assert.Equal("attempts:0", Environment.GetEnvironmentVariable("RES_OPTIONS"));
                Field<Button>(hub, "RefreshDeviceListBTN").PerformClick();
                Assert.Equal(new[] { "127.0.0.1" }, Field<ComboBox>(hub, "IPAddrCB").Items.Cast<string>());
                Field<ComboBox>(hub, "IPAddrCB").Text = "127.0.0.1";
                Field<Button>(hub, "ConnectBTN").PerformClick();
                // The firmware version here is the one the server process reports for the hub.
                Assert.Equal("2.2.4", Field<Label>(hub, "firmVerLbl").Text);
                Assert.NotSame(greyLight, Field<PictureBox>(hub, "PowerLight").Image);
                Assert.False(Field<Button>(hub, "ConnectBTN").Enabled);
                Assert.True(Field<FocuserSettingsControl>(hub, "focuserSettingsControl2").Enabled);
                Assert.Equal("WiredEthernet", Focuser1.GetConnectionType());
                Assert.Equal("127.0.0.1", Focuser1.GetSavedIPAddress().ToString());

                // The brightness is sent when the trackbar is left.
                int brightness = Focuser1.Action("GetLEDBrightness", "") == "33" ? 34 : 33;
                Field<TrackBar>(hub, "LEDTrackbar").Value = brightness;
                // Setting Value raises ValueChanged but not Scroll, because Scroll only comes from
                // user input; so the handler is run directly.
                Call(hub, "LEDTrackbar_Scroll");
                // Makes the client read the configuration again, so the next read can return the
                // new brightness.
                Focuser1.Action("RefreshConfigNow", "");
                Eventually(() => Focuser1.Action("GetLEDBrightness", "") == brightness.ToString());

                // A lost hub shows on the next poll; then a bad address is refused with its message
                // and the connection uses the saved one (127.0.0.1).
                Focuser1.ForceHubDisconnect();
                // Messages are pumped so that the control's poll can run and enable Connect again.
                PumpUntil(() => Field<Button>(hub, "ConnectBTN").Enabled);
                Assert.False(Field<FocuserSettingsControl>(hub, "focuserSettingsControl1").Enabled);
                // A host name rather than an IP literal, which the connect button refuses.
                Field<ComboBox>(hub, "IPAddrCB").Text = "hub.local";
                // The box opens inside PerformClick and blocks it, so the closer must be running
                // before the click; its timer closes the box from inside the box's own loop.
                using (MessageBoxes boxes = new MessageBoxes())
                {
                    Field<Button>(hub, "ConnectBTN").PerformClick();
                    Assert.Equal(new[] { "Invalid IP Address" }, boxes.Titles);
                }
                // The refused address leaves the saved address unchanged, and the hub still
                // connects through that saved address.
                Assert.Equal("127.0.0.1", Focuser1.GetSavedIPAddress().ToString());
                Assert.True(Focuser1.GetHubConnected());
            }
        }

        [Fact]
        public void FocuserTabSavesItsSettingsAndOpensTheTempCompForm()
        {
            fixture.Connect();
            // The nickname is made distinct per run from the clock: ticks ending in 12345 give
            // "Tab 12345". A value left over from an earlier run therefore can't satisfy the
            // read-back.
            string nickname = "Tab " + (DateTime.Now.Ticks % 100000);
            int steps = Focuser2.Action("GetBacklashCompSteps", "") == "77" ? 78 : 77;
            // The same rule as the brightness: -321, or -322 if the hub already holds -321.
            int coefficient = Focuser2.Action("GetTempCoeffValue", "C") == "-321" ? -322 : -321;
            using (Form host = Host(new FocuserSettingsControl()))
            {
                FocuserSettingsControl tab = (FocuserSettingsControl)host.Controls[0];
                // The tab is bound with LoadUp and then told the connection state. Because the
                // fixture connected the hub, it must be enabled after that.
                tab.LoadUp(Focuser2);
                tab.ConnectionStateChanged();
                Assert.True(tab.Enabled);
                // The selected combo item is a FocuserType, and its Designator must equal the
                // device type the hub reports.
                Assert.Equal(Focuser2.Action("GetDeviceType", ""), ((FocuserType)Field<ComboBox>(tab, "DeviceTypeCB").SelectedItem).Designator);

                Field<TextBox>(tab, "NicknameTB").Text = nickname;
                // The nickname is saved when the box loses focus; no focus change happens here, so
                // the Leave handler is run directly.
                Call(tab, "NicknameTB_Leave");
                Field<NumericUpDown>(tab, "BacklashStepsNUD").Value = steps;
                Field<NumericUpDown>(tab, "TempOffsetNUD").Value = -2.5m;

                // Registered before the click, because PerformClick does not return until the
                // modal form closes.
                Answer answer = WhenShown(f => f is TempCompSetupForm, form =>
                {
                    Field<TextBox>(form, "CoeffC").Text = coefficient.ToString();
                    // Close asks before it drops an edit that was not applied; answered No, it stays.
                    List<string> asked = Ui.Drive(() => Field<Button>(form, "CloseBTN").PerformClick(), other => true);
                    Assert.Equal(new[] { "It appears as though you may have unsaved changes. Would you like to exit anyways?" }, asked);
                    // Once the edit is applied, Close has nothing unsaved left to ask about and
                    // closes the form.
                    Field<Button>(form, "ApplyBTN").PerformClick();
                    Field<Button>(form, "CloseBTN").PerformClick();
                });
                Field<Button>(tab, "TempCompSetupBTN").PerformClick();
                // Rethrows any failure from the handler, and fails if the form never appeared.
                answer.Check();
            }

            // Read back in a new tab once the hub has reported its configuration again.
            Focuser2.Action("RefreshConfigNow", "");
            // A fresh tab shows values read from the hub, not the controls of the first tab.
            using (Form host = Host(new FocuserSettingsControl()))
            {
                FocuserSettingsControl tab = (FocuserSettingsControl)host.Controls[0];
                tab.LoadUp(Focuser2);
                Eventually(() =>
                {
                    // Called on each try so that the tab reloads from whatever configuration the
                    // hub has reported most recently.
                    tab.ConnectionStateChanged();
                    return Field<TextBox>(tab, "NicknameTB").Text == nickname && Field<NumericUpDown>(tab, "BacklashStepsNUD").Value == steps;
                });
                Assert.Equal(-2.5m, Field<NumericUpDown>(tab, "TempOffsetNUD").Value);
            }
            // The coefficient was written by Apply in the temperature compensation form, not by
            // the tab.
            Eventually(() => Focuser2.Action("GetTempCoeffValue", "C") == coefficient.ToString());
        }

        [Fact]
        public void WiFiSetupScansAppliesTheStaticIPAndTheNetwork()
        {
            fixture.Connect();
            // Distinct per run in the same way as the nickname.
            string ssid = "Net " + (DateTime.Now.Ticks % 100000);
            using (Form host = Host(new HubSettingsControl(Focuser1, Focuser2)))
            using (MessageBoxes boxes = new MessageBoxes())
            {
                HubSettingsControl hub = (HubSettingsControl)host.Controls[0];
                // Filled in by the handlers, which run inside the modal loops, and asserted only
                // once the dialogs have closed.
                string status = null, picked = null, currentIP = null;
                bool indexEnabled = false;
                List<string> listed = new List<string>();
                Answer answer = WhenShown(f => f is NetworkConfigForm, wifi =>
                {
                    status = Field<Label>(wifi, "WiFiModStatus").Text;
                    // Registered inside the first handler, because the scanner opens modally from
                    // within the network dialog and this timer must tick inside that nested loop.
                    Answer scanner = WhenShown(f => f is WiFiScannerForm, form =>
                    {
                        ListView networks = Field<ListView>(form, "NetworksLV");
                        // The list fills in after the form is shown, so messages are pumped until
                        // it has entries.
                        PumpUntil(() => networks.Items.Count > 0);
                        listed.AddRange(networks.Items.Cast<ListViewItem>().Select(i => i.Text));
                        networks.Items.Cast<ListViewItem>().First(i => i.Text == "OldRouter").Selected = true;
                        Field<Button>(form, "OKBTN").PerformClick();
                    });
                    Field<Button>(wifi, "buttonScan").PerformClick();
                    scanner.Check();
                    // Records the name together with the security type that picking the scanned
                    // network put into the form.
                    picked = Field<TextBox>(wifi, "NameBox").Text + " " + Field<ComboBox>(wifi, "TypeBox").SelectedItem;
                    indexEnabled = Field<Control>(wifi, "IndexBox").Enabled;

                    Answer staticIP = WhenShown(f => f is WiFiIPSettings, form =>
                    {
                        currentIP = Field<Label>(form, "CurrentIPLBL").Text;
                        Field<TextBox>(form, "StaticIPTB").Text = "192.168.7.61";
                        Field<TextBox>(form, "StaticMaskTB").Text = "255.255.0.0";
                        Field<TextBox>(form, "GatewayTB").Text = "192.168.7.1";
                        Field<CheckBox>(form, "DHCPCB").Checked = false;
                        Field<Button>(form, "ApplyBTN").PerformClick();
                    });
                    // The button name is used exactly as the form declares it.
                    Field<Button>(wifi, "connfigureWiFiStaticIPButton").PerformClick();
                    staticIP.Check();
                });
                Field<Button>(hub, "WiFiSetupBTN").PerformClick();
                answer.Check();
                Assert.Equal("Connected and Functioning Properly", status);
                Assert.Equal(new[] { "ObservatoryNet", "Backyard-Guest", "DomeWiFi", "OldRouter" }, listed);
                // A scanned WEP network takes a WEP index, as one picked by hand does.
                Assert.Equal("OldRouter WEP-40", picked);
                Assert.True(indexEnabled);
                Assert.Equal("127.0.0.1", currentIP);

                // Applying a network ends with the hub disconnected and a message to reconnect.
                answer = WhenShown(f => f is NetworkConfigForm, wifi =>
                {
                    Field<TextBox>(wifi, "NameBox").Text = ssid;
                    Field<ComboBox>(wifi, "TypeBox").SelectedIndex = 0;
                    Field<Button>(wifi, "ApplyButton").PerformClick();
                });
                Field<Button>(hub, "WiFiSetupBTN").PerformClick();
                answer.Check();
                Assert.Equal(new[] { "Network Reconfiguring In Progress" }, boxes.Titles);
            }
            // Applying the network disconnected the hub, so the test reconnects and then waits
            // with a longer limit of 40 for the hub to report the new settings.
            fixture.Connect();
            Eventually(() => Focuser1.GetWiFiIPSettings().StaticIP.ToString() == "192.168.7.61", 40);
            Assert.False(Focuser1.GetWiFiIPSettings().DHCP);
            Eventually(() => Focuser1.Action("GetWiFiNetworkName", "") == ssid, 40);
            Assert.Equal("A", Focuser1.Action("GetWiFiSecurityType", ""));
        }

        [Fact]
        public void WiredSetupShowsAndAppliesTheHubIPSettings()
        {
            // The hub control's Wired Setup opens the form and disconnects the hub afterwards.
            fixture.Connect();
            using (Form host = Host(new HubSettingsControl(Focuser1, Focuser2)))
            {
                HubSettingsControl hub = (HubSettingsControl)host.Controls[0];
                string mac = null;
                Answer answer = WhenShown(f => f is WiredIPSettings, form =>
                {
                    mac = Field<Label>(form, "MACLBL").Text;
                    Field<TextBox>(form, "StaticIPTB").Text = "192.168.7.50";
                    Field<TextBox>(form, "StaticMaskTB").Text = "255.255.255.0";
                    Field<TextBox>(form, "GatewayTB").Text = "192.168.7.1";
                    Field<CheckBox>(form, "DHCPCB").Checked = false;
                    Field<Button>(form, "ApplyBTN").PerformClick();
                });
                // The handler applies the static IP, and the control then disconnects the hub,
                // which the assertion below checks.
                Field<Button>(hub, "buttonWiredSetup").PerformClick();
                answer.Check();
                Assert.Equal("02:00:00:00:97:60", mac);
                Assert.False(Focuser1.GetHubConnected());
            }

            // The save queued just before the disconnect still reached the hub.
            fixture.Connect();
            // Read once here; the remaining fields of this same snapshot are checked at the end of
            // the test.
            IPSettings settings = Focuser1.GetHubIPSettings();
            Assert.Equal("192.168.7.50", settings.StaticIP.ToString());

            // Shown modelessly so the test keeps control, while the message box closer answers the
            // refusal.
            using (WiredIPSettings form = new WiredIPSettings(Focuser1))
            using (MessageBoxes boxes = new MessageBoxes())
            {
                form.Show();
                Assert.Equal("127.0.0.1", Field<Label>(form, "CurrentIPLBL").Text);
                // An address with only three blocks, which Apply must refuse.
                Field<TextBox>(form, "StaticIPTB").Text = "192.168.7";
                Field<Button>(form, "ApplyBTN").PerformClick();
                Assert.Equal(new[] { "Invalid Address" }, boxes.Titles);
                // After a refused Apply the form stays open so the entry can be corrected.
                Assert.False(form.IsDisposed);
            }
            Assert.Equal(("255.255.255.0", "192.168.7.1", false), (settings.StaticMask.ToString(), settings.Gateway.ToString(), settings.DHCP));
        }

        [Fact]
        public void InterfaceSetupHostsBothFocusersAndOpensOnTheGivenOne()
        {
            fixture.Connect();
            // Opened on Focuser2, so the hub control must select the second tab, at index 1.
            using (InterfaceSetup setup = new InterfaceSetup(new FocuserInstance(new Guid(Focuser2Guid), 0)))
            {
                setup.Show();
                HubSettingsControl hub = Field<HubSettingsControl>(setup, "hubSettings");
                Assert.Equal(1, Field<TabControl>(hub, "tabControl1").SelectedIndex);
                Assert.NotNull(setup.Icon);
                Assert.NotNull(Field<Button>(setup, "ServerSettingsBTN").Image);
                Assert.True(Field<FocuserSettingsControl>(hub, "focuserSettingsControl2").Enabled);
                // OK sets DialogResult and closes the form; because it was shown modelessly,
                // closing it also disposes it.
                Field<Button>(setup, "OKBTN").PerformClick();
                Assert.Equal(DialogResult.OK, setup.DialogResult);
                Assert.True(setup.IsDisposed);
            }
        }

        [Fact]
        public void DiscoveryFindsTheHubOnLoopbackAndReadsReplies()
        {
            // A null or a host name falls back to broadcast; only an IP literal is used as given.
            Assert.Equal(IPAddress.Broadcast, MicrochipUdpDiscovery.ReadAddress(null));
            Assert.Equal(IPAddress.Broadcast, MicrochipUdpDiscovery.ReadAddress("hub"));
            Assert.Equal(IPAddress.Loopback, MicrochipUdpDiscovery.ReadAddress("127.0.0.1"));

            IPAddress hub = IPAddress.Parse("10.1.2.3");
            // The first line, with trailing spaces trimmed, is the name, and any later lines are
            // ignored.
            Assert.Equal(Tuple.Create(hub, "FOCUSLYNX"), MicrochipUdpDiscovery.ParseReply(hub, Encoding.ASCII.GetBytes("FOCUSLYNX      \r\n00-04-A3-12-34-56\r\n")));
            Assert.Equal(Tuple.Create(hub, "WIFIFOCUSLYNX"), MicrochipUdpDiscovery.ParseReply(hub, Encoding.ASCII.GetBytes("WIFIFOCUSLYNX\n")));
            // The discovery query itself, echoed back, is not taken as a reply.
            Assert.Null(MicrochipUdpDiscovery.ParseReply(hub, Encoding.ASCII.GetBytes("Discovery: Who is out there?\0\n")));
            // A reply whose first line is blank gives no name and so no result.
            Assert.Null(MicrochipUdpDiscovery.ParseReply(hub, Encoding.ASCII.GetBytes("   \r\n00-04-A3-12-34-56\r\n")));

            // The fixture set the address to 127.0.0.1, where the hub stand-in answers.
            Assert.Equal(IPAddress.Loopback, MicrochipUdpDiscovery.Address);
            // An empty filter keeps both replies from loopback; "WIFI" keeps only the names that
            // match it.
            MicrochipUdpDiscovery.Search(string.Empty);
            Assert.Equal(new[] { "127.0.0.1 FOCUSLYNX", "127.0.0.1 WIFIFOCUSLYNX" }, MicrochipUdpDiscovery.DetectedIPs.Select(d => d.Item1 + " " + d.Item2));
            MicrochipUdpDiscovery.Search("WIFI");
            Assert.Equal(new[] { "WIFIFOCUSLYNX" }, MicrochipUdpDiscovery.DetectedIPs.Select(d => d.Item2));
        }

        [Fact]
        public void IPAndMaskBlocksOutOfRangeAreRefusedBeforeAnythingIsSent()
        {
            // With no focuser at all, a refused block throws its range error, and an accepted one
            // gets as far as sending (and fails there).
            IFocuser none = null;
            // The block number is checked against 1-4 and the value against 0-255 before the
            // focuser is used. Out-of-range calls therefore throw ArgumentOutOfRangeException,
            // while in-range calls, including the edges 1/0 and 4/255, reach the null focuser and
            // throw NullReferenceException.
            foreach (Action<int, int> set in new Action<int, int>[] { none.SetIPBlock, none.SetMaskBlock })
            {
                Assert.Contains("range of 1-4, received 0", Assert.Throws<ArgumentOutOfRangeException>(() => set(0, 10)).Message);
                Assert.Contains("range of 1-4, received 5", Assert.Throws<ArgumentOutOfRangeException>(() => set(5, 10)).Message);
                Assert.Contains("range of 0-255, received -1", Assert.Throws<ArgumentOutOfRangeException>(() => set(1, -1)).Message);
                Assert.Contains("range of 0-255, received 256", Assert.Throws<ArgumentOutOfRangeException>(() => set(4, 256)).Message);
                Assert.Throws<NullReferenceException>(() => set(1, 0));
                Assert.Throws<NullReferenceException>(() => set(4, 255));
            }
        }

        /// <summary>
        /// Shows a control in a form of its own, as the dialog hosts it.
        /// </summary>
        private static Form Host(Control control)
        {
            // The form is sized to the control, so the control is laid out at its designed size.
            Form form = new Form { ClientSize = control.Size };
            form.Controls.Add(control);
            form.Show();
            // Processes pending messages so that the control finishes loading before its fields
            // are read.
            Application.DoEvents();
            return form;
        }

        private static T Field<T>(object owner, string name)
        {
            // Walks up the base types, because GetField with NonPublic does not return private
            // fields declared on a base class; if no type has the field, MissingFieldException
            // names the owner's type.
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (field != null) return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>
        /// Runs a private event handler, as the event it is wired to would.
        /// </summary>
        private static void Call(object owner, string handler)
        {
            // The owner is passed as the sender with EventArgs.Empty, so the handler must take the
            // usual (object, EventArgs) parameters.
            owner.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, new object[] { owner, EventArgs.Empty });
        }

        /// <summary>
        /// Handles the first open form that matches, once, from a timer on this thread; it runs
        /// inside the modal loop of a dialog opened by the code under test. A failure closes the
        /// form and is rethrown by Check.
        /// </summary>
        private static Answer WhenShown(Func<Form, bool> match, Action<Form> handle)
        {
            Answer answer = new Answer();
            // A WinForms timer ticks on the thread that created it whenever messages are pumped,
            // including inside a modal dialog's loop; it checks for the form every 200 ms.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                // Searches a copy of the open forms, and only visible ones, so forms being closed
                // or created are skipped.
                Form form = Application.OpenForms.Cast<Form>().ToList().FirstOrDefault(f => f.Visible && match(f));
                if (form == null) return;
                // Stopped before the handler runs, because the handler may pump messages itself
                // (clicks that open nested dialogs), and a further tick would otherwise handle the
                // same form again.
                timer.Stop();
                timer.Dispose();
                try
                {
                    handle(form);
                }
                catch (Exception ex)
                {
                    answer.Failure = ex;
                    // Closing the form ends its modal loop, so the code that opened it returns and
                    // Check can rethrow.
                    form.Close();
                }
                // Set even after a failure; Check looks at Failure first.
                answer.Done = true;
            };
            timer.Start();
            return answer;
        }

        private sealed class Answer
        {
            internal bool Done;
            internal Exception Failure;

            internal void Check()
            {
                if (Failure != null) throw new Exception("Answering the dialog failed", Failure);
                Assert.True(Done, "The dialog was not shown");
                // Exceptions raised by event handlers while the dialog ran count as failures too.
                Assert.Empty(UiErrors);
            }
        }

        /// <summary>
        /// Exceptions that escaped an event handler; without a handler here Mono would show them
        /// in a dialog and the test would wait on it.
        /// </summary>
        private static readonly List<Exception> UiErrors = new List<Exception>();

        /// <summary>
        /// A static constructor registers the handler once, before any test in the class runs.
        /// </summary>
        static SetupDialogTests()
        {
            Application.ThreadException += (sender, e) => UiErrors.Add(e.Exception);
        }

        /// <summary>
        /// Checks the condition, fails once the given number of seconds (30 by default) has passed,
        /// and otherwise pumps messages and sleeps 50 ms before checking again.
        /// </summary>
        private static void PumpUntil(Func<bool> condition, int seconds = 30)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "Timed out waiting for the form");
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }
    }

    /// <summary>
    /// Closes every message box shown on this thread while it lives, as a user pressing OK, and
    /// keeps their titles.
    /// </summary>
    internal sealed class MessageBoxes : IDisposable
    {
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };

        internal List<string> Titles { get; } = new List<string>();

        internal MessageBoxes()
        {
            timer.Tick += (sender, e) =>
            {
                // Boxes are recognised by the type name MessageBoxForm. The open forms are copied
                // before closing, because Close removes a form from OpenForms.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToList())
                {
                    Titles.Add(box.Text);
                    box.Close();
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Disposing stops the timer, so boxes shown after this are no longer closed.
        /// </summary>
        public void Dispose() => timer.Dispose();
    }
}
