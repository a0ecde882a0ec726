using System.Collections.Generic;

namespace PELMEDEX
{
    public static class StringUtilities
    {
        public static string Join(string separator, IEnumerable<string> values) { return string.Join(separator, values); }

        /// <summary>True for one address of the form local@domain.tld (no spaces, one @, a dot in the domain).</summary>
        public static bool IsEmailAddress(string text)
        {
            return text != null && System.Text.RegularExpressions.Regex.IsMatch(text.Trim(), @"^[^@\s<>]+@[^@\s<>]+\.[^@\s<>.]+$");
        }
    }
}
