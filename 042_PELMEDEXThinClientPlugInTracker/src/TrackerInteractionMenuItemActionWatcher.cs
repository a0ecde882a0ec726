/*
 * Routes Tracker menu clicks for an interaction to one of three actions: adding a contact quickly,
 * resolving the interaction to an individual, or showing its attributes form. Resolving takes one
 * of two paths. In the first, a single-criteria form's OK click builds a search filter and starts
 * a find-contact resolver. In the second, an advanced find wizard that closes with OK resolves the
 * interaction to the individual it picked. The wizard is kept in a field so that only one is open
 * at a time, and the field is cleared when the wizard closes. Failures are traced and shown to the
 * user as a warning box instead of being rethrown.
 */
using System;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.MainForm;
using PELMEDEX.Windows.Forms;
using PELMEDEX.Common.UI.CustomControls;
using PELMEDEX.Client.Common.UI;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.IceLib.Data;
using PELMEDEX.IceLib.Data.TransactionBuilder;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.Interactions;
using PELMEDEX.ThinClient.Directory;


namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// Holds the open advanced find wizard, if any, and listens to the menu click event and the
    /// single-criteria form's OK event.
    /// </summary>
    public class TrackerInteractionMenuItemActionWatcher
    {
        private TrackerUser _TrackerUser;
        private TrackerSearch _TrackerSearch;
        private FindContactWizardForm _AdvancedFindForm;

        public TrackerInteractionMenuItemActionWatcher()
        {
            // Both helpers are built from the IceLib session that ConnManager holds at the time of
            // construction.
            _TrackerUser = new TrackerUser(ConnManager.IceLibSession);
            _TrackerSearch = new TrackerSearch(ConnManager.IceLibSession);

            // Each instance adds its own handlers to these shared events and nothing here removes
            // them, so every constructed watcher reacts to every click and every OK.
            TrackerMenuItemActionManager.TrackerMenuItemClicked += new EventHandler<TrackerMenuItemClickEventArgs>(TrackerMenuItemActionManager_TrackerMenuItemClicked);
            ResolveInteractionSingleCriteriaForm.GetInstance().OkButtonClicked += new EventHandler<EventArgs>(ResolveInteractionSingleCriteriaForm_OkButtonClicked);
        }

        /// <summary>
        /// Uses the shared TrackerAttributesForm instance, so the interaction id set here replaces
        /// whatever the form showed before.
        /// </summary>
        private void DoShowInteractionAttributesForm(long interactionId)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                TrackerAttributesForm.GetInstance().InteractionId = interactionId;
                TrackerAttributesForm.GetInstance().StartPosition = FormStartPosition.CenterParent;

                // Shown modeless and owned by the main form, so this returns right away and the
                // handler does not wait for the user.
                TrackerAttributesForm.GetInstance().Show(PrimeForm.Form);
            }
        }

        /// <summary>
        /// The OK handler reads InteractionId and ResolveCriteria back from this same shared form
        /// instance, so both must be set before the form is shown.
        /// </summary>
        private void DoSimpleFindAndResolveInteraction(long interactionId, TrackerResolveByCriteria trackerResolveByCriteria)
        {
            try
            {
                ResolveInteractionSingleCriteriaForm.GetInstance().InteractionId = interactionId;
                ResolveInteractionSingleCriteriaForm.GetInstance().ResolveCriteria = trackerResolveByCriteria;
                ResolveInteractionSingleCriteriaForm.GetInstance().StartPosition = FormStartPosition.CenterParent;
                
                // A failure while setting up or showing the form is traced and reported as a
                // warning box, and nothing is resolved.
                ResolveInteractionSingleCriteriaForm.GetInstance().Show(PrimeForm.Form);
            }
            catch (Exception ex)
            {
                TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while initializing and displaying the ResolveInteractionSingleCriteriaForm form.");
                LocalizedMessageBox.Show(PrimeForm.Form, Resources.ErrorDisplayingResolutionForm, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// The wizard is created only when the field is null; the field is set back to null in the
        /// FormClosed handler.
        /// </summary>
        private void DoAdvancedFindAndResolveInteraction(long interactionId)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                //Only handle one window at a time.
                if (_AdvancedFindForm == null)
                {
                    try
                    {
                        _AdvancedFindForm = new FindContactWizardForm(true);
                        // The interaction id is stored in Tag as a boxed long; the close handler
                        // unboxes it with a (long) cast, so Tag must keep that exact type.
                        _AdvancedFindForm.Tag = interactionId;
                        _AdvancedFindForm.StartPosition = FormStartPosition.CenterParent;
                        // The FormClosed handler does the actual resolving and also clears the
                        // field, which allows the next wizard to open.
                        _AdvancedFindForm.FormClosed += new FormClosedEventHandler(_AdvancedFindForm_FormClosed);

                        _AdvancedFindForm.Show(PrimeForm.Form);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while initializing and displaying the FindContactWizardForm form.");
                        LocalizedMessageBox.Show(PrimeForm.Form, Resources.ErrorDisplayingAdvancedFindForm, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a SearchIndividualsFilter from the criteria chosen on the shared form and starts
        /// a find-contact resolution for that form's interaction id.
        /// </summary>
        void ResolveInteractionSingleCriteriaForm_OkButtonClicked(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    string testString = ResolveInteractionSingleCriteriaForm.GetInstance().CriteriaValue;
                    SearchIndividualsFilter filter = new SearchIndividualsFilter();

                    TraceTopics.TrackerPlugin.note("Creating filter based on criteria set in ResolveInteractionSingleCriteriaForm.");

                    TrackerResolveByCriteria criteria = ResolveInteractionSingleCriteriaForm.GetInstance().ResolveCriteria;

                    // Application id and tracker attribute criteria fill in properties on the base
                    // filter; any criteria value not handled below leaves the filter with no
                    // fields set.
                    if (criteria == TrackerResolveByCriteria.ApplicationId)
                    {
                        TraceTopics.TrackerPlugin.status("Filtering by Application Id.");
                        filter.ApplicationId = ResolveInteractionSingleCriteriaForm.GetInstance().CriteriaValue;
                        TraceTopics.TrackerPlugin.status("Application Id is {}.", filter.ApplicationId);
                    }
                    else if (criteria == TrackerResolveByCriteria.TrackerAttribute)
                    {
                        TraceTopics.TrackerPlugin.status("Filtering by Attribute name and value.");
                        filter.TrackerAttributeName = ResolveInteractionSingleCriteriaForm.GetInstance().TrackerAttributeName;
                        filter.TrackerAttributeValue = ResolveInteractionSingleCriteriaForm.GetInstance().CriteriaValue;
                        TraceTopics.TrackerPlugin.status("Attribute name is \"{}\".  Attribute value is \"{}\"", filter.TrackerAttributeName, filter.TrackerAttributeValue);
                    }
                    else if (criteria == TrackerResolveByCriteria.ExternalId)
                    {
                        TraceTopics.TrackerPlugin.status("Filtering by External Id.");
                        // For an external id, the filter is replaced with a
                        // SearchIndividualsByExternalIdFilter built from the entered value, so the
                        // filter has the subclass type.
                        filter = new SearchIndividualsByExternalIdFilter(ResolveInteractionSingleCriteriaForm.GetInstance().CriteriaValue);
                        TraceTopics.TrackerPlugin.status("External Id is {}.", filter.ToString());
                    }

                    TraceTopics.TrackerPlugin.note("Creating resolver object now.");
                    // The interaction id is read back from the form, so it is whatever
                    // DoSimpleFindAndResolveInteraction last set.
                    FindContactInteractionResolver resolver = new FindContactInteractionResolver(ResolveInteractionSingleCriteriaForm.GetInstance().InteractionId, filter);
                    TraceTopics.TrackerPlugin.status("Performing resolution now.");
                    // Exceptions thrown while building the filter or the resolver, or while
                    // starting ResolveAsync, are caught below and reported as a resolution error.
                    resolver.ResolveAsync();
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught an exception in ResolveInteractionSingleCriteriaForm_OkButtonClicked while initializing resolution criteria or while resolving.");
                    LocalizedMessageBox.Show(PrimeForm.Form, Resources.ErrorResolvingInteraction, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Dispatches on the click's action type; each branch first checks whether its form is
        /// already open, so a second click does not open a second copy.
        /// </summary>
        void TrackerMenuItemActionManager_TrackerMenuItemClicked(object sender, TrackerMenuItemClickEventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                // A null event argument is ignored without any trace.
                if (e != null)
                {
                    TraceTopics.TrackerPlugin.status("Action type is {}.", e.ActionType.ToString());

                    switch (e.ActionType)
                    {
                        case TrackerMenuItemActionType.QuickAddContact:
                            //Don't need to open the QuickAddContactForm if the form is already open.
                            if (!QuickAddContactForm.GetInstance().Visible)
                            {
                                // The resolver is constructed from the event's interaction id and
                                // remote address, id and name, and is not referenced afterward.
                                AddContactInteractionResolver resolver = new AddContactInteractionResolver(e.InteractionId, e.RemoteAddress, e.RemoteId, e.RemoteName);
                            }
                            break;
                        case TrackerMenuItemActionType.ResolveInteraction:
                            // An AdvancedFind criteria goes to the wizard. This check repeats the
                            // null guard inside DoAdvancedFindAndResolveInteraction.
                            if (e.ResolveByCriteria == TrackerResolveByCriteria.AdvancedFind)
                            {
                                if (_AdvancedFindForm == null)
                                {
                                    DoAdvancedFindAndResolveInteraction(e.InteractionId);
                                }
                            }
                            else if (!ResolveInteractionSingleCriteriaForm.GetInstance().Visible)
                            {
                                DoSimpleFindAndResolveInteraction(e.InteractionId, e.ResolveByCriteria);
                            }
                            break;
                        case TrackerMenuItemActionType.ShowInteractionProperties:
                            //Don't need to open the TrackerAttributesForm if the form is already open.
                            if (!TrackerAttributesForm.GetInstance().Visible)
                            {
                                DoShowInteractionAttributesForm(e.InteractionId);
                            }
                            break;
                        default:
                            // Unknown action types are only logged as a warning.
                            TraceTopics.TrackerPlugin.warning("TrackerMenuItemActionType {} not supported.", e.ActionType);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves only when the user closed the wizard with an OK result; any other close just
        /// clears the field below.
        /// </summary>
        void _AdvancedFindForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                if (_AdvancedFindForm != null && e.CloseReason == CloseReason.UserClosing && _AdvancedFindForm.DialogResult == DialogResult.OK)
                {
                    // If the Tag cast fails, the error is shown, but execution continues with
                    // interactionId still 0.
                    long interactionId = 0;

                    try
                    {
                        interactionId = (long)_AdvancedFindForm.Tag;
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Could not extract interactionId from FindContactWizardForm tag.  NOT resolving interaction.");
                        LocalizedMessageBox.Show(PrimeForm.Form, Resources.ErrorResolvingInteraction, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // A new Individual is filled from the wizard's selection with id, first name
                    // and last name; the middle name is set to empty and IsPrivate to false.
                    Individual individual = new Individual();


                    // If the wizard returned no individual, nothing is resolved even though OK was
                    // pressed.
                    if (_AdvancedFindForm.Individual != null)
                    {
                        individual.IndividualId = _AdvancedFindForm.Individual.Id;
                        individual.FirstName = _AdvancedFindForm.Individual.FirstName;
                        individual.LastName = _AdvancedFindForm.Individual.LastName;
                        individual.MiddleName = String.Empty;
                        individual.IsPrivate = false;

                        try
                        {
                            TraceTopics.TrackerPlugin.status("Resolving interaction with Id \"{}\" to individual with Id \"{}\"", interactionId, individual.IndividualId);
                            // Starts resolving the interaction to the chosen individual; failures
                            // in construction or in starting are traced and shown as a warning.
                            ContactInteractionResolver resolver = new ContactInteractionResolver(interactionId, individual);
                            resolver.ResolveAsync();
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while resolving from advanced find.");
                            LocalizedMessageBox.Show(PrimeForm.Form, Resources.ErrorResolvingInteraction, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }

                TraceTopics.TrackerPlugin.status("Resetting _AdvancedFindForm to null.");
                // Runs on every close regardless of the outcome above, so a later AdvancedFind
                // click can open a new wizard.
                _AdvancedFindForm = null;
            }
        }
    }
}
