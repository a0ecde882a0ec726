// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a supervisor's answer to a help request.
using System;
using System.Collections.Generic;

namespace PELMEDEX.IceLib.Interactions
{
    public class AgentHelpResponseEventArgs : EventArgs
    {
        public AgentHelpResponseEventArgs(AgentHelpResponse response) { Response = response; }
        public AgentHelpResponse Response { get; private set; }
    }
}
