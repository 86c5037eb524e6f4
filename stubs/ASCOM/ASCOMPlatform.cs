// Stand-in for the COM host platform's interfaces (ASCOM.DeviceInterface.IFocuserV2 and
// ASCOM.Utilities.Profile), which come with the host and are served by no registry here. It has
// only the members the two focuser drivers implement or call, and the Profile lookup a client uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ASCOM.DeviceInterface
{
    /// <summary>
    /// A focuser as a client program of the drivers uses it.
    /// </summary>
    public interface IFocuserV2
    {
        bool Connected { get; set; }
        bool Link { get; set; }
        string Description { get; }
        string DriverInfo { get; }
        string DriverVersion { get; }
        short InterfaceVersion { get; }
        string Name { get; }
        ArrayList SupportedActions { get; }
        bool Absolute { get; }
        bool IsMoving { get; }
        int MaxIncrement { get; }
        int MaxStep { get; }
        int Position { get; }
        double StepSize { get; }
        bool TempComp { get; set; }
        bool TempCompAvailable { get; }
        double Temperature { get; }
        string Action(string ActionName, string ActionParameters);
        void CommandBlind(string Command, bool Raw = false);
        bool CommandBool(string Command, bool Raw = false);
        string CommandString(string Command, bool Raw = false);
        void Dispose();
        void Halt();
        void Move(int Position);
        void SetupDialog();
    }
}

namespace ASCOM.Utilities
{
    /// <summary>
    /// The host's list of registered drivers, one line "DeviceType|driver ID|description" each, kept
    /// in a file under the common application data folder.
    /// </summary>
    public class Profile : IDisposable
    {
        private static readonly string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ASCOM", "Profile.txt");

        public string DeviceType { get; set; } = "Telescope";

        public void Register(string DriverID, string DescriptiveName)
        {
            Save(Entries().Where(e => e[1] != DriverID).Concat(new[] { new[] { DeviceType, DriverID, DescriptiveName } }));
        }

        public void Unregister(string DriverID)
        {
            Save(Entries().Where(e => e[1] != DriverID));
        }

        public bool IsRegistered(string DriverID)
        {
            return Entries().Any(e => e[0] == DeviceType && e[1] == DriverID);
        }

        private static IEnumerable<string[]> Entries()
        {
            return File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('|')).ToList() : new List<string[]>();
        }

        private static void Save(IEnumerable<string[]> entries)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, entries.Select(e => string.Join("|", e)).ToArray());
        }

        public void Dispose()
        {
        }
    }
}
