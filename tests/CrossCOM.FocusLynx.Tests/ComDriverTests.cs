using System;
using ASCOM.DeviceInterface;
using ASCOM.Utilities;
using Xunit;
using static CrossCOM.FocusLynx.Tests.ServerProcess;

namespace CrossCOM.FocusLynx.Tests
{
    /// <summary>
    /// The two COM drivers as a client program uses them, on the server the library starts.
    /// </summary>
    [Collection("Client")]
    public class ComDriverTests
    {
        /// <summary>
        /// xUnit injects the collection fixture, so setup is already done when this runs; the
        /// constructor only asserts that the fixture produced Focuser1.
        /// </summary>
        public ComDriverTests(ClientFixture fixture)
        {
            // The fixture points this process's client settings at the server it started.
            Assert.NotNull(fixture.Focuser1);
        }

        /// <summary>
        /// Shared by both driver tests, which differ only in the driver object, the target step and
        /// the expected Name. Every value the hub applies later is read through Eventually, which
        /// re-checks every 250 ms for up to 30 s.
        /// </summary>
        private static void Drive(IFocuserV2 focuser, int target, string name)
        {
            // SetConnectionType is refused while connected, so both connection settings are given
            // before Link is set.
            focuser.Action("SetWiredConnectionIPAddress", "127.0.0.1");
            focuser.Action("SetConnectionType", "WiredEthernet");
            focuser.Link = true;
            Assert.True(focuser.Connected);
            focuser.Move(target);
            Eventually(() => !focuser.IsMoving && focuser.Position == target);
            // The move has already finished here, so Halt has nothing to stop and must simply not
            // throw.
            focuser.Halt();
            Assert.Equal(name, focuser.Name);
            Assert.StartsWith("This driver is written by", focuser.Description);
            // A loose lower bound only, since the reported temperature depends on what the hub
            // sends.
            Assert.True(focuser.Temperature > -100);

            // Set actions return an empty string at once, and the new state shows only after a
            // later hub report, hence the Eventually that follows.
            Assert.Equal("", focuser.Action("SetReverse", "1"));
            Eventually(() => focuser.Action("GetReverse", "") == "True");
            Assert.Equal("", focuser.Action("SetReverse", "0"));
            Eventually(() => focuser.Action("GetReverse", "") == "False");
            Assert.Equal("", focuser.Action("HomeDevice", ""));
            Eventually(() => focuser.Action("GetIsHomed", "") == "True" && focuser.Action("GetIsHoming", "") == "False");
            Assert.Equal("2.2.4", focuser.Action("GetFirmwareVersion", ""));

            // Clearing Connected must clear Link as well, so both properties reflect one
            // connection state.
            focuser.Connected = false;
            Assert.False(focuser.Link);

            string opened = null;
            // The callback records the opened form's type name and closes the form so that
            // SetupDialog can return.
            Ui.Drive(focuser.SetupDialog, form => { opened = form.GetType().Name; form.Close(); return true; });
            Assert.Equal("InterfaceSetup", opened);
        }

        [Fact]
        public void Focuser1DriverConnectsMovesAndPassesActionsOn()
        {
            Drive(new ASCOM.FocusLynx.Focuser(), 1100, "CrossCOM.FocusLynx1.Focuser");
        }

        [Fact]
        public void Focuser2DriverConnectsMovesAndPassesActionsOn()
        {
            Drive(new ASCOM.FocusLynx2.Focuser(), 2200, "CrossCOM.FocusLynx2.Focuser");
        }

        [Fact]
        public void RegistrationAddsAndRemovesBothDriversInTheProfile()
        {
            using (Profile profile = new Profile { DeviceType = "Focuser" })
            {
                // Both drivers are registered before either is removed, so the checks below show
                // that unregistering one leaves the other in the profile.
                ASCOM.FocusLynx.Focuser.RegisterASCOM(typeof(ASCOM.FocusLynx.Focuser));
                ASCOM.FocusLynx2.Focuser.RegisterASCOM(typeof(ASCOM.FocusLynx2.Focuser));
                Assert.True(profile.IsRegistered("ASCOM.FocusLynx.Focuser") && profile.IsRegistered("ASCOM.FocusLynx2.Focuser"));
                ASCOM.FocusLynx.Focuser.UnregisterASCOM(typeof(ASCOM.FocusLynx.Focuser));
                Assert.False(profile.IsRegistered("ASCOM.FocusLynx.Focuser"));
                Assert.True(profile.IsRegistered("ASCOM.FocusLynx2.Focuser"));
                ASCOM.FocusLynx2.Focuser.UnregisterASCOM(typeof(ASCOM.FocusLynx2.Focuser));
                Assert.False(profile.IsRegistered("ASCOM.FocusLynx2.Focuser"));
            }
        }
    }
}
