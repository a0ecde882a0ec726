// Stand-in for the groups collection of the IM client (CommunicatorAPI interop): a snapshot of the groups.
using System.Collections;
using System.Collections.Generic;
using CommunicatorAPI;

namespace Interop.CommunicatorAPI
{
    public class ImGroupList : IMessengerGroups
    {
        private readonly ImClient m_Client;
        private readonly List<ImGroup> m_Groups;

        internal ImGroupList(ImClient client, IEnumerable<ImGroup> groups) { m_Client = client; m_Groups = new List<ImGroup>(groups); }

        public IEnumerator GetEnumerator() { return m_Groups.GetEnumerator(); }

        public void Remove(IMessengerGroup group)
        {
            m_Groups.Remove((ImGroup)group);
            m_Client.RemoveGroup((ImGroup)group);
        }
    }
}
