/*
 * Keeps the server's focuser instances in two collections. One is a list of (driver GUID, instance
 * ID) keys saved to an XML file. The other is a keyed list pairing each key with its loaded driver
 * wrapped in a FocuserTimer. The static constructor reads the saved keys and adds the default
 * instances when there are none, then loads a driver for each key; a key whose driver fails is
 * removed and the file is saved again. A 30-second timer disconnects idle drivers and ends the
 * process when no call has come in. Both AddNewInstance overloads update the two collections and
 * the file together.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using CrossCOM.Focuser;
using CrossCOM.Utilities;

namespace CrossCOM.FocuserServer
{
    internal static class FocuserStorage
    {
        /// <summary>
        /// TimerCallback exits the process once this stopwatch passes 90 seconds, so it has to be
        /// reset through Status.Reset for the server to keep running.
        /// </summary>
        internal static Status LastCallTimer { get; } = new Status();
        /// <summary>
        /// The saved form of this list is the file; every change to it is followed by
        /// SaveInstances.
        /// </summary>
        internal static List<FocuserInstance> FocuserInstanceIDs { get; private set; } = new List<FocuserInstance>();

        internal const string instanceDataFileName = "InstanceData.xml";

        private static string dataPath = (Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/Jalrobex/FocuserData/");

        static FocuserStorage()
        {
            try
            {
                // A null result or any read error both leave an empty list, which then triggers
                // the defaults below.
                FocuserInstanceIDs = FileSerializer.DeSerializeObjectFromFile<List<FocuserInstance>>(dataPath + instanceDataFileName) ?? new List<FocuserInstance>();
            }
            catch
            {
                FocuserInstanceIDs = new List<FocuserInstance>();
            }

            // This must exist before CreateDefaultInstances, because AddNewInstance checks and
            // adds to it.
            FocuserInstances = new KeyedList<FocuserInstance, FocuserTimer>();
            if (FocuserInstanceIDs.Count == 0)
            {
                // Each default instance is created, stored and saved here, so the loop below skips
                // it.
                CreateDefaultInstances();
            }

            // A copy is enumerated because the catch removes entries from FocuserInstanceIDs, and
            // changing a List while enumerating it throws InvalidOperationException.
            foreach (var instance in new List<FocuserInstance>(FocuserInstanceIDs))
            {
                // Skips keys whose driver is already loaded, such as the defaults just created.
                if (FocuserInstances.ContainsKey(instance)) continue;
                try
                {
                    FocuserInstances.Add(new KeyValuePair<FocuserInstance, FocuserTimer>(instance, new FocuserTimer(DriverAccess.Focuser.GetInstance(instance.DriverGUID, instance.InstanceID))));
                }
                catch
                {
                    FocuserInstanceIDs.Remove(instance);
                    SaveInstances();
                    Logging.Logger.LogMessage("Failed to load driver: " + instance.DriverGUID, LogEventLevel.Error);
                }
            }

            // A due time of 0 runs the first check at once, then every 30000 ms; the static field
            // keeps the timer referenced so it is not garbage-collected.
            timer = new Timer(TimerCallback, null, 0, 30000);
        }

        /// <summary>
        /// Each call picks the lowest free ID per driver, so the first run gives ID 0 for both
        /// GUIDs; each call loads the driver and saves the file.
        /// </summary>
        internal static void CreateDefaultInstances()
        {
            AddNewInstance(new Guid("679A6748-5F62-45DC-9C64-E47A332ED988"));
            AddNewInstance(new Guid("FBA4BC92-A6B9-420A-A327-4C5723B33391"));
        }


        /// <summary>
        /// Errors are caught per instance, so one failing driver does not stop the checks for the
        /// rest. Example: last command 75 s ago on a connected driver gives 75 &gt; 60, so it is
        /// disconnected; at 45 s it is left alone.
        /// </summary>
        private static void TimerCallback(Object o)
        {
            try
            {
                foreach (var instance in FocuserInstanceIDs)
                {
                    try
                    {
                        if (FocuserInstances.GetValue(new FocuserInstance(instance.DriverGUID, instance.InstanceID)).CommandTimer.TimeFromLastCommand > 60
                            && FocuserInstances.GetValue(new FocuserInstance(instance.DriverGUID, instance.InstanceID)).Focuser.Connected)
                        {
                                FocuserInstances.GetValue(new FocuserInstance(instance.DriverGUID, instance.InstanceID)).Focuser.Connected = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.LogMessage("Error checking driver access times: " + ex.Message + Environment.NewLine + timer.Equals(null), LogEventLevel.Error);
                    }
                }

                // Exit code 0 ends the host without stopping the web app, after more than 90
                // seconds since LastCallTimer was created or reset.
                if (LastCallTimer.TimeFromLastCommand > 90)
                {
                    Environment.Exit(0);
                }
            }
            catch (Exception ex)
            {
                Logging.Logger.LogMessage("Error checking driver access times: " + ex.Message, LogEventLevel.Error);
            }
        }

        /// <summary>
        /// The getter starts from the GUID and ID in settings. If that pair is not a stored key, it
        /// uses the first stored key, or creates a new instance of the settings' driver when none
        /// are stored, and writes the result back to settings. An unparsable GUID in settings is
        /// swallowed; a GUID that GetInstance does not know makes AddNewInstance throw out of the
        /// getter.
        /// </summary>
        internal static FocuserInstance DefaultInstance
        {
            get
            {
                FocuserInstance instance = new FocuserInstance();
                try
                {
                    instance = new FocuserInstance(new Guid(ServerSettings.Default.DefaultGUID), ServerSettings.Default.DefaultInstance);
                }
                catch
                {
                    //Do nothing
                }

                if (!FocuserInstanceIDs.Contains(instance))
                {
                    if (FocuserInstanceIDs.Count > 0)
                    {
                        try
                        {
                            instance = FocuserInstanceIDs[0];
                        }
                        catch
                        {
                            instance = AddNewInstance(instance.DriverGUID);
                        }
                    }
                    else
                    {
                        instance = AddNewInstance(instance.DriverGUID);
                    }
                    ServerSettings.Default.DefaultGUID = instance.DriverGUID.ToString();
                    ServerSettings.Default.DefaultInstance = instance.InstanceID;
                    ServerSettings.Save();
                }
                return instance;
            }
            // The setter saves without checking that the value is a stored key; the getter
            // replaces an unknown one on its next read.
            set
            {
                ServerSettings.Default.DefaultGUID = value.DriverGUID.ToString();
                ServerSettings.Default.DefaultInstance = value.InstanceID;
                ServerSettings.Save();
            }
        }

        private static readonly Timer timer;
        private static KeyedList<FocuserInstance, FocuserTimer> focuserInstances;
        internal static KeyedList<FocuserInstance, FocuserTimer> FocuserInstances
        {
            get
            {
                return focuserInstances;
            }
            private set
            {
                focuserInstances = value;
            }
        }

        /// <summary>
        /// Unlike ServerSettings.Save, this has no catch, so write errors reach the caller.
        /// </summary>
        internal static void SaveInstances()
        {
            FileSerializer.SerializeObject(FocuserInstanceIDs, dataPath + instanceDataFileName);
        }

        /// <summary>
        /// Picks the lowest ID not yet used for this driver. Example: IDs 0, 1 and 3 in use gives 1
        /// and then 2, so the new key is (driverGuid, 2).
        /// </summary>
        internal static FocuserInstance AddNewInstance(Guid driverGuid)
        {
            try
            {
                List<int> usedInstanceIds = new List<int>();

                foreach (var item in FocuserInstanceIDs)
                {
                    if (item.DriverGUID == driverGuid)
                    {
                        usedInstanceIds.Add(item.InstanceID);
                    }
                }

                int newInstanceId = 0;
                while (usedInstanceIds.Contains(newInstanceId))
                {
                    newInstanceId++;
                }

                FocuserInstance newInstanceKey = new FocuserInstance(driverGuid, newInstanceId);
                // Either collection already holding the key aborts with FormatException before any
                // driver is loaded.
                if (FocuserInstanceIDs.Contains(newInstanceKey)) throw new FormatException("Creating new instance failed. Instance already exists.");
                if (FocuserInstances.ContainsKey(newInstanceKey)) throw new FormatException("Creating new instance failed. Instance already exists.");

                // The driver is created before the ID goes into the list, so if GetInstance throws
                // nothing is left behind.
                var newTimer = new FocuserTimer(DriverAccess.Focuser.GetInstance(newInstanceKey.DriverGUID, newInstanceKey.InstanceID));
                FocuserInstanceIDs.Add(newInstanceKey);                
                FocuserInstances.Add(new KeyValuePair<FocuserInstance, FocuserTimer>(newInstanceKey, newTimer));
                // If saving throws, both in-memory adds have already happened and the exception
                // still reaches the caller.
                SaveInstances();
                return newInstanceKey;

            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Uses the given ID as is. A duplicate is rejected rather than renumbered, and the steps
        /// follow the same order as the other overload.
        /// </summary>
        internal static FocuserInstance AddNewInstance(Guid driverGuid, int instanceId)
        {
            try
            {
                FocuserInstance newInstance = new FocuserInstance(driverGuid, instanceId);
                if (FocuserInstanceIDs.Contains(newInstance)) throw new FormatException("Creating new instance failed. Instance already exists.");
                if (FocuserInstances.ContainsKey(newInstance)) throw new FormatException("Creating new instance failed. Instance already exists.");

                var newTimer = new FocuserTimer(DriverAccess.Focuser.GetInstance(newInstance.DriverGUID, newInstance.InstanceID));
                FocuserInstanceIDs.Add(newInstance);              
                 FocuserInstances.Add(new KeyValuePair<FocuserInstance, FocuserTimer>(newInstance, newTimer));
                SaveInstances();
                return newInstance;

            }
            catch
            {
                throw;
            }
        }
    }
}
