/*
 * Class-level attribute that holds a display name for a driver, stored as given and returned by
 * GetFriendlyName for AttributeAccess.
 */
using System;

namespace CrossCOM.Utilities
{
    [AttributeUsage(AttributeTargets.Class)]
    public class FriendlyNameAttribute : Attribute
    {
        private readonly string friendlyName;

        public FriendlyNameAttribute(string name)
        {
            friendlyName = name;
        }

        public string GetFriendlyName()
        {
            return (friendlyName);
        }
    }
}
