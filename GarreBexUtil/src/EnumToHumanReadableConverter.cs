using System;
using System.Collections;
using System.Globalization;
using System.Resources;

namespace GarreBex.Util
{
    /// <summary>
    /// Turns enum values into the texts of a resource table and back. The key of a member is
    /// looked up as "&lt;EnumType&gt;&lt;Member&gt;" first (e.g. Status.PASS -> "StatusPass"), then as
    /// "&lt;Member&gt;" (e.g. ConnectionStatus.L_OPEN -> "L_OPEN"), both without regard to case, for
    /// each name the value has; a value without a key is shown by its name.
    /// </summary>
    public static class EnumToHumanReadableConverter
    {
        public static string StringFor(Enum value, ResourceManager rm)
        {
            if (value == null)
                return string.Empty;
            string name = value.ToString();
            if (rm == null)
                return name;
            // A value can carry several names (aliases); each is tried, in declaration order.
            Type type = value.GetType();
            foreach (string member in Enum.GetNames(type))
            {
                if (!Enum.Parse(type, member).Equals(value))
                    continue;
                string text = lookup(rm, type.Name + member) ?? lookup(rm, member);
                if (text != null)
                    return text;
            }
            return name;
        }

        public static object GetEnumFor(string text, Type enumType, ResourceManager rm)
        {
            foreach (Enum value in Enum.GetValues(enumType))
            {
                if (string.Equals(StringFor(value, rm), text, StringComparison.CurrentCulture))
                    return value;
            }
            return Enum.Parse(enumType, text, true);
        }

        private static string lookup(ResourceManager rm, string key)
        {
            string text = rm.GetString(key);
            if (text != null)
                return text;
            string exactKey = findKey(rm, key);
            return exactKey == null ? null : rm.GetString(exactKey);
        }

        /// <summary>The key as the neutral resources spell it, found without regard to case.</summary>
        private static string findKey(ResourceManager rm, string key)
        {
            ResourceSet set;
            try
            {
                set = rm.GetResourceSet(CultureInfo.InvariantCulture, true, true);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
            if (set == null)
                return null;
            foreach (DictionaryEntry entry in set)
            {
                string candidate = entry.Key as string;
                if (candidate != null && string.Equals(candidate, key, StringComparison.OrdinalIgnoreCase)
                    && entry.Value is string)
                    return candidate;
            }
            return null;
        }
    }
}
