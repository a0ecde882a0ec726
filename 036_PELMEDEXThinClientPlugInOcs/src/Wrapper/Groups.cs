/*
 * A list of Group wrappers mirrored from a COM groups collection. The constructor fills it, and
 * Remove deletes the group through the COM collection and then rebuilds the whole list so it
 * matches the client again.
 */
using System.Collections.ObjectModel;

namespace PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper
{
    public class Groups : Collection<Group>
    {
        public Groups() { }

        private CommunicatorAPI.IMessengerGroups m_InternalGroups;

        public Groups(
             CommunicatorAPI.IMessengerGroups internalGroups)
        {
            m_InternalGroups = internalGroups;
            UpdateCollection();
        }

        private void UpdateCollection()
        {
            // Clearing first keeps the rebuild from duplicating entries.
            Clear();
            foreach (CommunicatorAPI.IMessengerGroup group in this.InternalGroups)
            {
                Add(new Group(group));
            }
        }

        internal CommunicatorAPI.IMessengerGroups InternalGroups
        {
            get { return m_InternalGroups; }
        }

        public void Remove(Group group)
        {
            InternalGroups.Remove(group.InternalGroup);
            UpdateCollection();
        }
    }
}
