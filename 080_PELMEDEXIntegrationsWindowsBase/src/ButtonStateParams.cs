using System;

namespace PELMEDEX.Integrations
{
    /// <summary>
    /// The state of the current call that the call-control buttons show: which actions it allows
    /// (capability bits) and which toggles are on for the logged-on user.
    /// </summary>
    [Serializable]
    public class ButtonStateParams
    {
        public int Capabilities;
        public bool Held;
        public bool Muted;
        public bool Paused;
        public bool Private;
        public bool Recorded;
        public bool Listening;

        /// <summary>No call: nothing allowed, nothing on.</summary>
        public ButtonStateParams()
        {
        }

        /// <summary>The state the client reported for a call.</summary>
        public ButtonStateParams(InteractionDetails p_Details)
        {
            Capabilities = p_Details.Capabilities;
            Held = p_Details.Held;
            Muted = p_Details.Muted;
            Paused = p_Details.Paused;
            Private = p_Details.Private;
            Recorded = p_Details.Recorded;
            Listening = p_Details.Listening;
        }

        public override string ToString()
        {
            return String.Format("Capabilities={0:x},Held={1},Muted={2},Paused={3},Private={4},Recorded={5},Listening={6}",
                Capabilities, Held, Muted, Paused, Private, Recorded, Listening);
        }
    }
}
