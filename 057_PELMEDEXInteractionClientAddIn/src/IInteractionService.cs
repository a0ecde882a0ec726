using System.Collections.Generic;

namespace PELMEDEX.InteractionClient.AddIn
{
    /// <summary>Gives add-ins a watched interaction by id.</summary>
    public interface IInteractionService
    {
        IWatchedInteraction GetInteraction(string interactionId, IEnumerable<string> attributes);
    }
}
