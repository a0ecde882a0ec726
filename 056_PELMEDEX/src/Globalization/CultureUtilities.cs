using System;
using System.Globalization;
using System.IO;

namespace PELMEDEX.Globalization
{
    public static class CultureUtilities
    {
        /// <summary>
        /// The culture whose language pack (satellite folder beside the program) is installed: the culture itself, else its
        /// neutral parent, else English (the built-in language).
        /// </summary>
        public static CultureInfo GetLanguagePackCultureInfo(string cultureName)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            for (var c = new CultureInfo(cultureName); !string.IsNullOrEmpty(c.Name); c = c.Parent)
                if (c.Name.StartsWith("en", StringComparison.OrdinalIgnoreCase) || Directory.Exists(Path.Combine(dir, c.Name)))
                    return c;
            return new CultureInfo("en-US");
        }
    }
}
