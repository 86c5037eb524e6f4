/*
 * Class-level attribute that keeps the driver version as a plain string with no parsing, so any
 * text is accepted and returned unchanged.
 */
using System;

namespace CrossCOM.Utilities
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DriverVersionAttribute : Attribute
    {
        private readonly string driverVersion;

        public DriverVersionAttribute(string version)
        {
            driverVersion = version;
        }

        public string GetDriverVersion()
        {
            return (driverVersion);
        }
    }
}
