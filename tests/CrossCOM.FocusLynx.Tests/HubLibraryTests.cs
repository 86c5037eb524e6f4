/*
 * Tests the hub library without a hub. It builds the reply parsers from lists of padded "key =
 * value" lines and round-trips the shared types through their serialized text form. It also drives
 * a HubCommunicatorAsync subclass whose only input is lines handed straight to
 * processReceivedData. LineFeeder turns the transport members into no-ops, so block framing,
 * acknowledgement matching and the connection timeout can be checked in-process. The shared config
 * list is never changed; tests that need variants build altered copies with Select or Concat.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using FocusLynx.DataTypes;
using FocusLynxTypes.Shared;
using TorriTor;
using Xunit;

namespace CrossCOM.FocusLynx.Tests
{
    /// <summary>
    /// The hub library's reply parsers, its block interpreter and the shared types' text form.
    /// </summary>
    public class HubLibraryTests
    {
        /// <summary>
        /// A complete config reply. Keys are padded to a fixed width before the "=", and the
        /// parsers match that text exactly.
        /// </summary>
        private static readonly List<string> config = new List<string>
        {
            "Nickname = Main scope", "Max Pos  = 125440", "Dev Typ  = OB", "TComp ON = 1",
            "TempCo A = +0086", "TempCo B = -0025", "TempCo C = +0000", "TempCo D = +0000", "TempCo E = +0000",
            "TC Mode  = B", "BLC En   = 0", "BLC Stps = +40", "LED Brt  = 075", "TC@Start = 1",
        };

        [Fact]
        public void ConfigAndStatusRepliesAreReadByTheirFixedWidthKeys()
        {
            FocuserConfig parsed = new FocuserConfig(config);
            // Signed fields such as "+0086" and "-0025" read as 86 and -25. "BLC En = 0" gives
            // false, "BLC Stps = +40" gives the unsigned 40, and "LED Brt = 075" gives 75.
            Assert.Equal(("Main scope", 125440, "OB", true, 86, -25, "B", false, 40u, 75, true),
                (parsed.Nickname, parsed.MaxPosition, parsed.DeviceType, parsed.TempCompEnabled, parsed.TempCompA, parsed.TempCompB, parsed.TempCompMode, parsed.BacklashCompEnabled, parsed.BacklashCompSteps, parsed.LedBrightness, parsed.TempCompAtStart));

            // A key without its padding is not the key, so the value is missing.
            Assert.ThrowsAny<ArgumentException>(() => new FocuserConfig(config.Select(l => l.Replace("Max Pos  =", "Max Pos =")).ToList()));

            // A status reply with "NP" in place of a temperature. The 1 and 0 flags map to true
            // and false, and the zero-padded positions read as plain integers.
            List<string> status = new List<string> { "Temp(C)  = NP", "Curr Pos = 001500", "Targ Pos = 002000", "IsMoving = 1", "IsHoming = 0", "IsHomed  = 1", "FFDetect = 0", "TmpProbe = 0", "RemoteIO = 0", "Hnd Ctlr = 0", "Reverse  = 1" };
            FocuserStatus noProbe = new FocuserStatus(status);
            // With "Temp(C) = NP" the temperature reads as -274.0, a value below any real reading.
            // The missing probe also shows as TempProbeAttached false, from "TmpProbe = 0".
            Assert.Equal((-274.0, false, 1500, 2000, true, false, true, true), (noProbe.CurrentTempC, noProbe.TempProbeAttached, noProbe.CurrentPosSteps, noProbe.TargetPosSteps, noProbe.IsMoving, noProbe.IsHoming, noProbe.IsHomed, noProbe.ReverseOn));
            // Indexes 0 and 7 are the temperature and probe lines of the list above. Changing them
            // shows that a numeric reading and a probe flag of 1 are picked up.
            status[0] = "Temp(C)  = -3.5";
            status[7] = "TmpProbe = 1";
            Assert.Equal((-3.5, true), (new FocuserStatus(status).CurrentTempC, new FocuserStatus(status).TempProbeAttached));

            FocuserTempComp tempComp = new FocuserTempComp(new List<string> { "TempIn A = +000100", "TempIn B = -000200", "TempIn C = +000000", "TempIn D = +000000", "TempIn E = +000000", "StepSize = 21590" });
            // "StepSize = 21590" reads as 2.159, which is the raw value divided by 10000. The
            // signed intercepts read as 100 and -200.
            Assert.Equal((100, -200, 2.159), (tempComp.TempIntA, tempComp.TempIntB, tempComp.Stepsize));
        }

        [Fact]
        public void RepeatedKeyIsAParsingError()
        {
            // A second Nickname line makes the parse fail rather than overwrite the first. The
            // failure is a KeyNotFoundException carrying the library's format message.
            Exception error = Assert.Throws<KeyNotFoundException>(() => new FocuserConfig(config.Concat(new[] { "Nickname = again" }).ToList()));
            Assert.Contains("Parsing error. Incorrect data format.", error.Message);
        }

        [Fact]
        public void HubInfoLinesAreReadInOrderByFirmware()
        {
            List<string> current = new List<string> { "Hub FVer = 2.2.4", "Sleeping = 0", "Wired IP = 10.0.0.5", "DHCPisOn = 1", "WF Atchd = 1", "WF Conn  = 1", "WF FVer  = 1.0.3", "WF FV OK = 1", "WF SSID  = Home", "WF IP    = 10.0.0.6", "WF SecMd = D", "WF SecKy = secret", "WF WepKI = 2" };
            HubInfo info = new HubInfo(current);
            // "Sleeping = 0" and "DHCPisOn = 1" become false and true. The wired and WiFi IP lines
            // parse into addresses, whose text is compared.
            Assert.Equal((new Version(2, 2, 4), false, "10.0.0.5", true, "Home", "10.0.0.6", "D", "secret", 2),
                (info.HubFirmwareVersion, info.IsInSleepMode, info.WiredIPAddress.ToString(), info.IsDHCPOn, info.WiFiNetworkSSID, info.WiFiIPAddress.ToString(), info.WiFiNetworkSecurityMode, info.WiFiNetworkSecurityKey, info.WiFiNetworkWepKeyIndex));

            // Before 1.0.8 there is no DHCP line, and with no WiFi connection the report ends there.
            HubInfo old = new HubInfo(new List<string> { "Hub FVer = 1.0.7", "Sleeping = 1", "Wired IP = 10.0.0.5", "WF Atchd = 1", "WF Conn  = 0" });
            // In the short report the SSID comes back as an empty string rather than null, and "WF
            // Conn = 0" gives WiFiModuleConnected false.
            Assert.Equal((true, true, false, ""), (old.IsInSleepMode, old.WiFiModuleAttached, old.WiFiModuleConnected, old.WiFiNetworkSSID));
        }

        [Fact]
        public void SharedTypesReadBackWhatTheDriverWrites()
        {
            List<string> ip = new List<string> { "Curr. IP = 10.0.0.5", "Cur Mask = 255.255.255.0", "Gateway  = 10.0.0.1", "Pri. DNS = 10.0.0.2", "Sec. DNS = 10.0.0.3", "Def. IP  = 192.168.0.9", "Def.Mask = 255.255.0.0", "DHCP  On = 1", "NetBIOS  = HUB", "MAC Addr = 00:11:22:33:44:55", "Config M = 1" };
            // Each round trip serializes a parsed object and deserializes it as the same type. The
            // hub and WiFi variants read the same eleven lines but are checked on different
            // members.
            IPSettings hub = IPSettings.Deserialize<HubIPSettings>(IPSettings.Serialize(new HubIPSettings(ip)));
            Assert.Equal(("10.0.0.5", "255.255.255.0", "10.0.0.1", "10.0.0.2", "10.0.0.3", "192.168.0.9", "255.255.0.0", true, "HUB", "00:11:22:33:44:55"),
                (hub.IP.ToString(), hub.Mask.ToString(), hub.Gateway.ToString(), hub.DNS1.ToString(), hub.DNS2.ToString(), hub.StaticIP.ToString(), hub.StaticMask.ToString(), hub.DHCP, hub.NetBIOS, hub.MAC));
            IPSettings wifi = IPSettings.Deserialize<WiFiIPSettings>(IPSettings.Serialize(new WiFiIPSettings(ip)));
            // For the WiFi variant only the static address from "Def. IP" and the Config flag from
            // "Config M = 1" are checked.
            Assert.Equal(("192.168.0.9", true), (wifi.StaticIP.ToString(), wifi.Config));
            // A default IPSettings survives the round trip with its IP still null, so unset
            // addresses are not filled in on the way.
            Assert.Null(IPSettings.Deserialize<IPSettings>(IPSettings.Serialize(new IPSettings())).IP);

            // The SSID ends in a control character, U+0001, that the scan parser drops; the
            // expected "Dome" shows this.
            WiFiScan scan = new WiFiScan(new List<string> { "SC Index = 1", "Scan  ID = 4", "NetCount = 3", "ScanSSID = Dome\u0001", "Sec Mode = 3", "Net Type = 1", "Sig  Str = 60" });
            WiFiScanResult read = WiFiScanResult.Deserialize<WiFiScanResult>(WiFiScanResult.Serialize(scan));
            Assert.Equal((1, 4, 3, "Dome", 3, 1, 60), (read.CurrentNetworkIndex, read.ScanID, read.FoundNetworkCount, read.IndexedNetworkSSID, read.IndexedNetworkSecurityMode, read.IndexedNetworkType, read.IndexedNetworkSignalStrengh));

            // The whole built-in list of focuser types must come back with the same five members,
            // in the same order.
            List<FocuserType> types = FocuserType.Deserialize<List<FocuserType>>(FocuserType.Serialize(FocuserProfiles.FocuserTypes));
            Assert.Equal(FocuserProfiles.FocuserTypes.Select(t => (t.Designator, t.Name, t.StepSize, t.Description, t.MadeBy)), types.Select(t => (t.Designator, t.Name, t.StepSize, t.Description, t.MadeBy)));
        }

        /// <summary>
        /// Feeds received lines straight to the interpreter.
        /// </summary>
        private class LineFeeder : HubCommunicatorAsync
        {
            /// <summary>
            /// LineFeeder always reports itself connected, and every send and receive does nothing.
            /// No data leaves the process or arrives except through Feed.
            /// </summary>
            public override bool IsConnected => true;
            public override void DisconnectAndNullify() { }
            public override void SendCmdString(string s) { }
            protected override int incomingDataAvailable => 0;
            protected override int receiveIncomingData(ref byte[] bytes) => 0;
            /// <summary>
            /// Each line goes to processReceivedData in the given order, as if it had just been
            /// received.
            /// </summary>
            internal void Feed(params string[] lines) { foreach (string line in lines) processReceivedData(line); }
        }

        [Fact]
        public void BlocksAreRaisedOnEndAndOverlongOrMalformedOnesAreDropped()
        {
            LineFeeder feeder = new LineFeeder();
            List<List<string>> status2 = new List<List<string>>();
            List<List<string>> tempComp1 = new List<List<string>>();
            // Each handler copies the lines it is given into a list of its own before storing
            // them.
            feeder.Status2Received += (s, e) => status2.Add(new List<string>(((FocuserDataReceivedEventArgs)e).ReceivedLines));
            feeder.TempComp1Received += (s, e) => tempComp1.Add(new List<string>(((FocuserDataReceivedEventArgs)e).ReceivedLines));

            // The lone "!" before the header raises nothing, and the block is raised only when END
            // arrives.
            feeder.Feed("!", "STATUS2", "Curr Pos = 5", "END");
            feeder.Feed("STATUS3", "Curr Pos = 6", "END");
            feeder.Feed("TEMP COMP1", "StepSize = 1", "END");
            // A STATUS2 block with 26 data lines is dropped when END arrives, without raising the
            // event.
            feeder.Feed(new[] { "STATUS2" }.Concat(Enumerable.Repeat("x = 1", 26)).Concat(new[] { "END" }).ToArray());

            // Single() requires exactly one raised block. This proves that the STATUS3 block and
            // the overlong one raised nothing on Status2Received.
            Assert.Equal(new[] { "Curr Pos = 5" }, status2.Single());
            Assert.Equal(new[] { "StepSize = 1" }, tempComp1.Single());
        }

        [Fact]
        public void AConnectionAfterALostOneHasItsOwnFourSecondsOfSilence()
        {
            LineFeeder feeder = new LineFeeder();
            Stopwatch silence = new Stopwatch();
            List<double> lost = new List<double>();
            // Records, for each timeout, the seconds since that connection was started.
            feeder.ConnectionTimeout += () => lost.Add(silence.Elapsed.TotalSeconds);
            for (int connection = 1; connection <= 2; connection++)
            {
                // The stopwatch restarts for each connection, so a reading measures only that
                // connection's silence.
                silence.Restart();
                feeder.CreateAndConnect();
                feeder.AutoRefreshDeviceInfo = true;
                // Nothing is ever fed, so the connection stays silent. The loop waits up to 15 s
                // for this connection's own timeout before making the next connection.
                ServerProcess.Eventually(() => lost.Count == connection, 15);
            }
            // Both timeouts must fall between 3 and 8 s. A window around four seconds allows for
            // timer slack, and it fails if the second connection inherited the first one's elapsed
            // time.
            Assert.All(lost, seconds => Assert.InRange(seconds, 3, 8));
        }

        [Fact]
        public void AcknowledgementsReleaseTheOldestLiveWaiterOfTheirKind()
        {
            LineFeeder feeder = new LineFeeder();
            // Each waiter is made for one reply kind: two wait for M and one for SET, and they are
            // sent in this order.
            FocuserManualResetEvent late = new FocuserManualResetEvent(CmdResponseOptions.M);
            FocuserManualResetEvent waiting = new FocuserManualResetEvent(CmdResponseOptions.M);
            FocuserManualResetEvent setting = new FocuserManualResetEvent(CmdResponseOptions.SET);
            feeder.SendString("<F1MA000100>", late);
            feeder.SendString("<F1MA000200>", waiting);
            feeder.SendString("<F1SCLB050>", setting);
            // The oldest M waiter is marked as timed out before any reply arrives.
            late.SetTimeoutOccurred();

            feeder.Feed("M");
            // A single M releases only "waiting". "late" is skipped because it has timed out, and
            // "setting" waits for a different reply.
            Assert.Equal((false, true, false), (late.WaitOne(0), waiting.WaitOne(0), setting.WaitOne(0)));
            feeder.Feed("SET");
            Assert.True(setting.WaitOne(0));

            string error = null;
            feeder.FirmwareErrorOccurred += (s, e) => error = ((FocuserDataReceivedEventArgs)e).ReceivedLines[0];
            // An "ER=" line is passed on whole, as the first received line of
            // FirmwareErrorOccurred.
            feeder.Feed("ER=3");
            Assert.Equal("ER=3", error);
        }
    }
}
