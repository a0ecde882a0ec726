// Stand-in for the vendor client SDK (PELMEDEX.IceLib): an agent's request for a supervisor's help on an interaction.
namespace PELMEDEX.IceLib.Interactions
{
    public class AgentHelpRequest
    {
        internal AgentHelpRequest(InteractionId interactionId, string userId) { InteractionId = interactionId; UserId = userId; }

        public InteractionId InteractionId { get; private set; }
        /// <summary>The agent who asked.</summary>
        public string UserId { get; private set; }
    }
}
