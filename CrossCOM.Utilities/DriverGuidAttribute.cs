/*
 * Class-level attribute that holds a driver guid, parsed from its string argument at construction,
 * so a malformed string throws FormatException.
 */
using System;

namespace CrossCOM.Utilities
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DriverGuidAttribute : Attribute
    {
        private readonly Guid driverGuid;

        public DriverGuidAttribute(string guid)
        {
            driverGuid = new Guid(guid);
        }

        public Guid GetDriverGuid()
        {
            return (driverGuid);
        }
    }
}
