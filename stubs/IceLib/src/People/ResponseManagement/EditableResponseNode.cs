// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a folder of the user's own document.
using System;

namespace PELMEDEX.IceLib.People.ResponseManagement
{
    public class EditableResponseNode : ResponseNode
    {
        public EditableResponseNode() { Id = Guid.NewGuid(); Name = string.Empty; }

        public new string Name { get { return base.Name; } set { base.Name = value; } }

        public void AddResponseItem(ResponseItem item) { m_Items.Add(item); }
        public void RemoveResponseItem(ResponseItem item) { m_Items.Remove(item); }
        public void AddResponseNode(ResponseNode node) { m_Nodes.Add(node); }
        public void RemoveResponseNode(ResponseNode node) { m_Nodes.Remove(node); }
    }
}
