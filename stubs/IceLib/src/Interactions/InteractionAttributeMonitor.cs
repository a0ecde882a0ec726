// Stand-in for the vendor client SDK (PELMEDEX.IceLib): watches every live interaction on the stand-in server whose attribute has
// the monitored value (e.g. Eic_CallClassification = 911): raises InteractionAdded when one gets it, InteractionChanged when one
// of them changes, InteractionRemoved when one loses it or ends.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Interactions
{
    public class InteractionAttributeMonitor
    {
        private readonly Dictionary<long, Interaction> m_Cache = new Dictionary<long, Interaction>();
        private string[] m_Attributes;

        public InteractionAttributeMonitor(InteractionsManager manager, AttributeMonitorId attributeMonitorId)
        {
            InteractionsManager = manager;
            AttributeMonitorId = attributeMonitorId;
        }

        public InteractionsManager InteractionsManager { get; private set; }
        public AttributeMonitorId AttributeMonitorId { get; private set; }
        public event EventHandler<InteractionAttributesEventArgs> InteractionAdded;
        public event EventHandler<InteractionAttributesEventArgs> InteractionChanged;
        public event EventHandler<InteractionAttributesEventArgs> InteractionRemoved;

        /// <summary>The interactions that have the value now.</summary>
        public ReadOnlyCollection<Interaction> CachedInteractions { get { lock (m_Cache) return m_Cache.Values.ToList().AsReadOnly(); } }

        public bool IsWatching() { return m_Attributes != null; }

        /// <summary>Starts watching; interactions that already have the value are raised as added.</summary>
        public void StartWatchingAsync(string[] attributeNames, AsyncCompletedEventHandler completed, object userState)
        {
            Exception error = null;
            List<ServerInteraction> now = null;
            try
            {
                InteractionsManager.Session.CheckSession();
                if (m_Attributes == null) StandInServer.Instance.Changed += OnServerChanged;
                m_Attributes = attributeNames ?? new string[0];
                lock (StandInServer.Instance.SyncRoot) now = StandInServer.Instance.Data.Interactions.Where(Matches).ToList();
            }
            catch (IceLibException e) { error = e; }
            if (completed != null) completed(this, new AsyncCompletedEventArgs(error, false, userState));
            else if (error != null) throw error;
            // reported after the call returns, as a real asynchronous watch does (a subscriber may still be constructing)
            if (now != null) System.Threading.ThreadPool.QueueUserWorkItem(_ => { foreach (ServerInteraction i in now) Update(i); });
        }

        public void StopWatching()
        {
            StandInServer.Instance.Changed -= OnServerChanged;
            m_Attributes = null;
            lock (m_Cache) m_Cache.Clear();
        }

        private bool Matches(ServerInteraction i)
        {
            return !i.IsDisconnected && string.Equals(i[AttributeMonitorId.AttributeName], AttributeMonitorId.AttributeValue, StringComparison.OrdinalIgnoreCase);
        }

        private void OnServerChanged(object sender, ServerEventArgs e)
        {
            ServerInteraction i = e.Item as ServerInteraction;
            if (i != null && m_Attributes != null) Update(i);
        }

        private void Update(ServerInteraction i)
        {
            bool matches = Matches(i), had;
            Interaction intc = InteractionsManager.Get(i.Id);
            lock (m_Cache)
            {
                had = m_Cache.ContainsKey(i.Id);
                if (matches) m_Cache[i.Id] = intc; else m_Cache.Remove(i.Id);
            }
            EventHandler<InteractionAttributesEventArgs> h = matches ? (had ? InteractionChanged : InteractionAdded) : had ? InteractionRemoved : null;
            string[] names = m_Attributes;
            // a subscriber failing on one interaction stops neither the others nor the rest of the watch, as on a real server
            if (h != null && names != null) try { h(this, new InteractionAttributesEventArgs(intc, names)); } catch (Exception x) { Tracing.TraceException(x, "Attribute monitor subscriber, interaction " + i.Id); }
        }
    }
}
