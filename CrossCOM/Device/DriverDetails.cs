using System;

namespace CrossCOM.Device {
    /// <summary>
    /// Details of a specific device driver
    /// </summary>
    public class DriverDetails {
        /// <summary>
        /// Provides a description of the driver
        /// </summary>
        public string Description { set; get; }
        /// <summary>
        /// Information on the driver, such as the author's name and the home or support site
        /// </summary>
        public string DriverInfo { set; get; }
        /// <summary>
        /// The version of the driver as a string
        /// </summary>
        public string DriverVersion { set; get; }
        /// <summary>
        /// The name of the driver as a string on the PC on which the driver is running
        /// </summary>
        public string DriverName { set; get; }
        /// <summary>
        /// The display name of the driver on the PC on which the driver is running
        /// </summary>
        public string FriendlyName { set; get; }
        /// <summary>
        /// The GUID of the driver
        /// </summary>
        public Guid DriverGUID { set; get; }

        /// <summary>
        /// Empty DriverDetails constructor, probably isn't useful.
        /// </summary>
        public DriverDetails() {
        }

        /// <summary>
        /// Constructor that takes all parameters that can be set.
        /// </summary>
        /// <param name="description">Description of the driver</param>
        /// <param name="driverinfo">Driver information</param>
        /// <param name="driverversion">Version as a string</param>
        /// <param name="drivername">Name of the driver on the PC on which the driver resides</param>
        /// <param name="friendlyname">Display name of the driver on the PC on which the driver resides</param>
        /// <param name="driverguid">The driver GUID.</param>
        public DriverDetails(string description, string driverinfo, string driverversion, string drivername, string friendlyname, Guid driverguid) {
            // Values are stored as given; null strings are not replaced, so readers of these
            // properties must allow for null.
            this.Description = description;
            this.DriverInfo = driverinfo;
            this.DriverVersion = driverversion;
            this.DriverName = drivername;
            this.FriendlyName = friendlyname;
            // DriverGUID is a value type, so the parameterless constructor leaves it as the empty
            // GUID rather than null.
            this.DriverGUID = driverguid;
        }
    }
}
