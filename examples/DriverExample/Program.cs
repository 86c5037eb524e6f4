/*
 * Drives the two COM focuser drivers one after the other, the first to 1200 and the second to
 * 2400, each through connect, a polled move, a read, set and read of the reverse flag, and
 * disconnect. It then registers both with the host profile, prints whether each is registered,
 * unregisters them and prints again. Each Use call blocks until its move has ended.
 */
using System;
using System.Threading;
using ASCOM.DeviceInterface;
using ASCOM.Utilities;

namespace DriverExample
{
    /// <summary>
    /// Does what a client program of the two COM drivers does, with the server the library starts
    /// and the hub stand-in on 127.0.0.1.
    /// </summary>
    class Program
    {
        static void Main()
        {
            Use(new ASCOM.FocusLynx.Focuser(), 1200);
            Use(new ASCOM.FocusLynx2.Focuser(), 2400);

            using (Profile profile = new Profile { DeviceType = "Focuser" })
            {
                ASCOM.FocusLynx.Focuser.RegisterASCOM(typeof(ASCOM.FocusLynx.Focuser));
                ASCOM.FocusLynx2.Focuser.RegisterASCOM(typeof(ASCOM.FocusLynx2.Focuser));
                Console.WriteLine("Registered: " + profile.IsRegistered("ASCOM.FocusLynx.Focuser") + ", " + profile.IsRegistered("ASCOM.FocusLynx2.Focuser"));
                ASCOM.FocusLynx.Focuser.UnregisterASCOM(typeof(ASCOM.FocusLynx.Focuser));
                ASCOM.FocusLynx2.Focuser.UnregisterASCOM(typeof(ASCOM.FocusLynx2.Focuser));
                Console.WriteLine("Registered after unregistering: " + profile.IsRegistered("ASCOM.FocusLynx.Focuser") + ", " + profile.IsRegistered("ASCOM.FocusLynx2.Focuser"));
            }
        }

        static void Use(IFocuserV2 focuser, int target)
        {
            focuser.Action("SetWiredConnectionIPAddress", "127.0.0.1");
            focuser.Action("SetConnectionType", "WiredEthernet");
            focuser.Connected = true;
            focuser.Move(target);
            // The loop stops only when the driver reports no motion and the position equals the
            // target, polling every 250 ms until both hold.
            while (focuser.IsMoving || focuser.Position != target)
            {
                Thread.Sleep(250);
            }
            Console.WriteLine(focuser.Name + " (" + focuser.Description + ") is at " + focuser.Position);
            Console.WriteLine("  reverse before SetReverse: " + focuser.Action("GetReverse", ""));
            focuser.Action("SetReverse", "1");
            // The hub reports the new flag with its next status.
            Thread.Sleep(1000);
            Console.WriteLine("  reverse after SetReverse 1: " + focuser.Action("GetReverse", ""));
            // Turns the flag back off before disconnecting, so a later run again reads it as off
            // before SetReverse.
            focuser.Action("SetReverse", "0");
            focuser.Connected = false;
        }
    }
}
