/*
 * Turns "key = value" lines from a scan into a WiFiScanResult: DataParser splits them on " = ",
 * and the counts and codes become integers. The SSID is filtered down to the characters XML allows
 * before it is stored. The receive time is stamped last and is also exposed through IFocuserData.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using FocusLynxTypes.Shared;

namespace TorriTor
{
    public class WiFiScan : WiFiScanResult, IFocuserData
    {
        internal WiFiScan()
        {
        }

        internal WiFiScan(List<string> data)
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
                CurrentNetworkIndex = Convert.ToInt32(parser.GetDataFromKey("SC Index"));
                ScanID = Convert.ToInt32(parser.GetDataFromKey("Scan  ID"));
                FoundNetworkCount = Convert.ToInt32(parser.GetDataFromKey("NetCount"));
                IndexedNetworkSSID = RemoveTroublesomeCharacters(parser.GetDataFromKey("ScanSSID"));
                IndexedNetworkSecurityMode = Convert.ToInt32(parser.GetDataFromKey("Sec Mode"));
                IndexedNetworkType = Convert.ToInt32(parser.GetDataFromKey("Net Type"));
                IndexedNetworkSignalStrengh = Convert.ToInt32(parser.GetDataFromKey("Sig  Str"));
                DataRevievedTime = DateTime.Now;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Keeps each char that XmlConvert.IsXmlChar accepts and drops the rest, so "A", BEL, "B"
        /// becomes "AB". Surrogate halves are rejected one at a time, so characters outside the
        /// Basic Multilingual Plane vanish entirely. Null passes through as null.
        /// </summary>
        private static string RemoveTroublesomeCharacters(string inString)
        {
            if (inString is null)
                return null;
            StringBuilder newString = new StringBuilder();
            foreach (char c in inString)
            {
                if (XmlConvert.IsXmlChar(c))
                {
                    newString.Append(c);
                }
            }
            return newString.ToString();
        }
        /// <summary>
        /// Explicit implementation that forwards to the DataRevievedTime member WiFiScan gets from
        /// WiFiScanResult, so both views read and write one value.
        /// </summary>
        DateTime IFocuserData.DataRevievedTime
        {
            get => DataRevievedTime;
            set => DataRevievedTime = value;
        }
    }
}
