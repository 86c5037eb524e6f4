using System;
using System.Collections;

namespace CrossCOM.Device
{
    /// <summary>
    /// Members shared by every device driver served through CrossCOM
    /// </summary>
    public interface IDevice
    {
        /// <summary>
        /// Gets or sets the connection state of the device
        /// </summary>
        bool Connected { get; set; }

        /// <summary>
        /// The number of clients that have connected to this instance
        /// </summary>
        int ConnectedCount { get; set; }

        string Description { get; }
        string DriverInfo { get; }
        string DriverVersion { get; }
        string DriverName { get; }
        string FriendlyName { get; }
        string Name { get; }
        Guid DriverGUID { get; }
        int DriverInstanceID { get; }
        short InterfaceVersion { get; }
        ArrayList SupportedActions { get; }
        int MaxInstances { get; }
        int MaxClients { get; }

        /// <summary>
        /// Invokes a named driver-specific action and returns its result as text
        /// </summary>
        string Action(string actionName, string actionParameters);
        void CommandBlind(string Command, bool Raw = false);
        bool CommandBool(string Command, bool Raw = false);
        string CommandString(string Command, bool Raw = false);

        /// <summary>
        /// Shows the driver's setup dialog
        /// </summary>
        void SetupDialog();
    }
}
