/*
 * Contract for a view that is given one related interaction to display. It raises string-carrying
 * events when its contact, organization or location link is clicked.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    public interface IRelatedInteractionDetailsView
    {
        RelatedInteraction RelatedInteraction
        {
            set;
        }

        event EventHandler<EventArgs<string>> ContactLinkClicked;
        event EventHandler<EventArgs<string>> OrganizationLinkClicked;
        event EventHandler<EventArgs<string>> LocationLinkClicked;
    }
}
