using System.Collections.Generic;
using System.Xml.Linq;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// The state of a log window as text to paste into another viewer: the uuids of its log
    /// files, the first visible time, the named and ad-hoc filters and the bookmark times.
    /// Parsing text that is not a snapshot throws.
    /// </summary>
    public class LogWindowSnapshot
    {
        private const string ROOT = "LogViewerSnapshot";
        public List<string> uuids = new List<string>();
        public string first_visible_timestamp;
        public string filter_named;
        public string filter_adhoc;
        public List<string> bookmark_times = new List<string>();
        /// <summary>Bookmarks to restore; a pasted snapshot carries bookmark times only, so this stays null.</summary>
        public BookmarkCabinet bookmarks;

        public LogWindowSnapshot() { }

        public LogWindowSnapshot(string text)
        {
            XElement root = XElement.Parse(text.Trim());
            if (root.Name != ROOT)
                throw new System.FormatException("not a log viewer snapshot");
            foreach (XElement u in root.Elements("uuid")) uuids.Add(u.Value);
            first_visible_timestamp = (string)root.Element("first-visible");
            filter_named = (string)root.Element("filter-named");
            filter_adhoc = (string)root.Element("filter-adhoc");
            foreach (XElement b in root.Elements("bookmark")) bookmark_times.Add(b.Value);
        }

        public override string ToString()
        {
            XElement root = new XElement(ROOT);
            foreach (string u in uuids) root.Add(new XElement("uuid", u));
            root.Add(new XElement("first-visible", first_visible_timestamp ?? string.Empty));
            root.Add(new XElement("filter-named", filter_named ?? string.Empty));
            root.Add(new XElement("filter-adhoc", filter_adhoc ?? string.Empty));
            foreach (string b in bookmark_times) root.Add(new XElement("bookmark", b));
            return root.ToString();
        }
    }
}
