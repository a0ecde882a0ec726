// Stand-in for the vendor client SDK (PELMEDEX.IceLib): watched attributes of one workgroup, read from the stand-in server.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.People
{
    public class WorkgroupDetails
    {
        private readonly PeopleManager m_Manager;
        private readonly HashSet<string> m_Watched = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public WorkgroupDetails(PeopleManager peopleManager, string name) { m_Manager = peopleManager; Name = name; }

        public string Name { get; private set; }

        public event EventHandler<WatchedAttributesEventArgs> WatchedAttributesChanged;

        public void StartWatching(string[] attributes)
        {
            m_Manager.Session.CheckSession();
            if (StandInServer.Instance.FindWorkgroup(Name) == null) throw new IceLibException("Unknown workgroup '" + Name + "'.");
            lock (m_Watched) { if (m_Watched.Count == 0) StandInServer.Instance.Changed += OnServerChanged; m_Watched.UnionWith(attributes); }
        }

        public void StopWatching()
        {
            lock (m_Watched) { m_Watched.Clear(); StandInServer.Instance.Changed -= OnServerChanged; }
        }

        public ReadOnlyCollection<ACDRoutingOutboundMailbox> AcdRoutingOutboundMailboxes
        {
            get
            {
                lock (m_Watched) if (!m_Watched.Contains(WorkgroupAttributes.AcdRoutingOutboundMailboxes)) throw new NotCachedException("Not watched: " + WorkgroupAttributes.AcdRoutingOutboundMailboxes);
                ServerWorkgroup w = StandInServer.Instance.FindWorkgroup(Name);
                return (w == null ? new List<ACDRoutingOutboundMailbox>() : w.Mailboxes.Select(m => new ACDRoutingOutboundMailbox(m)).ToList()).AsReadOnly();
            }
        }

        public string QueueType
        {
            get
            {
                lock (m_Watched) if (!m_Watched.Contains(WorkgroupAttributes.QueueType)) throw new NotCachedException("Not watched: " + WorkgroupAttributes.QueueType);
                ServerWorkgroup w = StandInServer.Instance.FindWorkgroup(Name);
                return w == null ? "" : w.QueueType;
            }
        }

        /// <summary>Whether the workgroup's queue takes work items.</summary>
        public bool CanReceiveWorkItems
        {
            get { ServerWorkgroup w = StandInServer.Instance.FindWorkgroup(Name); return w != null && w.WorkItems; }
        }

        public bool IsWrapUpActive { get { return Watched(WorkgroupAttributes.IsWrapUpActive).WrapUpActive; } }

        /// <summary>Seconds the client gives the agent to pick a wrap-up code.</summary>
        public int WrapUpClientTimeout { get { return Watched(WorkgroupAttributes.WrapUpClientTimeout).WrapUpTimeout; } }

        public ReadOnlyCollection<WrapUpCode> WrapUpCodes
        {
            get { return Watched(WorkgroupAttributes.WrapUpCodes).WrapUpCodes.Select(c => new WrapUpCode(c.Key, c.Value)).ToList().AsReadOnly(); }
        }

        private ServerWorkgroup Watched(string attribute)
        {
            lock (m_Watched) if (!m_Watched.Contains(attribute)) throw new NotCachedException("Not watched: " + attribute);
            return StandInServer.Instance.FindWorkgroup(Name) ?? new ServerWorkgroup { Id = Name };
        }

        private void OnServerChanged(object sender, ServerEventArgs e)
        {
            if (e.Change == ServerChange.ParameterChanged)
                lock (m_Watched) WatchedAttributesChanged?.Invoke(this, new WatchedAttributesEventArgs(m_Watched.ToArray()));
        }
    }
}
