/*
 * Class-level attribute that holds a driver name, kept unchanged and returned by GetDriverName
 * when AttributeAccess reads class metadata.
 */
using System;

namespace CrossCOM.Utilities
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DriverNameAttribute : Attribute
    {
        private readonly string driverName;

        public DriverNameAttribute(string name)
        {
            driverName = name;
        }

        public string GetDriverName()
        {
            return (driverName);
        }
    }
}
