using System;
using System.Runtime.InteropServices;

using ASCOM.Utilities;
using ASCOM.DeviceInterface;

//for the registration and unregistration functions

using System.ComponentModel;
using System.Configuration.Install;
using System.Reflection;
using System.Diagnostics;

namespace ASCOM.FocusLynx2
{
    [Guid("ad1e0091-29f0-41bb-a827-bc5280c2cce1")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Focuser : Jalrobex.DriverAccess.Focuser, IFocuserV2
    {
        //Create a scope to hide the class constants
        #region "ASCOM Registration"
        private const string driverID = "ASCOM.FocusLynx2.Focuser";
        private const string driverDescription = "FocusLynx Focuser 2";
        #endregion

        public Focuser() : base(false, new Guid("FBA4BC92-A6B9-420A-A327-4C5723B33391")) { }

        public new string Action(string ActionName, string ActionParameters)
        {
            switch (ActionName)
            {
                case "SetReverse":
                    // Any value other than "0", including null or empty, turns reverse on.
                    if (ActionParameters == "0") this.Reverse = false; else this.Reverse = true;
                    // The server's driver has no action of that name, so nothing is passed on.
                    return string.Empty;
                case "GetReverse":
                    // bool.ToString gives "True" or "False".
                    return base.Reverse.ToString();
                case "HomeDevice":
                    base.Home();
                    return string.Empty;
                case "GetIsHomed":
                    return base.IsHomed.ToString();
                case "GetIsHoming":
                    return base.IsHoming.ToString();
            }
            return base.Action(ActionName, ActionParameters);
        }

        public bool Link
        {
            get
            {
                return base.Connected;
            }
            set
            {
                base.Connected = value;
            }
        }

        //
        // Register or unregister the driver with ASCOM's Chooser
        //
        #region ASCOM Registration

        private static void RegUnregASCOM(bool bRegister)
        {
            using (var P = new ASCOM.Utilities.Profile())
            {
                // DeviceType must be set before Register or Unregister so the entry is filed under
                // Focuser.
                P.DeviceType = "Focuser";
                if (bRegister) P.Register(driverID, driverDescription); else P.Unregister(driverID);
            }
        }

        /// <summary>
        /// regasm calls these during /codebase and /unregister, so Chooser registration follows COM
        /// registration.
        /// </summary>
        [ComRegisterFunction]
        public static void RegisterASCOM(Type t) { RegUnregASCOM(true); }

        [ComUnregisterFunction]
        public static void UnregisterASCOM(Type t) { RegUnregASCOM(false); }

        #endregion

        string IFocuserV2.Name { get { return base.Name; } }
    }

    //
    // This class will be called by the IDE provided Microsoft Visual Studio Installer and sets the COM registration features, custom tasks
    // that the IDE does not provide. Do not delete this code (or any of the project dependancies), it is
    // critical to how Visual Studio works. This only applies to drivers written for ASCOM version 6 or later. The driver ID is defined
    // in the FocusLynx2.cs file with the entry: [Guid("ad1e0091-29f0-41bb-a827-bc5280c2cce1")]
    //

    [RunInstaller(true)]
    public class InstallDriver : Installer
    {
        private System.ComponentModel.IContainer components;
        private string base32 = root + "\\Microsoft.NET\\Framework\\v4.0.30319\\regasm.exe";
        private string base64 = root + "\\Microsoft.NET\\Framework64\\v4.0.30319\\regasm.exe";
        /// <summary>
        /// The leading and trailing spaces keep the switch apart from the executable's arguments
        /// and the path.
        /// </summary>
        private string install = " /codebase ";
        private string uninstall = " /unregister ";
        /// <summary>
        /// The path is quoted so a location containing spaces reaches regasm as one argument.
        /// </summary>
        private string target = "\"" + Assembly.GetExecutingAssembly().Location + "\"";
        /// <summary>
        /// Static initializers run before any instance field initializer, so root is already set
        /// when base32 and base64 are built, whatever the textual order.
        /// </summary>
        private static string root = System.Environment.ExpandEnvironmentVariables("%systemroot%");
        public InstallDriver() : base() { }

        // Override the 'Install' method to call an external process
        public override void Install(System.Collections.IDictionary stateSaver)
        {
            base.Install(stateSaver);

            // Run RegASM using the appropriate bitness
            if (Environment.Is64BitOperatingSystem)
            {
                // Both regasm processes are started without waiting, so they may run at the same
                // time.
                Process.Start(base32, install + this.target); // 32-bit regasm for 64 bit OS
                Process.Start(base64, install + this.target); // 64-bit regasm for 64 bit OS
            }
            else
            {
                Process.Start(base32, install + this.target);
            }
        }

        public override void Uninstall(System.Collections.IDictionary savedState)
        {
            if (Environment.Is64BitOperatingSystem)
            {
                Process.Start(base64, uninstall + this.target); // 64-bit regasm for 64 bit OS
                Process.Start(base32, uninstall + this.target); // 32-bit regasm for 64 bit OS
                // Process.Start returns without waiting for regasm, so this pause gives both
                // unregistrations time to run before base.Uninstall continues.
                System.Threading.Thread.Sleep(4000);
            }
            else
            {
                Process.Start(base32, uninstall + this.target);
                System.Threading.Thread.Sleep(4000);
            }
            base.Uninstall(savedState);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
