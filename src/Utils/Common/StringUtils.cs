using System;

namespace PELDEBEX.Utils.Common
{
    public static class StringUtils
    {
        /// <summary>Compares ignoring case in the invariant culture; two nulls are equal.</summary>
        public static bool EqualsInvariant(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
