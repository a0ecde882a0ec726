using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace PELMEDEX.Client.Common.UI.DynamicGridView
{
    /// <summary>The values a view lets the user set, by name, and their use in filter expressions.</summary>
    public class UserSpecifiedValueManager
    {
        public Dictionary<string, string> Values { get; } = new Dictionary<string, string>();

        /// <summary>Replaces each {Name} in the expression by the user's value (quotes doubled).</summary>
        public string Apply(string expression)
        {
            return Regex.Replace(expression ?? "", @"\{(\w+)\}", m => Values.TryGetValue(m.Groups[1].Value, out var v) ? v.Replace("'", "''") : m.Value);
        }
    }
}
