/*
 * Lets the user choose how the focuser hub is reached (serial, wired Ethernet or WiFi), connect or
 * force a disconnect, adjust hub settings, and edit each focuser in its own embedded settings tab.
 * Both focuser objects must be supplied through the hub constructor or SetupDialogControl_Load
 * before any handler runs, because every handler uses myFocuser. Loading checks the radio button
 * that matches the stored connection type, which fires its CheckedChanged handler and sets
 * connectionMethodChanged. A 250 ms timer then polls the hub and switches the UI to the
 * disconnected layout when the link drops. Connection choices are written back only in
 * SavePendingChanges, and only while the hub is disconnected.
 */
using CrossCOM.Device;
using CrossCOM.Focuser;
using CrossCOM.Utilities;
using FocusLynxTypes.Shared;
using Jalrobex;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace FocusLynxSetup.SetupDialog
{
    public partial class HubSettingsControl : UserControl
    {
        private delegate void formUpdater();


        /// <summary>
        /// Decides whether SavePendingChanges writes connection settings. It is set by every radio
        /// button's CheckedChanged, which fires both for the button being checked and for the one
        /// being unchecked, and by a committed COM port selection.
        /// </summary>
        bool connectionMethodChanged;
        /// <summary>
        /// Carries all hub-level calls: connection type, IP addresses, LED brightness, firmware
        /// version and forced disconnect.
        /// </summary>
        IFocuser myFocuser;
        /// <summary>
        /// Used only to set Connected and to feed the Focuser 2 settings tab.
        /// </summary>
        IFocuser myFocuser2;

        /// <summary>
        /// Raised from the timer's catch block for every exception, before the message filter
        /// decides whether to stop the timer.
        /// </summary>
        public event ConnectionError ErrorOccured;

        /// <summary>
        /// These properties are valid only after the focusers have been supplied. With the
        /// parameterless constructor alone, reading them throws a NullReferenceException.
        /// </summary>
        public Guid FocuserGuid { get { return myFocuser.DriverGUID; } }
        public Guid Focuser2Guid { get { return myFocuser2.DriverGUID; } }
        public int FocuserID { get { return myFocuser.DriverInstanceID; } }


        /// <summary>
        /// Builds the controls only. SetupDialogControl_Load must be called next, before the timer
        /// or any button handler can run.
        /// </summary>
        public HubSettingsControl()
        {
            InitializeComponent();
        }

        public bool TimerRunning {
            get { 
                return this.ConnectionMonitor.Enabled; 
            }
            set { 
                if (value) this.ConnectionMonitor.Start(); 
                else this.ConnectionMonitor.Stop(); }
        }

        //constructor for hub
        public HubSettingsControl(IFocuser f1, IFocuser f2, int tab = 1)
        {
            InitializeComponent();

            // A tab value of 2 opens the Focuser 2 page. Any other value leaves the default
            // Focuser 1 page selected.
            myFocuser = f1;
            myFocuser2 = f2;
            if (tab == 2) tabControl1.SelectedIndex = 1;
            SetupDialogForm_Load();
        }

        /// <summary>
        /// The sender is shown as a modal dialog. A sender that is not a Form makes frm null, and
        /// ShowDialog then throws.
        /// </summary>
        private void NVC_NewVersionDetected(object sender, EventArgs e)
        {

            var frm = sender as Form;
            frm.ShowDialog();
        }

        /// <summary>
        /// Does the same setup as the hub constructor, for an instance created with the
        /// parameterless constructor.
        /// </summary>
        public void SetupDialogControl_Load(IFocuser f, IFocuser f2, int tab = 1)
        {
            myFocuser = f;
            myFocuser2 = f2;
            if (tab == 2) tabControl1.SelectedIndex = 1;
            SetupDialogForm_Load();
        }

        private void SetupDialogForm_Load()
        {
            // The timer starts before the UI state is configured, so polling begins even if the
            // later load steps fail.
            ConnectionMonitor.Start();

            // Action is a string command channel to the driver. Its reply to GetFocuserNumber is
            // appended to the title text.
            this.Text = "Focuser Hub Setup - Focuser " + myFocuser.Action("GetFocuserNumber", "");

            // set the current connection method
            if (myFocuser.GetConnectionType() == TorriTor.ConnectionMethods.Serial.ToString())
                SerialRB.Checked = true;
            else if (myFocuser.GetConnectionType() == TorriTor.ConnectionMethods.WiredEthernet.ToString())
                EthernetRB.Checked = true;
            else if (myFocuser.GetConnectionType() == TorriTor.ConnectionMethods.WiFi.ToString())
                WiFi_RB.Checked = true;

            // set the saved ip address
            try
            {
                // If reading the saved address fails, the exception is swallowed and the combo box
                // keeps its previous text.
                IPAddrCB.Text = myFocuser.GetSavedIPAddress().ToString();
            }
            catch { }


            // Load the values for the focuser steppers
            focuserSettingsControl1.LoadUp(myFocuser);
            // Each tab loads from its own focuser, so tab 1 always reflects myFocuser and tab 2
            // reflects myFocuser2.
            focuserSettingsControl2.LoadUp(myFocuser2);

            // Runs after the tabs are loaded, because both state configurations call
            // ConnectionStateChanged on the two settings controls.
            SetupOnInit();

        }

        private void SetupOnInit()
        {

            // if we are already connected on load then reflect that state on the form
            if (myFocuser.GetHubConnected())
            {

                // When another client already has the hub open, both driver instances are marked
                // connected so they match the UI state.
                myFocuser.Connected = true;
                myFocuser2.Connected = true;
                ConfigureStateConnected();
            }

            else
            {
                ConfigureStateDisconnected();

            }
        }

        // I put this in to respond to a "change complete" request from the setup dialog.  Normally,
        // the save is done on connect, so this prevents it from trying to set up a connection at that
        // time
        public void InputComplete()
        {
            // Saves the settings without setting Connected, unlike ConnectBTN_Click, which saves
            // and then connects.
            SavePendingChanges();
        }

        #region Form Events

        #region Radio Button / Combo Box Events

        private void SerialRB_CheckedChanged(object sender, EventArgs e)
        {
            connectionMethodChanged = true;

            if ((sender as RadioButton).Checked)
            {
                ComPortNameCB.Enabled = true;
                ComPortNameCB.Items.Clear();
                // The driver returns the available ports as a serialized string array, which is
                // deserialized here.
                var curPorts = FileSerializer.DeSerializeObject<string[]>(myFocuser.Action("GetCOMPorts", string.Empty));
                ComPortNameCB.Items.AddRange(curPorts);

                // Selects the entry that matches the stored port name. Items.Clear above resets
                // the selection, so if no entry matches, nothing stays selected.
                for (int i = 0; i < ComPortNameCB.Items.Count; i++)
                {
                    if (ComPortNameCB.Items[i].ToString() == myFocuser.GetCOMPortName())
                    {
                        ComPortNameCB.SelectedIndex = i;
                        break;
                    }
                }

                IPAddrCB.Enabled = false;
                RefreshDeviceListBTN.Enabled = false;
            }
        }

        private void EthernetRB_CheckedChanged(object sender, EventArgs e)
        {
            connectionMethodChanged = true;

            if ((sender as RadioButton).Checked)
            {
                // The IP combo box keeps whatever address it already shows; switching methods does
                // not reload it.
                IPAddrCB.Enabled = true;
                RefreshDeviceListBTN.Enabled = true;
                ComPortNameCB.Enabled = false;


            }
        }

        private void WiFiRB_CheckedChanged(object sender, EventArgs e)
        {
            EventLogger.LogMessage("Changing WiFi", TraceLevel.Verbose);
            connectionMethodChanged = true;

            if ((sender as RadioButton).Checked)
            {
                IPAddrCB.Enabled = true;
                RefreshDeviceListBTN.Enabled = true;
                ComPortNameCB.Enabled = false;

            }
        }

        #endregion Combo Box Events

        #endregion form events                

        #region Connection Controls

        /// <summary>
        /// Connect saves pending settings first, because SavePendingChanges writes connection
        /// settings only while the hub is disconnected.
        /// </summary>
        private void ConnectBTN_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // save any changed connection info first
                SavePendingChanges();

                // due to how the code on touch focus connects, this will get connected and save any updated 
                // connection settings.
                myFocuser.Connected = true;
                myFocuser2.Connected = true;

                // The UI switches to the connected layout only if both instances and the hub
                // report connected; otherwise it is left unchanged.
                if(myFocuser.Connected && myFocuser2.Connected && myFocuser.GetHubConnected())
                    ConfigureStateConnected();

                ConnectionMonitor.Start();
            }

            catch (Exception ex)
            {
                // Any exception is reported here, including one thrown from SavePendingChanges,
                // and the cursor is reset in the finally block.
                MessageBox.Show(ex.Message, "Connection Attempt Failed");
            }

            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        // forcefully disconnects the hub from the focusers
        private void DisconnectBTN_Click(object sender, EventArgs e)
        {
            try
            {
                var res = MessageBox.Show("Disconnecting here will cause all connected clients (applications) to lose their connection to the focuser hub as well.  Do you still want to disconnect?",
                    "Disconnect All?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (res == DialogResult.Yes)
                    myFocuser.ForceHubDisconnect();

            }

            catch (Exception ex)
            {
                // The wrapped exception leaves the click handler, because nothing in this control
                // catches it.
                throw new InvalidOperationException("Disconnection Error", ex);
            }

        }

        /// <summary>
        /// Only the drop to disconnected is detected here. The switch to connected is made by the
        /// load path and the Connect button.
        /// </summary>
        private void ConnectionMonitor_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!myFocuser.GetHubConnected())
                    ConfigureStateDisconnected();


            }

            catch (Exception ex)
            {

                if (ErrorOccured != null)
                    ErrorOccured();

                // Exceptions whose message contains the default AggregateException text are
                // tolerated, so the timer keeps running and the UI is unchanged. Any other
                // exception stops the timer, shows the disconnected layout and reports the
                // message.
                if (!ex.Message.Contains("One or more errors occurred."))
                {
                    ConnectionMonitor.Stop();
                    ConfigureStateDisconnected();
                    MessageBox.Show("An error occurred in the FocusLynx Hub Setup" + Environment.NewLine + ex.Message, "A Connection Error Occurred");
                }


            }
        }

        #endregion

        #region Helpers

        private void ConfigureStateConnected()
        {
            ConnectBTN.Enabled = false;
            DisconnectBTN.Enabled = true;
            PowerLight.Image = Properties.Resources.RedLight;

            // This loop also disables the Disconnect button and the radio panel. DisconnectBTN is
            // therefore re-enabled below, and ConfigureStateDisconnected re-enables the panel.
            foreach (Control item in ConnectionSetupGB.Controls)
            {
                item.Enabled = false;
            }



            this.groupBoxHubSettings.Enabled = true;
            this.DisconnectBTN.Enabled = true;
            this.firmVerLbl.Text = myFocuser.GetFirmwareVersion().ToString();
            

            // load the driver settings for the current connection.
            this.LEDTrackbar.Value = int.Parse(myFocuser.Action("GetLEDBrightness", ""));

            focuserSettingsControl1.ConnectionStateChanged();
            focuserSettingsControl2.ConnectionStateChanged();
        }

        /// <summary>
        /// This layout also undoes ConfigureStateConnected's loop, which had disabled every control
        /// in the connection group.
        /// </summary>
        private void ConfigureStateDisconnected()
        {
            groupBoxHubSettings.Enabled = false;
            ConnectBTN.Enabled = true;
            DisconnectBTN.Enabled = false;
            PowerLight.Image = Properties.Resources.GreyLight;
            SerialRB.Enabled = true;

            // Serial enables the COM port box. The else branch covers Ethernet, WiFi, and the case
            // where no radio button is checked, enabling the IP controls in each.
            if (SerialRB.Checked)
            {
                ComPortNameCB.Enabled = true;
                RefreshDeviceListBTN.Enabled = false;
                IPAddrCB.Enabled = false;
               
            }
            else
            {
                ComPortNameCB.Enabled = false;
                RefreshDeviceListBTN.Enabled = true;
                IPAddrCB.Enabled = true;
            }
            panelConnectionControls.Enabled = true;

            firmVerLbl.Text = "?";

            focuserSettingsControl1.ConnectionStateChanged();
            focuserSettingsControl2.ConnectionStateChanged();

        }

        #endregion helpers

        #region Focuser Management Controls

        #region GeneralControls
        /// <summary>
        /// The designer wires this handler to the trackbar's Leave event, so the brightness is sent
        /// when the trackbar loses focus, not while it is dragged.
        /// </summary>
        private void LEDTrackbar_Scroll(object sender, EventArgs e)
        {

            string ledval;

            ledval = LEDTrackbar.Value.ToString();
            if (ledval != "")
            {
                try
                {
                    // Sends the 0 to 100 value as a string command. A failure shows a message, but
                    // the trackbar keeps its new value.
                    this.myFocuser.Action("SetLEDBrightness", ledval);

                }

                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error setting LED Brightness");
                }
            }
        }

        private void GetIPBTN_Click(object sender, EventArgs e)
        {
            RefreshIPAddrList();
        }

        // refreshes the IP list on the form
        private void RefreshIPAddrList()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                var index = 0;
               string curIP;
                string hostName;

                // The host name and the address to preselect both follow the WiFi radio button.
                // Serial mode is handled like wired mode.
                hostName = WiFi_RB.Checked ? "WIFIFOCUSLYNX" : "FOCUSLYNX";

                curIP = WiFi_RB.Checked ? myFocuser.GetWifiIPAddress().ToString() : myFocuser.GetWiredIPAddress().ToString();               

                IPAddrCB.Items.Clear();

                // UDP discovery is started before the DNS lookups, and its DetectedIPs are read
                // afterwards.
                MicrochipUdpDiscovery.Search(string.Empty);
                List<IPAddress> ips = new List<IPAddress>();

                try
                {
                    // A DNS failure leaves the search to the second host name (WiFi) and UDP
                    // discovery.
                    ips = Dns.GetHostAddresses(hostName).ToList();
                }
                catch
                {
                }

                if (WiFi_RB.Checked)
                {
                    try
                    {
                        // Union removes addresses that both host names resolve to.
                        ips = ips.Union(Dns.GetHostAddresses("OPTECWIFI")).ToList();
                    }
                    catch { }
                }



                // Discovered names are filtered by mode. WiFi mode accepts names containing
                // WIFIFOCUSLYNX or OPTECWIFI. Wired mode accepts names containing FOCUSLYNX but
                // not WIFI, so "WIFIFOCUSLYNX" is rejected there even though it contains
                // FOCUSLYNX.
                foreach (var item in MicrochipUdpDiscovery.DetectedIPs)
                {

                    if (WiFi_RB.Checked)
                    {
                        if (item.Item2.Contains("WIFIFOCUSLYNX"))
                        {
                            if (!ips.Contains(item.Item1))
                                ips.Add(item.Item1);

                        }

                        else if (item.Item2.Contains("OPTECWIFI"))
                        {
                            if(!ips.Contains(item.Item1))
                            ips.Add(item.Item1);
                        }

                    }

                    else if(item.Item2.Contains("FOCUSLYNX") && !item.Item2.Contains("WIFI"))
                    {
                        if (!ips.Contains(item.Item1))
                            ips.Add(item.Item1);
                    }

                    else continue;
                  
                }

                // An empty list throws so that the catch block shows "None Found" and sets the tag
                // to "False".
                if (ips.Count < 1)
                    throw new FormatException("None Found");
                // populate the dialog box	
                var position = 0;
                // Preselects the stored address. For ips [a, b, curIP], index becomes 2. If the
                // stored address is absent, index stays 0 and the first entry is selected.
                foreach (var item in ips)
                {
                    var val = item.ToString();
                    IPAddrCB.Items.Add(val);
                    if (val == curIP) index = position;
                    position++;
                }

                // if any ip addresses were discovered, set the tag to true, else it's false.
                IPAddrCB.Tag = true.ToString();

                IPAddrCB.SelectedIndex = index;
            }
            catch 
            {
                IPAddrCB.Items.Clear();
                IPAddrCB.Text = "None Found";
                IPAddrCB.Tag = false.ToString();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        #endregion General Controls     

        #endregion Focuser Management Controls   

        #region Form Persistence

        public void SetupDialogForm_FormClosing(object sender, FormClosingEventArgs e)
        {

            // One last connection check runs before the timer is stopped and disposed.
            ConnectionMonitor_Tick(this, EventArgs.Empty);

            // cleanup and close the focuser
            ConnectionMonitor.Enabled = false;
            ConnectionMonitor.Dispose();

        }

        private void SavePendingChanges()
        {
            this.Cursor = Cursors.WaitCursor;

            // While the hub is connected, connection settings are not written; the driver is only
            // asked to refresh its configuration.
            if (myFocuser.GetHubConnected() == false)
            {
                // save the port info
                if (connectionMethodChanged)
                {
                    if (SerialRB.Checked)
                    {
                        // The typed or selected port is checked against a fresh port list from the
                        // driver. The items currently in the combo box are not used for this
                        // check.
                        var portList = FileSerializer.DeSerializeObject<string[]>(myFocuser.Action("GetCOMPorts", string.Empty));
                        var portAsList = new List<string>(portList.Length);
                        portAsList.AddRange(portList);

                        if (!portAsList.Contains(ComPortNameCB.Text))
                        {
                            MessageBox.Show("The selected COM port is not currently available on the system. Please choose a different port.", "Port Unavailable");
                            this.Cursor = Cursors.Default;
                            // The method returns here without changing the stored port or
                            // connection type.
                            return;
                        }

                        myFocuser.SetComPortConnectionString(ComPortNameCB.Text);
                        myFocuser.SetConnectionType(TorriTor.ConnectionMethods.Serial);
                    }

                    else if (EthernetRB.Checked)
                    {
                        IPAddress ipAddr;


                        // For an invalid address, only a message is shown, and the stored address
                        // and connection type stay as they were.
                        if (!IPAddress.TryParse(IPAddrCB.Text, out ipAddr))
                        {
                            MessageBox.Show("The IP Address that has been entered is not valid.", "Invalid IP Address");
                        }
                        else
                        {
                            myFocuser.SetWiredConnectionIPAddress(ipAddr);
                            myFocuser.SetConnectionType(TorriTor.ConnectionMethods.WiredEthernet);
                        }

                    }

                    else if (WiFi_RB.Checked)
                    {
                        IPAddress ipAddr;

                        if (!IPAddress.TryParse(IPAddrCB.Text, out ipAddr))
                        {
                            MessageBox.Show("The IP Address that has been entered is not valid.", "Invalid IP Address");
                        }
                        else
                        {
                            myFocuser.SetWiFiConnectionIPAddress(ipAddr);
                            myFocuser.SetConnectionType(TorriTor.ConnectionMethods.WiFi);
                        }
                    }


                }
            }

            else
            {

                try
                {
                    myFocuser.Action("RefreshConfigNow", "");
                }

                catch
                {
                    // A refresh failure is logged but not shown, and the cursor is still reset
                    // below.
                    EventLogger.LogMessage("Error while calling RefreshConfigNow", TraceLevel.Error);
                }
            }


            this.Cursor = Cursors.Default;
        }

        #endregion save and load state

        private void ComPortNameCB_SelectionChangeCommitted(object sender, EventArgs e)
        {
            connectionMethodChanged = true;
        }

        private void WiFiSetupBTN_Click(object sender, EventArgs e)
        {

            // The parent form is hidden while the dialog runs. The finally block shows it again on
            // every path, including the early return.
            this.ParentForm.Hide();    
            try
            {
                if (!myFocuser.GetHubConnected())
                {
                    MessageBox.Show("The WiFi Setup controls allow you to configure the wireless connection properties via a wired connection. In order to proceed you must first connect to the device.", "Device Not Connected");
                    return;
                }

                using (var ncf = new NetworkConfigForm(myFocuser))
                {
                    try
                    {
                        ncf.ShowDialog();

                    }

                    catch (Exception ex)
                    {
                        // The wrapping means the outer message box shows this text, not the inner
                        // exception's message.
                        throw new ArgumentException("Network Configuration Form Error", ex);

                    }

                }

            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
            }

            finally
            {
                this.ParentForm.Show();
            }
        }        


        private void ButtonWiredSetup_Click(object sender, EventArgs e)
        {
            try
            {
                this.ParentForm.Hide();
                // Version compares each component as a number. So 2.10.0 is at least 2.2.4,
                // because 10 > 2, even though "2.10.0" would sort before "2.2.4" as text.
                if (myFocuser.GetFirmwareVersion() >= new Version("2.2.4"))
                {
                    using (var wips = new WiredIPSettings(myFocuser))
                    {
                        wips.ShowDialog();
                    }
                }

                else
                {
                    MessageBox.Show("You need to be at firmware version 2.2.4 or higher to use this feature.");
                }

            }

            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
            }

            finally
            {
                this.ParentForm.Show();
                // The hub is always force-disconnected afterwards, whether the dialog ran, was
                // refused, or failed. The next timer tick then shows the disconnected layout.
                myFocuser.ForceHubDisconnect();
            }
        }
    }

    /// <summary>
    /// Used for ErrorOccured. It takes no arguments, so subscribers learn only that an error
    /// occurred.
    /// </summary>
    public delegate void ConnectionError();
}
