// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a watch on named server parameters (values from the stand-in server's data).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Connection.Extensions
{
    public class ServerParameters
    {
        private readonly Session m_Session;
        private readonly HashSet<string> m_Watched = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public ServerParameters(Session session)
        {
            m_Session = session;
            StandInServer.Instance.Changed += OnServerChanged;
        }

        public event EventHandler<ServerParametersChangedEventArgs> ServerParametersChanged;

        public void StartWatching(string[] names)
        {
            m_Session.CheckSession();
            lock (m_Watched) { m_Watched.Clear(); m_Watched.UnionWith(names); }
        }

        public void ChangeWatchedParameters(string[] add, string[] remove, bool removeAll)
        {
            m_Session.CheckSession();
            lock (m_Watched)
            {
                if (removeAll) m_Watched.Clear();
                if (remove != null) m_Watched.ExceptWith(remove);
                if (add != null) m_Watched.UnionWith(add);
            }
        }

        public void StopWatching() { lock (m_Watched) m_Watched.Clear(); }

        public bool IsWatching() { lock (m_Watched) return m_Watched.Count > 0; }

        /// <summary>The watched parameters that the server has, with their current values.</summary>
        public ReadOnlyCollection<ServerParameter> GetCachedServerParameters()
        {
            List<ServerParameter> list = new List<ServerParameter>();
            lock (m_Watched)
                foreach (string name in m_Watched)
                {
                    string value = StandInServer.Instance.GetParameter(name);
                    if (value != null) list.Add(new ServerParameter(name, value));
                }
            return list.AsReadOnly();
        }

        private void OnServerChanged(object sender, ServerEventArgs e)
        {
            bool watched;
            lock (m_Watched) watched = m_Watched.Contains(e.QueueId ?? string.Empty);
            EventHandler<ServerParametersChangedEventArgs> h = ServerParametersChanged;
            if (e.Change == ServerChange.ParameterChanged && watched && h != null)
                h(this, new ServerParametersChangedEventArgs(new[] { new ServerParameter(e.QueueId, (string)e.Item) }.ToList().AsReadOnly()));
        }
    }
}
