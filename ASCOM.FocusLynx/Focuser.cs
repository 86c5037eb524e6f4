using ASCOM;
using ASCOM.DeviceInterface;
using ASCOM.FocusLynx;
using ASCOM.Utilities;
using System.Runtime.InteropServices;
using System;

namespace ASCOM.FocusLynx
{
    // This class inherits much of it's functionality from
    // the Jalrobex.DriverAccess.Focuser library. The library
    // manages all of the details of the ASCOM connectivity
    // and business and keeps this code clean.
    [Guid("5671b254-860d-4f1e-ac9a-d51e9776ca50")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Focuser : Jalrobex.DriverAccess.Focuser, IFocuserV2
    {
        // driverID and driverDescription are the ASCOM
        // identifiers for this adapter.
        private const string driverID = "ASCOM.FocusLynx.Focuser";
        private const string driverDescription = "FocusLynx Focuser 1";

        public Focuser()
            : base(false, new Guid("679A6748-5F62-45DC-9C64-E47A332ED988"))
        { }

        // This function used to set reverse flag and to home the device
        public string Action(string ActionName, string ActionParameters)
        {
            // Names other than the five handled here go to the base class Action.
            switch(ActionName)
            {
                case "SetReverse":
                    // Only the exact string "0" clears reverse; any other value, including null or
                    // an empty string, sets it.
                    if(ActionParameters == "0")
                        this.Reverse = false;
                    else
                        this.Reverse = true;
                    break;
                case "GetReverse":
                    return this.Reverse.ToString();
                case "HomeDevice":
                    this.Home();
                    // Homing is started and an empty string comes back at once, so callers poll
                    // "GetIsHoming" or "GetIsHomed" to follow it.
                    return string.Empty;
                case "GetIsHomed":
                    return this.IsHomed.ToString();
                case "GetIsHoming":
                    return this.IsHoming.ToString();
                default:
                    return base.Action(ActionName, ActionParameters);
            }
			
			// Only reached after "SetReverse"; the flag is stored, and the server's driver has no
			// action of that name, so nothing is passed on.
			return string.Empty;
        }

        /// <summary>
        /// Link reads and writes Connected, so both always report the same state.
        /// </summary>
        public bool Link
        {
            get { return this.Connected; }
            set { this.Connected = value; }
        }

        private static void RegUnregASCOM(bool bRegister)
        {
            // register or unregister driver with ASCOM's list of drivers
            using (ASCOM.Utilities.Profile P = new ASCOM.Utilities.Profile())
            {
                P.DeviceType = "Focuser";
                if (bRegister)
                {
                    // The ASCOM profile key is driverID, so it must match the ProgID that COM
                    // registration gives this class.
                    P.Register(driverID, driverDescription);
                }
                else
                {
                    P.Unregister(driverID);
                }
            }
        }

        [ComRegisterFunction]
        public static void RegisterASCOM(Type t)
        {
            RegUnregASCOM(true);
        }

        [ComUnregisterFunction]
        public static void UnregisterASCOM(Type t)
        {
            RegUnregASCOM(false);
        }

        #region IFocuser Implementation

        string IFocuserV2.Name
        {
            get { return base.Name; }
        }
    
        #endregion

    }
}
