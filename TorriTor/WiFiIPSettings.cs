/*
 * Builds an IPSettings record from "key = value" lines the same way HubIPSettings does, reading
 * one extra key, "Config M", into Config. DataParser splits the lines on " = ", and each
 * eight-character key is looked up and converted. Any failure propagates out of the constructor.
 */
using System;
using System.Collections.Generic;
using System.Net;
using FocusLynxTypes.Shared;

namespace TorriTor
{
    public class WiFiIPSettings : IPSettings, IFocuserData
    {
        /// <summary>
        /// Internal, unlike the public parameterless constructor of HubIPSettings, so only code in
        /// this assembly can create an empty instance.
        /// </summary>
        internal WiFiIPSettings() : base()
        {
        }

        internal WiFiIPSettings(List<string> data)
        {
            DataParser parser;
            try
            {
                parser = new DataParser(data, " = ");
            }
            catch
            {
                throw;
            }


            try
            {
                IP = IPAddress.Parse(parser.GetDataFromKey("Curr. IP"));
                Mask = IPAddress.Parse(parser.GetDataFromKey("Cur Mask"));
                Gateway = IPAddress.Parse(parser.GetDataFromKey("Gateway "));
                DNS1 = IPAddress.Parse(parser.GetDataFromKey("Pri. DNS"));
                DNS2 = IPAddress.Parse(parser.GetDataFromKey("Sec. DNS"));
                StaticIP = IPAddress.Parse(parser.GetDataFromKey("Def. IP "));
                StaticMask = IPAddress.Parse(parser.GetDataFromKey("Def.Mask"));
                DHCP = Convert.ToInt32(parser.GetDataFromKey("DHCP  On")) == 1;
                NetBIOS = parser.GetDataFromKey("NetBIOS ");
                MAC = parser.GetDataFromKey("MAC Addr");
                // Only the value 1 sets Config. A null value converts to 0 and gives false, and
                // non-numeric text throws.
                Config = Convert.ToInt32(parser.GetDataFromKey("Config M")) == 1;
                DataRevievedTime = DateTime.Now;
            }
            catch
            {
                throw;
            }
        }

        public DateTime DataRevievedTime { get; set; } = DateTime.Now;
    }
}
