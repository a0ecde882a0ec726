/*
 * Answers each ICallControlImpl call with an empty string, an empty array or false, and leaves the
 * buttons, caller ID and login info it is handed unused; a custom action is only noted in the
 * integrations base trace.
 */
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.ClientLib;

using PELMEDEX.Integrations.Windows.Base;

namespace PELMEDEX.Integrations
{
    /// <summary>
    /// What a licensed integration runs until its licence is granted: nothing reaches the host, nothing is
    /// watched and nothing is popped.
    /// </summary>
    public class UnlicensedCallControlImpl : ICallControlImpl
    {
        public string GetAppName()
        {
            return string.Empty;
        }

        public string[] GetWatchedAttributes()
        {
            // An empty array rather than null, so a caller can loop over the result without a null
            // check.
            return new string[0];
        }

        public void PerformCustomAction(string p_Command, Session p_Session)
        {
            // The command is traced, not run, so an ignored action still shows in the trace.
            BaseTraceTopics.IntegrationsBase.note("Unlicensed: custom action '{}' ignored", p_Command);
        }

        public bool PopInteraction(Session p_Session, Interaction p_Interaction)
        {
            return false;
        }

        public void UpdateButtonState(ButtonStateParams p_Params)
        {
        }

        public void UpdateButtonVisibility(int p_Capabilities)
        {
        }

        public void UpdateCallerID(string p_RemoteID, string p_RemoteName)
        {
        }

        public void UpdateLoginInfo(bool p_Connected, Session p_Session)
        {
        }
    }
}
