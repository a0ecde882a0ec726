// Stand-in for the vendor client SDK (PELMEDEX.IceLib): listens for supervisors' answers to this user's help requests
// (the stand-in server's HelpResponse events; a supervisor answers through the data file's <HelpResponses>).
using System;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Interactions
{
    public class AgentHelpResponse
    {
        private EventHandler<AgentHelpResponseEventArgs> m_Received;

        public AgentHelpResponse(InteractionsManager manager) { InteractionsManager = manager; }
        public InteractionsManager InteractionsManager { get; private set; }

        /// <summary>The server is listened to while the event has handlers.</summary>
        public event EventHandler<AgentHelpResponseEventArgs> AgentHelpResponseReceived
        {
            add { lock (this) { if (m_Received == null) StandInServer.Instance.Changed += OnServerChanged; m_Received += value; } }
            remove { lock (this) { m_Received -= value; if (m_Received == null) StandInServer.Instance.Changed -= OnServerChanged; } }
        }

        private void OnServerChanged(object sender, ServerEventArgs e)
        {
            ServerHelpResponse r = e.Item as ServerHelpResponse;
            if (e.Change != ServerChange.HelpResponse || r == null || !string.Equals(r.UserId, InteractionsManager.Session.UserId, StringComparison.OrdinalIgnoreCase)) return;
            EventHandler<AgentHelpResponseEventArgs> h = m_Received;
            if (h != null) h(this, new AgentHelpResponseEventArgs(new AgentHelpRequest(new InteractionId(r.InteractionId), r.UserId), r.Supervisor, r.WillHelp, r.Text));
        }
    }
}
