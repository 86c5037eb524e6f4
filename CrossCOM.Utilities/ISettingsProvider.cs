/*
 * Contract for string key-value settings stores that are read and written by key.
 */
namespace CrossCOM.Utilities
{
    public interface ISettingsProvider
    {
        void SetSetting(string key, string value);
        string GetSetting(string key);
    }
}
