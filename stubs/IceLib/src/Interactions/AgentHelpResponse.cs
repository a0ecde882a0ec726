// Stand-in for the vendor client SDK (PELMEDEX.IceLib): listens for supervisors' answers to this user's help requests.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Interactions
{
    public class AgentHelpResponse
    {
        public AgentHelpResponse(InteractionsManager manager) { InteractionsManager = manager; }
        public InteractionsManager InteractionsManager { get; private set; }
        public event EventHandler<AgentHelpResponseEventArgs> AgentHelpResponseReceived;
        internal void Raise(AgentHelpResponseEventArgs e) { var h = AgentHelpResponseReceived; if (h != null) h(this, e); }
    }
}
