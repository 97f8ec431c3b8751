using System;
using System.ComponentModel;

namespace PELDEBEX.Library.CommonLibrary
{
    public static class Format
    {
        /// <summary>
        /// Returns the [Description] text of an enum member, or its name when it has none.
        /// </summary>
        public static string getDescription(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute == null ? value.ToString() : attribute.Description;
        }
    }
}
