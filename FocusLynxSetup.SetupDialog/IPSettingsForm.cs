using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using CrossCOM.Focuser;
using FocusLynxTypes.Shared;

namespace FocusLynxSetup.SetupDialog
{
    /// <summary>
    /// The wired setup (HubSettingsControl) opens this for the hub's wired interface.
    /// </summary>
    public class WiredIPSettings : IPSettingsForm
    {
        public WiredIPSettings(IFocuser focuser) : base(focuser, false)
        {
        }
    }

    /// <summary>
    /// NetworkConfigForm opens this for the WiFi module's interface.
    /// </summary>
    public class WiFiIPSettings : IPSettingsForm
    {
        public WiFiIPSettings(IFocuser focuser) : base(focuser, true)
        {
        }
    }

    /// <summary>
    /// Shows one interface's current and static IP settings and applies new static settings.
    /// </summary>
    public partial class IPSettingsForm : Form
    {
        readonly IFocuser myFocuser;
        readonly bool wifi;

        /// <summary>
        /// The settings are read here, so a failure reaches the code that creates the form.
        /// </summary>
        protected IPSettingsForm(IFocuser focuser, bool wifi)
        {
            InitializeComponent();
            myFocuser = focuser;
            this.wifi = wifi;
            this.Text = wifi ? "WiFi IP Settings" : "Wired IP Settings";

            IPSettings settings = wifi ? focuser.GetWiFiIPSettings() : focuser.GetHubIPSettings();
            CurrentIPLBL.Text = Convert.ToString(settings.IP);
            CurrentMaskLBL.Text = Convert.ToString(settings.Mask);
            CurrentGatewayLBL.Text = Convert.ToString(settings.Gateway);
            MACLBL.Text = settings.MAC;
            StaticIPTB.Text = Convert.ToString(settings.StaticIP);
            StaticMaskTB.Text = Convert.ToString(settings.StaticMask);
            GatewayTB.Text = Convert.ToString(settings.Gateway);
            DHCPCB.Checked = settings.DHCP;
        }

        /// <summary>
        /// A dotted IPv4 address of four numbers, or null.
        /// </summary>
        private static IPAddress ReadAddress(TextBox box)
        {
            IPAddress address;
            if (IPAddress.TryParse(box.Text.Trim(), out address) && address.AddressFamily == AddressFamily.InterNetwork && box.Text.Split('.').Length == 4)
                return address;
            return null;
        }

        private void ApplyBTN_Click(object sender, EventArgs e)
        {
            IPAddress ip = ReadAddress(StaticIPTB);
            IPAddress mask = ReadAddress(StaticMaskTB);
            IPAddress gateway = ReadAddress(GatewayTB);
            if (ip == null || mask == null || gateway == null)
            {
                MessageBox.Show("The static IP address, subnet mask and gateway must each be an address such as 192.168.1.50.", "Invalid Address");
                return;
            }

            try
            {
                // The hub stores the static values even with DHCP on, and uses them when it is off.
                if (wifi)
                    myFocuser.ConfigureWiFiIPSettings(ip, mask, gateway, DHCPCB.Checked);
                else
                    myFocuser.ConfigureHubIPSettings(ip, mask, gateway, DHCPCB.Checked);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error Applying IP Settings");
                return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void CancelBTN_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
