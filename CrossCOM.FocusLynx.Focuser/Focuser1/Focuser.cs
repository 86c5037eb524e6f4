/*
 * Presents the hub's first focuser slot as a driver device by pointing the shared logic in
 * SharedFocuser at Focuser1 of a hub. The hub is either passed to the constructor or looked up by
 * instance ID in the table kept by StaticHubController. Connection state lives both in the hub's
 * per-slot flag and in the base class. Identity strings and the GUID are read once from this
 * class's attributes.
 */
using System;
using System.Diagnostics;
using CrossCOM.Device;
using CrossCOM.Focuser;
using CrossCOM.Utilities;
using Jalrobex;
using TorriTor;

namespace CrossCOM.FocusLynx.Focuser1
{
    [DriverName("CrossCOM.FocusLynx1.Focuser")]
    [FriendlyName("FocusLynx Focuser 1")]
    [Description("This driver is written by Jalrobex Inc. It is intended to be used with Jalrobex Focusers as well as select Starlight focusers.")]
    [DriverInfo("This driver is served by the FocusLynx device local server to provide access to one of the focusers connected to the hub. All communication to both focuses goes through the same local server.")]
    [DriverVersion("3.0.0")]
    [DriverGuid("679A6748-5F62-45DC-9C64-E47A332ED988")]
    public class Focuser : SharedFocuser, IFocuser, IDevice, IDisposable
    {
        readonly string description;
        readonly string driverInfo;
        readonly string driverVersion;
        readonly string driverName;
        readonly string friendlyName;
        readonly Guid driverGuid;
        readonly int instanceID;
        readonly TorriTor.HubRev3 hubInstance;

        /// <summary>
        /// This is re-evaluated on every access: an injected hub wins, otherwise the shared table
        /// is searched by instanceID, so an entry for that ID must already exist, which
        /// AddHubIfNeeded creates.
        /// </summary>
        internal override TorriTor.HubRev3 myHub =>  hubInstance ?? StaticHubController.FocusLynxHubs.GetValue(instanceID);

        internal override TorriTor.Focuser myFocuser => myHub.Focuser1;

        /// <summary>
        /// Declared with new, so it hides the base property; code reaching this object through a
        /// SharedFocuser reference gets the base version, which leaves the hub flag alone.
        /// </summary>
        public new bool Connected
        {
            // Both must be true, so a hub flag of true with the base still false reads as
            // disconnected.
            get { return myHub.Focuser1Connected && base.Connected; }
            set
            {
                // The hub flag is written first, so if its setter throws, the base state is left
                // unchanged.
                myHub.Focuser1Connected = value;
                base.Connected = value;
            }
        }

        /// <summary>
        /// typeof(Focuser) resolves to this namespace's class, so this slot gets its own name and
        /// GUID rather than those of the second slot.
        /// </summary>
        public Focuser(int InstanceID) : base(InstanceID)
        {
            instanceID = InstanceID;
            EventLogger.LogMessage("Constructing new instance of FocusLynx CrossCOM Driver 1", TraceLevel.Info);
            description = AttributeAccess.GetDescription(typeof(Focuser));
            driverInfo = AttributeAccess.GetDriverInfo(typeof(Focuser));
            driverVersion = AttributeAccess.GetDriverVersion(typeof(Focuser));
            driverName = AttributeAccess.GetDriverName(typeof(Focuser));
            friendlyName = AttributeAccess.GetFriendlyName(typeof(Focuser));
            driverGuid = AttributeAccess.GetDriverGuid(typeof(Focuser));
        }

        /// <summary>
        /// This constructor runs the base's parameterless constructor and logs nothing, and the
        /// given hub then takes priority over the shared table.
        /// </summary>
        public Focuser(int InstanceID, HubRev3 hub)
        {
            hubInstance = hub;
            instanceID = InstanceID;
            description = AttributeAccess.GetDescription(typeof(Focuser));
            driverInfo = AttributeAccess.GetDriverInfo(typeof(Focuser));
            driverVersion = AttributeAccess.GetDriverVersion(typeof(Focuser));
            driverName = AttributeAccess.GetDriverName(typeof(Focuser));
            friendlyName = AttributeAccess.GetFriendlyName(typeof(Focuser));
            driverGuid = AttributeAccess.GetDriverGuid(typeof(Focuser));
        }

        #region IDevice Members
        public string Description => description;

        string IDevice.DriverInfo => driverInfo;

        string IDevice.DriverVersion => driverVersion;

        public string Name => driverName;

        public Guid DriverGUID => driverGuid;

        string IDevice.DriverName => driverName;

        string IDevice.FriendlyName => friendlyName;
        #endregion

        #region Client Registration
        public int DriverInstanceID => instanceID;
        #endregion
    }
}
