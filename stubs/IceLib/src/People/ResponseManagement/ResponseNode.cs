// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a folder of responses.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace PELMEDEX.IceLib.People.ResponseManagement
{
    public class ResponseNode
    {
        internal readonly List<ResponseItem> m_Items = new List<ResponseItem>();
        internal readonly List<ResponseNode> m_Nodes = new List<ResponseNode>();

        internal ResponseNode() { }

        internal void Load(XElement e, bool editable)
        {
            Id = (string)e.Attribute("id") != null ? new Guid((string)e.Attribute("id")) : editable ? Guid.NewGuid() : Guid.Empty;
            Name = (string)e.Attribute("name");
            if (this is ResponseDocument) ((ResponseDocument)this).Description = (string)e.Attribute("description");
            foreach (XElement c in e.Elements())
                if (c.Name == "Item") m_Items.Add(ResponseItem.From(c, editable));
                else if (c.Name == "Node") { ResponseNode n = editable ? new EditableResponseNode() : new ResponseNode(); n.Load(c, editable); m_Nodes.Add(n); }
        }

        internal XElement ToXml(string tag)
        {
            return new XElement(tag, new XAttribute("id", Id), new XAttribute("name", Name ?? ""), m_Items.Select(i => i.ToXml()), m_Nodes.Select(n => n.ToXml("Node")));
        }

        public Guid Id { get; protected set; }
        public string Name { get; protected set; }
        public ReadOnlyCollection<ResponseItem> ResponseItems { get { return m_Items.AsReadOnly(); } }
        public ReadOnlyCollection<ResponseNode> ResponseNodes { get { return m_Nodes.AsReadOnly(); } }

        public override string ToString() { return Name; }
    }
}
