using System;
using System.Collections.ObjectModel;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    public interface IRelatedInteractionsView
    {
        /// <summary>
        /// Gets the id of the selected interaction.
        /// </summary>
        string SelectedInteractionId
        {
            // The id is a string here, while the searcher takes a long interaction id.
            get;
        }

        /// <summary>
        /// Sets the list of interactions to populate the UI.
        /// </summary>
        Collection<RelatedInteraction> Interactions
        {
            get;
            set;
        }

        /// <summary>
        /// Get the object associated with the selected interaction.
        /// </summary>
        RelatedInteraction SelectedRelatedInteraction
        {
            get;
        }

        /// <summary>
        /// Clears the list of interactions
        /// </summary>
        void Clear();

        /// <summary>
        /// Raised when a different interaction id is selected.
        /// </summary>
        event EventHandler<EventArgs<string>> SelectedInteractionChanged;

        /// <summary>
        /// Raised when a contact link is clicked.
        /// </summary>
        event EventHandler<EventArgs<string>> ContactLinkClicked;

        /// <summary>
        /// Raised when an organization link is clicked.
        /// </summary>
        event EventHandler<EventArgs<string>> OrganizationLinkClicked;

        /// <summary>
        /// Raised when a location link is clicked.
        /// </summary>
        event EventHandler<EventArgs<string>> LocationLinkClicked;

        /// <summary>
        /// Raised when an interaction is double clicked.
        /// </summary>
        event EventHandler<EventArgs<string>> InteractionDoubleClicked;
    }
}
