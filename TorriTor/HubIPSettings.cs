/*
 * Builds an IPSettings record from "key = value" text lines: DataParser splits them on " = ", and
 * each fixed key is looked up and converted into an address, flag or string. The finish time is
 * then stored. Any parse failure propagates out of the constructor, so the caller gets no partly
 * filled object.
 */
using System;
using System.Collections.Generic;
using System.Net;
using FocusLynxTypes.Shared;

namespace TorriTor
{
    public class HubIPSettings : IPSettings, IFocuserData
    {
        public HubIPSettings() : base()
        {
        }

        internal HubIPSettings(List<string> data)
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
                // Every key is exactly eight characters, with trailing or doubled spaces included,
                // for example "Gateway " and "DHCP  On", and must be matched as written.
                Gateway = IPAddress.Parse(parser.GetDataFromKey("Gateway "));
                DNS1 = IPAddress.Parse(parser.GetDataFromKey("Pri. DNS"));
                DNS2 = IPAddress.Parse(parser.GetDataFromKey("Sec. DNS"));
                StaticIP = IPAddress.Parse(parser.GetDataFromKey("Def. IP "));
                StaticMask = IPAddress.Parse(parser.GetDataFromKey("Def.Mask"));
                // A value of "1" gives true and "0" gives false. Convert.ToInt32 turns a null
                // string into 0, so a null value also gives false, while non-numeric text throws.
                DHCP = Convert.ToInt32(parser.GetDataFromKey("DHCP  On")) == 1;
                NetBIOS = parser.GetDataFromKey("NetBIOS ");
                MAC = parser.GetDataFromKey("MAC Addr");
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
