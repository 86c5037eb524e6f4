/*
 * Reads a list of text lines by position: each line carries an 11-character label, and the value
 * is everything after it. One running index consumes the lines in order, but the layout depends on
 * the data itself. Firmware 1.0.8 or later adds a DHCP line, and the WiFi detail lines are read
 * only when the WiFi-connected line is "1". Fields not read keep their initializer values.
 */
using System;
using System.Net;
using System.Globalization;
using FocusLynx.DataTypes;

namespace TorriTor
{

    public class HubInfo : IFocuserData
    {
        internal HubInfo()
        {
        }

        internal HubInfo(System.Collections.Generic.List<string> data)
        {
            // Substring(11) throws ArgumentOutOfRangeException on a line shorter than 11
            // characters. A line of exactly 11 characters yields an empty value, which Version and
            // IPAddress.Parse both reject.
            int startPosition = 11;
            int index = 0;
            // Used only for the WEP key index parse, so that signs and separators do not depend on
            // the current culture; for example, "+1" parses to 1.
            NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
            numberFormatInfo.NegativeSign = "-";
            numberFormatInfo.PositiveSign = "+";
            numberFormatInfo.NumberDecimalSeparator = ".";
            numberFormatInfo.NumberGroupSeparator = ",";

            HubFirmwareVersion = new Version(data[index++].Substring(startPosition));
            IsInSleepMode = data[index++].Substring(startPosition) == "1";
            WiredIPAddress = IPAddress.Parse(data[index++].Substring(startPosition));

            // Version compares component by component, so "1.0.10" counts as newer than "1.0.8".
            // Below 1.0.8, the line read next is taken as WiFiModuleAttached instead.
            if (HubFirmwareVersion >= new Version("1.0.8"))
            {
                IsDHCPOn = (data[index++].Substring(startPosition) == "1");
            }

            WiFiModuleAttached = (data[index++].Substring(startPosition) == "1");
            WiFiModuleConnected = (data[index++].Substring(startPosition) == "1");
            // Any value other than exactly "1" counts as not connected. WiFiIPAddress is not reset
            // here and keeps its initializer value.
            if (WiFiModuleConnected != true)
            {
                WiFiFirmwareVersion = new Version(0, 0, 0, 0);
                WifiModFirmwareVersionOk = false;
                WiFiNetworkSSID = string.Empty;
                WiFiNetworkSecurityMode = string.Empty;
                WiFiNetworkSecurityKey = string.Empty;
                WiFiNetworkWepKeyIndex = 0;
            }
            else
            {
                WiFiFirmwareVersion = new Version(data[index++].Substring(startPosition));
                WifiModFirmwareVersionOk = data[index++].Substring(startPosition) == "1";
                WiFiNetworkSSID = data[index++].Substring(startPosition);
                WiFiIPAddress = IPAddress.Parse(data[index++].Substring(startPosition));
                WiFiNetworkSecurityMode = data[index++].Substring(startPosition);
                WiFiNetworkSecurityKey = data[index++].Substring(startPosition);
                WiFiNetworkWepKeyIndex = Int32.Parse(data[index].Substring(startPosition), numberFormatInfo);
            }

            DataRevievedTime = DateTime.Now;
        }

        internal Version HubFirmwareVersion { get; set; } = new Version("0.0.0");
        internal bool IsInSleepMode { get; set; } = true;
        internal IPAddress WiredIPAddress { get; set; } = IPAddress.Parse("254.169.1.1");
        internal IPAddress WiFiIPAddress { get; set; } = IPAddress.Parse("254.169.1.1");
        internal bool IsDHCPOn { get; set; } = true;
        internal bool WiFiModuleAttached { get; set; }
        internal bool WiFiModuleConnected { get; set; }
        internal Version WiFiFirmwareVersion { get; set; } = new Version(0, 0, 0, 0);
        internal bool WifiModFirmwareVersionOk { get; set; }
        internal string WiFiNetworkSSID { get; set; } = string.Empty;
        internal string WiFiNetworkSecurityMode { get; set; } = string.Empty;
        internal string WiFiNetworkSecurityKey { get; set; } = string.Empty;
        internal int WiFiNetworkWepKeyIndex { get; set; }
        public DateTime DataRevievedTime { get; set; } = DateTime.Now;
    }
}
