/*
 * Stores settings in an in-memory dictionary, so values last only as long as the instance.
 */
using System.Collections.Generic;

namespace CrossCOM.Utilities
{
    public class InternalDictionaySettings : ISettingsProvider
    {

        private readonly Dictionary<string, string> settings = new Dictionary<string, string>();

        #region ISettingsProvider Members

        public string GetSetting(string key)
        {
            string value;
            // A missing key leaves value null, so GetSetting returns null instead of throwing;
            // lookups are case-sensitive.
            settings.TryGetValue(key, out value);
            return value;
        }

        public void SetSetting(string key, string value)
        {
            if (settings.ContainsKey(key))
            {
                settings[key] = value;
                return;
            }
            settings.Add(key, value);
        }

        #endregion
    }
}
