using System;
using System.Windows.Forms;
using CrossCOM.Focuser;
using FocusLynxTypes.Shared;

namespace FocusLynxSetup.SetupDialog
{
    /// <summary>
    /// Runs the hub's WiFi scan and lets the user pick one of the networks it found.
    /// </summary>
    public partial class WiFiScannerForm : Form
    {
        IFocuser myFocuser;

        /// <summary>
        /// The network chosen with OK; null until then.
        /// </summary>
        public WiFiScanResult SelectedNetwork { get; private set; }

        public WiFiScannerForm(IFocuser focuser)
        {
            InitializeComponent();
            myFocuser = focuser;
        }

        private void WiFiScannerForm_Shown(object sender, EventArgs e)
        {
            Scan();
        }

        private void ScanBTN_Click(object sender, EventArgs e)
        {
            Scan();
        }

        /// <summary>
        /// The hub keeps the found networks in a buffer: the first is read as it is, and each
        /// later one after advancing the buffer, until the scan's network count is reached.
        /// </summary>
        private void Scan()
        {
            this.Cursor = Cursors.WaitCursor;
            NetworksLV.Items.Clear();
            OKBTN.Enabled = false;
            try
            {
                myFocuser.PerformWiFiScan();
                WiFiScanResult network = myFocuser.GetCurrentBufferedScan();
                int count = network == null ? 0 : network.FoundNetworkCount;
                for (int i = 0; i < count; i++)
                {
                    if (i > 0)
                    {
                        myFocuser.AdvanceScanBuffer();
                        network = myFocuser.GetCurrentBufferedScan();
                    }
                    ListViewItem item = new ListViewItem(new[] { network.IndexedNetworkSSID, SecurityName(network.IndexedNetworkSecurityMode), network.IndexedNetworkSignalStrengh.ToString() });
                    item.Tag = network;
                    NetworksLV.Items.Add(item);
                }
                StatusLBL.Text = count + " networks found";
            }
            catch (Exception ex)
            {
                StatusLBL.Text = "The scan failed: " + ex.Message;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The same grouping NetworkConfigForm uses when it takes a scanned network: 0 open, 1 WEP,
        /// 5, 9 and 13 WPA.
        /// </summary>
        private static string SecurityName(int mode)
        {
            switch (mode)
            {
                case 0:
                    return "Open";
                case 1:
                    return "WEP";
                case 5:
                case 9:
                case 13:
                    return "WPA";
                default:
                    return "Mode " + mode;
            }
        }

        private void NetworksLV_SelectedIndexChanged(object sender, EventArgs e)
        {
            OKBTN.Enabled = NetworksLV.SelectedItems.Count == 1;
        }

        private void OKBTN_Click(object sender, EventArgs e)
        {
            if (NetworksLV.SelectedItems.Count != 1)
                return;

            SelectedNetwork = (WiFiScanResult)NetworksLV.SelectedItems[0].Tag;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void CancelBTN_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
