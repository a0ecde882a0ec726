/*
 * Turns work item attribute changes into show and hide notifications. The first ShowPage
 * subscriber starts watching the interaction's state, process instance and description, and every
 * later change re-runs Evaluate. Evaluate raises ShowPage or HidePage only when its decision
 * flips. _shown holds the last decision, so changes that keep the same answer raise nothing.
 */
using System;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.ProcessAutomation;

namespace PELMEDEX.ProcessAutomation.Forms.Runtime
{
    /// <summary>
    /// Pops the work item's page while the work item is connected to the user (Eic_State C) and its process instance has a page in
    /// its current state; hides it when the work item is held, parked or disconnected.
    /// </summary>
    public class PagePops
    {
        private readonly ScripterServices _services;
        private EventHandler<ShowPageEventArgs> _showPage;
        private bool _shown;

        internal PagePops(ScripterServices services) { _services = services; }

        public event EventHandler<ShowPageEventArgs> ShowPage
        {
            add
            {
                // Only the first subscriber hooks the interaction. Later subscribers share that
                // hook and get no immediate Evaluate, so they see only later transitions.
                bool first = _showPage == null;
                _showPage += value;
                WorkItemInteraction wi = _services.Interaction;
                if (!first || wi == null) return;
                wi.AttributesChanged += Interaction_AttributesChanged;
                wi.StartWatching(InteractionAttributeName.State, WorkItemInteractionAttributeName.ProcessInstanceId, WorkItemInteractionAttributeName.WorkItemDescription);
                // Evaluates at once, so a page that is already due is shown to the first
                // subscriber.
                Evaluate();
            }
            remove
            {
                _showPage -= value;
                // The interaction is unhooked only when the last ShowPage handler leaves.
                if (_showPage == null && _services.Interaction != null) _services.Interaction.AttributesChanged -= Interaction_AttributesChanged;
            }
        }

        public event EventHandler<HidePageEventArgs> HidePage;

        internal bool IsShown { get { return _shown; } }

        /// <summary>The page the work item should show now; null when none.</summary>
        internal ProcessPage CurrentProcessPage()
        {
            WorkItemInteraction wi = _services.Interaction;
            return wi == null ? null : wi.GetCurrentPage();
        }

        private void Interaction_AttributesChanged(object sender, AttributesEventArgs e) { Evaluate(); }

        internal void Evaluate()
        {
            WorkItemInteraction wi = _services.Interaction;
            // Both conditions must hold; for example, state C with no current page still counts as
            // hidden.
            bool show = wi.GetWatchedStringAttribute(InteractionAttributeName.State) == "C" && CurrentProcessPage() != null;
            if (show == _shown) return;
            _shown = show;
            // HidePage passes only the interaction id, while ShowPage passes the whole
            // interaction.
            if (show) EventsHelper.Raise(_showPage, this, new ShowPageEventArgs(wi));
            else EventsHelper.Raise(HidePage, this, new HidePageEventArgs(wi.InteractionId));
        }
    }

    public class ShowPageEventArgs : EventArgs
    {
        public ShowPageEventArgs(WorkItemInteraction interaction) { Interaction = interaction; }
        public WorkItemInteraction Interaction { get; private set; }
    }

    public class HidePageEventArgs : EventArgs
    {
        public HidePageEventArgs(InteractionId interactionId) { InteractionId = interactionId; }
        public InteractionId InteractionId { get; private set; }
    }
}
