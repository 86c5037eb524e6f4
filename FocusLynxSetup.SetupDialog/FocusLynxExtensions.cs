/*
 * Turns the focuser driver's string-based Action commands into typed extension methods for the
 * setup dialog. Each method sends a fixed command name with one string parameter and converts the
 * reply: booleans by comparison with "True", addresses through IPAddress.Parse, versions through
 * Version, and structured data through the shared types' Serialize and Deserialize. Nothing is
 * cached here, so every call goes straight to the focuser and the order of calls, such as scanning
 * and saving settings, is left to the caller. Argument checking happens only in the two block
 * setters.
 */
using System;
using System.Net;
using CrossCOM.Device;
using CrossCOM.Focuser;
using System.Collections.Generic;
using FocusLynxTypes.Shared;

namespace FocusLynxSetup.SetupDialog
{
    internal static class FocusLynxExtensions
    {
        /// <summary>
        /// Sends one octet as a single parameter made of the block number followed directly by the
        /// value, so block 3 with value 168 becomes "3168"; after the check the number is always
        /// one digit, so the first character marks the block and the rest is the value.
        /// </summary>
        internal static void SetIPBlock(this IFocuser focuser, int blockNumber, int blockValue)
        {
            if (blockNumber < 1 || blockNumber > 4)
            {
                throw new ArgumentOutOfRangeException("The block number must be in a range of 1-4, received " + blockNumber);
            }

            // 0-255 is the range of one byte of a dotted IPv4 address; anything outside is
            // rejected before the device sees it.
            if (blockValue < 0 || blockValue > 255)
            {
                throw new ArgumentOutOfRangeException("The block value must be in a range of 0-255, received " + blockValue);
            }

            // No padding is added, so block 1 with value 5 gives "15" while value 255 gives
            // "1255"; the value part is one to three digits long.
            focuser.Action("SetIPBlock", blockNumber.ToString() + blockValue.ToString());
        }

        /// <summary>
        /// Uses the same encoding as SetIPBlock for the subnet mask octets, for example block 4
        /// with value 0 becomes "40".
        /// </summary>
        internal static void SetMaskBlock(this IFocuser focuser, int blockNumber, int blockValue)
        {
            if (blockNumber < 1 || blockNumber > 4)
            {
                throw new ArgumentOutOfRangeException("The block number must be in a range of 1-4, received " + blockNumber);
            }

            if (blockValue < 0 || blockValue > 255)
            {
                throw new ArgumentOutOfRangeException("The block value must be in a range of 0-255, received " + blockValue);
            }

            focuser.Action("SetMaskBlock", blockNumber.ToString() + blockValue.ToString());
        }

        internal static void SaveIPSettings(this IFocuser focuser)
        {
            focuser.Action("SaveIPSettings", string.Empty);
        }

        internal static void TurnDHCPOn(this IFocuser focuser)
        {
            focuser.Action("TurnDHCPOn", string.Empty);
        }

        internal static void TurnDHCPOff(this IFocuser focuser)
        {
            focuser.Action("TurnDHCPOff", string.Empty);
        }

        /// <summary>
        /// Only a reply exactly equal to "True", the text of bool.ToString, counts as true; "true",
        /// "1", an empty string or any other reply gives false without an exception.
        /// </summary>
        internal static bool GetDHCPState(this IFocuser focuser)
        {
            return (focuser.Action("GetDHCPState", "") == true.ToString()) ? true : false;
        }

        internal static IPAddress GetWiredIPAddress(this IFocuser focuser)
        {
            // IPAddress.Parse throws on a reply that is not valid address text, so a bad or empty
            // reply reaches the caller as an exception rather than as a default address.
            return IPAddress.Parse(focuser.Action("GetIPAddress", string.Empty));
        }

        internal static IPAddress GetSavedIPAddress(this IFocuser focuser)
        {
            return IPAddress.Parse(focuser.Action("GetSavedIPAddress", string.Empty));
        }

        internal static IPAddress GetWifiIPAddress(this IFocuser focuser)
        {
            return IPAddress.Parse(focuser.Action("GetWiFiIPAddress", string.Empty));
        }

        internal static void PerformWiFiScan(this IFocuser focuser)
        {
            focuser.Action("PerformWiFiScan", string.Empty);
        }

        internal static void AdvanceScanBuffer(this IFocuser focuser)
        {
            focuser.Action("AdvanceScanBuffer", string.Empty);
        }

        internal static void ForceHubDisconnect(this IFocuser focuser)
        {
            focuser.Action("ForceHubDisconnect", string.Empty);
        }

        internal static WiFiScanResult GetCurrentBufferedScan(this IFocuser focuser)
        {
            string serializedScan = focuser.Action("GetCurrentBufferedScan", string.Empty);
            // The reply is one serialized string whose format is set by the shared type's
            // Deserialize, not parsed here.
            return WiFiScanResult.Deserialize<WiFiScanResult>(serializedScan);
        }

        internal static string GetCOMPortName(this IFocuser focuser)
        {
            return focuser.Action("GetCOMPortName", string.Empty);
        }

        /// <summary>
        /// Follows the same exact "True" comparison as GetDHCPState.
        /// </summary>
        internal static bool GetHubConnected(this IFocuser focuser)
        {
            return (focuser.Action("GetHubConnected", "") == true.ToString()) ? true : false;
        }

        internal static Version GetFirmwareVersion(this IFocuser focuser)
        {
            // The Version constructor needs at least major and minor parts, such as "3.1" or
            // "3.1.2"; a reply like "3" or an empty string throws.
            return new Version(focuser.Action("GetFirmwareVersion", string.Empty));
        }

        internal static List<FocuserType> GetFocuserTypes(this IFocuser focuser)
        {
            string data = focuser.Action("GetFocuserTypes", string.Empty);
            // The whole list arrives in one reply string and is deserialized in a single step.
            return FocuserType.Deserialize<List<FocuserType>>(data);
        }

        internal static void SetConnectionType(this IFocuser focuser, TorriTor.ConnectionMethods method)
        {
            // Sends the enum member's name as text, not its numeric value.
            focuser.Action("SetConnectionType", method.ToString());
        }

        internal static string GetConnectionType(this IFocuser focuser)
        {
            // Returns the raw reply unparsed, so callers compare text even though the setter takes
            // the enum.
            return focuser.Action("GetConnectionType", string.Empty);
        }

        internal static void SetWiredConnectionIPAddress(this IFocuser focuser, IPAddress ipaddress)
        {
            focuser.Action("SetWiredConnectionIPAddress", ipaddress.ToString());
        }

        internal static void SetWiFiConnectionIPAddress(this IFocuser focuser, IPAddress ipaddress)
        {
            focuser.Action("SetWiFiConnectionIPAddress", ipaddress.ToString());
        }

        internal static void SetComPortConnectionString(this IFocuser focuser, string comport)
        {
            // The string is passed through unchanged under the command name SetCOMPortName.
            focuser.Action("SetCOMPortName", comport);
        }

        internal static void ResetWiredEthernet(this IFocuser focuser)
        {
            focuser.Action("ResetWiredEthernet", string.Empty);
        }

        internal static void ConfigureHubIPSettings(this IFocuser focuser, IPAddress staticIP, IPAddress staticMask, IPAddress staticGateway, bool staticDHCPon)
        {
            // The DHCP flag travels with the static address, mask and gateway, so all four values
            // are sent whether DHCP is on or off.
            IPSettings settings = new IPSettings();
            settings.StaticIP = staticIP;
            settings.StaticMask = staticMask;
            settings.Gateway = staticGateway;
            settings.DHCP = staticDHCPon;

            // The settings object becomes a single string because Action takes only one string
            // parameter.
            string data = IPSettings.Serialize<IPSettings>(settings);

            focuser.Action("ConfigureHubIPSettings", data);
        }

        /// <summary>
        /// Packages the settings exactly as ConfigureHubIPSettings does; only the command name sent
        /// differs.
        /// </summary>
        internal static void ConfigureWiFiIPSettings(this IFocuser focuser, IPAddress staticIP, IPAddress staticMask, IPAddress staticGateway, bool staticDHCPon)
        {
            IPSettings settings = new IPSettings();
            settings.StaticIP = staticIP;
            settings.StaticMask = staticMask;
            settings.Gateway = staticGateway;
            settings.DHCP = staticDHCPon;

            string data = IPSettings.Serialize<IPSettings>(settings);

            focuser.Action("ConfigureWiFiIPSettings", data);
        }

        internal static bool WiFiModuleAttached(this IFocuser focuser)
        {
            // Applies the same exact "True" rule; any other reply means false.
            return focuser.Action("GetWiFiAttachedState", string.Empty) == true.ToString() ? true : false;
        }

        internal static bool WiFiFirmwareVersionOk(this IFocuser focuser)
        {
            return focuser.Action("GetWiFiFirmwareOK", string.Empty) == true.ToString() ? true : false;
        }

        internal static bool WiFiConnectedState(this IFocuser focuser)
        {
            return focuser.Action("GetWiFiConnectionState", string.Empty) == true.ToString() ? true : false;
        }

        internal static Version WiFiFirmwareVersion(this IFocuser focuser)
        {
            // Uses the same Version parsing rule as GetFirmwareVersion, so a reply without a minor
            // part throws.
            return new Version(focuser.Action("GetWiFiFirmware", string.Empty));
        }

        internal static IPSettings GetHubIPSettings(this IFocuser focuser)
        {
            string serializedData = focuser.Action("GetHubIPData", string.Empty);
            // The reply is parsed as the TorriTor HubIPSettings subtype and returned through the
            // IPSettings return type, matching GetWiFiIPSettings.
            return IPSettings.Deserialize<TorriTor.HubIPSettings>(serializedData);
        }

        internal static IPSettings GetWiFiIPSettings(this IFocuser focuser)
        {
            string serializedData = focuser.Action("GetWiFiIPData", string.Empty);
            // The reply is read as the TorriTor WiFiIPSettings subtype (the bare name here is the
            // WiFiIPSettings form) and returned as the IPSettings base.
            return IPSettings.Deserialize<TorriTor.WiFiIPSettings>(serializedData);
        }
    }
}
