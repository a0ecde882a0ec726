// Stand-in for the IM client's COM API (CommunicatorAPI interop): the messenger object an application creates to
// reach the running IM client. Every instance talks to the one stand-in IM client (Interop.CommunicatorAPI.ImClient).
using System;
using System.Collections.Generic;
using Interop.CommunicatorAPI;

namespace CommunicatorAPI
{
    public class MessengerClass : Messenger, IMessenger3, IMessengerAdvanced
    {
        private readonly ImClient m_Client = ImClient.Current;

        public MessengerClass() { m_Client.Register(this); }

        #region IMessenger3

        public object MyGroups { get { return new ImGroupList(m_Client, m_Client.Groups); } }

        public object MyContacts { get { return new ImContactList(m_Client.Contacts); } }

        /// <summary>Adds the person to the contact list; with no address the IM client would ask for one in its
        /// add-contact wizard, which the stand-in does not show.</summary>
        public void AddContact(int hwndParent, string bstrEMail)
        {
            if (!string.IsNullOrEmpty(bstrEMail)) m_Client.AddContact(bstrEMail, null);
        }

        public void AutoSignin() { m_Client.SignIn(); }

        /// <summary>The IM client's find-contact dialog (not shown by the stand-in).</summary>
        public void FindContact(int hwndParent, string bstrFirstName, string bstrLastName, object vbstrCity, object vbstrState, object vbstrCountry)
        {
        }

        public object InstantMessage(object vContact)
        {
            return m_Client.Open(CONVERSATION_TYPE.CONVERSATION_TYPE_IM, new[] { SigninNameOf(vContact) }, null);
        }

        public string MyFriendlyName { get { return m_Client.Self.FriendlyName; } }

        public string get_MyPhoneNumber(MPHONE_TYPE phoneType) { return m_Client.Self.get_PhoneNumber(phoneType); }

        public string MyServiceId { get { return m_Client.ServiceId; } }

        public string MyServiceName { get { return m_Client.ServiceName; } }

        public string MySigninName { get { return m_Client.Self.SigninName; } }

        public MISTATUS MyStatus
        {
            get { return m_Client.Self.Status; }
            set { m_Client.SetMyStatus(value); }
        }

        public object Phone(object vContact, MPHONE_TYPE phoneType, string bstrNumber)
        {
            return m_Client.Open(CONVERSATION_TYPE.CONVERSATION_TYPE_PHONE, new[] { SigninNameOf(vContact) }, bstrNumber);
        }

        private static string SigninNameOf(object vContact)
        {
            IMessengerContact contact = vContact as IMessengerContact;
            return contact != null ? contact.SigninName : (string)vContact;
        }

        #endregion

        #region IMessengerAdvanced

        public object GetContact(string bstrSigninName, string bstrServiceId) { return m_Client.Find(bstrSigninName); }

        /// <summary>The signed-in user's credentials as the IM client passes them on (its sign-in name and service).</summary>
        public string GetAuthenticationInfo()
        {
            return m_Client.SignedIn ? m_Client.Self.SigninName + ";" + m_Client.ServiceId : string.Empty;
        }

        public object StartConversation(CONVERSATION_TYPE conversationType, object vParticipants, object vContactInfo, object bstrSubject, object bstrConversationIndex, object bstrConversationData)
        {
            List<string> names = new List<string>();
            foreach (object participant in (object[])vParticipants) names.Add(SigninNameOf(participant));
            return m_Client.Open(conversationType, names, bstrSubject as string);
        }

        #endregion

        #region Events

        /// <summary>
        /// In this stub, OnAppShutdown, OnContactPhoneChange, OnGroupNameChanged,
        /// OnIMWindowContactRemoved, OnMyFriendlyNameChange and OnMyPhoneChange never fire. This
        /// class has no raiser for them, and only the class itself can invoke its events. The real
        /// IM client fires each of them when that change happens.
        /// </summary>
        public event Action OnAppShutdown;
        public event Action<int, object, object> OnContactAddedToGroup;
        public event Action<int, object, bool> OnContactBlockChange;
        public event Action<int, object, string> OnContactFriendlyNameChange;
        public event Action<int, object> OnContactListAdd;
        public event Action<int, object> OnContactListRemove;
        public event Action<int, object, MPHONE_TYPE, string> OnContactPhoneChange;
        public event Action<int, object, object> OnContactRemovedFromGroup;
        public event Action<object, MISTATUS> OnContactStatusChange;
        public event Action<int, object> OnGroupAdded;
        public event Action<int, object> OnGroupNameChanged;
        public event Action<int, object> OnGroupRemoved;
        public event Action<object, object> OnIMWindowContactAdded;
        public event Action<object, object> OnIMWindowContactRemoved;
        public event Action<object> OnIMWindowCreated;
        public event Action<object> OnIMWindowDestroyed;
        public event Action<int, string> OnMyFriendlyNameChange;
        public event Action<MPHONE_TYPE, string> OnMyPhoneChange;
        public event Action<int, MISTATUS> OnMyStatusChange;
        public event Action<int> OnSignin;
        public event Action OnSignout;

        internal void RaiseContactAddedToGroup(int hr, object group, object contact) { var e = OnContactAddedToGroup; if (e != null) e(hr, group, contact); }
        internal void RaiseContactBlockChange(int hr, object contact, bool blocked) { var e = OnContactBlockChange; if (e != null) e(hr, contact, blocked); }
        internal void RaiseContactFriendlyNameChange(int hr, object contact, string previous) { var e = OnContactFriendlyNameChange; if (e != null) e(hr, contact, previous); }
        internal void RaiseContactListAdd(int hr, object contact) { var e = OnContactListAdd; if (e != null) e(hr, contact); }
        internal void RaiseContactListRemove(int hr, object contact) { var e = OnContactListRemove; if (e != null) e(hr, contact); }
        internal void RaiseContactRemovedFromGroup(int hr, object group, object contact) { var e = OnContactRemovedFromGroup; if (e != null) e(hr, group, contact); }
        internal void RaiseContactStatusChange(object contact, MISTATUS status) { var e = OnContactStatusChange; if (e != null) e(contact, status); }
        internal void RaiseGroupAdded(int hr, object group) { var e = OnGroupAdded; if (e != null) e(hr, group); }
        internal void RaiseGroupRemoved(int hr, object group) { var e = OnGroupRemoved; if (e != null) e(hr, group); }
        internal void RaiseIMWindowContactAdded(object contact, object window) { var e = OnIMWindowContactAdded; if (e != null) e(contact, window); }
        internal void RaiseIMWindowCreated(object window) { var e = OnIMWindowCreated; if (e != null) e(window); }
        internal void RaiseIMWindowDestroyed(object window) { var e = OnIMWindowDestroyed; if (e != null) e(window); }
        internal void RaiseMyStatusChange(int hr, MISTATUS status) { var e = OnMyStatusChange; if (e != null) e(hr, status); }
        internal void RaiseSignin(int hr) { var e = OnSignin; if (e != null) e(hr); }
        internal void RaiseSignout() { var e = OnSignout; if (e != null) e(); }

        #endregion
    }
}
