using System;

namespace CrossCOM.Focuser
{
    /// <summary>
    /// Indictates a unique instance of a Focuser driver
    /// </summary>
    public class FocuserInstance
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
        public FocuserInstance(System.Guid driverGUID, int instanceID)
        {
            // Both values take part in Equals and GetHashCode, so changing either after the
            // instance is used as a dictionary key leaves it stored under a stale hash.
            this.DriverGUID = driverGUID;
            this.InstanceID = instanceID;
        }

        /// <summary>
        /// Constructor with a default dummy Focuser driver and a default instance ID of 0
        /// </summary>
        public FocuserInstance()
        {
            // This fixed GUID marks the default dummy focuser and differs from the rotator
            // default, so the two defaults never share a GUID.
            DriverGUID = new Guid("679A6748-5F62-45DC-9C64-E47A332ED988");
            InstanceID = 0;
        }

        /// <summary>
        /// Checks to see if an object is equal to this instance, and returns true if two instances have the same driver GUID and IstanceID
        /// </summary>
        /// <param name="obj">Object to be checked against this instance.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // The "as" cast yields null for any other type, including a RotatorInstance, which
            // then counts as unequal.
            FocuserInstance focObj = obj as FocuserInstance;
            if (focObj == null)
                return false;

            return ((this.DriverGUID == focObj.DriverGUID) &&
                (this.InstanceID == focObj.InstanceID));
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
