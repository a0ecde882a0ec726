using System;
using System.Windows.Forms;

namespace PELMEDEX.Client.Common.UI
{
    /// <summary>Reads a shortcut from text such as "Ctrl+Shift+R" or "Control, Left" (a localized string table entry).</summary>
    public static class KeysParser
    {
        /// <returns>Keys.None for empty text.</returns>
        /// <exception cref="ArgumentException">A part is not a key name.</exception>
        public static Keys Parse(string text)
        {
            Keys keys = Keys.None;
            foreach (string part in (text ?? string.Empty).Split(new[] { '+', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string p = part.Trim();
                if (string.Equals(p, "Ctrl", StringComparison.OrdinalIgnoreCase)) p = "Control";
                keys |= (Keys)Enum.Parse(typeof(Keys), p, true);
            }
            return keys;
        }
    }
}
