/*
 * Looks up the enum member's field by its ToString text. A combined-flags or undefined value has
 * no such field, so field is null and that text is returned as it is.
 */
using System;
using System.ComponentModel;

namespace PELDEBEX.Utils.Common
{
    public static class Format
    {
        /// <summary>The member's [Description] text, else its name.</summary>
        public static string GetDescription(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attributes = (DescriptionAttribute[])field?.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes != null && attributes.Length > 0 ? attributes[0].Description : value.ToString();
        }
    }
}
