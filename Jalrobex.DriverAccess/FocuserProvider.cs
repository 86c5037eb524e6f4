using System;
using System.Runtime.InteropServices;


using System.Windows.Forms;

using CrossCOM.Device;
using CrossCOM.Focuser;
using ServerAccess;

namespace Jalrobex.DriverAccess
{
    /// <summary>
    /// This class provides convenience methods for obtaining access for one of the focuser objects
    /// To get access to Focuser 1 call FocuserProvider.GetFocuser1/FocuserProvider.GetFocuser2() for Focuser 2
    /// </summary>
    public static class FocuserProvider
    {
        /// <summary>
        /// Returns an accescible Focuser instance for the first focuser in the Focuser Server
        /// </summary>
        /// <param name="showUI">If true the Server startup and connection screen will be shown</param>
        public static IFocuser GetFocuser1(bool showUI = false)
        {
            // Each GUID selects one of the two focusers. It is passed to the base class.
            return new Focuser(showUI, new Guid("679A6748-5F62-45DC-9C64-E47A332ED988"));
        }

        /// <summary>
        /// Returns an accescible Focuser instance for the second focuser in the Focuser Server
        /// </summary>
        /// <param name="showUI">If true the Server startup and connection screen will be shown</param>
        public static IFocuser GetFocuser2(bool showUI = false)
        {
            return new Focuser(showUI, new Guid("FBA4BC92-A6B9-420A-A327-4C5723B33391"));
        }
    }

    public class Focuser : ServerAccess.Focuser, IFocuser
    {
        /// <summary>
        /// Initialize a focuser for use.
        /// </summary>
        /// <param name="ShowUI">If true the Server startup and connection screen will be shown</param>
        public Focuser(bool ShowUI, Guid driverGuid) : base (driverGuid)
        {
            // The server check runs before the constructor returns, so with ShowUI this can block
            // on a modal dialog.
            StartServer(ShowUI);
        }

        /// <summary>
        /// Opens the setup dialog that allows users to change and read the focuser settings.
        /// </summary>
        public void SetupDialog()
        {
            using (InterfaceSetup setupDialog = new InterfaceSetup(new FocuserInstance(InstanceTarget, InstanceID)))
            {
                // ShowDialog throws on a disposed form, so it is skipped when the dialog was
                // already disposed.
                if (!setupDialog.IsDisposed)
                    setupDialog.ShowDialog();

                try
                {
                    // Reloads the settings so changes made in the dialog take effect. Failures
                    // here are ignored.
                    LoadFocuserIDSettings();
                }
                catch { /* Just in case the server is closed. */ }
            }
        }

        /// <summary>
        /// Checks whether the server can be reached. If it cannot and ShowUI is set,
        /// the server connection form is shown so the user can change the connection.
        /// </summary>
        /// <param name="ShowUI"></param>
        public static void StartServer(bool ShowUI = true)
        {
            try
            {
                // If the device isn't connected offer the user the ability to change connections.
                if (!CheckServerState())
                    if (ShowUI)
                    {
                        // Nothing is shown when the server is reachable or ShowUI is false.
                        MessageBox.Show("Unable to connect to the remote server. Starting the server connection form.");

                        // autoRecover restarts a local server when the dialog loads. Connected is
                        // not read, so StartServer returns whether or not the connection was
                        // restored.
                        using (var setupServerConnectionForm = new SetupServerConnectionForm(false, autoRecover: true))
                        {
                            setupServerConnectionForm.ShowDialog();
                        }
                    }
            }
            catch
            {
                throw;
            }
        }
        

    }
}
