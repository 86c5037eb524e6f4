using System;
using System.Collections.Generic;
using System.Diagnostics;
using CrossCOM.Utilities;

namespace ServerAccess
{
    /// <summary>
    /// Settings for each process name and instance, kept as XML files under the local
    /// application-data folder.
    /// </summary>
    public static class InstancedSettings
    {
        /// <summary>
        /// Should be unique on a per-computer basis. 
        /// For example, this changes when shared on a network drive.
        /// </summary>
        private static readonly string dataPath = (Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Jalrobex\\FocuserData\\");

        static InstancedSettings()
        {
            Load();
        }

        public static string ProcessName { get; private set; } = null;

        /// <summary>
        /// Position of this process among running processes of the same name, ordered by start time.
        /// </summary>
        public static int InstanceID { get; private set; } = -1;

        /// <summary>
        /// The file name is the hash of the process name, then the instance ID. For example,
        /// "12345-1.xml" is the second running copy of a program whose name hashes to 12345.
        /// </summary>
        internal static void Load()
        {
            LoadCurrentProcessInformation();

            //Normal Load Operation

            // ReSharper disable once UseStringInterpolation
            string fileName = (ProcessNameHash + "-" + InstanceID + ".xml");

            SettingsData loaded = null;

            try
            {
                // A missing or unreadable file is ignored, and defaults from a new SettingsData
                // are used.
                loaded = FileSerializer.DeSerializeObjectFromFile<SettingsData>(dataPath + fileName);
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
            }

            Settings = loaded ?? new SettingsData();
        }

        /// <summary>
        /// Numbers copies of the same executable by start time so that each copy keeps its own
        /// settings file. If start times cannot be read, every copy falls back to instance 0 and
        /// they share one file.
        /// </summary>
        private static void LoadCurrentProcessInformation()
        {
            try
            {
                Process process = Process.GetCurrentProcess();
                ProcessName = process.ProcessName;

                Process[] processes = Process.GetProcesses();
                var processStartTimes = new List<DateTime>();
                
                foreach (var p in processes)
                {
                    if (p.ProcessName == process.ProcessName)
                    {
                        processStartTimes.Add(p.StartTime);
                    }
                    p.Dispose();
                }

                processStartTimes.Sort();

                // Two copies that started at exactly the same time get the same index.
                using (Process self = Process.GetProcessById(process.Id)) InstanceID = processStartTimes.IndexOf(self.StartTime);
                process.Dispose();
            }
            catch 
            {
                InstanceID = 0;
            }
        }

        public static SettingsData Settings { get; private set; } = null;

        /// <summary>
        /// Save the settings file for this process name and instance.
        /// </summary>
        public static void Save()
        {
            string fileName = (ProcessNameHash + "-" + InstanceID + ".xml");

            FileSerializer.SerializeObject(Settings, dataPath + fileName);
        }

        internal static string ProcessNameHash
        {
            get
            {
                // String.GetHashCode is not guaranteed stable across runtimes or builds, so a
                // change of runtime can leave an existing settings file unreachable.
                return ProcessName.GetHashCode().ToString();
            }
        }
    }
}
