using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Serialization;
using FocusLynx.DataTypes;
using CrossCOM.Utilities;
using Jalrobex;

namespace TorriTor
{
    public class HubRev3
    {
        #region Data Members

        #region Private Properties

        private const string pConnMeth         = "ConnectionMethod";        //Connection Method. Either Serial, WiredEthernet, or WiFi
        private const string pCOMPortName      = "COM Port Name";           //the name of the comm port we should connect to.
        private const string pIPAddress        = "IP Address";              //IP address of the FocusLynx Hub
        private const string pWiredEthPort     = "9760";                    //remote port to connect to when making an Ethernet connection
        private const string pWiFiEthPort       = "9761";                   //remote port to connect to when making a WiFi connection

        private ConnectionMethods connectionMethod;

        #region Lock Objects

        private readonly AutoResetEvent hubInfoReceivedEvent = new AutoResetEvent(false);
        private readonly AutoResetEvent scanReceivedEvent = new AutoResetEvent(false);
        private readonly AutoResetEvent wiFiSettingsReceivedEvent = new AutoResetEvent(false);
        private readonly AutoResetEvent wiredSettingsReceivedEvent = new AutoResetEvent(false);
        private volatile string errorCodeReceived = "";

        #endregion

        #endregion

        #region Internal Properties

        internal const string NoDeviceType                              ="ZZ";
        internal const int CMD_RESPONSE_TIMEOUT                             = 2000;         //how long after we send a command that requests a response 
        private volatile int timeoutCounter;
        internal HubCommunicatorAsync focuserCommunicator;

        #endregion

        #endregion 

            #region Public Methods

            /// <summary>
            /// Sets the network security key to be used with any secured WiFi connections.
            /// </summary>
            /// <param name="key">The key to be set.</param>
            public void SetWiFiNetworkSecurityKey(String key)
            {
                // The key goes out in up to four commands of 16 characters each, chunk index 0 to
                // 3 after FHSWSK. For example a 40 character key sends characters 0-15, 16-31 and
                // 32-39; a null key throws NullReferenceException here rather than the range
                // error.
                if (key.Length < 1 || key.Length > 64)
                {
                    throw new ArgumentOutOfRangeException("The requested key is out of the acceptable range of 1 to 64 characters.");
                }

                var commandString = "<FHSWSK0";
                // Lengths up to 16 fit in chunk 0 whole; longer keys send only their first 16
                // characters here.
                if (key.Length < 17)
                {
                    commandString += key;
                    commandString += ">";
                }
                else
                {
                    commandString += key.Substring(0, 16);
                    commandString += ">";
                }
                SendCommand(commandString, CmdResponseOptions.SET, "setting WiFi security key", CMD_RESPONSE_TIMEOUT);

                // Each later chunk is sent only when the key reaches into it, and each send waits
                // for its own SET reply before the next.
                if (key.Length > 16)
                {
                    commandString = "<FHSWSK1";
                    if (key.Length < 32)
                    {
                        commandString += key.Substring(16);
                        commandString += ">";
                    }
                    else
                    {
                        commandString += key.Substring(16, 16);
                        commandString += ">";
                    }
                    SendCommand(commandString, CmdResponseOptions.SET, "setting WiFi security key", CMD_RESPONSE_TIMEOUT);
                }

                if (key.Length > 32)
                {
                    commandString = "<FHSWSK2";
                    if (key.Length < 48)
                    {
                        commandString += key.Substring(32);
                        commandString += ">";
                    }
                    else
                    {
                        commandString += key.Substring(32, 16);
                        commandString += ">";
                    }
                    SendCommand(commandString, CmdResponseOptions.SET, "setting WiFi security key", CMD_RESPONSE_TIMEOUT);
                }

                // Length is capped at 64, so this last chunk holds at most 16 characters.
                if (key.Length > 48)
                {
                    commandString = "<FHSWSK3";
                    commandString += key.Substring(48);
                    commandString += ">";
                    SendCommand(commandString, CmdResponseOptions.SET, "setting WiFi security key", CMD_RESPONSE_TIMEOUT);
                }
            }


            /// <summary>
            /// Sets the WEP key index for the network.
            /// </summary>
            /// <param name="index">Integer index ranging from 0 to 3.</param>
            /// <exception cref="ArgumentOutOfRangeException"></exception>
            public void SetWiFiNetworkWepKeyIndex(int index)
            {
                if (index < 0 || index > 3)
                {
                    throw new ArgumentOutOfRangeException("The requested WEP Key Index (" + index + ") is not valid.");
                }

                var commandString = "<FHSWWI";
                // Format "0" yields one digit since the range check limits index to 0-3.
                commandString += index.ToString("0");
                commandString += ">";
                SendCommand(commandString, CmdResponseOptions.SET, "setting WiFi WEP key index", CMD_RESPONSE_TIMEOUT);
            }

            /// <summary>
            /// Sets the WiFi Network Security Mode.
            /// </summary>
            /// <param name="mode">String representation of a letter in the range of A to E</param>
            /// <exception cref="ArgumentOutOfRangeException"></exception>
            /// <remarks>
            /// Security Mode may be: 
            ///     A - Open
            ///     B - Shared
            ///     C - WPA-PSK
            ///     D - WPA2-PSK
            ///     E - Open with Dynamic WEP
            /// </remarks>
            public void SetWiFiNetworkSecurityMode(String mode)
            {
                // Only the single upper-case letters A to E are accepted; comparison is exact, so
                // "a" is rejected.
                if (mode != "A" && mode != "B" && mode != "C" && mode != "D" && mode != "E")
                {
                    throw new ArgumentOutOfRangeException("The requested security mode (" + mode + ") is not available.");
                }

                var commandString = "<FHSWSM";
                commandString += mode;
                commandString += ">";
                SendCommand(commandString, CmdResponseOptions.SET, "setting WiFi security mode", CMD_RESPONSE_TIMEOUT);
            }

            /// <summary>
            /// Sets the WiFi network SSID (Service Set Identifier) for the FocusLynx WiFi adapter.
            /// </summary>
            /// <param name="newSSID">The string representation of the WiFi network SSID.</param>
            /// <exception cref="ArgumentOutOfRangeException"></exception>
            public void SetWiFiNetworkSSID(String newSSID)
            {
                // SSIDs use the same 16 character chunking with two chunks, index 0 and 1, after
                // FHSWSS; a 20 character SSID sends 16 then 4 characters.
                if (newSSID.Length < 1 || newSSID.Length > 32)
                {
                    throw new ArgumentOutOfRangeException("The requested SSID (" + newSSID + ") is out of the acceptable range of 1 to 32 characters.");
                }

                //break the network SSID name into 16 character chunks and transmit each in turn
                var commandString = "<FHSWSS0";
                if (newSSID.Length < 17)
                {
                    commandString += newSSID;
                    commandString += ">";
                }
                else
                {
                    commandString += newSSID.Substring(0, 16);
                    commandString += ">";
                }
                SendCommand(commandString, CmdResponseOptions.SET, "setting WiFi SSID", CMD_RESPONSE_TIMEOUT);

                if (newSSID.Length > 16)
                {
                    commandString = "<FHSWSS1";
                    commandString += newSSID.Substring(16, newSSID.Length - 16);
                    commandString += ">";
                    SendCommand(commandString, CmdResponseOptions.SET, "setting WiFi SSID", CMD_RESPONSE_TIMEOUT);
                }
            }

            /// <summary>
            /// Sends the staged WiFi settings; the SSID, key, mode and index setters above only
            /// stage values on the hub.
            /// </summary>
            public void WiFiPushChanges()
            {
                var commandString = "<FHSWPS>";
                SendCommand(commandString, CmdResponseOptions.SET, "pushing WiFi changes", CMD_RESPONSE_TIMEOUT);
            }

            /// <summary>
            /// Sets the WiFi information back to the factory defaults.
            /// </summary>
            /// <remarks>
            /// This will disconnect you from the FocusLynx and reboot the unit.
            /// </remarks>
            public void WiFiResetDefaults()
            {
                var commandString = "<FHWIFIDEFAULTS>";
                SendCommand(commandString, CmdResponseOptions.SET, "resetting WiFi defaults", CMD_RESPONSE_TIMEOUT);
            }


            /// <summary>
            /// Pushes new IP data up to the FocusLynx.
            /// </summary>
            /// <param name="newIPBlockNumber">A block number from 1-4 corresponding to the next 4 bytes of the new address to be pushed to the device.</param>
            public void SendNewIPData(string newIPBlockNumber)
            {
                // The block number is inserted verbatim and unchecked; the reply wait and timeout
                // handling match SendCommand.
                var commandString = "<FHSIPH" + newIPBlockNumber + ">";

                try
                {
                    LoggingStorage.LogMessage("Sending IP Block " + commandString, LogEventLevel.Debug);

                    var receiveEvent = new FocuserManualResetEvent(CmdResponseOptions.SET);
                    focuserCommunicator.SendString(commandString, receiveEvent);

                    if (receiveEvent.WaitOne(CMD_RESPONSE_TIMEOUT))
                    {
                        ClearTimeoutCount();
                    }
                    else
                    {
                        receiveEvent.SetTimeoutOccurred();
                        HandleTimeoutEvent();
                    }
                }
                catch
                {
                    throw;
                }
            }

            /// <summary>
            /// Sends the subnet mask to the Hub.
            /// </summary>
            /// <param name="newMaskBlockNumber">The mask block number.</param>
            /// <remarks>
            /// The mask is broken into blocks of 4 bytes each, then referenced by number.
            /// Block 1 is the first 4 bytes of the IP address.
            /// Block 2 is the second 4 bytes of the IP address.
            /// Block 3 is the third 4 bytes of the IP address.
            /// Block 4 is the last 4 bytes of the IP address.
            /// </remarks>
            public void SendNewMaskData(String newMaskBlockNumber)
            {
                var commandString = "<FHSMVH" + newMaskBlockNumber + ">";

                try
                {
                    LoggingStorage.LogMessage("Sending Mask Block " + commandString, LogEventLevel.Debug);

                    var receiveEvent = new FocuserManualResetEvent(CmdResponseOptions.SET);
                    focuserCommunicator.SendString(commandString, receiveEvent);

                    if (receiveEvent.WaitOne(CMD_RESPONSE_TIMEOUT))
                    {
                        ClearTimeoutCount();
                    }
                    else
                    {
                        receiveEvent.SetTimeoutOccurred();
                        HandleTimeoutEvent();
                    }
                }
                catch
                {
                    throw;
                }
            }

            /// <summary>
            /// Turns DHCP off.
            /// </summary>
            public void TurnDHCPOff()
            {
                // Addressed to F1 rather than FH, unlike the other network commands in this class.
                var commandString = "<F1SAIPSOFF>";

                try
                {
                    LoggingStorage.LogMessage("Sending DHCP Off Command " + commandString, LogEventLevel.Debug);

                    var receiveEvent = new FocuserManualResetEvent(CmdResponseOptions.SET);
                    focuserCommunicator.SendString(commandString, receiveEvent);

                    if (receiveEvent.WaitOne(CMD_RESPONSE_TIMEOUT))
                    {
                        ClearTimeoutCount();
                    }
                    else
                    {
                        receiveEvent.SetTimeoutOccurred();
                        HandleTimeoutEvent();
                    }
                }
                catch
                {
                    throw;
                }
            }

            /// <summary>
            /// Turns DHCP on.
            /// </summary>
            public void TurnDHCPOn()
            {
                var commandString = "<F1SAIPSON>";

                try
                {
                    LoggingStorage.LogMessage("Sending DHCP On Command " + commandString, LogEventLevel.Debug);
                    
                    var receiveEvent = new FocuserManualResetEvent(CmdResponseOptions.SET);
                    focuserCommunicator.SendString(commandString, receiveEvent);

                    if (receiveEvent.WaitOne(CMD_RESPONSE_TIMEOUT))
                    {
                        ClearTimeoutCount();
                    }
                    else
                    {
                        receiveEvent.SetTimeoutOccurred();
                        HandleTimeoutEvent();
                    }
                }
                catch
                {
                    throw;
                }
            }

            /// <summary>
            /// Instructs the FocusLynx to save the current set of IP settings.
            /// </summary>
            public void SaveIPSettings()
            {
                var commandString = "<F1SIPS>";

                try
                {
                    LoggingStorage.LogMessage("Saving new IP settings" + commandString, LogEventLevel.Debug);

                    var receiveEvent = new FocuserManualResetEvent(CmdResponseOptions.SET);
                    focuserCommunicator.SendString(commandString, receiveEvent);

                    if (receiveEvent.WaitOne(CMD_RESPONSE_TIMEOUT))
                    {
                        ClearTimeoutCount();
                    }
                    else
                    {
                        receiveEvent.SetTimeoutOccurred();
                        HandleTimeoutEvent();
                    }
                }
                catch
                {
                    throw;
                }
            }


            /// <summary>
            /// Commands the Hub to reset the wired ethernet connection and reinitialize.
            /// </summary>
            public void ResetWiredEthernet()
            {
                //this command doesn't send a response, so we pass in null
                SendCommand("<FHSIPRST>", null);
            }

            /// <summary>
            /// Convenience method for making network changes.
            /// </summary>
            /// <param name="staticIP"></param>
            /// <param name="staticMask"></param>
            /// <param name="staticGateway"></param>
            /// <param name="staticDHCPon"></param>
            public void ConfigureHubIPSettings(IPAddress staticIP, IPAddress staticMask, IPAddress staticGateway, Boolean staticDHCPon)
            {
                //Set the four new parameters
                SetIPValue("SETHIP", staticIP);
                SetIPValue("SETHSM", staticMask);
                SetIPValue("SETHSG", staticGateway);
                SetDHCPValue("SETHSD", staticDHCPon);

                //and now save
                SendCommand("<FHSAVEIP>", null);
            }

            internal void SetIPValue(String command, IPAddress IP)
            {
                var receiveEvent = new FocuserManualResetEvent(CmdResponseOptions.SET);

                // IPAddress renders through ToString, so the dotted address goes straight into the
                // command; a null address leaves the value empty.
                SendCommand("<FH" + command + IP + ">", receiveEvent);
            }

            internal void SetDHCPValue(String command, Boolean on)
            {
                var receiveEvent = new FocuserManualResetEvent(CmdResponseOptions.SET);

                // DHCP is sent as "1" for on and "0" for off.
                var value = on ? "1" : "0";

                SendCommand("<FH" + command + value + ">", receiveEvent);
            }

            /// <summary>
            /// Convenience method for making network changes.
            /// </summary>
            /// <param name="staticIP"></param>
            /// <param name="staticMask"></param>
            /// <param name="staticGateway"></param>
            /// <param name="staticDHCPon"></param>
            public void ConfigureWiFiIPSettings(IPAddress staticIP, IPAddress staticMask, IPAddress staticGateway, Boolean staticDHCPon)
            {
                //Set the four new parameters
                SetIPValue("SETWIP", staticIP);
                SetIPValue("SETWSM", staticMask);
                SetIPValue("SETWSG", staticGateway);
                SetDHCPValue("SETWSD", staticDHCPon);

                //and now save
                SendCommand("<FHSAVEWF>", null);
            }
            #endregion

            #region Public properties

            /// <summary>
            /// The fimrware version of the Hub
            /// </summary>
            public Version FirmwareVersion
            {
                get
                {
                    return LastHubInfo.HubFirmwareVersion;
                }

            }

            /// <summary>
            /// True when hub is asleep and unresponsive.
            /// </summary>
            public Boolean IsInSleepMode
            {
                get
                {
                    return LastHubInfo.IsInSleepMode;
                }
            }

            /// <summary>
            /// The IP Address of the Hub when connected by ethernet.
            /// </summary>
            public IPAddress WiredIPAddress
            {
                get { return LastHubInfo.WiredIPAddress; }
            }


            /// <summary>
            /// Returns true if a WiFi adaptor was detected by the Hub, false otherwise.
            /// </summary>
            public Boolean WiFiModuleAttached
            {
                get
                {
                    return LastHubInfo.WiFiModuleAttached;
                }
            }

            /// <summary>
            /// Returns true if the WiFi adaptor was detected and is connected.
            /// </summary>
            public Boolean WiFiModuleConnected
            {
                get
                {
                    return LastHubInfo.WiFiModuleConnected;
                }
            }

            /// <summary>
            /// The firmware version of the current WiFi adaptor.
            /// </summary>
            public Version WiFiFirmwareVersion
            {
                get
                {
                    return LastHubInfo.WiFiFirmwareVersion;
                }
            }

            /// <summary>
            /// Returns true if the WiFi adapter firmware is of the correct version.
            /// </summary>
            /// <remarks>
            /// If the firmware version is wrong, then this will likely return False.
            /// This does not indicate that the WiFi adapter specifically has problems, but
            /// that all attempts to apply updates to the WiFi adapter are likely to fail.
            /// </remarks>
            public Boolean WiFiFirmwareVersionOk
            {
                get
                {
                    return LastHubInfo.WifiModFirmwareVersionOk;
                }
            }

            /// <summary>
            /// The network SSID that the FocusLynx WiFi adapter is configured for.
            /// </summary>
            public String WiFiNetworkSSID
            {
                get
                {
                    return LastHubInfo.WiFiNetworkSSID;
                }
                set
                {
                    SetWiFiNetworkSSID(value);
                }
            }

            /// <summary>
            /// The WiFi IP Address the FocusLynx WiFi adapter is currently using.
            /// </summary>
            public IPAddress WiFiIPAddress
            {
                get
                {
                    return LastHubInfo.WiFiIPAddress;
                }
            }

            /// <summary>
            /// The Network Security Mode that the FocusLynx WiFi adapter is configured for.
            /// </summary>
            /// <remarks>
            /// Security Mode may be: 
            ///     A - Open
            ///     B - Shared
            ///     C - WPA-PSK
            ///     D - WPA2-PSK
            ///     E - Open with Dynamic WEP
            /// </remarks>
            public String WiFiNetworkSecurityMode
            {
                get
                {
                    return LastHubInfo.WiFiNetworkSecurityMode;
                }
                set
                {
                    SetWiFiNetworkSecurityMode(value);
                }
            }

            /// <summary>
            /// The WiFi network security key that the FocusLynx WiFi adapter is configured for.
            /// </summary>
            public String WiFiNetworkSecurityKey
            {
                get
                {
                    return LastHubInfo.WiFiNetworkSecurityKey;
                }
                set
                {
                    SetWiFiNetworkSecurityKey(value);
                }
            }

            /// <summary>
            /// The WEP Network Key Index that the FocusLynx WiFi adapter is configured for.
            /// </summary>
            public int WiFiNetworkWepKeyIndex
            {
                get
                {
                    return LastHubInfo.WiFiNetworkWepKeyIndex;
                }
                set
                {
                    SetWiFiNetworkWepKeyIndex(value);
                }
            }

            /// <summary>
            /// The last WiFi scan retrieved by the class.
            /// </summary>
            public WiFiScan LastWiFiScanResult { get; private set; } = new WiFiScan();

            /// <summary>
            /// Gets or sets the COMPortName.
            /// </summary>
            /// <value>The name of the COM port.</value>
            /// <exception cref="InvalidOperationException">
            /// You cannot change the COM Port Name while the hub is connected.
            /// </exception>
            public string COMPortName
            {
                get { return focuserCommunicator.ComPortName; }

                set
                {
                    // The port name can change only while disconnected; it is stored both on the
                    // communicator and in the profile.
                    if (focuserCommunicator.IsConnected)
                    {
                        throw new InvalidOperationException("You cannot change the COM Port Name while the hub is connected.");
                    }
                    LoggingStorage.LogMessage("Setting COM Port to " + value + " and storing in profile.", LogEventLevel.Debug);
                    focuserCommunicator.ComPortName = value;
                    SettingsStorage.SetSetting(pCOMPortName, value);
                }
            }

            /// <summary>
            /// If the FocusLynx is using DHCP to automatically configure its five IP settings (IP Address, Subnet Mask, Gateway Address, DNS, Device Name), this is true.
            /// </summary>
            public Boolean DHCPOn
            {
                get
                {
                    return LastHubInfo.IsDHCPOn;
                }
            }

            /// <summary>
            /// The last WiFi IP Configuration Settings that were received fromthe FocusLynx.
            /// </summary>
            public WiFiIPSettings LastWiFiIPSettings { get; private set; } = new WiFiIPSettings();

            /// <summary>
            /// The last set of IP Configuration Settings received from the FocusLynx
            /// </summary>
            public HubIPSettings LastHubIPSettings { get; private set; } = new HubIPSettings();

            /// <summary>
            /// Commands the Hub to re-do a WiFi network scan.
            /// </summary>
            /// <remarks>
            /// Scanning is an asynchronous process. You should issue this command and then
            /// wait the recommended .5 seconds before calling GetTheBufferedNetwork() to retrieve the scanned network.
            /// </remarks>
            public void PerformWiFiScan()
            {
                var commandString = "<F1";

                commandString += "WIFISCAN>";

                SendCommand(commandString, CmdResponseOptions.SET, "requesting a WiFi scan", CMD_RESPONSE_TIMEOUT);
            }

            /// <summary>
            /// Advances the network buffer to the next scan result.
            /// </summary>
            public void AdvanceNetworkBuffer()
            {
                var commandString = "<F1";

                commandString += "LOADNET>";

                SendCommand(commandString, CmdResponseOptions.SET, "requesting loading the next scan into the buffer", CMD_RESPONSE_TIMEOUT);
            }

            /// <summary>
            /// Requests that the current network in the buffer be sent to the host and parsed into a local WiFiScan type.
            /// </summary>
            public void GetTheBufferedNetwork()
            {
                var commandString = "<F1";
                commandString += "GETNET>";
                // Marked locked before sending; ParseScanResponse unlocks when the Q reply
                // arrives, so the lock stays set if no reply ever comes.
                ScanLocked = true;
                // No response event is passed, so this returns at once; the result appears later
                // in LastWiFiScanResult.
                focuserCommunicator.SendString(commandString, null);
            }

            /// <summary>
            /// The raw IP Address saved in the profile.
            /// </summary>
            public string SavedIPAddressRaw => SettingsStorage.GetSetting(pIPAddress) ?? "255.169.1.1";

            #endregion

        #region Private properties

        /// <summary>
        /// Gets or sets the IP address used to talk to the FocusLynx Hub. Take care when using this property directly.
        /// You should only use this when connecting to your device in edge cases. You can use this to temporarily
        /// switch to a different IP to send a Set IP command to the hub.
        /// </summary>
        /// <value>The saved IP address.</value>
        public string SavedIPAddress
        {
            get
            {
                // Reads the communicator's endpoint rather than the profile, so it reflects the
                // address in use.
                return focuserCommunicator.EthernetEndPoint.Address.ToString();
            }

            set
            {
                // IPAddress.Parse throws on a malformed string before anything is saved to the
                // profile.
                focuserCommunicator.EthernetEndPoint.Address = IPAddress.Parse(value);
                SettingsStorage.SetSetting(pIPAddress, value);
            }

        }

        /// <summary>
        /// The setting provider to load/save settings from.
        /// </summary>
        internal ISettingsProvider SettingsStorage { get; private set; }

        /// <summary>
        /// The logging provider used for logging.
        /// </summary>
        internal ILoggingProvider LoggingStorage { get; private set; }

        #endregion


        #region Connection Properties
        /// <summary>
        /// The connection method to use to talk to the FocusLynx Hub.
        /// </summary>
        /// <value>The connection method.</value>
        /// <exception cref="InvalidOperationException">Focuser hub must be disconnected to change connection method.</exception>
        public ConnectionMethods ConnectionMethod
        {
            get
            {
                return connectionMethod;
            }

            set
            {
                LoggingStorage.LogMessage("Setting FocusLynx Connection method to " + value, LogEventLevel.Debug);

                // Setting the same method is a no-op even while connected, so it never throws in
                // that case.
                if (value == connectionMethod)
                {
                    LoggingStorage.LogMessage("New connection method was same as current connection method. No action taken.", LogEventLevel.Debug);
                    return;
                }

                if (focuserCommunicator.IsConnected)
                {
                    throw new InvalidOperationException("Focuser hub must be disconnected to change connection method.");
                }

                connectionMethod = value;

                SettingsStorage.SetSetting(pConnMeth, value.ToString());

                // Switching method rebuilds the communicator so the new transport and port take
                // effect at the next ConnectHub.
                SetupFocuserCommunicator();
            }
        }


        /// <summary>
        /// Gets the available ports string for serial port mode. If no serial ports are available (such as if you're using Mono on Mac) then a string indicating such will be returned.
        /// </summary>
        /// <value>
        /// Drivername with available ports listed in a comma delimited string.
        /// </value>
        /// <remarks>Should always use SerialPort.GetPortNames(). If nothing is in list, convert to a single string saying no ports</remarks>
        public string[] AvailibleSerialPorts => SerialCommunicatorAsync.AvailibleConnectionStrings;
        #endregion

        /// <summary>
        /// Returns the complex object that allows control of the focusers.
        /// </summary>
        public Focuser Focuser1 { get; private set; }
        /// <summary>
        /// Returns the complex object that allows control of the focusers.
        /// </summary>
        public Focuser Focuser2 { get; private set; }

            /// <summary>
            /// Gets or sets a value indicating whether Focuser1 is present.
            /// </summary>
            /// <value><c>true</c> if Focuser1 is present; otherwise, <c>false</c>.</value>
            public Boolean Focuser1Connected { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether Focuser2 is present.
            /// </summary>
            /// <value><c>true</c> if Focuser2 is present; otherwise, <c>false</c>.</value>
            public Boolean Focuser2Connected { get; set; }

            /// <summary>
            /// True if a scan is currently in progress and the buffer is locked, false otherwise.
            /// </summary>
            public Boolean ScanLocked { get; private set; }

            /// <summary>
            /// True if a connection drop happened and another attempt to reconnect is in progress, false otherwise.
            /// </summary>
            internal Boolean ReconnectInProgress { get; private set; }

            /// <summary>
            /// Returns true if we are connected to the physical hardware attached to the COM port.
            /// </summary>
            public Boolean IsHubConnected
            {
                get
                {
                    if (focuserCommunicator == null)
                    {
                        return false;
                    }

                    // A reconnect in progress counts as connected, so callers do not see a drop
                    // during automatic retries.
                    return focuserCommunicator.IsConnected || ReconnectInProgress;
                }
            }

        #region Instance Properties

        /// <summary>
        /// The instance identifier of this hub.
        /// </summary>
        public int InstanceID { get;  private set; }

        /// <summary>
        /// Gets the last hub information retrieved
        /// </summary>
        /// <value>The last hub information.</value>
        internal HubInfo LastHubInfo { get; private set; } = new HubInfo();

        #endregion

        #region Constructors

        public HubRev3(int instanceID = 0, ISettingsProvider provider = null, ILoggingProvider logger = null)
        {
            InstanceID = instanceID;

            if (provider == null)
            {
                // Without a provider, settings live only in this in-memory store, so nothing
                // persists between runs.
                provider = new InternalDictionaySettings();
            }

            if (logger == null)
            {
                logger = new EventLoggerInstance();
            }

            SettingsStorage = provider;

            LoggingStorage = logger;

            LoggingStorage.LogMessage("Constructing STATIC HubFocuser class.", LogEventLevel.Debug);

            string connMethodString = SettingsStorage.GetSetting(pConnMeth);
            if (string.IsNullOrEmpty(connMethodString))
            {
                connectionMethod = ConnectionMethods.Serial;
            }
            else
            {
                // Enum.Parse throws if the stored string is not a ConnectionMethods name, so a
                // corrupt profile value fails construction.
                connectionMethod = (ConnectionMethods)Enum.Parse(typeof(ConnectionMethods), connMethodString ?? ConnectionMethods.Serial.ToString());
            }

            // The focusers must exist before SetupFocuserCommunicator, which subscribes their
            // parse methods.
            Focuser1 = new Focuser(FocuserNumber.ONE, this);

            Focuser2 = new Focuser(FocuserNumber.TWO, this);

            SetupFocuserCommunicator();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets up all the delegates and map ports in a generic way for all connection types.
        /// </summary>
        private void SetupFocuserCommunicator()
        {
            #region Remove Event Listeners
            // On the first call from the constructor focuserCommunicator is null and the first
            // unsubscribe throws; the empty catch swallows that, so the remaining unsubscribes are
            // skipped only in that case.
            try
            {
                focuserCommunicator.HubInfoReceived -= ParseHubInfo;                                    //I=
                focuserCommunicator.WiFiIPSettingsReceived -= ParseWiFiIPSettings;                      //G=
                focuserCommunicator.WiredIPSettingsReceived -= ParseHubIPSettings;                      //W=
                focuserCommunicator.ScanResultReceived -= ParseScanResponse;                            //Q=
                focuserCommunicator.FirmwareErrorOccurred -= FocuserCommunicator_FirmwareErrorOccurred; //firmware error occurred on a command. 
                focuserCommunicator.Config1Received -= Focuser1.ParseConfigData;                        //A = //focuser probably doesn't need to be aware of these.
                focuserCommunicator.Config2Received -= Focuser2.ParseConfigData;                        //B = //focuser probably doesn't need to be aware of these.
                focuserCommunicator.Status1Received -= Focuser1.ParseStatusData;                        //P = //focuser probably doesn't need to be aware of these.
                focuserCommunicator.Status2Received -= Focuser2.ParseStatusData;                        //Z = //focuser probably doesn't need to be aware of these.
                focuserCommunicator.TempComp1Received -= Focuser1.ParseTempCompData;                    //F = 
                focuserCommunicator.TempComp2Received -= Focuser2.ParseTempCompData;                    //G = 

                LoggingStorage.LogMessage("Successfully removed event listeners in HubFocuser class", LogEventLevel.Debug);
            }
            catch
            {
                // Unable to remove for some reason (maybe it never added??)
            }

            #endregion

            #region Nullify Current Object

            try
            {
                if (focuserCommunicator != null)
                {
                    focuserCommunicator.DisconnectAndNullify();
                }

            }
            catch
            {
                // Null reference
            }

            try
            {
                focuserCommunicator = null;
            }
            catch
            {
                // Null reference
            }

            #endregion

            #region Create New Communicator

            // Defaults apply when the profile has no value; the IP fallback here differs from the
            // one SavedIPAddressRaw returns.
            var portName = SettingsStorage.GetSetting(pCOMPortName) ?? "COM1";
            var ipAddress = SettingsStorage.GetSetting(pIPAddress) ?? "192.168.1.100";
            // Serial is also the fallback for any unrecognised ConnectionMethods value; both
            // network methods share the saved IP and differ only in remote port, 9760 wired and
            // 9761 WiFi.
            switch (ConnectionMethod)
            {
                case ConnectionMethods.Serial:
                default:
                    focuserCommunicator = new SerialCommunicatorAsync(portName);
                    break;
                case ConnectionMethods.WiredEthernet:
                    focuserCommunicator = new EthernetCommunicatorAsync(ipAddress, pWiredEthPort);
                    break;
                case ConnectionMethods.WiFi:
                    focuserCommunicator = new EthernetCommunicatorAsync(ipAddress, pWiFiEthPort);
                    break;
            }

            // Every handler is reattached to each new communicator; adding a new event here needs
            // a matching removal above, or handlers pile up across reconnects.
            focuserCommunicator.HubInfoReceived += ParseHubInfo;                                    //I=
            focuserCommunicator.WiFiIPSettingsReceived += ParseWiFiIPSettings;                      //G=
            focuserCommunicator.WiredIPSettingsReceived += ParseHubIPSettings;                      //W=
            focuserCommunicator.ScanResultReceived += ParseScanResponse;                            //Q=
            focuserCommunicator.FirmwareErrorOccurred += FocuserCommunicator_FirmwareErrorOccurred; //firmware error occurred on a command. 
            focuserCommunicator.Config1Received += Focuser1.ParseConfigData;                        //A = //focuser probably doesn't need to be aware of these.
            focuserCommunicator.Config2Received += Focuser2.ParseConfigData;                        //B = //focuser probably doesn't need to be aware of these.
            focuserCommunicator.Status1Received += Focuser1.ParseStatusData;                        //P = //focuser probably doesn't need to be aware of these.
            focuserCommunicator.Status2Received += Focuser2.ParseStatusData;                        //Z = //focuser probably doesn't need to be aware of these.
            focuserCommunicator.TempComp1Received += Focuser1.ParseTempCompData;                    //F = 
            focuserCommunicator.TempComp2Received += Focuser2.ParseTempCompData;                    //G = 

            LoggingStorage.LogMessage("Successfully added event listeners in HubFocuser class", LogEventLevel.Debug);
            #endregion

        }

        /// <summary>
        /// In charge of any time that the serial port communicator times out.
        /// </summary>
        /// <exception cref="InvalidOperationException">The device returned an error in response to a command, or the maximum number of consecutive timeouts was exceeded.</exception>
        internal void HandleTimeoutEvent()
        {
            // Called after any command wait runs out. A firmware error reported in the meantime is
            // raised first and cleared so it is raised once only.
            LoggingStorage.LogMessage("A timeout event occurred.", LogEventLevel.Error);

            //first, see if we got an error response from the device:
            if (errorCodeReceived != string.Empty)
            {
                var tempError = errorCodeReceived;
                errorCodeReceived = string.Empty;
                throw new InvalidOperationException("The device returned the following error in response to a received command. " + tempError);
            }
            // Post-increment compares the old value, so the disconnect happens on the 11th
            // consecutive timeout (counter 10), and the counter keeps growing until
            // ClearTimeoutCount runs after a successful reply.
            if (timeoutCounter++ >= 10)
            {
                // Disconnect since we exceeded the timeout in repeated requests, probably due to a poor connection.
                focuserCommunicator.DisconnectAndNullify();
                throw new InvalidOperationException($"Unable to communicate with device. The device has exceeded the maximum number of allowed consecutive timeouts. Please check your cables to ensure a good clean connection. If the problem continues please contact Jalrobex Technical Support.");
            }
        }

        /// <summary>
        /// Sends the command to the FocusLynx and waits for the response expected in the event.
        /// </summary>
        internal void SendCommand(string cmd, CmdResponseOptions resp, string purpose, int CMD_RESPONSE_TIMEOUT = 2000)
        {
                try
                {
                    //set up an event that will notify us if a response is received.
                    var receiveEvent = new FocuserManualResetEvent(resp);

                    focuserCommunicator.SendString(cmd, receiveEvent);

                    // The parameter shadows the class constant, so callers may pass their own
                    // timeout; 2000 ms by default.
                    if (receiveEvent.WaitOne(CMD_RESPONSE_TIMEOUT))
                    {
                        ClearTimeoutCount();
                        // Success
                    }
                    else
                    {
                        receiveEvent.SetTimeoutOccurred();
                        HandleTimeoutEvent();
                    }
                }
                catch
                {
                    throw;
                }
        }

        /// <summary>
        /// Sends the command to the FocusLynx and waits for the response expected in the event.
        /// </summary>
        internal void SendCommand(string cmd, FocuserManualResetEvent responseEvent)
        {
                try
                {

                    //calling this with a Null value will send the command over with no response.
                    focuserCommunicator.SendString(cmd, responseEvent);

                    // A null event sends fire-and-forget: no wait, no timeout count and no reset
                    // of the counters.
                    if (responseEvent != null)
                    {
                        if (responseEvent.WaitOne(CMD_RESPONSE_TIMEOUT))
                        {
                            ClearTimeoutCount();
                            // Success
                        }
                        else
                        {
                            responseEvent.SetTimeoutOccurred();
                            HandleTimeoutEvent();
                        }
                    }
                }
                catch
                {
                    throw;
                }
        }

        /// <summary>
        /// Takes the last response received and pulls the device information from it, such as Firmware Version, Motor state, etc.
        /// </summary>
        private void ParseHubInfo(Object sender, EventArgs e)
        {
            LoggingStorage.LogMessage("Parsing HubInfo data", LogEventLevel.Debug);

            var parseMessage = ((FocuserDataReceivedEventArgs)e).ReceivedLines;

            // LastHubInfo is replaced, not updated, so readers see either the old or the new
            // snapshot; the ConnectHub handshake waits on the event set next.
            LastHubInfo = new HubInfo(parseMessage);

            hubInfoReceivedEvent.Set();
        }

        /// <summary>
        /// Takes the last network buffer received and parses it into a WiFi scan result.
        /// </summary>
        private void ParseScanResponse(Object sender, EventArgs e)
        {
            var parseMessage = ((FocuserDataReceivedEventArgs)e).ReceivedLines;

            LastWiFiScanResult = new WiFiScan(parseMessage);

            // Unlocks the buffer started by GetTheBufferedNetwork before signalling waiters.
            ScanLocked = false;

            scanReceivedEvent.Set();
        }


        /// <summary>
        /// Parses the WiFi ip settings from the device.
        /// </summary>
        private void ParseWiFiIPSettings(Object sender, EventArgs e)
        {
            var parseMessage = ((FocuserDataReceivedEventArgs)e).ReceivedLines;

            LastWiFiIPSettings = new WiFiIPSettings(parseMessage);
            wiFiSettingsReceivedEvent.Set();
        }

        /// <summary>
        /// Parses the hub ip settings from the device.
        /// </summary>
        private void ParseHubIPSettings(Object sender, EventArgs e)
        {
            var parseMessage = ((FocuserDataReceivedEventArgs)e).ReceivedLines;

            LastHubIPSettings = new HubIPSettings(parseMessage);
            wiredSettingsReceivedEvent.Set();
        }

        /// <summary>
        /// Both this class's counter and the communicator's own counter are zeroed so neither
        /// reaches its limit from timeouts separated by successes.
        /// </summary>
        internal void ClearTimeoutCount()
        {
            timeoutCounter = 0;
            focuserCommunicator.TimeoutCounter = 0;
        }

        private void ClearCommErrors()
        {
            LoggingStorage.LogMessage("Clearing communication error count", LogEventLevel.Verbose);
            ClearTimeoutCount();
        }

        /// <summary>
        /// A firmware error occurred on the last command but we got a response.
        /// </summary>
        private void FocuserCommunicator_FirmwareErrorOccurred(object sender, EventArgs e)
        {
            var parseMessage = ((FocuserDataReceivedEventArgs)e).ReceivedLines;

            // Only the first received line is kept; it is read later by HandleTimeoutEvent or
            // HandleConnectionFailureReport, which clear it after use.
            errorCodeReceived = parseMessage[0];

            LoggingStorage.LogMessage("HubFocuser errorCodeReceved field set to: " + errorCodeReceived, LogEventLevel.Error);
        }
        #endregion
        #region Connection Management

        /// <summary>
        /// Returns true if we are connected to the device.
        /// </summary>
        /// <returns>True when the connection sequence completed.</returns>
        public bool ConnectHub()
        {
            LoggingStorage.LogMessage("Beginning FocusLynx Connection Sequence", LogEventLevel.Debug);

            ClearCommErrors();

            #region Clear Events
            // All handshake events are reset before connecting so a Set left from an earlier
            // session cannot satisfy a WaitOne below without a fresh reply.
            Focuser1.ConfigReceivedEvent.Reset();
            Focuser2.ConfigReceivedEvent.Reset();
            Focuser1.StatusReceivedEvent.Reset();
            Focuser2.StatusReceivedEvent.Reset();
            Focuser1.TempCompReceivedEvent.Reset();
            Focuser2.TempCompReceivedEvent.Reset();
            hubInfoReceivedEvent.Reset();
            wiFiSettingsReceivedEvent.Reset();
            wiredSettingsReceivedEvent.Reset();
            #endregion

            focuserCommunicator.CreateAndConnect();  // Now connect to the Communicator. Get the device information afterwards.

            // Removing before adding keeps exactly one subscription even when ConnectHub runs
            // again on the same communicator, such as on repeated manual connects.
            focuserCommunicator.ConnectionTimeout -= HandleConnectionTimeout;
            focuserCommunicator.ConnectionTimeout += HandleConnectionTimeout;

            // Cleared after connecting so a firmware error left over from an earlier session
            // cannot be blamed on the first handshake command below.
            errorCodeReceived = string.Empty;

            try
            {
                // Get config/Status from Focuser 1
                focuserCommunicator.SendString("<F1GETCONFIG>", null);
                // Handshake commands are sent with no response event and instead wait up to 4000
                // ms on the event the matching parser sets; a miss throws through
                // HandleConnectionFailureReport, which the catch below turns into a disconnect.
                if (!Focuser1.ConfigReceivedEvent.WaitOne(4000))
                {
                    HandleConnectionFailureReport("<F1GETCONFIG>");
                }

                // Get config/Status from Focuser 2
                focuserCommunicator.SendString("<F2GETCONFIG>", null);
                if (!Focuser2.ConfigReceivedEvent.WaitOne(4000))
                {
                    HandleConnectionFailureReport("<F2GETCONFIG>");
                }

                // Get config/Status from Focuser 1
                focuserCommunicator.SendString("<F1GETSTATUS>", null);
                {
                    if (!Focuser1.StatusReceivedEvent.WaitOne(4000))
                    {
                        HandleConnectionFailureReport("<F1GETSTATUS>");
                    }
                }

                // Get config/Status from Focuser 2
                focuserCommunicator.SendString("<F2GETSTATUS>", null);
                {
                    if (!Focuser2.StatusReceivedEvent.WaitOne(4000))
                    {
                        HandleConnectionFailureReport("<F2GETSTATUS>");
                    }
                }

                // Get hub Info
                focuserCommunicator.SendString("<FHGETHUBINFO>", null);
                {
                    if (!hubInfoReceivedEvent.WaitOne(4000))
                    {
                        HandleConnectionFailureReport("<FHGETHUBINFO>");
                    }
                }

                // In firmware version 1, this doesn't work; ignore if it's present
                // check firmware version # and then see if it's applicable to either.
                // On a serial connections these commands take more time to register as well.
                if (LastHubInfo.HubFirmwareVersion.Major != 1 && LastHubInfo.HubFirmwareVersion.Major >= 2)
                {

                    focuserCommunicator.SendString("<F1GETTCI>", null);
                    if (!Focuser1.TempCompReceivedEvent.WaitOne(4000))
                    {
                        HandleConnectionFailureReport("<F1GETTCI>");
                    }

                    // Get config/Status from Focuser 2
                    focuserCommunicator.SendString("<F2GETTCI>", null);
                    if (!Focuser2.TempCompReceivedEvent.WaitOne(4000))
                    {
                        HandleConnectionFailureReport("<F2GETTCI>");
                    }
                }

                // In firmware version 2.2.4 we have new wireless commands
                if (LastHubInfo.HubFirmwareVersion >= new Version("2.2.4"))
                {
                    // Get IP Information for WiFi module
                    focuserCommunicator.SendString("<FHGETWIP>", null);
                    if (!wiFiSettingsReceivedEvent.WaitOne(4000))
                    {
                        HandleConnectionFailureReport("<FHGETWIP>");
                    }

                    // Get IP Information for Hub ethernet module
                    focuserCommunicator.SendString("<FHGETHIP>", null);
                    if (!wiredSettingsReceivedEvent.WaitOne(4000))
                    {
                        HandleConnectionFailureReport("<FHGETHIP>");
                    }
                }
            }
            catch (Exception e)
            {
                // Any handshake failure tears the link down before rethrowing, so a caller never
                // sees a half-connected hub.
                focuserCommunicator.DisconnectAndNullify();

                LoggingStorage.LogMessage("Error receiving status and configuration information from device while attempting to connect." + Environment.NewLine + e.Message, LogEventLevel.Fatal);

                throw;
            }

            LoggingStorage.LogMessage("Connection sequence completed successfully!", LogEventLevel.Debug);

            // Periodic refresh starts only after the full handshake, so LastHubInfo and focuser
            // state are populated before background updates begin.
            focuserCommunicator.AutoRefreshDeviceInfo = true;

            // Cleared here too so a successful ConnectHub inside a reconnect loop ends the
            // in-progress state.
            ReconnectInProgress = false;

            return true;
        }

        /// <summary>
        /// Always throws. A pending firmware error takes priority over the timeout; a reply holding
        /// "ERROR ID =" is reported as a device of a different protocol rather than a firmware
        /// issue.
        /// </summary>
        private void HandleConnectionFailureReport(string command)
        {
            if (errorCodeReceived != string.Empty)
            {
                var tempError = errorCodeReceived;
                errorCodeReceived = string.Empty;
                if (tempError.Contains("ERROR ID ="))
                {
                    throw new InvalidOperationException("Received a Gemini style error code in response to a FocusLynx command. Are you connected to a FocusLynx?");
                }
                else
                {
                    throw new InvalidOperationException($"Received an error code to command {command} while connecting. The error code is: {tempError}. This could mean that the Firmware is out of date.");
                }
            }

            throw new TimeoutException($"Timed out waiting for {command} while trying to connect. This likely means that the device connection method is incorrect or a physical connection has an issue.");
        }

        /// <summary>
        /// Disconnects from the hub.
        /// </summary>
        public void DisconnectHub()
        {
            LoggingStorage.LogMessage("Disconnection hub via command at: " + DateTime.Now.ToUniversalTime(), LogEventLevel.Debug);

            focuserCommunicator.DisconnectAndNullify();
        }

        /// <summary>
        /// Registered as the communicator's ConnectionTimeout handler in ConnectHub. Serial links
        /// are never retried; network links get up to 15 attempts, each rebuilding the communicator
        /// from scratch because SetupFocuserCommunicator disposes the old one and rewires every
        /// event.
        /// </summary>
        void HandleConnectionTimeout()
        {
            //we can't reconnect over serial but we can over ethernet or wifi.
            if (ConnectionMethod == ConnectionMethods.Serial)
            {
                LoggingStorage.LogMessage("Connection Dropped, not retrying for serial connection", LogEventLevel.Fatal);
                return;
            }

            // Set before the first retry so IsHubConnected keeps reporting true while the link is
            // down and being rebuilt.
            ReconnectInProgress = true;

            //Attempt to reconnect
            for (var retry = 0; retry < 15; retry++)
            {
                LoggingStorage.LogMessage("Connection Dropped, Retry attempt: " + (retry + 1), LogEventLevel.Fatal);
                try
                {
                    // A fresh communicator is needed per attempt since the previous one was
                    // disconnected and nulled; the saved IP and port are re-read from settings
                    // here.
                    SetupFocuserCommunicator();
                    // ConnectHub only returns true or throws, so a successful attempt always
                    // breaks out; the 3000 ms sleep below is reached only if that contract
                    // changes.
                    if (ConnectHub())
                    {
                        break;
                    }
                    Thread.Sleep(3000);
                }
                catch
                {
                    // A failed attempt throws out of ConnectHub; wait before the next one.
                    Thread.Sleep(3000);
                }
            }
            // Cleared whether or not any attempt succeeded, so after 15 failures IsHubConnected
            // falls back to the communicator's own state.
            ReconnectInProgress = false;
        }
        #endregion
    }
}
