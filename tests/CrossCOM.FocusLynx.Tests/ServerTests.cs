/*
 * Integration tests against one server process, which xUnit starts once for the "Server"
 * collection through ServerFixture and disposes after the last test. Tests reach the server over
 * HTTP through ServerProcess helpers: Get reads, Put sets, Action runs a driver action, and Error
 * expects status 500 and returns the exception body. Tests that need the hub call fixture.Connect
 * first. Connect does nothing when both focusers are already connected, so tests can run in any
 * order. A test that adds a numbered instance deletes it before it ends, so instance 0 of each
 * driver is what later tests use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using FocusLynxTypes.Shared;
using Newtonsoft.Json.Linq;
using Xunit;
using static CrossCOM.FocusLynx.Tests.ServerProcess;

namespace CrossCOM.FocusLynx.Tests
{
    /// <summary>
    /// Starts the server once, as on a first start, with hub 0 pointed at the hub stand-in.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        /// <summary>
        /// The server starts when xUnit builds the fixture, so it is already answering before the
        /// first test. Start also clears saved settings and instance data, as on a first start.
        /// </summary>
        internal ServerProcess Server { get; } = ServerProcess.Start();

        /// <summary>
        /// Points hub 0 at the stand-in and connects both focusers, as a client would.
        /// </summary>
        internal void Connect()
        {
            // Returns early only when both focusers report connected. If either one does not, the
            // whole setup sequence runs again.
            if (Server.Get(Focuser1Guid + "/0/Connected/") == "true" && Server.Get(Focuser2Guid + "/0/Connected/") == "true") return;
            Server.Action(Focuser1Guid, "SetWiredConnectionIPAddress", "127.0.0.1");
            // The address and type are set through focuser 1 alone, because both focusers sit on
            // the same hub 0; the next test reads them back through focuser 2.
            Server.Action(Focuser1Guid, "SetConnectionType", "WiredEthernet");
            Server.Put(Focuser1Guid + "/0/Connected/", "true");
            Server.Put(Focuser2Guid + "/0/Connected/", "true");
        }

        public void Dispose() => Server.Dispose();
    }

    /// <summary>
    /// Binds ServerFixture to the name "Server", so test classes marked with that collection share
    /// the one server.
    /// </summary>
    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture> { }

    [Collection("Server")]
    public class ServerJobTests
    {
        private readonly ServerFixture fixture;
        private ServerProcess Server => fixture.Server;

        public ServerJobTests(ServerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ConfigChangesArePrintedSavedAndUsed()
        {
            string settings = DataPath + "FocusLynxData/ServerSettings.xml";
            // The fixture configured Port with -Config before it started the server.
            Assert.Contains("<Port>" + Port + "</Port>", File.ReadAllText(settings));

            string before = File.ReadAllText(settings);
            // A non-numeric port, a port flag without a value and an unknown flag are each
            // reported in the output, and none of them changes the saved file.
            string output = Run("-Config", "-Port:abc", "-Port", "-Bogus");
            Assert.Contains("Unable to change Port to: abc", output);
            Assert.Contains("Please enter the target port in the form", output);
            Assert.Contains("Unrecognized command: -Bogus", output);
            Assert.Equal(before, File.ReadAllText(settings));

            // -UseRemoteIP writes UseLocalHost as false. -UseLocalHost then brings the file back
            // exactly to its earlier text, so the server's next start is unaffected.
            Assert.Contains("Using another IP", Run("-Config", "-UseRemoteIP"));
            Assert.Contains("<UseLocalHost>false</UseLocalHost>", File.ReadAllText(settings));
            Assert.Contains("Using Local Host", Run("-Config", "-UseLocalHost"));
            Assert.Equal(before, File.ReadAllText(settings));
        }

        [Fact]
        public void FirstStartCreatesAndKeepsTheTwoDefaultInstances()
        {
            // The empty path lists all instances. Each driver must have instance 0, both in the
            // reply and in the saved XML, which is lowered before comparing the GUIDs.
            JArray instances = JArray.Parse(Server.Get(""));
            Assert.Contains(instances, i => (string)i["DriverGUID"] == Focuser1Guid && (int)i["InstanceID"] == 0);
            Assert.Contains(instances, i => (string)i["DriverGUID"] == Focuser2Guid && (int)i["InstanceID"] == 0);
            string saved = File.ReadAllText(DataPath + "FocuserData/InstanceData.xml").ToLower();
            Assert.Contains(Focuser1Guid, saved);
            Assert.Contains(Focuser2Guid, saved);
        }

        [Fact]
        public void InstancesAreAddedNumberedDeletedAndChosenAsDefault()
        {
            // Instance IDs take the lowest free number per driver. After 1 is deleted the next add
            // reuses 1 rather than taking 3.
            Assert.Equal(1, (int)JObject.Parse(Server.Get("Add/" + Focuser2Guid + "/"))["InstanceID"]);
            Assert.Equal(2, (int)JObject.Parse(Server.Get("Add/" + Focuser2Guid + "/"))["InstanceID"]);
            Server.Delete("Delete/Instance/" + Focuser2Guid + "/1");
            Assert.Equal(1, (int)JObject.Parse(Server.Get("Add/" + Focuser2Guid + "/"))["InstanceID"]);

            // The default must exist; a deleted default falls back to the first listed instance.
            Assert.Contains("KeyNotFoundException", Post("Instances/Default/", "{\"DriverGUID\":\"" + Focuser2Guid + "\",\"InstanceID\":9}"));
            Post("Instances/Default/", "{\"DriverGUID\":\"" + Focuser2Guid + "\",\"InstanceID\":2}");
            Assert.Equal(2, (int)JObject.Parse(Server.Get("Instances/Default/"))["InstanceID"]);
            // Deleting the default, 2, and then 1 leaves focuser 2 with only instance 0. Even so,
            // the default falls back to focuser 1, the first listed.
            Server.Delete("Delete/Instance/" + Focuser2Guid + "/2");
            Server.Delete("Delete/Instance/" + Focuser2Guid + "/1");
            Assert.Equal(Focuser1Guid, (string)JObject.Parse(Server.Get("Instances/Default/"))["DriverGUID"]);

            // A deleted default instance can be added again.
            Server.Delete("Delete/Instance/" + Focuser2Guid + "/0");
            // With instance 0 removed, the next add gets ID 0 again, as the lowest free number.
            Assert.Equal(0, (int)JObject.Parse(Server.Get("Add/" + Focuser2Guid + "/"))["InstanceID"]);

            string unknown = Guid.NewGuid().ToString();
            // An unknown GUID is refused both for adding and for member access. The failed calls
            // leave no trace in the instance list, so the same add fails again.
            Assert.Contains("Unknown Driver GUID", Server.Error("Add/" + unknown + "/"));
            Assert.Contains("Unknown Driver GUID", Server.Error(unknown + "/0/Connected/"));
            Assert.DoesNotContain(unknown, Server.Get(""));
            Assert.Contains("Unknown Driver GUID", Server.Error("Add/" + unknown + "/"));

            JArray drivers = JArray.Parse(Server.Get("Drivers/LoadedInformation/"));
            // The loaded drivers come back in this fixed order, focuser 1 first.
            Assert.Equal(new[] { "FocusLynx Focuser 1", "FocusLynx Focuser 2" }, drivers.Select(d => (string)d["FriendlyName"]));
        }

        private string Post(string path, string json)
        {
            // The status is not checked, so an error reply comes back as text just like a success.
            return Server.Client.PostAsync(path, new System.Net.Http.StringContent(json, System.Text.Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void BothFocusersOfTheHubConnect()
        {
            fixture.Connect();
            Assert.Equal("true", Server.Get(Focuser1Guid + "/0/Connected/"));
            Assert.Equal("true", Server.Get(Focuser2Guid + "/0/Connected/"));
            Assert.Equal("WiredEthernet", Server.Action(Focuser2Guid, "GetConnectionType"));
            Assert.Equal("127.0.0.1", Server.Action(Focuser2Guid, "GetSavedIPAddress"));

            // A lost link is tried again every 3 s, so a hub that is back within seconds connects.
            RestartHub(6000);
            Eventually(() =>
            {
                // Calls fail while the link is down, so an HTTP error counts as not yet. The loop
                // keeps trying for up to 45 s, until a move to 777 lands.
                try { Server.Put(Focuser1Guid + "/0/Move/", "777"); return Server.Get(Focuser1Guid + "/0/Position/") == "777"; }
                catch (System.Net.Http.HttpRequestException) { return false; }
            }, 45);
        }

        [Fact]
        public void FocuserMembersAreReadAndNotConnectedErrorsReachTheClient()
        {
            fixture.Connect();
            foreach (string member in new[] { "Position", "TargetPosition", "MaxStep", "MaxIncrement", "StepSize", "Temperature", "InterfaceVersion", "MaxInstances", "MaxClients", "ConnectedCount", "DriverInstanceID" })
            {
                // Each numeric member must parse as a double. The member name is the assertion
                // message, so a failure names the member.
                Assert.True(double.TryParse(Server.Get(Focuser1Guid + "/0/" + member + "/"), out _), member);
            }
            foreach (string member in new[] { "IsMoving", "Absolute", "TempCompAvailable", "TempComp", "IsHomed", "IsHoming", "Reverse", "CanReverse" })
            {
                // The focuser 2 flags must read as the JSON literals true or false.
                Assert.Contains(Server.Get(Focuser2Guid + "/0/" + member + "/"), new[] { "true", "false" });
            }
            // String members come back as JSON strings, quotes included.
            Assert.Equal("\"CrossCOM.FocusLynx2.Focuser\"", Server.Get(Focuser2Guid + "/0/Name/"));
            Assert.Equal("\"FocusLynx Focuser 2\"", Server.Get(Focuser2Guid + "/0/FriendlyName/"));
            Assert.Equal("\"3.0.0\"", Server.Get(Focuser2Guid + "/0/DriverVersion/"));
            Assert.Equal("\"" + Focuser2Guid + "\"", Server.Get(Focuser2Guid + "/0/DriverGUID/"));
            foreach (string member in new[] { "Description", "DriverInfo", "DriverName" })
            {
                // The descriptive members are only checked to start with a quote, that is, to be
                // JSON strings.
                Assert.StartsWith("\"", Server.Get(Focuser1Guid + "/0/" + member + "/"));
            }
            Assert.Contains("SetWiFiNetworkName", Server.Get(Focuser1Guid + "/0/SupportedActions/"));

            // Instance 1 has a hub of its own, which is not connected.
            Server.Get("Add/" + Focuser1Guid + "/");
            // Instance 1 has no connected hub, so reading Position returns the driver's
            // NotConnectedException in the 500 body.
            Assert.Contains("NotConnectedException", Server.Error(Focuser1Guid + "/1/Position/"));
            Server.Delete("Delete/Instance/" + Focuser1Guid + "/1");
            // The setup dialog's errors reach the client too, once the call has ended.
            Assert.Contains("Key not found", Server.Error(Focuser1Guid + "/1/SetupDialog/"));
            Assert.Contains("NotImplementedException", Server.Error(Focuser1Guid + "/0/SetupDialog/"));
        }

        [Fact]
        public void FocuserMovesHaltsHomesAndTakesSettings()
        {
            fixture.Connect();
            Server.Put(Focuser1Guid + "/0/Move/", "1500");
            // The move is complete only when IsMoving is false and Position equals 1500.
            // TargetPosition must then hold the requested value.
            Eventually(() => Server.Get(Focuser1Guid + "/0/IsMoving/") == "false" && Server.Get(Focuser1Guid + "/0/Position/") == "1500");
            Assert.Equal("1500", Server.Get(Focuser1Guid + "/0/TargetPosition/"));

            Server.Put(Focuser2Guid + "/0/Move/", "100000");
            // Halt follows the move to 100000 at once, so the focuser stops short of it. The check
            // only shows that it did not arrive.
            Server.Get(Focuser2Guid + "/0/Halt/");
            Eventually(() => Server.Get(Focuser2Guid + "/0/IsMoving/") == "false");
            Assert.NotEqual("100000", Server.Get(Focuser2Guid + "/0/Position/"));

            Server.Get(Focuser2Guid + "/0/Home/");
            // Homing is complete when IsHomed is true and the position reads 0.
            Eventually(() => Server.Get(Focuser2Guid + "/0/IsHomed/") == "true" && Server.Get(Focuser2Guid + "/0/Position/") == "0");

            Server.Put(Focuser1Guid + "/0/Reverse/", "true");
            Eventually(() => Server.Get(Focuser1Guid + "/0/Reverse/") == "true");
            Server.Put(Focuser1Guid + "/0/Reverse/", "false");
            Server.Put(Focuser1Guid + "/0/TempComp/", "true");
            Eventually(() => Server.Get(Focuser1Guid + "/0/TempComp/") == "true");
            Server.Put(Focuser1Guid + "/0/TempComp/", "false");
            // ConnectedCount takes the value given. Like Reverse and TempComp, it is set back
            // afterwards so later tests see the starting state.
            Server.Put(Focuser1Guid + "/0/ConnectedCount/", "3");
            Assert.Equal("3", Server.Get(Focuser1Guid + "/0/ConnectedCount/"));
            Server.Put(Focuser1Guid + "/0/ConnectedCount/", "0");
        }

        [Fact]
        public void FocuserSettingActionsAreKeptByTheHub()
        {
            fixture.Connect();
            Server.Action(Focuser2Guid, "SetDeviceNickname", "Guide scope");
            Server.Action(Focuser2Guid, "SetTempCoeffValue", "B|-25");
            // "37.9" reads back as "37", so the brightness is cut to a whole number, not rounded.
            Server.Action(Focuser2Guid, "SetLEDBrightness", "37.9");
            Server.Action(Focuser2Guid, "SetBacklashCompSteps", "42");
            Server.Action(Focuser2Guid, "SetTempCoeffName", "B|Winter");
            Server.Action(Focuser2Guid, "SetTempOffset", "-1.5");
            Server.Action(Focuser2Guid, "RefreshConfigNow");
            // These values come back from the hub's next report, hence Eventually. The coefficient
            // name and offset below are asserted at once.
            Eventually(() => Server.Action(Focuser2Guid, "GetDeviceNickname") == "Guide scope");
            Eventually(() => Server.Action(Focuser2Guid, "GetTempCoeffValue", "B") == "-25");
            Eventually(() => Server.Action(Focuser2Guid, "GetLEDBrightness") == "37");
            Eventually(() => Server.Action(Focuser2Guid, "GetBacklashCompSteps") == "42");
            Assert.Equal("Winter", Server.Action(Focuser2Guid, "GetTempCoeffName", "B"));
            Assert.Equal("-1.5", Server.Action(Focuser2Guid, "GetTempOffset"));
            Assert.Equal("TWO", Server.Action(Focuser2Guid, "GetFocuserNumber"));

            // The hub applies Reverse itself, so the position is synced as given.
            Server.Put(Focuser2Guid + "/0/Reverse/", "true");
            Eventually(() => Server.Get(Focuser2Guid + "/0/Reverse/") == "true");
            // With Reverse on, the synced 1234 reads back unchanged as Position.
            Server.Action(Focuser2Guid, "SyncPosition", "1234");
            Eventually(() => Server.Get(Focuser2Guid + "/0/Position/") == "1234");
            Server.Put(Focuser2Guid + "/0/Reverse/", "false");
            Server.Action(Focuser2Guid, "SetTempCompIntercept", "C|-4321");
            Server.Action(Focuser2Guid, "SetStepSize", "1.5");
            // Waits until both the intercept for coefficient C and StepSize read back, as "-4321"
            // and "1.5".
            Eventually(() => Server.Action(Focuser2Guid, "GetTempCompIntercept", "C") == "-4321" && Server.Get(Focuser2Guid + "/0/StepSize/") == "1.5");
        }

        [Fact]
        public void HubAndNetworkActionsConfigureTheHub()
        {
            fixture.Connect();
            Assert.Equal("2.2.4", Server.Action(Focuser1Guid, "GetFirmwareVersion"));
            Assert.Equal("True", Server.Action(Focuser1Guid, "GetHubConnected"));
            // Parse throws unless GetIPAddress returns an address, and that is the whole check.
            IPAddress.Parse(Server.Action(Focuser1Guid, "GetIPAddress"));

            IPSettings settings = new IPSettings { StaticIP = IPAddress.Parse("10.0.0.77"), StaticMask = IPAddress.Parse("255.255.0.0"), Gateway = IPAddress.Parse("10.0.0.1"), DHCP = false };
            // An empty reply means the action was accepted. The new static address can take up to
            // 40 s to appear in GetHubIPData.
            Assert.Equal("", PostAction(Focuser1Guid, "ConfigureHubIPSettings", IPSettings.Serialize(settings)));
            Eventually(() => IPSettings.Deserialize<IPSettings>(Server.Action(Focuser1Guid, "GetHubIPData")).StaticIP.ToString() == "10.0.0.77", 40);
            Assert.False(IPSettings.Deserialize<IPSettings>(Server.Action(Focuser1Guid, "GetHubIPData")).DHCP);
            Eventually(() => Server.Action(Focuser1Guid, "GetDHCPState") == "False");

            // The connection type cannot change while instance 0 is connected, and the error body
            // says so.
            Assert.Contains("must be disconnected", Server.Error(Focuser1Guid + "/0/Action/SetConnectionType/Serial"));

            // Instance 1 has a hub of its own, which is not connected.
            Server.Get("Add/" + Focuser1Guid + "/");
            // Instance 1 is not connected, so it accepts type changes. Setting WiFi and then
            // Serial shows that the last type set wins, and the COM port name is kept alongside
            // it.
            Server.Get(Focuser1Guid + "/1/Action/SetConnectionType/WiFi");
            Server.Get(Focuser1Guid + "/1/Action/SetConnectionType/Serial");
            Server.Get(Focuser1Guid + "/1/Action/SetCOMPortName/COM7");
            Assert.Equal("Serial", Server.Get(Focuser1Guid + "/1/Action/GetConnectionType/none"));
            Assert.Equal("COM7", Server.Get(Focuser1Guid + "/1/Action/GetCOMPortName/none"));
            Server.Delete("Delete/Instance/" + Focuser1Guid + "/1");
        }

        private string PostAction(string focuser, string name, string parameters)
        {
            // The parameters are URL-encoded and then sent as a JSON string body. The quotes
            // around the reply are trimmed, so an empty reply compares equal to "".
            return Server.Client.PostAsync(focuser + "/0/Action/" + name, new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(WebUtility.UrlEncode(parameters)), System.Text.Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result.Trim('"');
        }

        [Fact]
        public void WiFiActionsSetTheNetworkAndScan()
        {
            fixture.Connect();
            Assert.Equal("True", Server.Action(Focuser1Guid, "GetWiFiAttachedState"));
            Server.Action(Focuser1Guid, "SetWiFiNetworkName", "Observatory");
            Server.Action(Focuser1Guid, "SetWiFiSecurityType", "D");
            // A key longer than sixteen characters must read back whole, through
            // GetWiFiSecurityKey below.
            Server.Action(Focuser1Guid, "SetWiFiSecurityKey", "a key that is longer than sixteen characters");
            Server.Action(Focuser1Guid, "SetWiFiWEPIndex", "2");
            Server.Action(Focuser1Guid, "WiFiPushChanges");
            // The network name appears only after WiFiPushChanges and a later report, so the wait
            // allows up to 40 s.
            Eventually(() => Server.Action(Focuser1Guid, "GetWiFiNetworkName") == "Observatory", 40);
            Assert.Equal("D", Server.Action(Focuser1Guid, "GetWiFiSecurityType"));
            Assert.Equal("a key that is longer than sixteen characters", Server.Action(Focuser1Guid, "GetWiFiSecurityKey"));
            Assert.Equal("2", Server.Action(Focuser1Guid, "GetWiFiWEPIndex"));

            Server.Action(Focuser1Guid, "PerformWiFiScan");
            WiFiScanResult first = WiFiScanResult.Deserialize<WiFiScanResult>(Server.Action(Focuser1Guid, "GetCurrentBufferedScan"));
            Assert.False(string.IsNullOrEmpty(first.IndexedNetworkSSID));
            // The first entry must name a network and report more than one. Advancing the buffer
            // must then land on an entry with a different SSID.
            Assert.True(first.FoundNetworkCount > 1);
            Server.Action(Focuser1Guid, "AdvanceScanBuffer");
            WiFiScanResult second = WiFiScanResult.Deserialize<WiFiScanResult>(Server.Action(Focuser1Guid, "GetCurrentBufferedScan"));
            Assert.NotEqual(first.IndexedNetworkSSID, second.IndexedNetworkSSID);
        }

        [Fact]
        public void ListActionsNeedNoHub()
        {
            List<FocuserType> types = FocuserType.Deserialize<List<FocuserType>>(Server.Action(Focuser1Guid, "GetFocuserTypes"));
            // Needs no Connect. Type OA with step size 2.159 must be in the built-in list that the
            // server returns.
            Assert.Contains(types, t => t.Designator == "OA" && t.StepSize == 2.159 && t.MadeBy == MadeBy.Jalrobex);
            // The COM port list is a serialized string array. Only that it deserializes is
            // checked, since the ports depend on the machine.
            Assert.NotNull(Utilities.FileSerializer.DeSerializeObject<string[]>(Server.Action(Focuser1Guid, "GetCOMPorts")));
        }

        [Fact]
        public void UnsupportedActionsAndBadParametersReturnTheirError()
        {
            fixture.Connect();
            // The unsupported action's name is echoed inside the error text.
            Assert.Contains("The requested action (SetNothing) is not supported by this driver.", Server.Error(Focuser1Guid + "/0/Action/SetNothing/none"));
            Assert.Contains("requires exactly two parameters", Server.Error(Focuser1Guid + "/0/Action/SetTempCoeffValue/A"));
            // %7C is an encoded "|". "A|warm" has the two parameters required, but its value is
            // not a number, so it fails with FormatException rather than the count error.
            Assert.Contains("FormatException", Server.Error(Focuser1Guid + "/0/Action/SetTempCoeffValue/A%7Cwarm"));
            // A negative backlash step count is refused with the parameter parsing error.
            Assert.Contains("Error parsing steps parameter", Server.Error(Focuser1Guid + "/0/Action/SetBacklashCompSteps/-3"));
            Assert.Contains("SetLEDBrightness expects a valid number", Server.Error(Focuser1Guid + "/0/Action/SetLEDBrightness/bright"));
            Assert.Contains("ArgumentException", Server.Error(Focuser1Guid + "/0/Action/SetConnectionType/Pigeon"));
            // The wired address must be a literal IP; a host name fails with FormatException.
            Assert.Contains("FormatException", Server.Error(Focuser1Guid + "/0/Action/SetWiredConnectionIPAddress/hub.local"));
        }
    }
}
