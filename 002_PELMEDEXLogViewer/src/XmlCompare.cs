/*
 * Decides whether two XML texts are the same. It parses both and compares the trees; text that
 * does not parse is compared as trimmed text instead.
 */
using System.Xml.Linq;

namespace PELMEDEX.LogViewer
{
    /// <summary>Compares two XML texts, ignoring insignificant white space.</summary>
    public static class XmlCompare
    {
        public static bool is_equal_xml_ignore_white_space(string a, string b)
        {
            // Null and empty count as the same: two empty inputs are equal and exactly one empty
            // input is unequal.
            if (string.IsNullOrEmpty(a) || string.IsNullOrEmpty(b))
                return string.IsNullOrEmpty(a) == string.IsNullOrEmpty(b);
            try
            {
                // XElement.Parse drops insignificant white space by default, so indentation and
                // line breaks between elements do not affect the result.
                return XNode.DeepEquals(XElement.Parse(a), XElement.Parse(b));
            }
            catch (System.Xml.XmlException)
            {
                return a.Trim() == b.Trim();
            }
        }
    }
}
