// Stand-in for the Infragistics controls (Infragistics.Shared): texts of a control library that an owner may replace (by resource name).
using System.Collections.Generic;

namespace Infragistics.Shared
{
    public class ResourceCustomizer
    {
        private readonly Dictionary<string, string> m_Strings = new Dictionary<string, string>();

        public void SetCustomizedString(string name, string value) { m_Strings[name] = value; }

        /// <summary>The text the owner set for the name, else the given default.</summary>
        public string GetCustomizedString(string name, string defaultText)
        {
            string v;
            return m_Strings.TryGetValue(name, out v) ? v : defaultText;
        }
    }
}
