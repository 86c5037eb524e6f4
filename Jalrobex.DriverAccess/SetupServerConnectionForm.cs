/*
 * Lets the user edit how the focuser server is reached (local host, or an IPv4 address split
 * across four boxes, plus a port) and saves those values to InstancedSettings. Reachability is
 * checked by probing an HTTP URL built from the current control values. Load fills the controls
 * from the saved settings and, when the form was built with autoRecover, then calls AutoRecover,
 * which can trigger the OK path without user input. The OK and restart handlers set Connected and
 * either save and close, or ask before saving.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Linq;
using ServerAccess;

namespace Jalrobex.DriverAccess
{
    public partial class SetupServerConnectionForm : Form
    {
        /// <summary>
        /// Overwritten by the constructor argument; the OK and restart handlers set it from their
        /// probe result, so callers can read it after ShowDialog returns.
        /// </summary>
        public bool Connected { get; internal set; } = true;

        private readonly bool AutoRecoverOn;
        public SetupServerConnectionForm(bool connected, bool autoRecover = false)
        {
            InitializeComponent();
            Connected = connected;
            AutoRecoverOn = autoRecover;
        }

        /// <summary>
        /// Automatically restarts the server as this client tries to restore connection.
        /// </summary>
        private void AutoRecover()
        {
            // Recovery is attempted only when the saved settings say local host; otherwise the
            // form simply waits for the user.
            if (InstancedSettings.Settings.UseLocalHost)
            {
                NetworkHelpers.TryStartServer(NetworkHelpers.TestString);
                // This probes NetworkHelpers.TestString with a 400 ms timeout, not the URL built
                // from the controls.
                if (ServerRunning)
                {
                    MessageBox.Show("Connection restored, returning to SetupDialog.");
                    // The OK handler ignores its EventArgs, so passing null is harmless; it probes
                    // again with the loaded control values and saves and closes on success.
                    ButtonOK_Click(this, null);
                }
            }
        }

        /// <summary>
        /// Returns the current server state.
        /// </summary>
        private bool ServerRunning => NetworkHelpers.RemoteFileExists(NetworkHelpers.TestString, 400);

        #region Event Handlers
        /// <summary>
        /// Tests the user's configured connection parameters without saving them.
        /// </summary>
        private void ButtonTestConnection_Click(object sender, EventArgs e)
        {
            // Uses a 3000 ms timeout and never saves, so the user can try values freely.
            if (NetworkHelpers.RemoteFileExists(GenerateTestString(), 3000))
            {
                MessageBox.Show("Connection Successful!");
            }
            else
            {
                MessageBox.Show($"Could not find the server.{Environment.NewLine}{Environment.NewLine}If the server is not installed on this machine either install it or connect to a remote machine.");
            }
        }

        /// <summary>
        /// If the remote server can be reached then it saves the changes. Helps ensure users do not break their connection easily so they don't have to ever open the server since you can't restart it remotely.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            if (NetworkHelpers.RemoteFileExists(GenerateTestString(), 3000))
            {
                Connected = true;
                Save();
            }
            else
            {
                Connected = false;
                // Answering No leaves the form open with nothing saved.
                if (MessageBox.Show("The system was unable to connect to the Focuser server. Do you still want to save your settings?", "Connection Failure?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Save();
                }
            }
        }

        private string GenerateTestString()
        {
            var ipAddress = "localhost";

            if (!checkBoxUseLocalHost.Checked)
            {
                ipAddress = $"{numericUpDownIPBlock1.Value}.{numericUpDownIPBlock2.Value}.{numericUpDownIPBlock3.Value}.{numericUpDownIPBlock4.Value}";
            }

            return $"http://{ipAddress}:{Convert.ToInt32(numericUpDownPortNumber.Value)}/CrossCOM/FocusLynx/V1/api/Focuser/Instances/Default/";
        }

        /// <summary>
        /// Saves the connection settings to the disk.
        /// </summary>
        private void Save()
        {
            InstancedSettings.Settings.UseLocalHost = checkBoxUseLocalHost.Checked;
            InstancedSettings.Settings.PortNumber = Convert.ToInt32(numericUpDownPortNumber.Value);
            // The address blocks are stored even when local host is checked, so the remote address
            // survives switching back.
            InstancedSettings.Settings.ServerIP = $"{numericUpDownIPBlock1.Value}.{numericUpDownIPBlock2.Value}.{numericUpDownIPBlock3.Value}.{numericUpDownIPBlock4.Value}";
            InstancedSettings.Save();
            // Closing ends ShowDialog in the caller, so every successful save also dismisses the
            // form.
            Close();
        }


        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void SetupServerConnectionForm_Load(object sender, EventArgs e)
        {
            // When the stored address fails validation, the four blocks keep their designer
            // defaults.
            if (ValidateIPv4(InstancedSettings.Settings.ServerIP))
            {
                var splitIP = InstancedSettings.Settings.ServerIP.Split('.');
                numericUpDownIPBlock1.Value = Convert.ToInt16(splitIP[0]);
                numericUpDownIPBlock2.Value = Convert.ToInt16(splitIP[1]);
                numericUpDownIPBlock3.Value = Convert.ToInt16(splitIP[2]);
                numericUpDownIPBlock4.Value = Convert.ToInt16(splitIP[3]);
            }

            checkBoxUseLocalHost.Checked = InstancedSettings.Settings.UseLocalHost;
            numericUpDownPortNumber.Value = InstancedSettings.Settings.PortNumber;

            // Runs after the controls are filled, so the OK path inside AutoRecover tests the
            // saved settings.
            if (AutoRecoverOn)
            {
                AutoRecover();
            }
        }

        public static bool ValidateIPv4(string ipString)
        {
            // Requiring exactly three dots rejects shorter forms that IPAddress.TryParse would
            // accept, so Split in Load always yields four parts.
            if (ipString.Count(c => c == '.') != 3) return false;
            return IPAddress.TryParse(ipString, out IPAddress address);
        }

        private void RestartServerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The start attempt targets the URL from the current controls; success saves and
                // closes.
                if (NetworkHelpers.TryStartServer(GenerateTestString()))
                {
                    Connected = true;
                    Save();
                }
                else
                {
                    Connected = false;
                    if (MessageBox.Show("The system was unable to connect to the Focuser server. Do you still want to save your settings?", "Connection Failure?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        Save();
                    }
                    else
                    {
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the start attempt is shown as a message, and the form stays
                // open.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion Event Handlers
    }
}
