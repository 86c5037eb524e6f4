/*
 * Reads the driver metadata attributes declared on a class, with one getter per attribute kind.
 * Each getter scans the type's custom attributes and returns the value of the first one of the
 * wanted kind. When none is present it throws FormatException, so callers must handle that for
 * unmarked classes.
 */
using System;

namespace CrossCOM.Utilities
{
    public static class AttributeAccess
    {
        /// <summary>
        /// For a class marked [Description("Dome driver")] this returns "Dome driver"; an unmarked
        /// class falls through to the throw below.
        /// </summary>
        public static string GetDescription(Type type)
        {
            // None of the attribute kinds allows multiple uses, so a class carries at most one of
            // each, and the first match is the only match.
            foreach (Attribute attributes in Attribute.GetCustomAttributes(type))
            {
                if (attributes is DescriptionAttribute)
                    return ((DescriptionAttribute)attributes).GetDescription();
            }
            throw (new FormatException("No Description Attribute attached to this class."));

        }

        public static string GetDriverInfo(Type type)
        {
            foreach (Attribute attributes in Attribute.GetCustomAttributes(type))
            {
                if (attributes is DriverInfoAttribute)
                    return ((DriverInfoAttribute)attributes).GetDriverInfo();
            }
            throw (new FormatException("No DriverInfo attached to this class."));

        }

        public static string GetDriverVersion(Type type)
        {
            foreach (Attribute attributes in Attribute.GetCustomAttributes(type))
            {
                if (attributes is DriverVersionAttribute)
                    return ((DriverVersionAttribute)attributes).GetDriverVersion();
            }
            throw (new FormatException("No DriverVersion attached to this class."));
        }

        public static string GetDriverName(Type type)
        {
            foreach (Attribute attributes in Attribute.GetCustomAttributes(type))
            {
                if (attributes is DriverNameAttribute)
                    return ((DriverNameAttribute)attributes).GetDriverName();
            }
            throw (new FormatException("No DriverName attached to this class."));
        }

        public static string GetFriendlyName(Type type)
        {
            foreach (Attribute attributes in Attribute.GetCustomAttributes(type))
            {
                if (attributes is FriendlyNameAttribute)
                    return ((FriendlyNameAttribute)attributes).GetFriendlyName();
            }
            throw (new FormatException("No FriendlyName attached to this class."));
        }

        /// <summary>
        /// The guid is parsed in the attribute's constructor, which runs during
        /// GetCustomAttributes. A malformed guid string therefore also surfaces here as a
        /// FormatException, before the loop looks at any attribute.
        /// </summary>
        public static Guid GetDriverGuid(Type type)
        {
            foreach (Attribute attributes in Attribute.GetCustomAttributes(type))
            {
                if (attributes is DriverGuidAttribute)
                    return ((DriverGuidAttribute)attributes).GetDriverGuid();
            }
            throw (new FormatException("No DriverGuid attached to this class."));
        }
    }
}
