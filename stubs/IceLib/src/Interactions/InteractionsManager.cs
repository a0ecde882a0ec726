// Stand-in for the vendor client SDK (PELMEDEX.IceLib): interactions of one session (one manager per session, one object per interaction).
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Interactions
{
    public partial class InteractionsManager
    {
        private static readonly ConditionalWeakTable<Session, InteractionsManager> s_Managers = new ConditionalWeakTable<Session, InteractionsManager>();
        private readonly Dictionary<long, Interaction> m_Interactions = new Dictionary<long, Interaction>();

        private InteractionsManager(Session session) { Session = session; }

        public Session Session { get; private set; }

        public static InteractionsManager GetInstance(Session session)
        {
            return s_Managers.GetValue(session, s => new InteractionsManager(s));
        }

        /// <summary>The server calls the number and connects the call to the user.</summary>
        public Interaction MakeRemoteNumberConnection(string remoteNumber)
        {
            Session.CheckSession();
            return Get(StandInServer.Instance.MakeCall(Session.UserId, remoteNumber).Id);
        }

        /// <summary>The server calls the station's phone (its extension) and connects the call to the user.</summary>
        public Interaction MakeStationConnection(string stationId)
        {
            Session.CheckSession();
            ServerStation s = StandInServer.Instance.FindStation(stationId);
            if (s == null) throw new IceLibException("The station '" + stationId + "' does not exist.");
            return Get(StandInServer.Instance.MakeCall(Session.UserId, s.Extension).Id);
        }

        /// <summary>The object of a server interaction, of the class of its kind (CallInteraction for calls, ChatInteraction for chats, ...).</summary>
        public Interaction Get(long id)
        {
            lock (m_Interactions)
            {
                Interaction i;
                if (!m_Interactions.TryGetValue(id, out i))
                {
                    ServerInteraction si = StandInServer.Instance.Find(id);
                    i = si != null && si.Kind == InteractionKind.Call ? new CallInteraction(this, new InteractionId(id))
                        : si != null && si.Kind == InteractionKind.Email ? new EmailInteraction(this, new InteractionId(id))
                        : si != null && si.Kind == InteractionKind.Chat ? new ChatInteraction(this, new InteractionId(id))
                        : si != null && si.Kind == InteractionKind.Callback ? new CallbackInteraction(this, new InteractionId(id))
                        : si != null && si.Kind == InteractionKind.Generic ? new GenericInteraction(this, new InteractionId(id))
                        : si != null && si.Kind == InteractionKind.Monitor ? new MonitorInteraction(this, new InteractionId(id))
                        : si != null && si.Kind == InteractionKind.Recorder ? new RecorderInteraction(this, new InteractionId(id))
                        : si != null && si.Kind == InteractionKind.WorkItem ? new ProcessAutomation.WorkItemInteraction(this, new InteractionId(id)) : new Interaction(this, new InteractionId(id));
                    m_Interactions[id] = i;
                }
                return i;
            }
        }
    }
}
