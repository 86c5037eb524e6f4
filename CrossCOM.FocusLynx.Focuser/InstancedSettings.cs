/*
 * Keeps string key/value settings for one numbered instance in memory and mirrors them to an XML
 * file, named after that instance, under the common application data folder. The constructor loads
 * the file once; each SetSetting call replaces any pairs with the same key, appends the new pair
 * and rewrites the whole file. Load and save errors are logged and swallowed, so a failed load
 * leaves the initial empty list.
 */
using Jalrobex;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;

namespace CrossCOM.FocusLynx
{
    internal class InstancedSettings : Utilities.ISettingsProvider
    {
        private readonly int instanceId;
        private List<SettingsPair> SettingsData { get; set; } = new List<SettingsPair>();

        internal InstancedSettings(int instanceID)
        {
            instanceId = instanceID;
            Load();
        }

        private void Load()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"/Jalrobex/FocuserData/FocusLynxHub/";
            string filename = @"Instance-" + instanceId + ".xml";

            try
            {
                SettingsData = Utilities.FileSerializer.DeSerializeObjectFromFile<List<SettingsPair>>(path + filename);
            }
            catch (Exception e)
            {
                EventLogger.LogMessage(e);
            }
        }

        private void Save()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"/Jalrobex/FocuserData/FocusLynxHub/";
            string filename = @"Instance-" + instanceId + ".xml";

            try
            {
                Utilities.FileSerializer.SerializeObject<List<SettingsPair>>(SettingsData, path + filename);
            }
            catch (Exception e)
            {
                EventLogger.LogMessage(e);
            }
        }

        public void SetSetting(string key, string value)
        {
            if (SettingsData.Any(o => o.Key == key))
            {
                SettingsData.RemoveAll(o => o.Key == key);
            }

            // Removing first leaves one pair per key after a set, so GetSetting's first match is
            // the latest value.
            SettingsData.Add(new SettingsPair(key, value));
            Save();
        }

        public string GetSetting(string key)
        {
            if (SettingsData.Any(o => o.Key == key))
            {
                return SettingsData.First(o => o.Key == key).Value;
            }

            // A missing key yields null rather than throwing.
            return null;
        }
    }
}
