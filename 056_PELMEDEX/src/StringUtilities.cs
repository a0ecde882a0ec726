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

        /// <summary>
        /// Splits a camel-case name into words for display, keeping acronyms whole ("OrderIDNumber" gives "Order ID Number");
        /// a name that has spaces already is returned as it is.
        /// </summary>
        public static string ParseLocalizedCamelCaseWithAcronyms(string name)
        {
            if (string.IsNullOrEmpty(name) || name.IndexOf(' ') >= 0) return name;
            System.Text.StringBuilder words = new System.Text.StringBuilder(name.Length + 8);
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                bool boundary = i > 0 && char.IsUpper(c)
                    && (char.IsLower(name[i - 1]) || char.IsDigit(name[i - 1]) || (i + 1 < name.Length && char.IsLower(name[i + 1]) && char.IsUpper(name[i - 1])));
                if (boundary || (i > 0 && char.IsDigit(c) && char.IsLetter(name[i - 1]))) words.Append(' ');
                words.Append(c == '_' ? ' ' : c);
            }
            return words.ToString();
        }
    }
}
