/*
 * Maps a driver GUID to a focuser class inside a DLL in the application's base folder, then loads
 * that assembly from disk and creates the class through reflection. The instance number is passed
 * as the constructor argument. GetLoadedDriverInfo reads attribute metadata from the same two
 * classes instead of creating them. It logs and skips any class that fails, so the list it returns
 * can hold zero, one or two entries. Loading throws FileNotFoundException when the DLL is missing
 * and DllNotFoundException for a GUID not listed here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using CrossCOM.Device;
using CrossCOM.Focuser;
using CrossCOM.FocuserServer;
using CrossCOM.Utilities;

namespace CrossCOM.DriverAccess
{
    internal static class Focuser
    {
        internal static IFocuser GetInstance(Guid driverGUID, int instanceNumber)
        {
            // Guid.ToString() gives lowercase hex with hyphens, so it is upper-cased to match the
            // case labels below.
            switch (driverGUID.ToString().ToUpper())
            {
                // Both known GUIDs load from the same DLL and differ only in the class created.
                case "679A6748-5F62-45DC-9C64-E47A332ED988":
                    try
                    {
                        return TryLoadAssembly("CrossCOM.FocusLynx.Focuser.dll", "CrossCOM.FocusLynx.Focuser1.Focuser", instanceNumber);
                    }
                    catch
                    {
                        throw;
                    }
                case "FBA4BC92-A6B9-420A-A327-4C5723B33391":
                    try
                    {
                        return TryLoadAssembly("CrossCOM.FocusLynx.Focuser.dll", "CrossCOM.FocusLynx.Focuser2.Focuser", instanceNumber);
                    }
                    catch
                    {
                        throw;
                    }

                default:
                    throw new DllNotFoundException("Unknown Driver GUID received");
            }
        }

        private static IFocuser TryLoadAssembly(string fileName, string className, int instanceID)
        {
            string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            if (File.Exists(filePath))
            {
                var assembly = Assembly.LoadFrom(filePath);
                // The class must have a public constructor taking one int. If GetType finds no
                // such class it returns null and Activator.CreateInstance throws
                // ArgumentNullException.
                return (IFocuser)Activator.CreateInstance(assembly.GetType(className), instanceID);
            }

            throw new FileNotFoundException("Unable to load needed DLL: " + fileName + Environment.NewLine + "Please run the installer to repair the installation.");
        }

        private static DriverDetails TryGetDriverDetails(string fileName, string className)
        {
            string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            if (File.Exists(filePath))
            {
                var assembly = Assembly.LoadFrom(filePath);
                Type iType = assembly.GetType(className);

                // The DriverDetails values come from attributes on the type, so the class is
                // inspected but never constructed here.
                return new DriverDetails(AttributeAccess.GetDescription(iType), AttributeAccess.GetDriverInfo(iType), AttributeAccess.GetDriverVersion(iType), AttributeAccess.GetDriverName(iType), AttributeAccess.GetFriendlyName(iType), AttributeAccess.GetDriverGuid(iType));
            }

            throw new FileNotFoundException("Unable to load needed DLL: " + fileName + Environment.NewLine + "Please run the installer to repair the installation if you need this driver.");
        }

        /// <summary>
        /// Each driver is tried in its own try block, so a failure in one is logged and the other
        /// can still be listed.
        /// </summary>
        internal static List<DriverDetails> GetLoadedDriverInfo()
        {
            List<DriverDetails> driverDetails = new List<DriverDetails>();
            try
            {
                driverDetails.Add(Focuser.TryGetDriverDetails("CrossCOM.FocusLynx.Focuser.dll", "CrossCOM.FocusLynx.Focuser1.Focuser"));
            }
            catch (Exception ex)
            {
                Logging.Logger.LogMessage(ex);
            }

            try
            {
                driverDetails.Add(Focuser.TryGetDriverDetails("CrossCOM.FocusLynx.Focuser.dll", "CrossCOM.FocusLynx.Focuser2.Focuser"));
            }
            catch (Exception ex)
            {
                Logging.Logger.LogMessage(ex);
            }
            return driverDetails;
        }
    }
}
