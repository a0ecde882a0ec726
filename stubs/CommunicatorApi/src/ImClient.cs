// Stand-in for the IM client itself (the Office Communicator process behind the CommunicatorAPI interop): the one
// running IM client of this desktop, with its signed-in user, status, contacts and open windows kept in memory.
using System;
using System.Collections.Generic;
using CommunicatorAPI;

namespace Interop.CommunicatorAPI
{
    /// <summary>
    /// The running IM client. Every messenger object talks to this one client; a change of its state (sign-in, the
    /// user's status or a contact's presence, the contact list) raises the matching event on every messenger.
    /// </summary>
    public class ImClient
    {
        public static readonly ImClient Current = new ImClient();

        private readonly object m_Lock = new object();
        private readonly List<MessengerClass> m_Messengers = new List<MessengerClass>();
        private readonly List<ImContact> m_Contacts = new List<ImContact>();
        private readonly List<ImConversation> m_Conversations = new List<ImConversation>();
        private readonly List<ImGroup> m_Groups = new List<ImGroup>();

        private ImClient()
        {
            ServiceId = Guid.NewGuid().ToString("B").ToUpperInvariant();
            string domain = Environment.UserDomainName;
            Self = new ImContact(this, (Environment.UserName + "@" + (string.IsNullOrEmpty(domain) ? Environment.MachineName : domain)).ToLowerInvariant(), Environment.UserName, true);
        }

        public string ServiceId { get; private set; }
        public string ServiceName { get { return "Communicator"; } }

        /// <summary>The user of this desktop as the IM client knows them (its status is the user's IM status).</summary>
        public ImContact Self { get; private set; }

        public bool SignedIn { get { return Self.Status != MISTATUS.MISTATUS_OFFLINE; } }

        /// <summary>The people on the user's contact list.</summary>
        public IList<ImContact> Contacts { get { lock (m_Lock) return m_Contacts.ToArray(); } }

        /// <summary>The conversation and phone windows opened so far (closed ones included).</summary>
        public IList<ImConversation> Conversations { get { lock (m_Lock) return m_Conversations.ToArray(); } }

        /// <summary>The user's contact groups.</summary>
        public IList<ImGroup> Groups { get { lock (m_Lock) return m_Groups.ToArray(); } }

        public ImGroup AddGroup(string name)
        {
            ImGroup group = new ImGroup(this, name);
            lock (m_Lock) m_Groups.Add(group);
            Raise(m => m.RaiseGroupAdded(0, group));
            return group;
        }

        internal void RemoveGroup(ImGroup group)
        {
            lock (m_Lock) { if (!m_Groups.Remove(group)) return; }
            Raise(m => m.RaiseGroupRemoved(0, group));
        }

        internal void Register(MessengerClass messenger) { lock (m_Lock) m_Messengers.Add(messenger); }

        internal void Raise(Action<MessengerClass> raise)
        {
            MessengerClass[] messengers;
            lock (m_Lock) messengers = m_Messengers.ToArray();
            foreach (MessengerClass messenger in messengers) raise(messenger);
        }

        /// <summary>Signs the user in (status Online) unless already signed in.</summary>
        public void SignIn()
        {
            if (SignedIn) return;
            Raise(m => m.RaiseSignin(0));
            SetMyStatus(MISTATUS.MISTATUS_ONLINE);
        }

        public void SignOut()
        {
            if (!SignedIn) return;
            SetMyStatus(MISTATUS.MISTATUS_OFFLINE);
            Raise(m => m.RaiseSignout());
        }

        /// <summary>Changes the user's own status (the availability follows it).</summary>
        public void SetMyStatus(MISTATUS status)
        {
            Self.SetStatus(status, ImContact.AvailabilityOf(status));
        }

        /// <summary>Finds a contact (or the user) by sign-in name, ignoring case; null if the client knows no such person.</summary>
        public ImContact Find(string signinName)
        {
            if (string.Equals(signinName, Self.SigninName, StringComparison.OrdinalIgnoreCase)) return Self;
            lock (m_Lock) return m_Contacts.Find(c => string.Equals(c.SigninName, signinName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Puts a person on the contact list (as they sign in to the list, Online) and tells the messengers.</summary>
        public ImContact AddContact(string signinName, string friendlyName)
        {
            if (string.IsNullOrEmpty(signinName)) throw new ArgumentException("sign-in name", "signinName");
            ImContact contact = Find(signinName);
            if (contact != null) return contact;
            contact = new ImContact(this, signinName, string.IsNullOrEmpty(friendlyName) ? signinName : friendlyName, false);
            contact.SetStatus(MISTATUS.MISTATUS_ONLINE, ImContact.AvailabilityOf(MISTATUS.MISTATUS_ONLINE), false);
            lock (m_Lock) m_Contacts.Add(contact);
            Raise(m => m.RaiseContactListAdd(0, contact));
            return contact;
        }

        public void RemoveContact(string signinName)
        {
            ImContact contact = Find(signinName);
            if (contact == null || contact.IsSelf) return;
            lock (m_Lock) m_Contacts.Remove(contact);
            Raise(m => m.RaiseContactListRemove(0, contact));
        }

        /// <summary>Pops a toast, as the IM client does for an incoming call ("Incoming call") or message.</summary>
        public ImToast ShowToast(string title, string text)
        {
            ImToast toast = new ImToast(title, text);
            toast.Show();
            return toast;
        }

        /// <summary>Opens a conversation window with the given people and tells the messengers.</summary>
        internal ImConversation Open(CONVERSATION_TYPE type, IEnumerable<string> signinNames, string subject)
        {
            if (!SignedIn) throw new System.Runtime.InteropServices.COMException("The IM client is not signed in.", unchecked((int)0x8100031E));
            ImConversation window = new ImConversation(this, type, subject);
            foreach (string name in signinNames) window.AddContact(name);
            window.Show();
            lock (m_Lock) m_Conversations.Add(window);
            Raise(m => m.RaiseIMWindowCreated(window));
            return window;
        }

        /// <summary>The contact object for a sign-in name: the known contact, or a person off the list.</summary>
        internal ImContact Resolve(string signinName)
        {
            return Find(signinName) ?? new ImContact(this, signinName, signinName, false);
        }
    }
}
