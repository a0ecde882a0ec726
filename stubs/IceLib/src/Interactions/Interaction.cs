// Stand-in for the vendor client SDK (PELMEDEX.IceLib): an interaction on the stand-in server; watched attributes raise AttributesChanged.
using System;
using System.Linq;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Interactions
{
    public partial class Interaction
    {
        private string[] m_Watched;

        internal Interaction(InteractionsManager manager, InteractionId id)
        {
            InteractionsManager = manager;
            InteractionId = id;
        }

        public InteractionsManager InteractionsManager { get; private set; }
        public InteractionId InteractionId { get; private set; }
        public event EventHandler<AttributesEventArgs> AttributesChanged;

        /// <summary>True also when the server no longer knows it.</summary>
        public bool IsDisconnected
        {
            get { ServerInteraction i = StandInServer.Instance.Find(InteractionId.Id); return i == null || i.IsDisconnected; }
        }

        /// <returns>The attribute's value, empty when it has none.</returns>
        public string GetWatchedStringAttribute(string name)
        {
            ServerInteraction i = StandInServer.Instance.Find(InteractionId.Id);
            return i == null ? string.Empty : i[name];
        }

        public void StartWatching(params string[] attributeNames)
        {
            InteractionsManager.Session.CheckSession();
            if (m_Watched == null) StandInServer.Instance.Changed += OnServerChanged;
            m_Watched = (m_Watched ?? new string[0]).Union(attributeNames).ToArray();
        }

        public bool IsWatching() { return m_Watched != null; }

        /// <summary>Whether the attribute is among those watched.</summary>
        public bool IsWatching(string attributeName) { string[] w = m_Watched; return w != null && w.Contains(attributeName, StringComparer.OrdinalIgnoreCase); }

        public void StopWatching()
        {
            StandInServer.Instance.Changed -= OnServerChanged;
            m_Watched = null;
        }

        /// <summary>Holds or resumes a connected interaction.</summary>
        public void Hold(bool on)
        {
            InteractionsManager.Session.CheckSession();
            StandInServer.Instance.Hold(InteractionId.Id, on);
        }

        public void Disconnect()
        {
            InteractionsManager.Session.CheckSession();
            StandInServer.Instance.Disconnect(InteractionId.Id);
        }

        public void Pickup()
        {
            InteractionsManager.Session.CheckSession();
            StandInServer.Instance.Pickup(InteractionId.Id, InteractionsManager.Session.UserId);
        }

        private void OnServerChanged(object sender, ServerEventArgs e)
        {
            ServerInteraction i = e.Item as ServerInteraction;
            if (i == null || i.Id != InteractionId.Id || (e.Change != ServerChange.InteractionChanged && e.Change != ServerChange.InteractionRemoved)) return;
            if (e.Change == ServerChange.InteractionRemoved) OnDeallocated();
            EventHandler<AttributesEventArgs> h = AttributesChanged;
            string[] watched = m_Watched;
            if (h != null && watched != null) h(this, new AttributesEventArgs(watched));
        }

        public override string ToString() { ServerInteraction i = StandInServer.Instance.Find(InteractionId.Id); return i == null ? "Interaction " + InteractionId : i.ToString(); }
    }
}
