/*
 * Class-level attribute that holds a free-text description, stored as given and read back through
 * GetDescription by AttributeAccess.
 */
using System;

namespace CrossCOM.Utilities
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DescriptionAttribute : Attribute
    {
        private readonly string description;

        public DescriptionAttribute(string desc)
        {
            description = desc;
        }

        public string GetDescription()
        {
            return (description);
        }
    }
}
