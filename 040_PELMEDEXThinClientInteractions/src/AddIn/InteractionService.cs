/*
 * Builds a watched interaction for one id: an empty or null id is rejected, then the service
 * locator is asked for an IWatchedInteraction, with the attribute names passed under the key
 * "attributes".
 */
using System.Collections.Generic;

using PELMEDEX.InteractionClient.AddIn;

namespace PELMEDEX.ThinClient.Interactions.AddIn
{
    public class InteractionService : IInteractionService
    {
        public IWatchedInteraction GetInteraction(string interactionId, IEnumerable<string> attributes)
        {
            Guard.ArgumentNotNullOrEmptyString(interactionId, "interactionId");

            var overriddenParameters = new Dictionary<string, object>();
            overriddenParameters.Add("attributes", attributes);

            return ServiceLocator.Current.GetInstance<IWatchedInteraction>(interactionId, overriddenParameters);
        }
    }
}
