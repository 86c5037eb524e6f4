using System;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using CrossCOM.Utilities;

namespace FocusLynxTypes.Shared
{
    /// <summary>
    /// The companies whose motors are listed in FocuserProfiles.
    /// </summary>
    public enum MadeBy
    {
        NoCompany,
        Jalrobex,
        StarLight,
        RoboFocus
    }

    /// <summary>
    /// One motor profile: its 2-character designator, names and step size in microns.
    /// </summary>
    public class FocuserType
    {
        public FocuserType()
        {
        }

        public FocuserType(string designator, string name, double stepSize, string description, MadeBy madeBy)
        {
            Designator = designator;
            Name = name;
            StepSize = stepSize;
            Description = description;
            MadeBy = madeBy;
        }

        public string Designator { get; set; }
        public string Name { get; set; }
        public double StepSize { get; set; }
        public string Description { get; set; }
        public MadeBy MadeBy { get; set; }

        public static string Serialize<T>(T data) => FileSerializer.SerializeObject(data);

        public static T Deserialize<T>(string data) => FileSerializer.DeSerializeObject<T>(data);
    }

    /// <summary>
    /// The IP configuration of the hub's wired or WiFi interface. Addresses travel as text.
    /// </summary>
    public class IPSettings
    {
        [XmlIgnore] public IPAddress IP { get; set; }
        [XmlIgnore] public IPAddress Mask { get; set; }
        [XmlIgnore] public IPAddress Gateway { get; set; }
        [XmlIgnore] public IPAddress DNS1 { get; set; }
        [XmlIgnore] public IPAddress DNS2 { get; set; }
        [XmlIgnore] public IPAddress StaticIP { get; set; }
        [XmlIgnore] public IPAddress StaticMask { get; set; }
        public bool DHCP { get; set; }
        public string NetBIOS { get; set; }
        public string MAC { get; set; }
        public bool Config { get; set; }

        [XmlElement("IP")] public string IPText { get => IP?.ToString(); set => IP = Parse(value); }
        [XmlElement("Mask")] public string MaskText { get => Mask?.ToString(); set => Mask = Parse(value); }
        [XmlElement("Gateway")] public string GatewayText { get => Gateway?.ToString(); set => Gateway = Parse(value); }
        [XmlElement("DNS1")] public string DNS1Text { get => DNS1?.ToString(); set => DNS1 = Parse(value); }
        [XmlElement("DNS2")] public string DNS2Text { get => DNS2?.ToString(); set => DNS2 = Parse(value); }
        [XmlElement("StaticIP")] public string StaticIPText { get => StaticIP?.ToString(); set => StaticIP = Parse(value); }
        [XmlElement("StaticMask")] public string StaticMaskText { get => StaticMask?.ToString(); set => StaticMask = Parse(value); }

        private static IPAddress Parse(string text) => string.IsNullOrEmpty(text) ? null : IPAddress.Parse(text);

        /// <summary>
        /// Hub and WiFi settings are written under the root IPSettings, so either reads back as
        /// the other or as this base type.
        /// </summary>
        public static string Serialize<T>(T settings) where T : IPSettings => SharedSerializer.Write(settings, nameof(IPSettings));

        public static T Deserialize<T>(string data) where T : IPSettings => SharedSerializer.Read<T>(data, nameof(IPSettings));
    }

    /// <summary>
    /// One network found by the hub's WiFi scan, with the totals of that scan.
    /// </summary>
    public class WiFiScanResult
    {
        public int CurrentNetworkIndex { get; set; }
        public int ScanID { get; set; }
        public int FoundNetworkCount { get; set; }
        public string IndexedNetworkSSID { get; set; }
        public int IndexedNetworkSecurityMode { get; set; }
        public int IndexedNetworkType { get; set; }
        public int IndexedNetworkSignalStrengh { get; set; }
        public DateTime DataRevievedTime { get; set; } = DateTime.Now;

        public static string Serialize<T>(T scan) where T : WiFiScanResult => SharedSerializer.Write(scan, nameof(WiFiScanResult));

        public static T Deserialize<T>(string data) where T : WiFiScanResult => SharedSerializer.Read<T>(data, nameof(WiFiScanResult));
    }

    /// <summary>
    /// Base64 XML like FileSerializer, under a fixed root name so that a derived object reads back
    /// as its base type.
    /// </summary>
    internal static class SharedSerializer
    {
        internal static string Write(object data, string root)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(data.GetType(), new XmlRootAttribute(root)).Serialize(writer, data);
                return FileSerializer.Base64Encode(writer.ToString());
            }
        }

        internal static T Read<T>(string data, string root)
        {
            if (String.IsNullOrEmpty(data)) { return default(T); }
            using (StringReader reader = new StringReader(FileSerializer.Base64Decode(data)))
            {
                return (T)new XmlSerializer(typeof(T), new XmlRootAttribute(root)).Deserialize(reader);
            }
        }
    }
}
