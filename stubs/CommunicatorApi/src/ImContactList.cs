// Stand-in for a contacts collection of the IM client (CommunicatorAPI interop): a snapshot of contacts.
using System.Collections;
using System.Collections.Generic;
using CommunicatorAPI;

namespace Interop.CommunicatorAPI
{
    public class ImContactList : IMessengerContacts
    {
        private readonly List<ImContact> m_Contacts;

        public ImContactList(IEnumerable<ImContact> contacts) { m_Contacts = new List<ImContact>(contacts); }

        public IEnumerator GetEnumerator() { return m_Contacts.GetEnumerator(); }
    }
}
