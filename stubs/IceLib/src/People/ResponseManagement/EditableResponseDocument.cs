// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the user's own response library, saved on the server.
namespace PELMEDEX.IceLib.People.ResponseManagement
{
    public class EditableResponseDocument : ResponseDocument
    {
        internal EditableResponseDocument() { }

        public void AddResponseItem(ResponseItem item) { m_Items.Add(item); }
        public void RemoveResponseItem(ResponseItem item) { m_Items.Remove(item); }
        public void AddResponseNode(ResponseNode node) { m_Nodes.Add(node); }
        public void RemoveResponseNode(ResponseNode node) { m_Nodes.Remove(node); }
    }
}
