/*
 * Wraps a Communicator COM group: it reads the group's name and contacts and forwards adds and
 * removals to the COM object. Groups are identified by name, compared case-insensitively under the
 * current culture, and both Equals and GetHashCode use that rule, so a Group works as a dictionary
 * key. IsAllContacts is true for the group named "~".
 */
using System;
using System.Diagnostics;


namespace PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper
{
    /// <summary>
    /// Represents group object
    /// </summary>
    [DebuggerDisplay("{Name}")]
    public class Group
        : IEquatable<Group>
    {
        public Group(
            CommunicatorAPI.IMessengerGroup internalGroup)
        {
            m_InternalGroup = internalGroup;
        }

        internal CommunicatorAPI.IMessengerGroup InternalGroup
        {
            get { return m_InternalGroup; }
        }

        public string Name
        {
            get { return m_InternalGroup.Name; }
        }


        public bool IsAllContacts
        {
            // Ordinal comparison with "~"; any other name, including an empty one, gives false.
            get { return (Name.Equals("~", StringComparison.OrdinalIgnoreCase)); }
        }

        public Contacts Contacts
        {
            get
            {
                try
                {
                    // A contacts object that does not cast to IMessengerContacts also falls
                    // through to the empty list below.
                    var result = m_InternalGroup.Contacts as CommunicatorAPI.IMessengerContacts;
                    if (result != null)
                    {
                        return new Contacts(result);
                    }
                }
                catch (System.Runtime.InteropServices.COMException com)
                {
                    // COM failures are logged at status level rather than rethrown, so callers get
                    // an empty list instead of an exception.
                    TraceTopics.OcsPlugin.error_at_level(
                        I3Trace.TraceLevel_Status,
                        "COMException from Group.Contacts: {}",
                        com.Message);
                }

                return new Contacts();
            }
        }

        public void AddContact(Contact contact)
        {
            using (TraceTopics.OcsPlugin.scope())
            {
                // Passes the wrapped COM contact, so the group receives that contact object rather
                // than looking it up by name.
                InternalGroup.AddContact(contact.InternalContact);
            }
        }

        public void AddContact(string signinName)
        {
            using (TraceTopics.OcsPlugin.scope())
            {
                // This overload hands the sign-in name to the client, which resolves the contact
                // itself.
                InternalGroup.AddContact(signinName);
            }
        }

        public void RemoveContact(Contact contact)
        {
            using (TraceTopics.OcsPlugin.scope())
            {
                InternalGroup.RemoveContact(contact.InternalContact);
            }
        }

        public void RemoveContact(string signinName)
        {
            using (TraceTopics.OcsPlugin.scope("removing a contact by name: {}", signinName))
            {
                InternalGroup.RemoveContact(signinName);
            }
        }

        public static Group FromComPointer(object pointer)
        {
            using (TraceTopics.OcsPlugin.scope())
            {
                var group = pointer as CommunicatorAPI.IMessengerGroup;

                if (group == null)
                {
                    // The failure is only logged; a Group around the cast result is still
                    // returned.
                    TraceTopics.OcsPlugin.error("group com pointer was null!");
                }

                return new Group(group);
            }
        }

        public override bool Equals(object obj)
        {
            // A null or non-Group argument becomes null here and compares false.
            return Equals(obj as Group);
        }

        public override int GetHashCode()
        {
            var name = this.Name;
            // Uses current-culture ignore-case to match Equals; a null name hashes to 0.
            return name == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(name);
        }

        public bool Equals(Group other)
        {
            if (other == null)
            {
                return false;
            }
            // "Friends" and "FRIENDS" are equal; string.Equals also treats two null names as
            // equal.
            return string.Equals(this.Name, other.Name, StringComparison.CurrentCultureIgnoreCase);
        }

        private CommunicatorAPI.IMessengerGroup m_InternalGroup;
    }
}
