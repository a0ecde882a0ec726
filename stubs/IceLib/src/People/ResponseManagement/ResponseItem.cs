// Stand-in for the vendor client SDK (PELMEDEX.IceLib): one response (message text, URL or file path).
using System;
using System.Xml.Linq;

namespace PELMEDEX.IceLib.People.ResponseManagement
{
    public class ResponseItem
    {
        internal ResponseItem(Guid id, string name, string value, ResponseItemType type) { Id = id; Name = name; Value = value; ResponseItemType = type; }

        internal static ResponseItem From(XElement e, bool editable)
        {
            ResponseItemType t;
            if (!Enum.TryParse((string)e.Attribute("type") ?? e.Name.LocalName, true, out t)) t = ResponseItemType.Undefined;
            Guid id = (string)e.Attribute("id") != null ? new Guid((string)e.Attribute("id")) : Guid.Empty;
            string value = (string)e.Attribute("value") ?? e.Value;
            return editable ? new EditableResponseItem(id, (string)e.Attribute("name"), value, t) : new ResponseItem(id, (string)e.Attribute("name"), value, t);
        }

        internal XElement ToXml()
        {
            return new XElement("Item", new XAttribute("id", Id), new XAttribute("type", ResponseItemType), new XAttribute("name", Name ?? ""), new XAttribute("value", Value ?? ""));
        }

        public Guid Id { get; protected set; }
        public string Name { get; protected set; }
        public string Value { get; protected set; }
        public ResponseItemType ResponseItemType { get; protected set; }

        public override string ToString() { return Name; }
        /// <summary>The same response whichever load of its document it came from (the client finds a pinned item in a reloaded tree by it).</summary>
        public override bool Equals(object obj) { ResponseItem o = obj as ResponseItem; return o != null && o.Id == Id && o.ResponseItemType == ResponseItemType && o.Name == Name && o.Value == Value; }
        public override int GetHashCode() { return Id.GetHashCode(); }
    }
}
