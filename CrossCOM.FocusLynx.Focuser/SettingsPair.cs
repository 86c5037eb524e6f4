namespace CrossCOM.FocusLynx
{
    /// <summary>
    /// One saved hub setting; InstancedSettings keeps a list of these in its XML file.
    /// </summary>
    public class SettingsPair
    {
        public SettingsPair()
        {
        }

        public SettingsPair(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }
        public string Value { get; set; }
    }
}
