using System;
using System.Threading;
using CrossCOM.Focuser;
using Jalrobex.DriverAccess;

namespace ClientExample
{
    /// <summary>
    /// Uses focuser 1 as a client program does; the library starts the server when none answers.
    /// The hub is the hub stand-in on 127.0.0.1.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            int target = args.Length > 0 ? int.Parse(args[0]) : 1500;
            IFocuser focuser = FocuserProvider.GetFocuser1();
            focuser.Action("SetWiredConnectionIPAddress", "127.0.0.1");
            focuser.Action("SetConnectionType", "WiredEthernet");

            focuser.Connected = true;
            Console.WriteLine("Connected to " + focuser.Name + ": " + focuser.Description);
            focuser.Move(target);
            while (focuser.IsMoving || focuser.Position != target)
            {
                Thread.Sleep(250);
            }
            Console.WriteLine("Position: " + focuser.Position);
            focuser.Connected = false;
        }
    }
}
