/*
 * Lets the user view and change the Wi-Fi settings of a focuser hub through the IFocuser passed
 * in, mostly by string commands sent with Action. On load, and then on every tick of
 * ConnectionMonitor, UpdateWiFiInfo reads the firmware, the module status and the current network
 * settings from the hub into the upper group. The timer starts when the form is shown and stops
 * when it closes. The lower group collects a new name, security type, key and WEP index; the Leave
 * handlers check these fields but only warn. ApplyButton_Click then sends them in a fixed order,
 * pushes them and forces a hub disconnect, while Scan and Static IP open further dialogs with this
 * form hidden.
 */
using System;
using System.Windows.Forms;
using CrossCOM.Focuser;
using CrossCOM.Device;

namespace FocusLynxSetup.SetupDialog
{
    public partial class NetworkConfigForm : Form
    {
        /// <summary>
        /// Hub connection used by every handler; it is set once in the constructor and never
        /// replaced.
        /// </summary>
        IFocuser myFocuser;
        /// <summary>
        /// Shown in the current-key label whenever the real key is not being revealed through
        /// buttonShow.
        /// </summary>
        const string SecKeyObfuscate = "********";

        /// <summary>
        /// Parameterless delegate that wraps UpdateWiFiInfo so the timer handler can pass it to
        /// Invoke.
        /// </summary>
        private delegate void formUpdater();

        public NetworkConfigForm(IFocuser foc)
        {
            InitializeComponent();
            // Stored after InitializeComponent and before Load can run, so UpdateWiFiInfo always
            // has a focuser to query.
            myFocuser = foc;
        }

        private void NetworkConfigForm_Load(object sender, EventArgs e)
        {
            // The WEP index applies only to WEP types, and TypeBox_SelectionChangeCommitted turns
            // this back on when one is chosen.
            IndexBox.Enabled = false;
            UpdateWiFiInfo();
        }

        private void ConnectionMonitor_Tick(object sender, EventArgs e)
        {
            try
            {
                // Runs the whole refresh through Invoke, so every control is touched on the thread
                // that owns the form.
                this.Invoke(new formUpdater(UpdateWiFiInfo));
            }
            catch (Exception ex)
            {
                // Stops the timer before rethrowing, so a failing hub does not raise the same
                // error on every following tick.
                ConnectionMonitor.Enabled = false;
                throw new Exception("Connection Error During Network Configuration", ex);
            }
        }

        /// <summary>
        /// Refreshes the status area from the hub; it is called once on Load and then every 500 ms
        /// tick. With the hub connected it enables Apply and Restore and fills each label from an
        /// Action query; without a hub it disables both buttons and clears the labels.
        /// </summary>
        private void UpdateWiFiInfo()
        {
            if (myFocuser.GetHubConnected() == true)
            {
                FirmwareVersion.Text = myFocuser.Action("GetWiFiFirmware", "");

                ApplyButton.Enabled = true;
                RestoreButton.Enabled = true;

                // The status checks run in order and stop at the first failure: a missing module,
                // then firmware rejected by WiFiFirmwareVersionOk, then WiFiConnectedState false.
                // Only when all three pass does the text return to normal colour and weight.
                if (myFocuser.WiFiModuleAttached() == false)
                {
                    WiFiModStatus.Text = "WiFi Module Not Attached";
                    WiFiModStatus.ForeColor = System.Drawing.Color.Red;
                    WiFiModStatus.Font = new System.Drawing.Font(WiFiModStatus.Font, System.Drawing.FontStyle.Bold);
                }
                else if (myFocuser.WiFiFirmwareVersionOk() == false)
                {
                    WiFiModStatus.Text = "Incompatible Firmware Version";
                    WiFiModStatus.ForeColor = System.Drawing.Color.Red;
                    WiFiModStatus.Font = new System.Drawing.Font(WiFiModStatus.Font, System.Drawing.FontStyle.Bold);
                }
                else if (myFocuser.WiFiConnectedState() == false)
                {
                    WiFiModStatus.Text = "Communication Problem";
                    WiFiModStatus.ForeColor = System.Drawing.Color.Red;
                    WiFiModStatus.Font = new System.Drawing.Font(WiFiModStatus.Font, System.Drawing.FontStyle.Bold);
                }
                else
                {
                    WiFiModStatus.Text = "Connected and Functioning Properly";
                    WiFiModStatus.ForeColor = System.Drawing.SystemColors.ControlText;
                    WiFiModStatus.Font = new System.Drawing.Font(WiFiModStatus.Font, System.Drawing.FontStyle.Regular);
                }

                CurrentIPAddressLBL.Text = myFocuser.Action("GetWiFiIPAddress", "");
                CurrentNetworkNameLBL.Text = myFocuser.Action("GetWiFiNetworkName", "");

                // Maps the hub's one-letter code back to the TypeBox wording, the reverse of
                // ApplyButton_Click; for example "D" shows WEP-40. Each branch sends its own
                // query, so one refresh may ask up to five times, and any other reply leaves the
                // previous text in place.
                if (myFocuser.Action("GetWiFiSecurityType", "") == "A")
                {
                    CurrentSecurityTypeLBL.Text = "Open (No Security)";
                }
                else if (myFocuser.Action("GetWiFiSecurityType", "") == "B")
                {
                    CurrentSecurityTypeLBL.Text = "WPA With Passphrase";
                }
                else if (myFocuser.Action("GetWiFiSecurityType", "") == "C")
                {
                    CurrentSecurityTypeLBL.Text = "WPA With Key";
                }
                else if (myFocuser.Action("GetWiFiSecurityType", "") == "D")
                {
                    CurrentSecurityTypeLBL.Text = "WEP-40";
                }
                else if (myFocuser.Action("GetWiFiSecurityType", "") == "E")
                {
                    CurrentSecurityTypeLBL.Text = "WEP-104";
                }

                // Skipping the mask while the pointer is over buttonShow keeps a revealed key from
                // being overwritten by the next tick while the button is held.
                if (!FormExtensions.IsMouseOverControl(buttonShow))
                {
                    CurrentSecurityKeyLBL.Text = SecKeyObfuscate;
                }

                CurrentWEPIndexLBL.Text = myFocuser.Action("GetWiFiWEPIndex", "");
            }

            else
            {
                // Without a hub there is nothing to send to, so both buttons stay disabled until a
                // later tick finds the hub connected again.
                ApplyButton.Enabled = false;
                RestoreButton.Enabled = false;
                
                WiFiModStatus.Text = "Disabled";
                CurrentIPAddressLBL.Text = "";
                CurrentNetworkNameLBL.Text = "";
                CurrentSecurityTypeLBL.Text = "";
                CurrentSecurityKeyLBL.Text = "";
                CurrentWEPIndexLBL.Text = "";
            }
        }

        private void NameBox_Leave(object sender, EventArgs e)
        {
            // Only warns and lets focus move on; ApplyButton_Click separately refuses an empty
            // name.
            if (NameBox.Text.Length < 1 || NameBox.Text.Length > 32)
            {
                MessageBox.Show("The network name must contain between 1 and 32 characters.", "Name Length Out Of Range");
            }
        }

        /// <summary>
        /// Setting SelectedIndex from code does not raise SelectionChangeCommitted, so the scanner
        /// calls this itself after it picks a type.
        /// </summary>
        private void TypeBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Only the two WEP types use a key index, so IndexBox is enabled for them and disabled
            // for the other three types. ApplyButton_Click reads that state to decide whether to
            // send the index.
            if (TypeBox.SelectedItem.ToString() == "WEP-40" || TypeBox.SelectedItem.ToString() == "WEP-104")
            {
                IndexBox.Enabled = true;
            }
            else
            {
                IndexBox.Enabled = false;
            }
        }

        private void IndexBox_Leave(object sender, EventArgs e)
        {
            string Index = IndexBox.Text;

            // Compares the raw text, so "01" or " 1" is also flagged; like the other Leave checks,
            // it only warns.
            if (Index != "1" && Index != "2" && Index != "3" && Index != "4")
            {
                MessageBox.Show("You must input a number between 1 and 4.", "Index Out Of Range");
            }
        }

        private void KeyBox_Leave(object sender, EventArgs e)
        {
            // Nothing is checked until a security type is selected, because the expected length
            // depends on the type.
            if (TypeBox.SelectedItem == null)
            {
                return;
            }

            // Expected lengths by type: a passphrase takes 8 to 63 characters, a WPA key exactly
            // 64, WEP-40 5 or 10, and WEP-104 13 or 26. Open has no rule, and only the length is
            // tested, not whether the characters are hex.
            if (TypeBox.SelectedItem.ToString() == "WPA With Passphrase")
            {
                if (KeyBox.Text.Length < 8 || KeyBox.Text.Length > 63)
                {
                    MessageBox.Show("The passphrase must contain between 8 and 63 ASCII characters.", "Passphrase Length Out Of Range");
                }
            }
            else if (TypeBox.SelectedItem.ToString() == "WPA With Key")
            {
                if (KeyBox.Text.Length != 64)
                {
                    MessageBox.Show("The key must contain exactly 64 hexadecimal characters.", "Key Length Out Of Range");
                }
            }
            else if (TypeBox.SelectedItem.ToString() == "WEP-40")
            {
                if (KeyBox.Text.Length != 10 && KeyBox.Text.Length != 5)
                {
                    MessageBox.Show("The key must contain either exactly 5 ASCII characters or exactly 10 hexadecimal characters.", "Key Length Out Of Range");
                }
            }
            else if (TypeBox.SelectedItem.ToString() == "WEP-104")
            {
                if (KeyBox.Text.Length != 13 && KeyBox.Text.Length != 26)
                {
                    MessageBox.Show("The key must contain either exactly 13 ASCII characters or exactly 26 hexadecimal characters.", "Key Length Out Of Range");
                }
            }
        }

        private void ApplyButton_Click(object sender, EventArgs e)
        {
            // Name and type are always required, and a key is required for every type except Open.
            // These checks return before anything is sent to the hub.
            if (TypeBox.SelectedItem == null || NameBox.Text == "")
            {
                MessageBox.Show("You must input a Network Name and a Security Type before applying your changes.", "Input Not Complete");
                return;
            }

            if (TypeBox.SelectedItem.ToString() != "Open (No Security)")
            {
                if (KeyBox.Text == "")
                {
                    MessageBox.Show("If your wireless network has WPA or WEP security, you must input a Security Key before applying your changes.", "Key Not Found");
                    return;
                }
            }
            try
            {
                // Settings go to the hub in this order: name, security type code, key, WEP index,
                // and only then WiFiPushChanges.
                myFocuser.Action("SetWiFiNetworkName", NameBox.Text);
            }
            catch (ApplicationException)
            {
                throw;
            }

            // Type strings map to the single-letter codes that UpdateWiFiInfo reads back; for
            // example, WPA With Passphrase sends "B".
            if (TypeBox.SelectedItem.ToString() == "Open (No Security)")
            { myFocuser.Action("SetWiFiSecurityType", "A"); }
            if (TypeBox.SelectedItem.ToString() == "WPA With Passphrase")
            { myFocuser.Action("SetWiFiSecurityType", "B"); }
            if (TypeBox.SelectedItem.ToString() == "WPA With Key")
            { myFocuser.Action("SetWiFiSecurityType", "C"); }
            if (TypeBox.SelectedItem.ToString() == "WEP-40")
            { myFocuser.Action("SetWiFiSecurityType", "D"); }
            if (TypeBox.SelectedItem.ToString() == "WEP-104")
            { myFocuser.Action("SetWiFiSecurityType", "E"); }
            if (TypeBox.SelectedItem.ToString() != "Open (No Security)")
            {
                try{
                    
                    myFocuser.Action("SetWiFiSecurityKey", KeyBox.Text);
                }
                catch (ApplicationException)
                {
                    throw;
                }
            }

            // IndexBox is enabled only while a WEP type is picked, so the index is sent only for
            // WEP networks.
            if (IndexBox.Enabled == true)
            {
                // With no list item selected, the method returns here after name, type and key
                // have already been sent, but before the push and the disconnect.
                if (IndexBox.SelectedItem != null)
                {
                    myFocuser.Action("SetWiFiWEPIndex", IndexBox.SelectedItem.ToString());
                }
                else
                {
                    MessageBox.Show("You must input a WEP Index between 1 and 4.", "Invalid WEP Index");
                    return;
                }
            }
            // Pushes the values set above. After the disconnect that follows, the user must
            // reconnect through the setup dialog once the hub has reconfigured itself.
            myFocuser.Action("WiFiPushChanges", "");


            try
            {
                myFocuser.ForceHubDisconnect();
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error Disconnecting While Applying Changes", ex);
            }

            MessageBox.Show("Wi-Fi network information updated. Wait approximately 30 seconds for the focuser hub to reconfigure itself, then use the setup dialog to reconnect to the hub.", "Network Reconfiguring In Progress");
            this.Close();
        }

        private void RestoreButton_Click(object sender, EventArgs e)
        {
            // The message in finally appears whether or not the reset command succeeded.
            try
            {
                myFocuser.Action("WiFiResetDefaults", "");
            }
            catch (Exception)
            {
                // Don't report errors.  It is normal for the focuser to be unable to talk to the hub
                //  while it is being reconfigured.
            }
            finally
            {
                MessageBox.Show("Wi-Fi network information reset. If you wish to connect to the default Wi-Fi network, wait approximately 30 seconds for the focuser hub to reconfigure itself, then use the setup dialog to reconnect to the hub.", "Network Reset In Progress");
            }

            try
            {
                // As in ApplyButton_Click, the hub is disconnected after the change, and the form
                // closes even if disconnecting throws.
                myFocuser.ForceHubDisconnect();
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error Disconnecting While Resetting", ex);
            }
            finally
            {
                this.Close();
            }
        }

        private void CloseBTN_Click(object sender, EventArgs e)
        {
            ConnectionMonitor.Enabled = false;
            this.Close();
        }

        private void NetworkConfigForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Covers closing by any route other than CloseBTN, such as the title bar or the Close
            // calls in the other handlers.
            ConnectionMonitor.Enabled = false;
        }

        private void NetworkConfigForm_Shown(object sender, EventArgs e)
        {
            // Polling starts only once the form is visible, after Load has already filled the
            // labels once.
            ConnectionMonitor.Enabled = true;
        }

        private void buttonScan_Click(object sender, EventArgs e)
        {
            // The scanner needs an attached module with firmware 1.1.0 or later. Either failure
            // shows a message and returns before the form is hidden.
            if (!myFocuser.WiFiModuleAttached())
            {
                MessageBox.Show("The WiFi module must be attached in order to use the WiFi scanner.");
                return;
            }
            else if (myFocuser.WiFiFirmwareVersion() < new Version("1.1.0"))
            {
                MessageBox.Show("Your WiFi module firmware does not support the scanner feature. Please contact Jalrobex Support (support@vendor.example) for assistance upgrading.");
                return;
            }

            bool selected = false;

            try
            {
                // The form stays hidden while the scanner is open; finally shows it again on every
                // path, including errors.
                this.Hide();
                using (WiFiScannerForm wsf = new WiFiScannerForm(myFocuser))
                {
                    if (wsf.ShowDialog() == DialogResult.OK)
                    {
                        selected = true;
                        NameBox.Text = wsf.SelectedNetwork.IndexedNetworkSSID;
                        // Scanner security modes map to TypeBox indexes: 0 to Open, 1 to WEP-40,
                        // and 5, 9 or 13 to WPA With Passphrase. Any other mode leaves the
                        // previous type in place.
                        switch (wsf.SelectedNetwork.IndexedNetworkSecurityMode)
                        {
                            case 0:
                                TypeBox.SelectedIndex = 0;
                                break;
                            case 1:
                                TypeBox.SelectedIndex = 3;
                                break;
                            case 5:
                            case 9:
                            case 13:
                                TypeBox.SelectedIndex = 1;
                                break;
                        }
                        // Skipped when no type has ever been chosen, since the handler reads
                        // SelectedItem.ToString().
                        if (TypeBox.SelectedItem != null) TypeBox_SelectionChangeCommitted(TypeBox, EventArgs.Empty);

                        // Highlights the key box as the field still to fill; KeyBox_KeyDown clears
                        // the highlight on the first key press.
                        KeyBox.BackColor = System.Drawing.Color.LightGoldenrodYellow;
                    }
                }
            }
            catch( Exception ex )
            {
                MessageBox.Show("Failure running the WiFi scanner. The exception follows:" + Environment.NewLine + ex.Message);
            }
            finally
            {
                this.Show();
                // Focus moves to the key box only when a network was taken from the scanner.
                if (selected)
                    KeyBox.Focus();
            }
        }

        private void KeyBox_KeyDown(object sender, KeyEventArgs e)
        {
            KeyBox.BackColor = System.Drawing.SystemColors.Window;
        }

        private void buttonShow_MouseDown(object sender, MouseEventArgs e)
        {
            // Fetches the real key from the hub only while the button is held. MouseUp and
            // MouseLeave both restore the mask, so dragging the pointer off the button also hides
            // the key.
            CurrentSecurityKeyLBL.Text = myFocuser.Action("GetWiFiSecurityKey", "");
        }

        private void buttonShow_MouseLeave(object sender, EventArgs e)
        {
            CurrentSecurityKeyLBL.Text = SecKeyObfuscate;
        }

        private void buttonShow_MouseUp(object sender, MouseEventArgs e)
        {
            CurrentSecurityKeyLBL.Text = SecKeyObfuscate;
        }

        private void connfigureWiFiStaticIPButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Static IP settings need an attached module with firmware 2.2.0 or later, and
                // both checks show the same message.
                if (!myFocuser.WiFiModuleAttached())
                {
                    MessageBox.Show("The WiFi module must be installed and be a Generation 2 board in order to change the IP settings.");
                    return;
                }
                if (myFocuser.WiFiFirmwareVersion() < new Version("2.2.0"))
                {
                    MessageBox.Show("The WiFi module must be installed and be a Generation 2 board in order to change the IP settings.");
                    return;
                }

                // This form stays hidden while the IP settings dialog is open, and Close runs once
                // that dialog returns, whatever its result.
                using (WiFiIPSettings wifi = new WiFiIPSettings(myFocuser))
                {
                    this.Hide();
                    wifi.ShowDialog();
                }
                this.Close();

            }
            catch( Exception ex)
            {
                // Errors from the checks or from the dialog are shown as a message instead of
                // being passed to the caller.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                this.Show();
            }
        }
    }
}
