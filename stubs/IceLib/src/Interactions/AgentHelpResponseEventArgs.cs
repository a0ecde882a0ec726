// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a supervisor's answer to a help request: whether and who will help, and the text.
using System;

namespace PELMEDEX.IceLib.Interactions
{
    public class AgentHelpResponseEventArgs : EventArgs
    {
        internal AgentHelpResponseEventArgs(AgentHelpRequest request, string responder, bool willHelp, string response)
        {
            AgentHelpRequest = request;
            Responder = responder;
            WillHelp = willHelp;
            Response = response;
        }

        public AgentHelpRequest AgentHelpRequest { get; private set; }
        /// <summary>The supervisor's name.</summary>
        public string Responder { get; private set; }
        public bool WillHelp { get; private set; }
        public string Response { get; private set; }
    }
}
