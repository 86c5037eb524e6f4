/*
 * Loads server settings from an XML file under the common application data folder on first use,
 * and falls back to defaults if reading throws. Save and Reset write them back, logging write
 * errors instead of throwing. Settings holds the values and their defaults.
 */
using System;
using CrossCOM.Utilities;

namespace CrossCOM.FocuserServer
{
    internal static class ServerSettings
    {
        static ServerSettings()
        {
            try
            {
                // Static field initializers run before this constructor body, so dataPath and
                // settingsFileName are already set even though they are declared below.
                Default = FileSerializer.DeSerializeObjectFromFile<Settings>(dataPath + settingsFileName);
            }
            catch
            {
                Default = new Settings();
            }
        }

        internal static Settings Default { get; set; }

        internal static void Save()
        {
            try
            {
                // A null Default, possible if the deserializer returned null, is written out as
                // fresh defaults.
                FileSerializer.SerializeObject(Default ?? new Settings(), dataPath + settingsFileName);
            }
            catch (Exception ex)
            {
                Logging.Logger.LogMessage(ex);
            }
        }

        internal static void Reset()
        {
            Default = new Settings();
            try
            {
                FileSerializer.SerializeObject(Default ?? new Settings(), dataPath + settingsFileName);
            }
            catch (Exception ex)
            {
                Logging.Logger.LogMessage(ex);
            }
        }

        private static string dataPath = (Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/Jalrobex/FocusLynxData/");
        private static readonly string settingsFileName = "ServerSettings.xml";
    }


    public class Settings
    {
        /// <summary>
        /// return port number
        /// </summary>
        public int Port { get; set; } = 4247;

        /// <summary>
        /// return binding to local IP
        /// </summary>
        public bool UseLocalHost { get; set; } = true;
        /// <summary>
        /// Together with DefaultGUID this names the default key; 0 matches the first ID that
        /// AddNewInstance hands out.
        /// </summary>
        public int DefaultInstance { get; set; }

        /// <summary>
        /// Matches the first GUID known to DriverAccess.Focuser.GetInstance.
        /// </summary>
        public string DefaultGUID { get; set; } = "679A6748-5F62-45DC-9C64-E47A332ED988";

        public bool UpgradeRequired { get; set; } = true;
    }
}
