using System;
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    /// <summary>
    /// Retrieves interaction details.
    /// </summary>
    public interface IInteractionDetailsRetriever
    {
        /// <summary>
        /// Raised when the interaction details are retrieved.
        /// </summary>
        event EventHandler<RetrieveInteractionDetailsEventArgs> RetrieveCompleted;

        /// <summary>
        /// Retrieves the details of an interaction.
        /// </summary>
        /// <param name="interactionId">The id of the interaction.</param>
        void RetrieveAsync(string interactionId);
    }
}
