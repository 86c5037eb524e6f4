using System;
using System.Reflection;

namespace CrossCOM.Utilities
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DriverVersionAttribute : Attribute
    {
        private readonly string driverVersion;

        /// <summary>
        /// The version is taken from this assembly rather than from the attribute usage.
        /// </summary>
        public DriverVersionAttribute(string version)
        {
            driverVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString().Substring(0, 3);
        }

        public string GetDriverVersion()
        {
            return (driverVersion);
        }
    }
}
