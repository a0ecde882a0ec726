/*
 * Watches monitored-queue events and decides when to show a wrapup dialog for an interaction on a
 * System queue. It reacts in two cases: when an interaction's state changes and it has
 * disconnected, and when an interaction is removed mid-survey. The constructor hooks two handlers
 * onto a shared event source, and Dispose unhooks them. Both handlers go through
 * PerformWrapupIfNecessary, which filters by queue type and connection state and hands the
 * eligibility and workgroup decision to WrapupCodeHelper.IsValidForWrapup. For removed survey
 * interactions it first records details in the shared SurveyWrapupList, then posts the dialog to
 * the main form's UI thread.
 */
using System;

namespace PELMEDEX.ThinClient.Interactions
{
    public class WrapupCodeDisconnectWatcher : IDisposable
    {
        /// <summary>
        /// Compared case-insensitively with the Eic_CSSurveyState attribute of a removed
        /// interaction; only this state lets a removal lead to wrapup.
        /// </summary>
        private readonly string SURVEY_IN_PROGRESS = "Survey In Progress";

        public WrapupCodeDisconnectWatcher()
        {
            // The singleton's events hold a reference to this instance until Dispose removes both
            // handlers.
            PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.Instance.OnStateChanged += OnInteractionStateChanged;
            PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.Instance.OnInteractionRemoved += OnInteractionRemoved;
        }

        private void OnInteractionStateChanged(object sender, PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.MonitoredQueueAlertingEventArgs e)
        {
            // State changes pass interactionRemoved as false, so the interaction must be
            // disconnected and its wrapup segments must carry a disconnect segment id.
            PerformWrapupIfNecessary(e.Interaction, e.MonitoredQueue, false);
        }

        private void OnInteractionRemoved(Interaction interaction, EventArgs e)
        {
            // Detect the loss of a Survey queue interaction
            string csSurveyId;
            string csSurveyState;
            // Both survey attributes are read before the event args are checked, so they are
            // available for the trace line below.
            PELMEDEX.ThinClient.Desktop.ConnManager.Interactions.QueryAttribute(interaction, "Eic_CSSurveyId", out csSurveyId);
            PELMEDEX.ThinClient.Desktop.ConnManager.Interactions.QueryAttribute(interaction, "Eic_CSSurveyState", out csSurveyState);

            // Only this args type carries the queue; without a queue the System-queue check cannot
            // run, so other args are only traced.
            var monitoredQueueArgs = e as PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.MonitoredQueueAlertingEventArgs;
            if (monitoredQueueArgs != null)
            {
                TraceTopics.Interactions.verbose("Interaction: {} removed from queue: {}.  surveyID: {}, surveyState: {}", interaction, monitoredQueueArgs.MonitoredQueue.FriendlyName, csSurveyId, csSurveyState);
                // Both conditions must hold: a non-empty survey id, and a state equal to "Survey
                // In Progress" in any letter case. For example, "survey in progress" passes, while
                // an empty id or any other state ends here.
                if (!string.IsNullOrEmpty(csSurveyId)
                    && string.Equals(csSurveyState, SURVEY_IN_PROGRESS, StringComparison.OrdinalIgnoreCase))
                {
                    PerformWrapupIfNecessary(interaction, monitoredQueueArgs.MonitoredQueue, true);
                }
            }
            else
            {
                TraceTopics.Interactions.verbose("Interaction: {} removed from unspecified queue.", interaction);
            }
        }

        private void PerformWrapupIfNecessary(
            Interaction interaction,
            PELMEDEX.ThinClient.Desktop.MonitoredQueue monitoredQueue,
            bool interactionRemoved)
        {
            // Exceptions are logged and swallowed, so a failure here never propagates back into
            // the event source that raised the handler.
            try
            {
                using (TraceTopics.Interactions.scope())
                {
                    // The dialog is marshalled through this form, so there is no way to show it
                    // without the form.
                    if (PELMEDEX.ThinClient.Desktop.PrimeForm.Form == null)
                    {
                        TraceTopics.Interactions.error("PrimeForm.Form is null.  Unable to pop Wrapup Form.");
                        return;
                    }

                    // Interactions on any queue type other than System are ignored.
                    if (monitoredQueue.QueueType != PELMEDEX.ThinClient.Desktop.MonitoredQueueType.System)
                    {
                        TraceTopics.Interactions.verbose("monitoredQueue.QueueType {} is not System.  Returning.", monitoredQueue.QueueType.ToString());
                        return;
                    }

                    var intch = new PELMEDEX.ThinClient.ClientHelpers.IntcHelpers(PELMEDEX.ThinClient.Desktop.ConnManager.Interactions);
                    // A removed survey interaction skips the disconnect check and passes
                    // requireDisconnectedInteraction as false to the helper.
                    if (!interactionRemoved)
                    {
                        if (!intch.IsDisconnected(interaction))
                        {
                            // This call isn't disconnected so we can't ask for wrapup
                            TraceTopics.Interactions.verbose("Interaction: {} is disconnected, cannot process wrapup, stopping processing.", interaction);
                            return;
                        }
                    }

                    // This call indicates we need wrapup.  Are we actually valid for wrapup and do we have the proper attributes
                    if (!WrapupCodeHelper.IsValidForWrapup(
                        out PELMEDEX.IceLib.People.WorkgroupDetails workgroupDetails,
                        ref interaction,
                        intch,
                        monitoredQueue.ScopedQueueName,
                        requireDisconnectedInteraction: !interactionRemoved,
                        setOnce: true))
                    { // It's an interaction we shouldn't pop the wrapup form for, return
                        // IsValidForWrapup takes the interaction by ref and may have replaced it
                        // with a matching queue or conference party, so from here on this may be a
                        // different interaction.
                        TraceTopics.Interactions.verbose("Interaction: {} is not valid for wrapup, stopping processing.", interaction);
                        return;
                    }

                    if (workgroupDetails == null)
                    {
                        TraceTopics.Interactions.error("Couldn't find workgroup for intc: {}", interaction);
                        return;
                    }

                    if (interactionRemoved)
                    {
                        TraceTopics.Interactions.verbose("Adding intc:{} workgroup:{} to SurveyWrapupList", interaction, workgroupDetails.Name);
                        // special case for survey interactions that are being removed
                        var surveyWrapupDetails = new SurveyWrapupDetails();
                        // These attributes are read from the interaction that came back from
                        // IsValidForWrapup, which may be a reassigned one.
                        PELMEDEX.ThinClient.Desktop.ConnManager.Interactions.QueryAttribute(interaction, "Eic_RemoteName", out surveyWrapupDetails.RemoteName);
                        PELMEDEX.ThinClient.Desktop.ConnManager.Interactions.QueryAttribute(interaction, "Eic_RemoteId", out surveyWrapupDetails.RemoteID);
                        PELMEDEX.ThinClient.Desktop.ConnManager.Interactions.QueryAttribute(interaction, "Eic_AssignedWorkgroup", out surveyWrapupDetails.WorkgroupDisplayName);
                        PELMEDEX.ThinClient.Desktop.ConnManager.Interactions.QueryAttribute(interaction, "Eic_WrapUpCode", out surveyWrapupDetails.WrapupCode);
                        // Stores the workgroup Name because the helper later looks the workgroup
                        // up by name from this entry.
                        surveyWrapupDetails.WorkgroupId = workgroupDetails.Name;
                        // Locks the same SyncRoot that IsValidForWrapup locks when it reads the
                        // list. A second Add for the same interaction throws ArgumentException;
                        // the outer catch logs it, and no dialog is posted.
                        lock (SurveyWrapupList.SyncRoot)
                        {
                            SurveyWrapupList.Items.Add(interaction, surveyWrapupDetails);
                        }
                    }

                    TraceTopics.Interactions.verbose("Go ahead and pop the wrapup dialog for interaction: {}", interaction);
                    var popWrapupDialogDelegate = new PopWrapupDialogDelegate(PopWrapupDialog);
                    // BeginInvoke queues the call on the form's UI thread and returns at once, so
                    // the dialog appears after this method has finished.
                    PELMEDEX.ThinClient.Desktop.PrimeForm.Form.BeginInvoke(popWrapupDialogDelegate, interaction, workgroupDetails, monitoredQueue.ScopedQueueName);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "WrapupCodeDisconnectWatcher.PerformWrapupIfNecessary intc:{}", interaction);
            }
        }

        /// <summary>
        /// Matches PopWrapupDialog's signature so it can be passed to BeginInvoke along with the
        /// three arguments.
        /// </summary>
        private delegate void PopWrapupDialogDelegate(Interaction interaction, PELMEDEX.IceLib.People.WorkgroupDetails workgroupDetails, string scopedQueueName);

        /// <summary>
        /// Runs on the UI thread, where it was queued by BeginInvoke.
        /// </summary>
        private void PopWrapupDialog(Interaction interaction, PELMEDEX.IceLib.People.WorkgroupDetails workgroupDetails, string scopedQueueName)
        {
            TraceTopics.Interactions.status("Popping Wrapup dialog for interaction:{} workgroup:{} scopedQueueName:{}",
                interaction, workgroupDetails.Name, scopedQueueName);
            WrapupCodeForm.ShowCommonForm(interaction, workgroupDetails, scopedQueueName);
        }

        public void Dispose()
        {
            // Must mirror the constructor's subscriptions; otherwise the singleton keeps this
            // instance alive and it keeps popping dialogs.
            PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.Instance.OnStateChanged -= OnInteractionStateChanged;
            PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.Instance.OnInteractionRemoved -= OnInteractionRemoved;
        }
    }
}
