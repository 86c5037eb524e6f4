/*
 * Holds the per-instance connection settings that InstancedSettings saves to and loads from an XML
 * file. A new object defaults to localhost on port 4247.
 */
using System;
using CrossCOM.Focuser;

namespace ServerAccess
{
    public class SettingsData
    {

        public int InstanceId { get; set; }
        public int PortNumber { get; set; } = 4247;
        public string ServerIP { get; set; } = "localhost";

        public Guid DefaultGuid { get; set; } = new Guid("679A6748-5F62-45DC-9C64-E47A332ED988");

        public bool UseLocalHost { get; set; } = true;

        /// <summary>
        /// Each read builds a new FocuserInstance; assigning one copies its GUID and number back.
        /// </summary>
        public FocuserInstance MyFocuserInstance
        {
            get
            {
                return new FocuserInstance(this.DefaultGuid, this.InstanceId);
            }
            set
            {
                this.DefaultGuid = value.DriverGUID;
                this.InstanceId = value.InstanceID;
            }
        }
    }
}
