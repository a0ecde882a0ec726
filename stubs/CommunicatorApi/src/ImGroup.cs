// Stand-in for a contact group of the IM client (CommunicatorAPI interop): a named set of contacts.
using System.Collections.Generic;
using CommunicatorAPI;

namespace Interop.CommunicatorAPI
{
    public class ImGroup : IMessengerGroup
    {
        private readonly ImClient m_Client;
        private readonly List<ImContact> m_Members = new List<ImContact>();

        internal ImGroup(ImClient client, string name) { m_Client = client; Name = name; }

        public string Name { get; private set; }

        public object Contacts { get { lock (m_Members) return new ImContactList(m_Members); } }

        /// <summary>Adds a contact (object or sign-in name) to the group, putting a new person on the contact list first.</summary>
        public void AddContact(object vContact)
        {
            ImContact contact = vContact as ImContact ?? m_Client.AddContact((string)vContact, null);
            lock (m_Members) { if (m_Members.Contains(contact)) return; m_Members.Add(contact); }
            m_Client.Raise(m => m.RaiseContactAddedToGroup(0, this, contact));
        }

        public void RemoveContact(object vContact)
        {
            ImContact contact = vContact as ImContact ?? m_Client.Find((string)vContact);
            lock (m_Members) { if (contact == null || !m_Members.Remove(contact)) return; }
            m_Client.Raise(m => m.RaiseContactRemovedFromGroup(0, this, contact));
        }
    }
}
