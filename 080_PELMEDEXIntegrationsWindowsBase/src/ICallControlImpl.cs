using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.ClientLib;

namespace PELMEDEX.Integrations
{
    /// <summary>
    /// What an integration (desk band, browser helper, host add-in) does for its CallControlBase: the base
    /// follows the running client and calls these back, possibly on a remoting thread.
    /// </summary>
    public interface ICallControlImpl
    {
        /// <summary>The name the interactions' Eic_PopApplication attribute carries to be popped here.</summary>
        string GetAppName();

        /// <summary>The interaction attributes the integration reads in PopInteraction (watched with the queue).</summary>
        string[] GetWatchedAttributes();

        /// <summary>A command the base does not know itself.</summary>
        void PerformCustomAction(string p_Command, Session p_Session);

        /// <summary>Shows what the interaction names in the host; true if it did.</summary>
        bool PopInteraction(Session p_Session, Interaction p_Interaction);

        void UpdateButtonState(ButtonStateParams p_Params);

        /// <summary>The call-control buttons the user may use, as capability bits.</summary>
        void UpdateButtonVisibility(int p_Capabilities);

        void UpdateCallerID(string p_RemoteID, string p_RemoteName);

        void UpdateLoginInfo(bool p_Connected, Session p_Session);
    }
}
