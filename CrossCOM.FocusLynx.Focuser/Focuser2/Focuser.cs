/*
 * Presents the hub's second focuser slot as a driver device, reusing SharedFocuser and aiming it
 * at Focuser2 of a hub. A hub given to the constructor is used directly, and otherwise the hub is
 * fetched from the StaticHubController table on each access using the instance ID. Reading
 * Connected combines the hub's second-slot flag with the base state, and writing it updates both.
 * Descriptive strings and the GUID come from this class's own attributes.
 */
using System;
using System.Diagnostics;
using CrossCOM.Device;
using CrossCOM.Focuser;
using CrossCOM.Utilities;
using Jalrobex;
using TorriTor;

namespace CrossCOM.FocusLynx.Focuser2
{
    [DriverName("CrossCOM.FocusLynx2.Focuser")]
    [FriendlyName("FocusLynx Focuser 2")]
    [Description("This driver is written by Jalrobex Inc. It is intended to be used with Jalrobex Focusers as well as select Starlight focusers.")]
    [DriverInfo("This driver is served by the FocusLynx device local server to provide access to one of the focusers connected to the hub. All communication to both focuses goes through the same local server.")]
    [DriverVersion("3.0.0")]
    [DriverGuid("FBA4BC92-A6B9-420A-A327-4C5723B33391")]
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

        internal override TorriTor.HubRev3 myHub
        {
            // There is no caching here, so a hub added to the shared table after construction is
            // still found, as long as no hub was injected.
            get { return hubInstance ?? StaticHubController.FocusLynxHubs.GetValue(instanceID); }
        }

        /// <summary>
        /// This is the only link to the second slot; changing it to Focuser1 would make both
        /// drivers drive the same motor.
        /// </summary>
        internal override TorriTor.Focuser myFocuser => myHub.Focuser2;

        /// <summary>
        /// The ID goes to the base class before anything here is set, and it is also kept locally
        /// for the hub lookup and DriverInstanceID.
        /// </summary>
        public Focuser(int InstanceID) : base(InstanceID)
        {
            EventLogger.LogMessage("Constructing new instance of FocusLynx CrossCOM Driver 2", TraceLevel.Info);
            instanceID = InstanceID;
            description = AttributeAccess.GetDescription(typeof(Focuser));
            driverInfo = AttributeAccess.GetDriverInfo(typeof(Focuser));
            driverVersion = AttributeAccess.GetDriverVersion(typeof(Focuser));
            driverName = AttributeAccess.GetDriverName(typeof(Focuser));
            friendlyName = AttributeAccess.GetFriendlyName(typeof(Focuser));
            driverGuid = AttributeAccess.GetDriverGuid(typeof(Focuser));
        }

        /// <summary>
        /// The base is built with its parameterless constructor, and hubInstance is assigned last,
        /// but it is read only later through myHub.
        /// </summary>
        public Focuser(int InstanceID, HubRev3 hub)
        {
            instanceID = InstanceID;
            description = AttributeAccess.GetDescription(typeof(Focuser));
            driverInfo = AttributeAccess.GetDriverInfo(typeof(Focuser));
            driverVersion = AttributeAccess.GetDriverVersion(typeof(Focuser));
            driverName = AttributeAccess.GetDriverName(typeof(Focuser));
            friendlyName = AttributeAccess.GetFriendlyName(typeof(Focuser));
            driverGuid = AttributeAccess.GetDriverGuid(typeof(Focuser));
            hubInstance = hub;
        }

        #region IFocuser Members
        /// <summary>
        /// Because this hides the base member with new, callers typed as SharedFocuser see only the
        /// base flag; the getter returns true only when the hub's Focuser2Connected and the base
        /// agree.
        /// </summary>
        public new bool Connected
        {
            get { return myHub.Focuser2Connected && base.Connected; }
            set
            {
                // If this hub setter throws, base.Connected is never reached.
                myHub.Focuser2Connected = value;
                base.Connected = value;
            }
        }
        #endregion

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
