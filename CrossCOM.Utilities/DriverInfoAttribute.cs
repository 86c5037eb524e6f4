/*
 * Class-level attribute that holds a driver information string, kept unchanged and returned by
 * GetDriverInfo when AttributeAccess reads class metadata.
 */
using System;

namespace CrossCOM.Utilities
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DriverInfoAttribute : Attribute
    {
        private readonly string driverInfo;

        public DriverInfoAttribute(string info)
        {
            driverInfo = info;
        }

        public string GetDriverInfo()
        {
            return (driverInfo);
        }
    }
}
