using System.Collections.Generic;

namespace PELMEDEX
{
    public static class StringUtilities
    {
        public static string Join(string separator, IEnumerable<string> values) { return string.Join(separator, values); }
    }
}
