using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CrossCOM.Focuser;
using FocusLynxTypes.Shared;

namespace FocusLynxSetup.SetupDialog
{
    /// <summary>
    /// One focuser's own settings, each read and written through the driver's Get/Set actions. A
    /// change is sent as soon as it is made (the nickname when the box is left), as the LED
    /// brightness is; the hub reports it back after the next configuration refresh.
    /// </summary>
    public partial class FocuserSettingsControl : UserControl
    {
        IFocuser myFocuser;

        /// <summary>
        /// True while the fields are filled from the focuser, so that their change events send
        /// nothing back.
        /// </summary>
        bool loading;

        /// <summary>
        /// The nickname as last read or sent, so that leaving the box unchanged sends nothing.
        /// </summary>
        string savedNickname;

        public FocuserSettingsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes the focuser this tab shows and fills the device type list, which needs no hub.
        /// The values themselves are read by ConnectionStateChanged.
        /// </summary>
        public void LoadUp(IFocuser focuser)
        {
            myFocuser = focuser;
            loading = true;
            DeviceTypeCB.Items.Clear();
            DeviceTypeCB.Items.AddRange(myFocuser.GetFocuserTypes().ToArray());
            loading = false;
        }

        /// <summary>
        /// Reads the focuser's settings into the fields when the hub is connected and disables the
        /// fields when it is not. HubSettingsControl calls this on every change of state it shows.
        /// </summary>
        public void ConnectionStateChanged()
        {
            if (myFocuser == null || !myFocuser.GetHubConnected())
            {
                this.Enabled = false;
                return;
            }

            loading = true;
            try
            {
                savedNickname = myFocuser.Action("GetDeviceNickname", "");
                NicknameTB.Text = savedNickname;
                string designator = myFocuser.Action("GetDeviceType", "");
                DeviceTypeCB.SelectedItem = DeviceTypeCB.Items.Cast<FocuserType>().FirstOrDefault(t => t.Designator == designator);
                BacklashEnabledCB.Checked = myFocuser.Action("GetBacklashCompEnabled", "") == true.ToString();
                BacklashStepsNUD.Value = decimal.Parse(myFocuser.Action("GetBacklashCompSteps", ""), CultureInfo.InvariantCulture);
                TempCompCB.Checked = myFocuser.Action("GetTempComp", "") == true.ToString();
                TempCompAtStartCB.Checked = myFocuser.Action("GetTempCompAtStart", "") == true.ToString();
                TempOffsetNUD.Value = decimal.Parse(myFocuser.Action("GetTempOffset", ""), CultureInfo.InvariantCulture);
            }
            finally
            {
                loading = false;
            }
            this.Enabled = true;
        }

        /// <summary>
        /// Sends one setting and tells whether the driver took it; a refusal (a bad value, or
        /// temperature compensation with no device type) is shown and the field keeps what was
        /// typed.
        /// </summary>
        private bool SendSetting(string action, string value)
        {
            if (loading || myFocuser == null)
                return false;

            try
            {
                myFocuser.Action(action, value);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error saving the focuser setting");
                return false;
            }
        }

        private void NicknameTB_Leave(object sender, EventArgs e)
        {
            if (NicknameTB.Text == savedNickname)
                return;

            if (SendSetting("SetDeviceNickname", NicknameTB.Text))
                savedNickname = NicknameTB.Text;
        }

        private void DeviceTypeCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The driver takes the two-letter designator, such as "OA".
            FocuserType type = DeviceTypeCB.SelectedItem as FocuserType;
            if (type != null)
                SendSetting("SetDeviceType", type.Designator);
        }

        // The flags are sent as "True" or "False", the text the driver's Set actions compare with.
        private void BacklashEnabledCB_CheckedChanged(object sender, EventArgs e)
        {
            SendSetting("SetBacklashCompEnabled", BacklashEnabledCB.Checked.ToString());
        }

        private void BacklashStepsNUD_ValueChanged(object sender, EventArgs e)
        {
            SendSetting("SetBacklashCompSteps", ((int)BacklashStepsNUD.Value).ToString(CultureInfo.InvariantCulture));
        }

        private void TempCompCB_CheckedChanged(object sender, EventArgs e)
        {
            SendSetting("SetTempComp", TempCompCB.Checked.ToString());
        }

        private void TempCompAtStartCB_CheckedChanged(object sender, EventArgs e)
        {
            SendSetting("SetTempCompAtStart", TempCompAtStartCB.Checked.ToString());
        }

        private void TempOffsetNUD_ValueChanged(object sender, EventArgs e)
        {
            SendSetting("SetTempOffset", TempOffsetNUD.Value.ToString(CultureInfo.InvariantCulture));
        }

        private void TempCompSetupBTN_Click(object sender, EventArgs e)
        {
            try
            {
                using (TempCompSetupForm form = new TempCompSetupForm(myFocuser))
                {
                    form.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Temperature Compensation Setup");
            }
        }
    }
}
