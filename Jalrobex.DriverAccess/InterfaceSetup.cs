using System;
using System.Windows.Forms;
using CrossCOM.Focuser;
using FocusLynxSetup.SetupDialog;
using ServerAccess;

namespace Jalrobex.DriverAccess
{
    /// <summary>
    /// The setup dialog a client opens: the hub settings of both focusers of one server instance,
    /// and the server connection settings.
    /// </summary>
    public partial class InterfaceSetup : Form
    {
        static readonly Guid Focuser1Guid = new Guid("679A6748-5F62-45DC-9C64-E47A332ED988");
        static readonly Guid Focuser2Guid = new Guid("FBA4BC92-A6B9-420A-A327-4C5723B33391");

        HubSettingsControl hubSettings;

        /// <summary>
        /// Opens on the tab of the focuser given. When the server cannot be reached the message is
        /// shown and the form is disposed, which the caller checks before showing it.
        /// </summary>
        public InterfaceSetup(FocuserInstance focuser)
        {
            InitializeComponent();
            this.Icon = Properties.Resources.FocusLynx;
            ServerSettingsBTN.Image = Properties.Resources.gear_16;

            try
            {
                IFocuser focuser1 = new InternalFocuser(Focuser1Guid, focuser.InstanceID);
                IFocuser focuser2 = new InternalFocuser(Focuser2Guid, focuser.InstanceID);
                hubSettings = new HubSettingsControl(focuser1, focuser2, focuser.DriverGUID == Focuser2Guid ? 2 : 1);
            }
            catch (Exception ex)
            {
                MessageBox.Show("The focuser server could not be reached." + Environment.NewLine + ex.Message, "FocusLynx Setup");
                Dispose();
                return;
            }

            hubSettings.Location = new System.Drawing.Point(0, 0);
            hubSettings.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(hubSettings);
        }

        private void OKBTN_Click(object sender, EventArgs e)
        {
            hubSettings.InputComplete();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void CancelBTN_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InterfaceSetup_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (hubSettings != null)
                hubSettings.SetupDialogForm_FormClosing(sender, e);
        }

        private void ServerSettingsBTN_Click(object sender, EventArgs e)
        {
            using (SetupServerConnectionForm form = new SetupServerConnectionForm(true))
            {
                form.ShowDialog();
            }
        }
    }
}
