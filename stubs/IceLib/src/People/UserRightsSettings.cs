// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the session user's rights, read from the user's settings on the stand-in server.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.People
{
    public class UserRightsSettings
    {
        private readonly PeopleManager m_Manager;
        private readonly HashSet<string> m_Watched = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public UserRightsSettings(PeopleManager peopleManager) { m_Manager = peopleManager; }

        public bool IsWatching() { lock (m_Watched) return m_Watched.Count > 0; }
        public bool IsWatching(string attribute) { lock (m_Watched) return m_Watched.Contains(attribute); }

        public void StartWatching(string[] attributes)
        {
            m_Manager.Session.CheckSession();
            lock (m_Watched) m_Watched.UnionWith(attributes);
        }

        /// <summary>Adds and removes watched rights; replace drops all others first.</summary>
        public void ChangeWatchedAttributes(string[] attributesToAdd, string[] attributesToRemove, bool replace)
        {
            lock (m_Watched)
            {
                if (replace) m_Watched.Clear();
                if (attributesToAdd != null) m_Watched.UnionWith(attributesToAdd);
                if (attributesToRemove != null) m_Watched.ExceptWith(attributesToRemove);
            }
        }

        public void StopWatchingAsync(AsyncCompletedEventHandler completed, object userState)
        {
            lock (m_Watched) m_Watched.Clear();
            completed?.Invoke(this, new AsyncCompletedEventArgs(null, false, userState));
        }

        public bool ConfiguredForOutlookIntegration { get { return Right(UserRightsAttributes.ConfiguredForOutlookIntegration); } }

        protected bool Right(string name)
        {
            if (!IsWatching(name)) throw new NotCachedException("The right '" + name + "' is not watched.");
            string v = StandInServer.Instance.GetSetting(m_Manager.Session.UserId, name);
            return v == "1" || string.Equals(v, "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
