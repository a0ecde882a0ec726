/*
 * Relays desktop interaction events to this plug-in's own events. Contact resolution changes
 * become InteractionResolved, selection changes in monitored queues become
 * InteractionSelectionChange, and interactions leaving the queue become InteractionRemoved. The
 * constructor subscribes to the three sources, so a watcher starts forwarding as soon as it is
 * created. Each source handler forwards to an On method that builds the event data and calls the
 * subscribers. Exceptions from subscribers are traced and not passed on, so they never reach the
 * desktop event source.
 */
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Interactions;
using System;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    internal class MyInteractionsWatcher
    {
        /// <summary>
        /// Raised with the interaction id and the individual, organization and location ids from
        /// each contact resolution change.
        /// </summary>
        public event EventHandler<InteractionResolvedEventArgs> InteractionResolved;
        /// <summary>
        /// Raised on every selection change. The Interaction in the args is null when nothing is
        /// selected.
        /// </summary>
        public event EventHandler<InteractionEventArgs> InteractionSelectionChange;
        public event EventHandler<InteractionEventArgs> InteractionRemoved;

        public MyInteractionsWatcher()
        {
            // These subscriptions are made in the constructor. Every new instance therefore adds
            // its own handlers to the three sources and forwards their events to its own
            // subscribers.
            MonitoredQueuesEvents.Instance.OnSelectedInteractionChanged += new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(Instance_OnSelectedInteractionChanged);
            MonitoredQueuesEvents.Instance.OnInteractionRemoved += new MonitoredQueuesEvents.MonitoredQueueEventHandler(Instance_OnInteractionRemoved);
            ContactResolutionManager.ContactResolutionChanged += new EventHandler<ContactResolutionChangedEventArgs>(ContactResolutionManager_ContactResolutionChanged);
        }

        #region Events

        private void OnInteractionResolved(long interactionId, string individualId, string organizationId, string locationId)
        {
            EventHandler<InteractionResolvedEventArgs> handlers = InteractionResolved;

            if (handlers != null)
            {
                try
                {
                    // A multicast call stops at the first handler that throws, so later handlers
                    // are skipped for that event. The exception is only traced.
                    handlers(this, new InteractionResolvedEventArgs(interactionId, individualId, organizationId, locationId));
                }
                catch (Exception ex)
                {
                    TraceTopics.RelatedInteractions.exception(ex, "Caught exception while invoking the InteractionResolved event handlers.");
                }
            }
        }

        private void OnInteractionSelectionChange(Interaction interaction)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                EventHandler<InteractionEventArgs> handlers = InteractionSelectionChange;

                if (handlers != null)
                {
                    try
                    {
                        handlers(this, new InteractionEventArgs(interaction));
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.RelatedInteractions.exception(ex, "Caught exception while invoking the InteractionSelected event handlers.");
                    }
                }
            }
        }

        private void OnInteractionRemoved(Interaction interaction)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                EventHandler<InteractionEventArgs> handlers = InteractionRemoved;

                if (handlers != null)
                {
                    try
                    {
                        // As with the other events, a throwing handler stops the remaining
                        // handlers, and the exception is only traced.
                        handlers(this, new InteractionEventArgs(interaction));
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.RelatedInteractions.exception(ex, "Caught exception while invoking the InteractionRemoved event handlers.");
                    }
                }
            }
        }

        #endregion

        #region Event Handlers

        private void ContactResolutionManager_ContactResolutionChanged(object sender, ContactResolutionChangedEventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                // A null args object is ignored, so no InteractionResolved event is raised for it.
                if (e != null)
                {
                    OnInteractionResolved(e.InteractionId, e.IndividualId, e.OrganizationId, e.LocationId);
                }
            }
        }

        void Instance_OnSelectedInteractionChanged(object sender, MonitoredQueuesEvents.MonitoredQueueAlertingEventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (e != null)
                {
                    // This try also covers the trace call that reads e.Interaction.ID before the
                    // event is forwarded.
                    try
                    {
                        // Only the trace message depends on whether an interaction is selected.
                        // The event fires in both cases.
                        if (e.Interaction != null)
                        {
                            TraceTopics.RelatedInteractions.status("Selected interaction changed.  New selected InterctionID: {}.  Firing InteractionSelectedEvent.", e.Interaction.ID);
                        }
                        else
                        {
                            TraceTopics.RelatedInteractions.status("Selected interaction changed.  No Interaction is selected.  Firing InteractionSelectedEvent with null Interaction.");
                        }

                        OnInteractionSelectionChange(e.Interaction);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.RelatedInteractions.exception(ex, "Caught exception while firing the InteractionSelected event.");
                    }
                }
            }
        }

        void Instance_OnInteractionRemoved(Interaction interaction, EventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                try
                {
                    // The interaction is forwarded without a null check. InteractionRemoved
                    // handlers get a null Interaction if the source passes one.
                    OnInteractionRemoved(interaction);
                }
                catch (Exception ex)
                {
                    TraceTopics.RelatedInteractions.exception(ex, "Caught exception while firing the InteractionRemoved event.");
                }
            }
        }

        #endregion
    }

}
