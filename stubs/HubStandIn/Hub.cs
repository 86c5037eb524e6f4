// Stand-in for the two-focuser hub device (a device that is not rebuilt here). It answers the
// hub's text protocol, as described in hub-protocol.md, on 127.0.0.1 only: port 9760 plays the
// wired link and 9761 the WiFi link, and both share one hub state. It also answers UDP discovery
// on 127.0.0.1:30303.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace HubStandIn
{
    /// <summary>
    /// The stand-in hub: two loopback listeners over one shared state. Start binds both ports;
    /// Dispose closes the listeners and every open connection.
    /// </summary>
    public class Hub : IDisposable
    {
        public const int WiredPort = 9760;
        public const int WiFiPort = 9761;
        public const int DiscoveryPort = 30303;

        const string Set = "SET\n";
        const string NoReply = "";
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        // The made-up networks a WiFi scan finds: SSID, security mode, net type, signal strength.
        static readonly (string Ssid, int Security, int Type, int Signal)[] Networks =
        {
            ("ObservatoryNet", 9, 1, 78), ("Backyard-Guest", 0, 1, 52), ("DomeWiFi", 5, 1, 64), ("OldRouter", 1, 2, 31)
        };

        readonly object gate = new object();
        readonly List<TcpClient> clients = new List<TcpClient>();
        readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        readonly FocuserState[] focusers = { new FocuserState(1), new FocuserState(2) };
        readonly IpConfig hubIp = new IpConfig(), hubPending = new IpConfig();
        readonly IpConfig wifiIp = new IpConfig(), wifiPending = new IpConfig();
        readonly TcpListener[] listeners;
        readonly UdpClient discovery;
        volatile bool disposed;

        int ledBrightness = 75;
        string ssid, securityMode, securityKey;
        int wepIndex, scanId, scanCount, scanIndex;

        Hub(int wiredPort, int wifiPort)
        {
            hubIp.Defaults("192.168.1.50");
            hubPending.CopyFrom(hubIp);
            WiFiDefaults();
            listeners = new[] { Listen(wiredPort), null };
            try { listeners[1] = Listen(wifiPort); }
            catch { listeners[0].Stop(); throw; }
            foreach (TcpListener l in listeners)
            {
                new Thread(() => AcceptLoop(l)) { IsBackground = true, Name = "HubStandIn accept" }.Start();
            }
            // Discovery is optional: a port already taken leaves the hub without it.
            try { discovery = new UdpClient(new IPEndPoint(IPAddress.Loopback, DiscoveryPort)); }
            catch (SocketException) { }
            if (discovery != null) new Thread(DiscoveryLoop) { IsBackground = true, Name = "HubStandIn discovery" }.Start();
        }

        /// <summary>
        /// Answers each Microchip discovery request on 127.0.0.1:30303 as a real hub would, once
        /// for the wired link and once for the WiFi link: the name on the first line, then the MAC.
        /// </summary>
        void DiscoveryLoop()
        {
            while (!disposed)
            {
                try
                {
                    IPEndPoint sender = null;
                    string request = Encoding.ASCII.GetString(discovery.Receive(ref sender));
                    if (!request.StartsWith("Discovery:", StringComparison.Ordinal)) continue;
                    foreach (string reply in new[] { "FOCUSLYNX      \r\n02-00-00-00-97-60\r\n", "WIFIFOCUSLYNX  \r\n02-00-00-00-97-61\r\n" })
                    {
                        byte[] bytes = Encoding.ASCII.GetBytes(reply);
                        discovery.Send(bytes, bytes.Length, sender);
                    }
                }
                catch (Exception) { if (disposed) return; Thread.Sleep(50); }
            }
        }

        /// <summary>
        /// Starts listening on 127.0.0.1:9760 (wired) and 127.0.0.1:9761 (WiFi).
        /// </summary>
        public static Hub Start() => new Hub(WiredPort, WiFiPort);

        /// <summary>
        /// Starts listening on other loopback ports, for tests that need them.
        /// </summary>
        public static Hub Start(int wiredPort, int wifiPort) => new Hub(wiredPort, wifiPort);

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            foreach (TcpListener l in listeners) l.Stop();
            discovery?.Close();
            lock (clients)
            {
                foreach (TcpClient c in clients) Close(c);
                clients.Clear();
            }
        }

        static TcpListener Listen(int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            return listener;
        }

        static void Close(TcpClient client)
        {
            try { client.Client.Shutdown(SocketShutdown.Both); } catch { }
            client.Close();
        }

        void AcceptLoop(TcpListener listener)
        {
            while (!disposed)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { if (disposed) return; Thread.Sleep(50); continue; }
                lock (clients)
                {
                    if (disposed) { Close(client); return; }
                    clients.Add(client);
                }
                new Thread(() => Serve(client)) { IsBackground = true, Name = "HubStandIn client" }.Start();
            }
        }

        /// <summary>
        /// Reads "&lt;...&gt;" frames from one connection (several per read or split across reads)
        /// and writes each reply block in one write.
        /// </summary>
        void Serve(TcpClient client)
        {
            var frame = new StringBuilder();
            var buffer = new byte[512];
            bool inFrame = false;
            try
            {
                client.NoDelay = true;
                NetworkStream stream = client.GetStream();
                int count;
                while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        char c = (char)buffer[i];
                        if (c == '<') { frame.Clear(); inFrame = true; }
                        else if (c == '>' && inFrame)
                        {
                            inFrame = false;
                            byte[] reply = Encoding.ASCII.GetBytes(Handle(frame.ToString()));
                            if (reply.Length > 0) stream.Write(reply, 0, reply.Length);
                        }
                        else if (inFrame && frame.Length < 256) frame.Append(c);
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException)
            {
                // The client went away or Dispose closed the connection.
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Hub stand-in: " + ex);
            }
            finally
            {
                lock (clients) clients.Remove(client);
                Close(client);
            }
        }

        /// <summary>
        /// Answers one command (the text between '&lt;' and '&gt;'). Returns the reply lines, or an
        /// empty string for the commands that get no reply.
        /// </summary>
        string Handle(string cmd)
        {
            if (cmd.Length < 2 || cmd[0] != 'F' || (cmd[1] != '1' && cmd[1] != '2' && cmd[1] != 'H')) return "ER=1\n";
            FocuserState f = cmd[1] == 'H' ? null : focusers[cmd[1] - '1'];
            string body = cmd.Substring(2);
            lock (gate)
            {
                long now = clock.ElapsedMilliseconds;
                foreach (FocuserState each in focusers) each.Update(now);
                try
                {
                    return HubCommand(body) ?? (f == null ? null : FocuserCommand(f, body, now)) ?? "ER=1\n";
                }
                catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException)
                {
                    return "ER=2\n";
                }
            }
        }

        /// <summary>
        /// Hub-wide commands, accepted with any prefix (the client sends some of them as F1).
        /// Returns null when the command is not a hub command.
        /// </summary>
        string HubCommand(string body)
        {
            switch (body)
            {
                case "GETHUBINFO": return HubInfoBlock();
                case "GETHIP": return IpBlock("HUB IP INFO", hubIp, "FOCUSLYNX", "02:00:00:00:97:60", false);
                case "GETWIP": return IpBlock("WIFI IP INFO", wifiIp, "WIFIFOCUSLYNX", "02:00:00:00:97:61", true);
                case "SWPS": return Set;
                case "WIFIDEFAULTS": WiFiDefaults(); return Set;
                case "SAIPSON": hubPending.Dhcp = true; return Set;
                case "SAIPSOFF": hubPending.Dhcp = false; return Set;
                case "SIPS": hubIp.CopyFrom(hubPending); return Set;
                case "SAVEIP": hubIp.CopyFrom(hubPending); return NoReply;
                case "SIPRST": hubPending.CopyFrom(hubIp); return NoReply;
                case "SAVEWF": wifiIp.CopyFrom(wifiPending); return NoReply;
                case "WIFISCAN": scanId++; scanCount = Networks.Length; scanIndex = 0; return Set;
                case "LOADNET": if (scanCount > 0) scanIndex = (scanIndex + 1) % scanCount; return Set;
                case "GETNET": return ScanBlock();
            }
            string a;
            if ((a = Arg(body, "SCLB")) != null) { ledBrightness = Range(Num(a), 0, 100); return Set; }
            if ((a = Arg(body, "SWSS")) != null) { ssid = Chunk(ssid, a, 1, 32); return Set; }
            if ((a = Arg(body, "SWSK")) != null) { securityKey = Chunk(securityKey, a, 3, 64); return Set; }
            if ((a = Arg(body, "SWSM")) != null) { securityMode = Letter(a).ToString(); return Set; }
            if ((a = Arg(body, "SWWI")) != null) { wepIndex = Range(Num(a), 0, 3); return Set; }
            if ((a = Arg(body, "SIPH")) != null) { hubPending.Ip = Octet(hubPending.Ip, a); return Set; }
            if ((a = Arg(body, "SMVH")) != null) { hubPending.Mask = Octet(hubPending.Mask, a); return Set; }
            if ((a = Arg(body, "SETHIP")) != null) { hubPending.Ip = Address(a); return Set; }
            if ((a = Arg(body, "SETHSM")) != null) { hubPending.Mask = Address(a); return Set; }
            if ((a = Arg(body, "SETHSG")) != null) { hubPending.Gateway = Address(a); return Set; }
            if ((a = Arg(body, "SETHSD")) != null) { hubPending.Dhcp = Flag(a); return Set; }
            if ((a = Arg(body, "SETWIP")) != null) { wifiPending.Ip = Address(a); return Set; }
            if ((a = Arg(body, "SETWSM")) != null) { wifiPending.Mask = Address(a); return Set; }
            if ((a = Arg(body, "SETWSG")) != null) { wifiPending.Gateway = Address(a); return Set; }
            if ((a = Arg(body, "SETWSD")) != null) { wifiPending.Dhcp = Flag(a); return Set; }
            return null;
        }

        /// <summary>
        /// Per-focuser commands (F1 or F2 prefix). Returns null for an unknown command.
        /// </summary>
        string FocuserCommand(FocuserState f, string body, long now)
        {
            switch (body)
            {
                case "GETCONFIG": return ConfigBlock(f);
                case "GETSTATUS": return StatusBlock(f);
                case "GETTCI": return TempCompBlock(f);
                case "HOME": f.MoveTo(0, now, true); return "H\n";
                case "HALT": f.Halt(); return "HALTED\n";
                case "CENTER": f.MoveTo(f.MaxPos / 2, now, false); return "M\n";
                case "RESET": f.Defaults(); return Set;
            }
            string a;
            if ((a = Arg(body, "MA")) != null) { f.MoveTo(Range(Num(a), 0, f.MaxPos), now, false); return "M\n"; }
            if ((a = Arg(body, "SCCP")) != null) { f.Halt(); f.Position = f.Target = Range(Num(a), 0, f.MaxPos); return Set; }
            if ((a = Arg(body, "SCNN")) != null) { f.Nickname = Text(a, 1, 16); return Set; }
            if ((a = Arg(body, "SCDT")) != null)
            {
                if (a.Length != 2 || !char.IsUpper(a[0]) || !char.IsUpper(a[1])) throw new FormatException();
                f.DevType = a;
                return Set;
            }
            if ((a = Arg(body, "SCBE")) != null) { f.BacklashOn = Flag(a); return Set; }
            if ((a = Arg(body, "SCBS")) != null) { f.BacklashSteps = Range(Num(a), 0, 255); return Set; }
            if ((a = Arg(body, "SCTE")) != null) { f.TempCompOn = Flag(a); return Set; }
            if ((a = Arg(body, "SCTM")) != null) { f.TempCompMode = Letter(a); return Set; }
            if ((a = Arg(body, "SCTS")) != null) { f.TempCompAtStart = Flag(a); return Set; }
            if ((a = Arg(body, "SCTC")) != null) { f.Coefficients[Letter(a.Substring(0, 1)) - 'A'] = Range(Num(a.Substring(1)), -9999, 9999); return Set; }
            if ((a = Arg(body, "SETINT")) != null) { f.Intercepts[Letter(a.Substring(0, 1)) - 'A'] = Range(Num(a.Substring(1)), -999999, 999999); return Set; }
            if ((a = Arg(body, "SETFSS")) != null) { f.StepSize = Range(Num(a), 0, 65535); return Set; }
            if ((a = Arg(body, "REVERSE")) != null) { f.Reverse = Flag(a); return Set; }
            if ((a = Arg(body, "SETMAX")) != null) { f.SetMax(Range(Num(a), 1, 999999)); return Set; }
            return null;
        }

        void WiFiDefaults()
        {
            ssid = "ObservatoryNet";
            securityMode = "B";
            securityKey = "stand-in-wpa2-key";
            wepIndex = 0;
            wifiIp.Defaults("192.168.1.51");
            wifiPending.CopyFrom(wifiIp);
        }

        static void Line(StringBuilder sb, string key, object value)
        {
            sb.Append(key).Append(" = ").Append(Convert.ToString(value, Inv)).Append('\n');
        }

        static string Signed(int value, string digits)
        {
            return (value < 0 ? "-" : "+") + Math.Abs(value).ToString(digits, Inv);
        }

        static string Bit(bool value) => value ? "1" : "0";

        string StatusBlock(FocuserState f)
        {
            var sb = new StringBuilder("STATUS" + f.Number + "\n");
            // The temperature in this stub is a fixed value for each focuser (20.5 °C for focuser
            // 1, 19.8 °C for focuser 2), unlike a real hub, which reports what its probe reads.
            Line(sb, "Temp(C) ", f.TemperatureC.ToString("0.0", Inv));
            Line(sb, "Curr Pos", f.Position.ToString("000000", Inv));
            Line(sb, "Targ Pos", f.Target.ToString("000000", Inv));
            Line(sb, "IsMoving", Bit(f.Moving));
            Line(sb, "IsHoming", Bit(f.Homing));
            Line(sb, "IsHomed ", Bit(f.Homed));
            Line(sb, "FFDetect", "0");
            Line(sb, "TmpProbe", "1");
            Line(sb, "RemoteIO", "0");
            Line(sb, "Hnd Ctlr", "0");
            Line(sb, "Reverse ", Bit(f.Reverse));
            return sb.Append("END\n").ToString();
        }

        string ConfigBlock(FocuserState f)
        {
            var sb = new StringBuilder("CONFIG" + f.Number + "\n");
            Line(sb, "Nickname", f.Nickname);
            Line(sb, "Max Pos ", f.MaxPos.ToString("000000", Inv));
            Line(sb, "Dev Typ ", f.DevType);
            Line(sb, "TComp ON", Bit(f.TempCompOn));
            for (int i = 0; i < 5; i++) Line(sb, "TempCo " + (char)('A' + i), Signed(f.Coefficients[i], "0000"));
            Line(sb, "TC Mode ", f.TempCompMode);
            Line(sb, "BLC En  ", Bit(f.BacklashOn));
            Line(sb, "BLC Stps", f.BacklashSteps.ToString("00", Inv));
            Line(sb, "LED Brt ", ledBrightness.ToString("000", Inv));
            Line(sb, "TC@Start", Bit(f.TempCompAtStart));
            return sb.Append("END\n").ToString();
        }

        string TempCompBlock(FocuserState f)
        {
            var sb = new StringBuilder("TEMP COMP" + f.Number + "\n");
            for (int i = 0; i < 5; i++) Line(sb, "TempIn " + (char)('A' + i), Signed(f.Intercepts[i], "000000"));
            Line(sb, "StepSize", f.StepSize.ToString("00000", Inv));
            return sb.Append("END\n").ToString();
        }

        /// <summary>
        /// HUB INFO has no keys: each line is an 11-character label ("xxxxxxxx = "), then the value,
        /// in a fixed order. The DHCP value is 1 when DHCP is on.
        /// </summary>
        string HubInfoBlock()
        {
            var sb = new StringBuilder("HUB INFO\n");
            Line(sb, "Hub FVer", "2.2.4");
            Line(sb, "Sleeping", "0");
            Line(sb, "Wired IP", IpConfig.Current);
            Line(sb, "DHCP On ", Bit(hubIp.Dhcp));
            Line(sb, "WF Atchd", "1");
            Line(sb, "WF Conn ", "1");
            Line(sb, "WF FVer ", "2.2.0");
            Line(sb, "WF FV OK", "1");
            Line(sb, "WF SSID ", ssid);
            Line(sb, "WF IP   ", IpConfig.Current);
            Line(sb, "WF SecMd", securityMode);
            Line(sb, "WF SecKy", securityKey);
            Line(sb, "WF WepKI", wepIndex);
            return sb.Append("END\n").ToString();
        }

        static string IpBlock(string header, IpConfig ip, string netBios, string mac, bool wifi)
        {
            var sb = new StringBuilder(header + "\n");
            Line(sb, "Curr. IP", IpConfig.Current);
            Line(sb, "Cur Mask", "255.0.0.0");
            Line(sb, "Gateway ", ip.Gateway);
            Line(sb, "Pri. DNS", ip.Gateway);
            Line(sb, "Sec. DNS", "0.0.0.0");
            Line(sb, "Def. IP ", ip.Ip);
            Line(sb, "Def.Mask", ip.Mask);
            Line(sb, "DHCP  On", Bit(ip.Dhcp));
            Line(sb, "NetBIOS ", netBios);
            Line(sb, "MAC Addr", mac);
            if (wifi) Line(sb, "Config M", "1");
            return sb.Append("END\n").ToString();
        }

        string ScanBlock()
        {
            var net = scanCount > 0 ? Networks[scanIndex] : (Ssid: "", Security: 0, Type: 0, Signal: 0);
            var sb = new StringBuilder("SCAN INFO\n");
            Line(sb, "SC Index", scanIndex);
            Line(sb, "Scan  ID", scanId);
            Line(sb, "NetCount", scanCount);
            Line(sb, "ScanSSID", net.Ssid);
            Line(sb, "Sec Mode", net.Security);
            Line(sb, "Net Type", net.Type);
            Line(sb, "Sig  Str", net.Signal);
            return sb.Append("END\n").ToString();
        }

        static string Arg(string body, string prefix) => body.StartsWith(prefix, StringComparison.Ordinal) ? body.Substring(prefix.Length) : null;

        static int Num(string s) => int.Parse(s, NumberStyles.AllowLeadingSign, Inv);

        static int Range(int value, int min, int max)
        {
            if (value < min || value > max) throw new FormatException();
            return value;
        }

        static bool Flag(string s) => s == "1" ? true : s == "0" ? false : throw new FormatException();

        static char Letter(string s) => s.Length == 1 && s[0] >= 'A' && s[0] <= 'E' ? s[0] : throw new FormatException();

        static string Text(string s, int min, int max) => s.Length >= min && s.Length <= max ? s : throw new FormatException();

        static string Address(string s) => IPAddress.TryParse(s, out IPAddress ip) && s.Split('.').Length == 4 ? ip.ToString() : throw new FormatException();

        /// <summary>
        /// "{index}{text}": chunk 0 starts a new value, later chunks append to it.
        /// </summary>
        static string Chunk(string current, string arg, int maxIndex, int maxLength)
        {
            int index = Range(Num(arg.Substring(0, 1)), 0, maxIndex);
            string value = (index == 0 ? "" : current) + Text(arg.Substring(1), 1, 16);
            return Text(value, 1, maxLength);
        }

        /// <summary>
        /// "{block}{value}": sets octet block (1..4) of a dotted address.
        /// </summary>
        static string Octet(string address, string arg)
        {
            string[] parts = address.Split('.');
            parts[Range(Num(arg.Substring(0, 1)), 1, 4) - 1] = Range(Num(arg.Substring(1)), 0, 255).ToString(Inv);
            return string.Join(".", parts);
        }
    }

    /// <summary>
    /// One network interface's saved or pending settings. The address the stand-in is really
    /// reached at is always 127.0.0.1, so that is what it reports as the current IP.
    /// </summary>
    sealed class IpConfig
    {
        internal const string Current = "127.0.0.1";

        internal string Ip, Mask, Gateway;
        internal bool Dhcp;

        internal void Defaults(string ip)
        {
            Ip = ip;
            Mask = "255.255.255.0";
            Gateway = "192.168.1.1";
            Dhcp = true;
        }

        internal void CopyFrom(IpConfig other)
        {
            Ip = other.Ip;
            Mask = other.Mask;
            Gateway = other.Gateway;
            Dhcp = other.Dhcp;
        }
    }

    /// <summary>
    /// One focuser's settings and motion. Motion is worked out from the clock whenever the hub
    /// handles a command, so no timer is needed.
    /// </summary>
    sealed class FocuserState
    {
        internal readonly int Number;
        internal readonly int[] Coefficients = new int[5];
        internal readonly int[] Intercepts = new int[5];
        internal string Nickname, DevType;
        internal int MaxPos, BacklashSteps, StepSize, Position, Target;
        internal char TempCompMode;
        internal bool TempCompOn, TempCompAtStart, BacklashOn, Reverse, Moving, Homing, Homed;
        long moveStart, moveEnd;
        int moveFrom;

        internal FocuserState(int number)
        {
            Number = number;
            Defaults();
            Position = Target = number == 1 ? 25000 : 15000;
        }

        internal double TemperatureC => Number == 1 ? 20.5 : 19.8;

        /// <summary>
        /// Restores the settings (not the position) to this focuser's defaults, as RESET does.
        /// </summary>
        internal void Defaults()
        {
            bool first = Number == 1;
            Nickname = "FocusLynx Foc" + Number;
            DevType = first ? "OA" : "FA";
            StepSize = first ? 21590 : 10699;
            TempCompOn = TempCompAtStart = BacklashOn = Reverse = false;
            TempCompMode = 'A';
            BacklashSteps = 40;
            new[] { 86, -25, 0, 120, 10 }.CopyTo(Coefficients, 0);
            Array.Clear(Intercepts, 0, Intercepts.Length);
            SetMax(first ? 125440 : 112000);
        }

        internal void SetMax(int max)
        {
            MaxPos = max;
            if (Position > max || Target > max)
            {
                Halt();
                Position = Target = Math.Min(Position, max);
            }
        }

        /// <summary>
        /// Starts a move taking 300 ms plus 1 ms per 100 steps, at most 2 s; a home takes at least
        /// 800 ms.
        /// </summary>
        internal void MoveTo(int target, long now, bool home)
        {
            int distance = Math.Abs(target - Position);
            Target = target;
            Homing = home;
            if (home) Homed = false;
            if (distance == 0 && !home) { Moving = false; return; }
            moveFrom = Position;
            moveStart = now;
            // Move time in this stub is capped at 2 s whatever the distance: 25000 steps give
            // min(2000, 300 + 250) = 550 ms, and 100000 steps give 2000 ms. A real motor's travel
            // time keeps growing with the step count.
            moveEnd = now + Math.Max(home ? 800 : 0, Math.Min(2000, 300 + distance / 100));
            Moving = true;
        }

        internal void Update(long now)
        {
            if (!Moving) return;
            if (now >= moveEnd)
            {
                Position = Target;
                Moving = false;
                if (Homing) { Homing = false; Homed = true; }
            }
            else Position = moveFrom + (int)((Target - moveFrom) * (double)(now - moveStart) / (moveEnd - moveStart));
        }

        /// <summary>
        /// Stops where the focuser is now (the caller has just run Update).
        /// </summary>
        internal void Halt()
        {
            Moving = Homing = false;
            Target = Position;
        }
    }
}
