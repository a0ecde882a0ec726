// Stand-in for the vendor client SDK (PELMEDEX.IceLib): UserAccessListsSettings.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.People
{
    /// <summary>The access lists of the session's user (account codes), read from the server while watched.</summary>
    public class UserAccessListsSettings
    {
        private readonly List<string> m_Watched = new List<string>();
        private ReadOnlyCollection<AccountCode> m_Codes;

        public UserAccessListsSettings(PeopleManager manager) { PeopleManager = manager; }

        public PeopleManager PeopleManager { get; private set; }
        public event EventHandler<WatchedAttributesEventArgs> WatchedAttributesChanged;

        public bool IsWatching() { return m_Watched.Count > 0; }

        public void StartWatching(string[] attributes)
        {
            PeopleManager.Session.CheckSession();
            m_Watched.AddRange(attributes.Except(m_Watched));
            m_Codes = ServerFaxes.Instance.AccountCodes().Select(p => new AccountCode(p.Key, p.Value)).ToList().AsReadOnly();
            EventHandler<WatchedAttributesEventArgs> h = WatchedAttributesChanged;
            if (h != null) h(this, new WatchedAttributesEventArgs(attributes));
        }

        public void StopWatchingAsync(AsyncCompletedEventHandler completed, object userState)
        {
            m_Watched.Clear();
            ThreadPool.QueueUserWorkItem(delegate { if (completed != null) completed(this, new AsyncCompletedEventArgs(null, false, userState)); });
        }

        /// <exception cref="IceLibException">The attribute is not watched.</exception>
        public ReadOnlyCollection<AccountCode> AccountCodesList
        {
            get
            {
                if (!m_Watched.Contains(UserAccessListsAttributes.AccountCodesList)) throw new IceLibException("AccountCodesList is not watched.");
                return m_Codes;
            }
        }
    }
}
