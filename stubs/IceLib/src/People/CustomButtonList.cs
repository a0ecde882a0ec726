// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the custom buttons of the session user, kept current from the stand-in server.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.People
{
    public class CustomButtonList
    {
        private readonly PeopleManager m_Manager;
        private volatile bool m_Watching;
        private List<string> m_Ids = new List<string>();

        public CustomButtonList(PeopleManager peopleManager) { m_Manager = peopleManager; }

        public event EventHandler<WatchedObjectsEventArgs<CustomButtonProperty>> WatchedObjectsChanged;

        public void StartWatchingAsync(AsyncCompletedEventHandler completed, object userState)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try
                {
                    m_Manager.Session.CheckSession();
                    m_Ids = GetList().Select(b => b.Id).ToList();
                    if (!m_Watching) StandInServer.Instance.Changed += OnServerChanged;
                    m_Watching = true;
                }
                catch (Exception e) { error = e; }
                completed?.Invoke(this, new AsyncCompletedEventArgs(error, false, userState));
            });
        }

        public void StopWatchingAsync(AsyncCompletedEventHandler completed, object userState)
        {
            StandInServer.Instance.Changed -= OnServerChanged;
            m_Watching = false;
            completed?.Invoke(this, new AsyncCompletedEventArgs(null, false, userState));
        }

        public ReadOnlyCollection<CustomButton> GetList()
        {
            StandInServer server = StandInServer.Instance;
            return server.CustomButtonsOf(m_Manager.Session.UserId).Select(e => new CustomButton(e, server.Data.Folder)).ToList().AsReadOnly();
        }

        private void OnServerChanged(object sender, ServerEventArgs e)
        {
            if (e.Change != ServerChange.CustomButtonsChanged) return;
            List<string> old = m_Ids, now = GetList().Select(b => b.Id).ToList();
            m_Ids = now;
            Dictionary<string, IList<CustomButtonProperty>> changed = now.Intersect(old).ToDictionary(id => id, id => (IList<CustomButtonProperty>)(CustomButtonProperty[])Enum.GetValues(typeof(CustomButtonProperty)));
            WatchedObjectsChanged?.Invoke(this, new WatchedObjectsEventArgs<CustomButtonProperty>(now.Except(old).ToList(), changed, old.Except(now).ToList()));
        }
    }
}
