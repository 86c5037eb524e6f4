/*
 * Exposes one focuser on a hub through standard focuser properties and methods, plus a
 * string-keyed Action dispatcher for device-specific operations. Each concrete subclass supplies
 * myHub and myFocuser, and nearly every member checks the hub's connection before forwarding the
 * call to the focuser or hub object. The static constructor fills one list of action names shared
 * by every instance, and Action rejects any name missing from that list before it reaches the
 * switch. Connection state belongs to the hub, so disconnecting closes it only once neither of its
 * focusers reports being connected. Action results come back as strings, either ToString values or
 * serialized objects.
 */
using System;
using System.Collections;
using TorriTor;
using FocusLynxTypes.Shared;
using System.Globalization;
using System.Net;
using System.Threading;
using CrossCOM.Utilities;

namespace CrossCOM.FocusLynx
{
	public abstract partial class SharedFocuser
	{

        #region "Static Ctor"

        /// <summary>
        /// Runs once, before any instance is created or any static member is used, so
        /// supportedActions is filled before Action or SupportedActions can read it. A name must be
        /// added here for Action to accept it, and it also needs a matching case in the switch.
        /// </summary>
        static SharedFocuser()
        {
            // produce array of supported actions
            supportedActions = new ArrayList();

            // Action tests membership with ArrayList.Contains, which compares with string
            // equality, so callers must match these names exactly, including letter case.
            supportedActions.Add("RefreshConfigNow");
            supportedActions.Add("CenterDevice");
            supportedActions.Add("GetFocuserNumber");
            supportedActions.Add("GetDeviceNickname");
            supportedActions.Add("SetDeviceNickname");
            supportedActions.Add("GetTempCoeffValue");
            supportedActions.Add("SetTempCoeffValue");
            supportedActions.Add("GetTempCoeffName");
            supportedActions.Add("SetTempCoeffName");
            supportedActions.Add("GetSelectedTempCompMode");
            supportedActions.Add("SetTempCompMode");
            supportedActions.Add("GetTempComp");
            supportedActions.Add("SetTempComp");
            supportedActions.Add("GetLEDBrightness");
            supportedActions.Add("SetLEDBrightness");
            supportedActions.Add("GetDeviceType");
            supportedActions.Add("SetDeviceType");
            supportedActions.Add("GetBacklashCompSteps");
            supportedActions.Add("SetBacklashCompSteps");
            supportedActions.Add("GetBacklashCompEnabled");
            supportedActions.Add("SetBacklashCompEnabled");
            supportedActions.Add("GetFirmwareVersion");
            supportedActions.Add("GetCOMPortName");
            supportedActions.Add("ForceHubDisconnect");
            supportedActions.Add("GetConnectionType");
            supportedActions.Add("SetTempCompAtStart");
            supportedActions.Add("GetTempCompAtStart");
            supportedActions.Add("SetTempOffset");
            supportedActions.Add("GetTempOffset");
            supportedActions.Add("SyncPosition");
            supportedActions.Add("ResetToDefaults");
            supportedActions.Add("GetWiFiConnectionState");
            supportedActions.Add("GetWiFiAttachedState");
            supportedActions.Add("GetWiFiFirmware");
            supportedActions.Add("GetWiFiIPAddress");
            supportedActions.Add("GetWiFiNetworkName");
            supportedActions.Add("SetWiFiNetworkName");
            supportedActions.Add("GetWiFiSecurityType");
            supportedActions.Add("SetWiFiSecurityType");
            supportedActions.Add("GetWiFiSecurityKey");
            supportedActions.Add("SetWiFiSecurityKey");
            supportedActions.Add("GetWiFiWEPIndex");
            supportedActions.Add("SetWiFiWEPIndex");
            supportedActions.Add("WiFiPushChanges");
            supportedActions.Add("WiFiResetDefaults");
            supportedActions.Add("SetupDialogNonStandard");
            supportedActions.Add("SetIPBlock");
            supportedActions.Add("GetIPBlock");
            supportedActions.Add("SetMaskBlock");
            supportedActions.Add("GetMaskBlock");
            supportedActions.Add("TurnDHCPOff");
            supportedActions.Add("TurnDHCPOn");
            supportedActions.Add("SaveIPSettings");
            supportedActions.Add("GetDHCPState");
            supportedActions.Add("SetStepSize");
            supportedActions.Add("SetMaxStep");
            supportedActions.Add("SetMaxStep");
            supportedActions.Add("IsKeyPadConnected");
            supportedActions.Add("SetTempCompIntercept");
            supportedActions.Add("GetTempCompIntercept");
            supportedActions.Add("PerformWiFiScan");
            supportedActions.Add("AdvanceScanBuffer");
            supportedActions.Add("GetCurrentBufferedScan");
            supportedActions.Add("GetHubConnected");
            supportedActions.Add("GetFocuserTypes");
            supportedActions.Add("SetCOMPortName");
            supportedActions.Add("SetConnectionType");
            supportedActions.Add("GetIPAddress");
            supportedActions.Add("GetHubIPData");
            supportedActions.Add("GetWiFiIPData");
            supportedActions.Add("ResetWiredEthernet");
            supportedActions.Add("ConfigureHubIPSettings");
            supportedActions.Add("ConfigureWiFiIPSettings");
            supportedActions.Add("GetWiFiFirmwareOK");
            supportedActions.Add("SetWiredConnectionIPAddress");
            supportedActions.Add("SetWiFiConnectionIPAddress");
            supportedActions.Add("GetCOMPorts");
            supportedActions.Add("GetSavedIPAddress");
        }

        #endregion

		#region Private and Shared Variables
        /// <summary>
        /// Shared by all instances; SupportedActions hands out this same list rather than a copy,
        /// so a change made by any caller is seen by every driver.
        /// </summary>
        private static ArrayList supportedActions;
		#endregion

        #region "Shared Driver Methods"

        /// <summary>
        /// Registers no hub, so a subclass built this way depends on its myHub being available by
        /// other means.
        /// </summary>
        public SharedFocuser()
        {
           
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one calls StaticHubController.AddHubIfNeeded
        /// with instanceID before any member reads myHub.
        /// </summary>
        public SharedFocuser(int instanceID)
        {
            // this just makes sure it exists
            StaticHubController.AddHubIfNeeded(instanceID);
        }

        /// <summary>
        /// Each driver names its hub and which of the hub's focusers it drives.
        /// </summary>
        internal abstract HubRev3 myHub { get; }

        /// <summary>
        /// The focuser on myHub that focuser-level calls are forwarded to; hub-level calls such as
        /// WiFi, IP and firmware go to myHub instead.
        /// </summary>
        internal abstract TorriTor.Focuser myFocuser { get; }


        /// --------------------------
        /// String Action 
        /// --------------------------
        public string Action(string actionName, string actionParameters)
        {
            // The membership test runs before any connection check, so an unknown name raises
            // ArgumentException even when the hub is disconnected.
            if (!SupportedActions.Contains(actionName)) {
                throw new ArgumentException("The requested action (" + actionName + ") is not supported by this driver.");
            }

            // Actions that only change a setting leave this empty, so the caller receives an empty
            // string from them.
            string actionResultString = "";

            switch (actionName) {
                case "RefreshConfigNow":
                    // Most cases follow this pattern and throw NotConnectedException when the hub
                    // is not connected; cases without the check also run while disconnected.
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    myFocuser.RefreshConfigNow();
                    break;
                case "CenterDevice":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    myFocuser.Center();
                    break;
                case "GetFocuserNumber":
                    // Has no connection check, so the focuser number can be read before
                    // connecting.
                    actionResultString = myFocuser.FocuserNumber;
                    break;
                case "GetDeviceNickname":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    actionResultString = myFocuser.Nickname;
                    break;
                case "SetDeviceNickname":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    myFocuser.Nickname = actionParameters;
                    break;
                case "GetTempCoeffValue":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    try {
                        // Only the first character of the parameter is used, so "Bxyz" selects
                        // mode 'B'; an empty string makes the indexer throw
                        // IndexOutOfRangeException, which is rethrown as
                        // ArgumentOutOfRangeException.
                        char mode = actionParameters[0];
                        actionResultString = myFocuser.GetTempCoeffValue(mode).ToString();
                    } catch (IndexOutOfRangeException) {
                        throw new ArgumentOutOfRangeException("Action: GetTempCoeffValue expects a char parameter 'A' through 'E' received: " + actionParameters);
                    }
                    break;
                case "SetTempCoeffValue":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    // Expects "Mode|Value": "A|86" splits into "A" and "86", giving mode 'A' and
                    // value 86, while "A|86|1" yields three parts and is rejected.
                    string[] parameters = actionParameters.Split('|');
                    if (parameters.Length != 2) {
                        throw new ArgumentOutOfRangeException("The SetTempCoeffValue action requires exactly two parameters for (1)Mode and (2)New Value delimited by the | character." + parameters.Length + " parameters were received.");
                    } else {
                        char mode = parameters[0][0];
                        int newvalue = 0;
                        // int.TryParse uses the current culture and rejects decimals, so "86.5"
                        // raises FormatException quoting the received text.
                        if (int.TryParse(parameters[1], out newvalue) == false) {
                            throw new FormatException("The SetTempCoeffvalue action expects a valid integer for its second parameter. " + parameters[1] + " was received");
                        }
                        myFocuser.SetTempCoeffValue(mode, newvalue);

                    }
                    break;
                case "GetTempCoeffName":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    try {
                        char mode = actionParameters[0];
                        actionResultString = myFocuser.GetTempCoeffName(mode);
                    } catch (IndexOutOfRangeException) {
                        throw new ArgumentOutOfRangeException("Action: GetTempCoeffName expects an index parameter 'A' through 'E' received: " + actionParameters);
                    }
                    break;
                case "SetTempCoeffName":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    // Same "Mode|Name" format, with the name passed through as text: "C|Winter"
                    // sets mode 'C' to "Winter". A name that itself contains '|' splits into more
                    // than two parts and is rejected.
                    string[] nameParameters = actionParameters.Split('|');
                    if (nameParameters.Length != 2) {
                        throw new ArgumentOutOfRangeException("The SetTempCoeffName action requires exactly two parameters for (1)Mode and (2)New Name delimited by the | character." + nameParameters.Length + " parameters were received.");
                    } else {
                        char mode = nameParameters[0][0];
                        myFocuser.SetTempCoeffName(mode, nameParameters[1]);
                    }
                    break;
                case "SetTempOffset":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    // InvariantCulture makes "1.5" parse with a dot whatever the machine locale
                    // is; text that is not a number makes double.Parse throw FormatException.
                    myFocuser.SetTempOffset(double.Parse(actionParameters, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "GetTempOffset":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    // The offset is returned as the focuser's string; the Temperature property
                    // parses that same string with the invariant culture.
                    actionResultString = (myFocuser.GetTempOffset());
                    break;
                case "GetSelectedTempCompMode":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    try {
                        actionResultString = myFocuser.TempCompMode;
                    } catch {
                        throw;
                    }
                    break;
                case "SetTempCompMode":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    // The raw parameter text is handed straight to the focuser, which decides what
                    // mode names are valid.
                    myFocuser.TempCompMode = actionParameters;
                    break;
                case "GetLEDBrightness":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    actionResultString = myFocuser.LEDBrightness.ToString(); 
                    break;
                case "SetLEDBrightness":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    double actualvalue = 0;
                    // TryParse uses the current culture, and the cast truncates toward zero, so
                    // "75.9" sets 75 and "-0.5" sets 0; no range is enforced at this point.
                    if (!double.TryParse(actionParameters, out actualvalue)) {
                        throw new ArgumentOutOfRangeException("SetLEDBrightness expects a valid number for its parameter. Received " + actionParameters);
                    } else {
                        myFocuser.LEDBrightness = (int)actualvalue;

                    }
                    break;
                case "GetDeviceType":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    actionResultString = myFocuser.DeviceType.ToString();
                    break;
                case "SetDeviceType":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    // Only the first two characters are kept, so "ABCD" sets "AB"; a parameter
                    // shorter than two characters makes Substring throw
                    // ArgumentOutOfRangeException.
                    myFocuser.DeviceType = actionParameters.Substring(0, 2);
                    break;
                case "GetTempComp":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    actionResultString = myFocuser.TempCompEnabled.ToString();
                    break;
                case "SetTempComp":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    // true.ToString() is "True", and the comparison is exact, so "true", "1" or
                    // any other text turns compensation off.
                    if (actionParameters == true.ToString()) {
                        myFocuser.TempCompEnabled = true;
                    } else {
                        myFocuser.TempCompEnabled = false;
                    }
                    break;
                case "GetBacklashCompSteps":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    actionResultString = myFocuser.BacklashCompSteps.ToString();
                    break;
                case "SetBacklashCompSteps":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    uint newsteps;
                    try {
                        // uint.Parse rejects negative and non-numeric text, and any parse failure
                        // is rethrown as ArgumentOutOfRangeException carrying the received value.
                        newsteps = uint.Parse(actionParameters);
                    } catch {
                        throw new ArgumentOutOfRangeException("Error parsing steps parameter in SetBacklashCompSteps action. Value received = " + actionParameters);
                    }
                    myFocuser.BacklashCompSteps = newsteps;
                    break;
                case "GetBacklashCompEnabled":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    actionResultString = myFocuser.BacklashCompEnabled.ToString();
                    break;
                case "SetBacklashCompEnabled":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    // Only the exact text "True" enables backlash compensation; anything else
                    // disables it.
                    if (actionParameters == true.ToString()) {
                        myFocuser.BacklashCompEnabled = true;
                    } else {
                        myFocuser.BacklashCompEnabled = false;
                    }
                    break;
                case "GetFirmwareVersion":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    // The firmware version is read from the hub, not from the focuser.
                    actionResultString = myHub.FirmwareVersion.ToString();
                    break;
                case "GetCOMPortName":
                    // Has no connection check, so the configured port can be read before
                    // connecting, as can the connection type below.
                    actionResultString = myHub.COMPortName;
                    break;
                case "ForceHubDisconnect":
                    // nothing to do when not connected
                    myHub.DisconnectHub();
                    break;
                case "GetConnectionType":
                    // Returns the enum member name, which SetConnectionType accepts back through
                    // Enum.Parse.
                    actionResultString = myHub.ConnectionMethod.ToString();
                    break;
                case "GetTempCompAtStart":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    actionResultString = myFocuser.TempCompAtStart.ToString();
                    break;
                case "SetTempCompAtStart":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    // bool.Parse accepts "True" or "False" in any letter case, but other text
                    // throws FormatException, unlike SetTempComp, which treats unknown text as
                    // false.
                    myFocuser.TempCompAtStart = bool.Parse(actionParameters);
                    break;
                case "SyncPosition":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    
                    // The position is stored as given; the hub applies Reverse itself. int.Parse
                    // throws FormatException on non-numeric text.
                    myFocuser.SetCurrentPosition(int.Parse(actionParameters));
                    break;
                case "ResetToDefaults":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    myFocuser.FocuserResetDefaults();
                    break;
                case "GetWiFiConnectionState":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    // The WiFi module status values come from the hub object.
                    actionResultString = myHub.WiFiModuleConnected.ToString();
                    break;
                case "GetWiFiFirmwareOK":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    actionResultString = myHub.WiFiFirmwareVersionOk.ToString();
                    break;
                case "GetWiFiAttachedState":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    actionResultString = myHub.WiFiModuleAttached.ToString();
                    break;
                case "GetWiFiFirmware":
                    // These WiFi getters and setters work on the hub object without a connection
                    // check; only WiFiPushChanges and WiFiResetDefaults below require one.
                    actionResultString = myHub.WiFiFirmwareVersion.ToString();
                    break;
                case "GetWiFiIPAddress":
                    actionResultString = myHub.WiFiIPAddress.ToString();
                    break;
                case "GetWiFiNetworkName":
                    actionResultString = myHub.WiFiNetworkSSID;
                    break;
                case "SetWiFiNetworkName":
                    myHub.WiFiNetworkSSID = actionParameters;
                    break;
                case "GetWiFiSecurityType":
                    actionResultString = myHub.WiFiNetworkSecurityMode;
                    break;
                case "SetWiFiSecurityType":
                    myHub.WiFiNetworkSecurityMode = actionParameters;
                    break;
                case "GetWiFiSecurityKey":
                    actionResultString = myHub.WiFiNetworkSecurityKey;
                    break;
                case "SetWiFiSecurityKey":
                    myHub.WiFiNetworkSecurityKey = actionParameters;
                    break;
                case "GetWiFiWEPIndex":
                    // Returns the 1-based index that SetWiFiWEPIndex takes; it is stored 0-based.
                    actionResultString = (myHub.WiFiNetworkWepKeyIndex + 1).ToString();
                    break;
                case "SetWiFiWEPIndex":
                    // Converts the 1-based input to the stored 0-based index, so "1" stores 0 and
                    // "4" stores 3; text that is not a number makes int.Parse throw
                    // FormatException.
                    myHub.WiFiNetworkWepKeyIndex = int.Parse(actionParameters) - 1;
                    break;
                case "WiFiPushChanges":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    myHub.WiFiPushChanges();
                    break;
                case "WiFiResetDefaults":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    myHub.WiFiResetDefaults();
                    break;
                case "SetIPBlock":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    // The raw parameter text goes to the hub unchanged, and the hub's
                    // SendNewIPData decides its format; the mask block below is handled the same
                    // way.
                    myHub.SendNewIPData(actionParameters);
                    break;
                case "SetMaskBlock":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    myHub.SendNewMaskData(actionParameters);
                    break;
                case "TurnDHCPOff":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    myHub.TurnDHCPOff();
                    break;
                case "TurnDHCPOn":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    myHub.TurnDHCPOn();
                    break;
                case "SaveIPSettings":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    myHub.SaveIPSettings();
                    break;
                case "GetDHCPState":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    // Returns at once instead of going through actionResultString, giving the
                    // hub's DHCP flag as "True" or "False".
                    return myHub.DHCPOn.ToString();
                case "IsKeyPadConnected":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    // The keypad state is reported from the focuser's RemoteInOutAttached flag.
                    actionResultString = myFocuser.RemoteInOutAttached.ToString();
                    break;
                case "SetStepSize":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    myFocuser.StepSize = Convert.ToDouble(actionParameters);
                    break;
                case "SetMaxStep":
                    // The new maximum is sent first, and then RefreshConfigNow is called on the
                    // focuser.
                    myFocuser.SetMaxStep(Convert.ToInt32(actionParameters));
                    myFocuser.RefreshConfigNow();
                    break;
                case "GetTempCompIntercept":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    try {
                        // Follows the same first-character mode pattern as GetTempCoeffValue,
                        // using the intercept value instead.
                        char mode = actionParameters[0];
                        actionResultString = myFocuser.GetTempCompInterceptValue(mode).ToString();
                    } catch (IndexOutOfRangeException) {
                        throw new ArgumentOutOfRangeException("Action: GetTempCoeffValue expects a char parameter 'A' through 'E' received: " + actionParameters);
                    }
                    break;
                case "SetTempCompIntercept":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    // Expects "Mode|Value" like SetTempCoeffValue, for example "B|-20" for mode
                    // 'B' and value -20.
                    string[] interceptParameters = actionParameters.Split('|');
                    if (interceptParameters.Length != 2) {
                        throw new ArgumentOutOfRangeException("The SetTempCoeffValue action requires exactly two parameters for (1)Mode and (2)New Value delimited by the | character." + interceptParameters.Length + " parameters were received.");
                    } else {
                        char mode = interceptParameters[0][0];
                        int newvalue = 0;
                        // Here a non-integer value raises ArgumentOutOfRangeException, whereas
                        // SetTempCoeffValue raises FormatException for the same input.
                        if (int.TryParse(interceptParameters[1], out newvalue) == false) {
                            throw new ArgumentOutOfRangeException("The SetTempCoeffvalue action expects a valid integer for its second parameter. " + interceptParameters[1] + " was received");
                        }
                        myFocuser.SetTempCompInterceptValue(mode, newvalue);
                    }
                    break;
                case "PerformWiFiScan":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    myHub.PerformWiFiScan();
                    break;
                case "AdvanceScanBuffer":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    // The hub buffer is advanced first and the buffered network is then requested,
                    // so the next GetCurrentBufferedScan sees the next entry.
                    myHub.AdvanceNetworkBuffer();
                    myHub.GetTheBufferedNetwork();
                    
                    // Waits while the hub holds ScanLocked: the post-increment check lets tryCount
                    // 0 through 26 pass, so at most 27 sleeps of at least 10 ms each run, about
                    // 270 ms, before giving up without any error.
                    if (myHub.ScanLocked) {
                        int tryCount = 0;
                        while (myHub.ScanLocked) {
                            if (tryCount++ > 26)
                                break;

                            // Thread.Sleep(10) can last longer than 10 ms, depending on the system
                            // timer resolution, so the real wait can exceed 270 ms.
                            Thread.Sleep(10);
                        }
                    }
                    break;
                case "GetCurrentBufferedScan":
                    if (!myHub.IsHubConnected)
                        throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                    myHub.GetTheBufferedNetwork();
                    
                    if (myHub.ScanLocked) {
                        int tryCount = 0;
                        while (myHub.ScanLocked) {
                            if (tryCount++ > 26)
                                break;

                            Thread.Sleep(10);
                        }
                    }
                    
                    // Serializes whatever LastWiFiScanResult holds once the wait ends, including
                    // when the lock is still set after the retry limit.
                    actionResultString = WiFiScanResult.Serialize(myHub.LastWiFiScanResult);
                    break;
                case "GetHubConnected":
                    // Has no connection check, so callers can poll the hub state at any time.
                    return myHub.IsHubConnected.ToString();

                case "GetFocuserTypes":
                    // Serializes the static profile list without contacting the hub.
                    return FocuserType.Serialize(FocuserProfiles.FocuserTypes);
                  
                case "SetCOMPortName":
				    myHub.COMPortName = actionParameters;
					break;
                case "SetConnectionType":
                    // This Enum.Parse overload is case-sensitive; an unknown name throws
                    // ArgumentException, while numeric text such as "1" is accepted even when it
                    // matches no named member.
                    myHub.ConnectionMethod = (ConnectionMethods)Enum.Parse(typeof(ConnectionMethods), actionParameters);
                    break;
                case "GetIPAddress":
                    return myHub.WiredIPAddress.ToString();

                case "GetHubIPData":
                    return IPSettings.Serialize(myHub.LastHubIPSettings);
                  
                case "GetWiFiIPData":
                    return IPSettings.Serialize(myHub.LastWiFiIPSettings);
                 
                case "ResetWiredEthernet":
                    myHub.ResetWiredEthernet();
                    break;
                case "ConfigureHubIPSettings":
                    // The parameter must be an IPSettings serialized in the form that
                    // IPSettings.Deserialize reads; its four fields are passed to the hub
                    // separately.
                    IPSettings hSettings = IPSettings.Deserialize<IPSettings>(actionParameters);
                    myHub.ConfigureHubIPSettings(hSettings.StaticIP, hSettings.StaticMask, hSettings.Gateway, hSettings.DHCP);
                    break;
                case "ConfigureWiFiIPSettings":
                    IPSettings wSettings = IPSettings.Deserialize<IPSettings>(actionParameters);
                    myHub.ConfigureWiFiIPSettings(wSettings.StaticIP, wSettings.StaticMask, wSettings.Gateway, wSettings.DHCP);
                break;
                case "SetWiredConnectionIPAddress":
                    // IPAddress.Parse throws FormatException on text it cannot read, and the
                    // stored value is its normalized ToString form; both the wired and the WiFi
                    // action write the same SavedIPAddress.
                    myHub.SavedIPAddress = IPAddress.Parse(actionParameters).ToString();
                    break;
                case "SetWiFiConnectionIPAddress":
                    myHub.SavedIPAddress = IPAddress.Parse(actionParameters).ToString();
                    break;
                case "GetCOMPorts" :
                    // Returns the hub's port list serialized through FileSerializer, without a
                    // connection check.
                    return FileSerializer.SerializeObject(myHub.AvailibleSerialPorts);
                  
                case "GetSavedIPAddress":
                    // Returns SavedIPAddressRaw, a different hub member from the SavedIPAddress
                    // written by the two set actions above.
                    return myHub.SavedIPAddressRaw;
             
                default:
                    // Reached only by a name that passed the supportedActions check but has no
                    // case in this switch.
                    throw new ArgumentException("A supported action was requested but the driver cannot implement it. Requested Action = " + actionName +" Please contact technical support.");
            }

            // Cases that return early never reach this line; every other case that does not throw
            // ends here.
            return actionResultString;
        }

       /// <summary>
       /// Dispose(bool) is virtual, so a subclass override also runs from this call.
       /// </summary>
       public void Dispose()
        {
            Dispose(true);
        }

        #endregion

        #region "Properties"
        /// <summary>
        /// Always true: positions are absolute step counts, which Move passes to MoveAbsolute.
        /// </summary>
        public bool Absolute {
            get { return true; }
        }

        /// <summary>
        /// Reports true while homing as well as while moving, so a client polling IsMoving also
        /// waits for Home to finish.
        /// </summary>
        public bool IsMoving {
            get {
                if (!Connected)
                    throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                return (myFocuser.IsMoving || myFocuser.IsHoming);
            }
        }

        public bool Connected {
            get {
                return myHub.IsHubConnected;
            }
            // Connecting reuses an already open hub. Disconnecting closes the hub only when
            // neither Focuser1Connected nor Focuser2Connected is set, so one focuser disconnecting
            // does not drop the hub while the other focuser still reports being connected.
            set {
                if (value) {
                    if (!myHub.IsHubConnected)
                        myHub.ConnectHub();
                } else {
                    if (myHub.IsHubConnected) {
                        if (!myHub.Focuser1Connected && !myHub.Focuser2Connected) {
                            myHub.DisconnectHub();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Equals MaxStep, so a single move may span the whole range from 0 to the focuser's
        /// MaxPosition.
        /// </summary>
        public int MaxIncrement {
            get {
                if (!Connected)
                    throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                return (MaxStep);
            }
        }

        public int MaxStep {
            get {
                if (!Connected)
                    throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                return (myFocuser.MaxPosition);
            }
        }

        /// <summary>
        /// Returns the focuser's current position in steps, the same unit that Move and
        /// SyncPosition take.
        /// </summary>
        public int Position {
            get {
                if (!Connected)
                    throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                return (myFocuser.CurrentPositionSteps);
            }
        }

        public double StepSize {
            get {
                if (!Connected)
                    throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                // A step size of 0 falls back to the profile value for the focuser's DeviceType,
                // so a value set through SetStepSize takes precedence only when it is nonzero.
                if (myFocuser.StepSize == 0)
                    return (FocuserProfiles.GetStepSizeForType(myFocuser.DeviceType));
                else
                    return (myFocuser.StepSize);
            }
        }

        public bool TempComp {
            get {
                if (!Connected)
                    throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                return (myFocuser.TempCompEnabled);
            }
            // Enabling or disabling both need a connection and an attached probe, and an
            // InvalidOperationException is thrown when no probe is present; the getter only needs
            // the connection.
            set {
                if (!Connected)
                    throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                if (!TempCompAvailable)
                    throw new InvalidOperationException("Temperature compensation is not available on this device");
                myFocuser.TempCompEnabled = value;
            }
        }

        /// <summary>
        /// Availability is taken straight from whether the focuser reports an attached temperature
        /// probe.
        /// </summary>
        public bool TempCompAvailable {
            get {
                if (!Connected)
                    throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                return (myFocuser.TempProbeAttached);
            }
        }

        public double Temperature {
            get {
                if (!Connected)
                    throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                // Adds the parsed offset to the probe reading, so 12.5 °C with offset "-1.5"
                // returns 11.0; with no probe the property throws NotImplementedException instead.
                if (TempCompAvailable)
                    return (myFocuser.CurrentTempC + double.Parse(myFocuser.GetTempOffset(), System.Globalization.CultureInfo.InvariantCulture));
                throw new NotImplementedException("Cannot read temperature without temperature probe attached.");
            }
        }

        /// <summary>
        /// Fixed at 1 and readable without a connection.
        /// </summary>
        public short InterfaceVersion   {
			get {
				return 1;
			}
		}

        /// <summary>
        /// Returns the shared static list itself, the same one Action checks names against.
        /// </summary>
        public ArrayList SupportedActions  {
			get {
				return supportedActions;
			}
		}

        public int MaxInstances {
            get {
                return 0;
            }
        }

        public int MaxClients {
            get {
                return 0;
            }
        }

        public int ConnectedCount {
           get; set;
        }

        #endregion

        #region "Items not in spec but probably useful"

        /// <summary>
        /// Forwards straight to the focuser once connected; it is not passed through Action.
        /// </summary>
        public void Halt()
        {
            if (!Connected)
                throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
            myFocuser.Halt();
        }

        /// <summary>
        /// The flag lives on the focuser; Move and SyncPosition send positions unchanged whatever
        /// its value.
        /// </summary>
        public bool Reverse {
            get {
                if (!Connected)
                    throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                return myFocuser.Reverse;
            }
            set {
                if (!Connected)
                    throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                myFocuser.Reverse = value;
            }
        }

        /// <summary>
        /// Has no connection check and reads DeviceType directly; it is false only when the type
        /// code begins with 'O', and an empty DeviceType makes the indexer throw
        /// IndexOutOfRangeException.
        /// </summary>
        public bool CanReverse {
            get { return (myFocuser.DeviceType[0] != 'O'); }
        }

        /// <summary>
        /// Returns the focuser's homed flag; IsHoming below is also part of what IsMoving reports.
        /// </summary>
        public bool IsHomed {
            get {
                if (!Connected)
                    throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                return myFocuser.IsHomed;
            }
        }

        public bool IsHoming {
            get {
                if (!Connected)
                    throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                return myFocuser.IsHoming;
            }
        }

        /// <summary>
        /// The position the focuser is heading to, in the same steps as Position; while it is idle
        /// the two are expected to match.
        /// </summary>
        public int TargetPosition {
            get {
                if (!Connected)
                    throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
                return myFocuser.TargetPositionSteps;
            }
        }

        /// <summary>
        /// Starts homing on the focuser; progress shows through IsHoming and IsMoving.
        /// </summary>
        public void Home()
        {
            if (!Connected)
                throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
            myFocuser.Home();
        }

        /// <summary>
        /// No range check happens here, so limits against MaxStep are left to the focuser and hub.
        /// </summary>
        public void Move(int Position)
        {
            if (!Connected)
                throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
            // The position is passed on unchanged; the hub applies Reverse itself.
            myFocuser.MoveAbsolute(Position);
        }

        public void CommandBlind(string Command, bool Raw = false)
        {
            throw new NotImplementedException();
        }

        public bool CommandBool(string Command, bool Raw = false)
        {
            throw new NotImplementedException();
        }

        public string CommandString(string Command, bool Raw = false)
        {
            throw new NotImplementedException();
        }

        public void SetupDialog()
        {
            throw new NotImplementedException();
        }

        #endregion

    #region IDisposable Support

       #region "Safe Dispose"

        /// <summary>
        /// Set on the first Dispose(bool) call, so any later call, whether from Dispose or the
        /// finalizer, skips the body.
        /// </summary>
        private bool disposedValue = false;
		// To detect redundant calls

		protected virtual void Dispose(bool disposing)
		{
			// Marks the instance disposed exactly once; the disposing flag is not inspected.
			if (!disposedValue) {
                disposedValue = true;
            }
		}

		/// <summary>
		/// Runs during garbage collection with disposing set to false.
		/// </summary>
		~SharedFocuser()
		{
			// Do not change this code.  Put cleanup code in Dispose(ByVal disposing As Boolean) above.
			Dispose(false);
		}
        #endregion

		#endregion
	}
}
