using System;

namespace CrossCOM.Rotator
{
    /// <summary>
    /// Indictates a unique instance of a rotator driver
    /// </summary>
    public class RotatorInstance
    {
        /// <summary>
        /// The GUID of the driver for this specific instance
        /// </summary>
        public System.Guid DriverGUID { get; set; }
        /// <summary>
        /// The instance ID of a specific copy of the driver
        /// </summary>
        public int InstanceID { get; set; }

        /// <summary>
        /// Constructor that requires a the GUID and the instance ID
        /// </summary>
        /// <param name="driverGUID">The GUID of the driver running the instance</param>
        /// <param name="instanceID">The InstanceID of a specific copy of the driver</param>
        public RotatorInstance( System.Guid driverGUID, int instanceID)
        {
            // Both values take part in Equals and GetHashCode, so changing either after the
            // instance is used as a dictionary key leaves it stored under a stale hash.
            this.DriverGUID = driverGUID;
            this.InstanceID = instanceID;
        }

        /// <summary>
        /// Constructor with a default dummy rotator driver and a default instance ID of 0
        /// </summary>
        public RotatorInstance()
        {
            // This fixed GUID marks the default dummy rotator; code that compares against it must
            // use this exact value.
            DriverGUID = new Guid("28B60688-24CE-4384-A0A4-003D1F9A7A47");
            InstanceID = 0;
        }

        /// <summary>
        /// Checks to see if an object is equal to this instance, and returns true if two instances have the same driver GUID and IstanceID
        /// </summary>
        /// <param name="obj">Object to be checked against this instance.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // The "as" cast also yields null for a FocuserInstance, so a rotator and a focuser
            // with identical values never compare equal.
            RotatorInstance rotObj = obj as RotatorInstance;
            if (rotObj == null)
                return false;

            return ((this.DriverGUID == rotObj.DriverGUID) &&
                (this.InstanceID == rotObj.InstanceID));
        }

        /// <summary>
        /// Gets the hashcode of two values combines. For use in containers.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash is taken from the GUID text joined with the ID, so equal instances always
            // produce equal hashes, matching Equals.
            return (this.DriverGUID.ToString() + this.InstanceID.ToString()).GetHashCode();
        }
    }
}
