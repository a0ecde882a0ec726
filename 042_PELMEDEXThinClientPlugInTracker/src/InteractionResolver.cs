using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// A class to handle resolution tasks that need to be done in preparation
    /// for an opened call wrap-up form (a <see cref="WrapUpEditForm"/>).
    /// </summary>
    public abstract class InteractionResolver
    {
        /// <summary>
        /// The Id of the interaction to resolve.
        /// </summary>
        protected Int64 _InteractionId;

        /// <summary>
        /// The individual to resolve the interaction against.
        /// </summary>
        protected Individual _Individual;

        /// <summary>
        /// Used for performing asynchronous resolution of an interaction for
        /// the _InteractionId to a contact represented by _Individual.
        /// </summary>
        protected TrackerSearch _TrackerSearch;

        /// <summary>
        /// Raised when the resolution process is done.
        /// </summary>
        public event EventHandler<ResolutionCompletedEventArgs> ResolutionCompleted;

        /// <summary>
        /// Initializes a new instance of the InteractionResolver class.
        /// </summary>
        /// <param name="interactionId">
        /// The Id of the interaction to resolve.
        /// </param>
        public InteractionResolver(Int64 interactionId)
        {
            // Each resolver is tied to one interaction id for its whole life.
            _InteractionId = interactionId;
            // The search object is created from the session current at construction time and is
            // used for both the contact searches and the final resolve.
            _TrackerSearch = new TrackerSearch(ConnManager.IceLibSession);
        }

        /// <summary>
        /// Gets or sets the Individual to resolve an interaction to.
        /// </summary>
        public Individual Individual
        {
            get { return _Individual; }
            set { _Individual = value; }
        }

        /// <summary>
        /// A method to perform tasks that need to be done synchronously prior
        /// to the execution of <see cref="Resolve"/>.
        /// </summary>
        protected virtual void PerformPreResolveSynchronousTasks()
        {
            // No tasks to perform in a synchronous fashion.
        }

        /// <summary>
        /// A method to perform tasks that need to be done asynchronously prior
        /// to the execution of <see cref="Resolve"/>.
        /// </summary>
        protected virtual void PerformPreResolveAsynchronousTasks()
        {
            // No tasks to perform in an asynchronous fashion.
        }

        /// <summary>
        /// Resolve the interaction to a contact asynchronously.
        /// </summary>
        public void ResolveAsync()
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                // Runs on the calling thread before the background work starts, so it can use
                // state that belongs to the caller's thread.
                PerformPreResolveSynchronousTasks();

                // Start working in the new thread.
                System.Windows.Forms.MethodInvoker d = new System.Windows.Forms.MethodInvoker(DoWork);
                // The invoker is passed as the async state so the completion callback can call
                // EndInvoke on the same delegate. The callback runs on a background thread, not
                // the UI thread.
                d.BeginInvoke(DoWorkCompleted, d);
            }
        }

        /// <summary>
        /// Called by the execution of the MethodInvoker on which BeginInvoke
        /// is called to allows the asynchronous execution of
        /// <see cref="Resolve"/> to be completed.
        /// </summary>
        /// <param name="result">
        /// The status of the asynchronous execution.
        /// </param>
        private void DoWorkCompleted(IAsyncResult result)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                // The result and the invoker are checked before EndInvoke. If either is missing,
                // completion is not signalled.
                if (result != null)
                {
                    System.Windows.Forms.MethodInvoker d = result.AsyncState as System.Windows.Forms.MethodInvoker;

                    // DoWork catches its own exceptions, so EndInvoke here does not rethrow them,
                    // and completion is always signalled once the invoker is found.
                    if (d != null)
                    {
                        // done with asyncronous invocation of esolution.
                        d.EndInvoke(result);

                        // Resolution is completed.
                        OnResolutionCompleted();
                    }
                }
            }
        }

        /// <summary>
        /// Work to be done asynchronously when the class' ResolveAsync method
        /// is called.
        /// </summary>
        private void DoWork()
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                try
                {
                    // A failure in the pre-resolve step is only logged. Resolve still runs and
                    // skips the work if no Individual was set.
                    PerformPreResolveAsynchronousTasks();
                }
                catch (Exception prerexc)
                {
                    TraceTopics.TrackerPlugin.exception(prerexc, "Caught an exception while executing DoPreResolveAsynchronousWork().");
                }

                try
                {
                    // Runs after the pre-resolve step, which for a search resolver is where the
                    // Individual gets chosen.
                    Resolve();
                }
                catch (Exception rexc)
                {
                    TraceTopics.TrackerPlugin.exception(rexc,
                        "Caught an exception while attempting to resolve interaction with Id {}.",
                        _InteractionId.ToString());

                    // A message box must be shown on the UI thread. Invoke blocks this worker
                    // until the user dismisses it.
                    PrimeForm.Form.Invoke((MethodInvoker)delegate
                    {
                        LocalizedMessageBox.Show(PrimeForm.Form, 
                            Resources.ErrorResolvingInteraction,
                            Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    });
                }
            }
        }

        /// <summary>
        /// Performs the actual resolution of the interaction.
        /// </summary>
        private void Resolve()
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                // A null Individual means no contact was chosen, for example after a search with
                // no match or after the user cancelled the picker. Nothing is resolved in that
                // case.
                if (_Individual != null)
                {
                    TraceTopics.TrackerPlugin.status("Resolving Individual \"{} {}\" with Individual Id: {} to Interaction with id {}.", 
                        _Individual.FirstName, _Individual.LastName, _Individual.IndividualId, _InteractionId);

                    // The interaction is resolved to contact data built from the current
                    // Individual.
                    _TrackerSearch.ResolveInteraction(new InteractionId(_InteractionId), ConvertIndividualToRwpInfo(), true);
                }
                else
                {
                    TraceTopics.TrackerPlugin.status("Not performing contact resolution because _Individual was null.");
                }
            }
        }

        /// <summary>
        /// A method to convert an Individual into a
        /// <see cref="ReverseWhitepagesInfo"/> object to use during
        /// resolution.
        /// </summary>
        /// <returns>
        /// An instance of <see cref="ReverseWhitepagesInfo"/> filled with
        /// data from the Individual to use as resolution criteria.
        /// </returns>
        /// <remarks>
        /// Creates a ReverseWhitepagesInfo with the appropriate data from the
        /// Individual.  When resolving to an Individual, this is actually done
        /// through ReverseWhitepages.  When resolving to a BizCard, it is not
        /// necessary since it is never sent to ReverseWhitepages.  However,
        /// one can create a ReverseWhitepages info from an IndividualView
        /// object as was necessitated by the fix for TECH146842.
        /// </remarks>
        private ReverseWhitepagesInfo ConvertIndividualToRwpInfo()
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                ReverseWhitepagesInfo rwpInfo = new ReverseWhitepagesInfo();

                if (_Individual != null)
                {
                    TraceTopics.TrackerPlugin.status("Individual NOT null.  Converting Individual to RwpInfo.");

                    rwpInfo.IndividualInfo.IndividualId = _Individual.IndividualId;
                    // A missing type id is sent as 0.
                    rwpInfo.IndividualInfo.IndividualTypeId = _Individual.IndividualTypeId ?? 0;
                    rwpInfo.IndividualInfo.FirstName = _Individual.FirstName;
                    rwpInfo.IndividualInfo.MiddleName = _Individual.MiddleName;
                    rwpInfo.IndividualInfo.LastName = _Individual.LastName;


                    rwpInfo.GeneralInfo.IsPrivate = _Individual.IsPrivate;

                    // The display name is first and last name in the resource format, trimmed. For
                    // example, a contact with no first name does not start with a space.
                    rwpInfo.GeneralInfo.DisplayName =
                        String.Format(Resources.IndividualDisplayNameFormatWithoutOrganization,
                        _Individual.FirstName, _Individual.LastName).Trim();

                    TraceTopics.TrackerPlugin.status(
                        "Converted Individual to RwpInfo. " +
                        "Individul Id: {} " +
                        "Individual Type Id: {} " +
                        "First Name: {} " +
                        "Middle Name: {} " +
                        "Last Name: {} " +
                        "Display Name: {}",
                        rwpInfo.IndividualInfo.IndividualId,
                        rwpInfo.IndividualInfo.IndividualTypeId,
                        rwpInfo.IndividualInfo.FirstName,
                        rwpInfo.IndividualInfo.MiddleName,
                        rwpInfo.IndividualInfo.LastName,
                        rwpInfo.GeneralInfo.DisplayName);
                }
                else
                {
                    TraceTopics.TrackerPlugin.status("Individual was null.  NOT converting to RwpInfo.");
                }

                // Returns an empty info object when there is no Individual. Resolve never reaches
                // that case because it checks first.
                return rwpInfo;
            }
        }

        /// <summary>
        /// Raises the ResolutionCompleted event for interested listeners.
        /// </summary>
        private void OnResolutionCompleted()
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                // The event goes out whenever an Individual is set, even if Resolve logged an
                // exception, so listeners cannot take it as proof that the link was saved. It is
                // raised on a background thread.
                if (_Individual != null)
                {
                    ResolutionCompleted.Raise(this, new ResolutionCompletedEventArgs(_InteractionId, _Individual));
                }
                else
                {
                    TraceTopics.TrackerPlugin.warning("Not raising ResolutionCompleted event because _Individual was null.");
                }
            }
        }
    }

    /// <summary>
    /// A class to handle resolution tasks for a Contact that has been
    /// specified for an interaction.
    /// </summary>
    public class ContactInteractionResolver : InteractionResolver
    {
        /// <summary>
        /// Initializes a new instance of the ContactInteractionResolver class.
        /// </summary>
        /// <param name="interactionId">
        /// The Id of the interaction to resolve.
        /// </param>
        /// <param name="individual">
        /// The Individual to resolve the interaction against.
        /// </param>
        public ContactInteractionResolver(Int64 interactionId, Individual individual)
            : base(interactionId)
        {
            // A direct resolver must start with an Individual, because no pre-resolve step
            // supplies one.
            Guard.ArgumentNotNull(individual, "individual");

            Individual = individual;
        }

    }

    /// <summary>
    /// A class to handle resolution tasks for a Contact that has not been
    /// specified for an interaction and must be searched for in addition to
    /// being resolved.  A contact will be searched for until exactly one
    /// contact has been found that matches what was passed in the constructor.
    /// If more than one matching contact is found, a list of those contacts
    /// is presented to the user to allow one of them to be picked.  At that
    /// point, resolution of the interaction to the selected contact will be
    /// pursued.
    /// </summary>
    public class FindContactInteractionResolver : InteractionResolver
    {
        /// <summary>
        /// Used to formulate search criteria for the call being wrapped up.
        /// </summary>
        private SearchIndividualsFilter _SearchFilter;

        /// <summary>
        /// Initializes a new instance of the FindContactInteractionResolver class.
        /// </summary>
        /// <param name="interactionId">
        /// The Id of the interaction to resolve.
        /// </param>
        /// <param name="searchFilter">
        /// The filter used to search for the contact to resolve the interaction against.
        /// </param>
        public FindContactInteractionResolver(Int64 interactionId, SearchIndividualsFilter searchFilter)
            : base(interactionId)
        {
            // The filter is kept and changed in place during the search, so the caller's filter
            // object ends up in its public-search state.
            Guard.ArgumentNotNull(searchFilter, "searchFilter");

            _SearchFilter = searchFilter;
        }

        /// <summary>
        /// A method to perform tasks that need to be done asynchronously prior
        /// to the execution of <see cref="Resolve"/>.
        /// </summary>
        protected override void PerformPreResolveAsynchronousTasks()
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                System.Windows.Forms.MethodInvoker showListCandidatesMethodInvoker = null;
                {
                    Collection<Individual> selectedIndividuals;

                    // Combine both private and public searches
                    try
                    {
                        // The private search is limited to the signed-in user's own contacts.
                        _SearchFilter.Private = PrivateType.Private;
                        _SearchFilter.OwnerId = ConnManager.IceLibSession.UserId;
                        Collection<IndividualView> privateIndividuals = _TrackerSearch.SearchIndividuals(_SearchFilter);
                        // The same filter is reused for the public search. Only the private flag
                        // changes, and the owner id set above stays on the filter.
                        _SearchFilter.Private = PrivateType.Public;
                        Collection<IndividualView> publicIndividuals = _TrackerSearch.SearchIndividuals(_SearchFilter);

                        // Private matches come first in the combined list, and each result is
                        // marked with its origin.
                        selectedIndividuals = ConvertSearchResults(privateIndividuals, publicIndividuals);
                    }
                    catch (Exception exc)
                    {
                        TraceTopics.TrackerPlugin.exception(exc, "Caught an exception while attempting to find the contact to resolve to.  Interaction Id: {}.", _InteractionId.ToString());

                        PrimeForm.Form.Invoke((MethodInvoker)delegate
                        {
                            LocalizedMessageBox.Show(PrimeForm.Form,
                                Resources.ErrorSearchingContactBeforeResolve,
                                Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        });
                        
                        // On search failure, no Individual is set, so Resolve skips the
                        // interaction and no completion event is raised.
                        return;
                    }

                    // Applications should resolve to a single contact matching the criteria.
                    // Check the results, we only want one contact.
                    if (selectedIndividuals.Count == 0)
                    {
                        // No match leaves Individual unset, so nothing is resolved.
                        TraceTopics.TrackerPlugin.warning("No contact was found.  Not resolving interaction {}", _InteractionId.ToString());

                        PrimeForm.Form.Invoke((MethodInvoker)delegate
                        {
                            LocalizedMessageBox.Show(PrimeForm.Form,
                                Resources.NoContactFoundToResolveTo,
                                Resources.ErrorCaptionTrackerAlert, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        });
                    }
                    else if (selectedIndividuals.Count > 1)
                    {
                        // Invoke runs the picker on the UI thread and blocks this worker until the
                        // dialog closes. That way the Individual is set before Resolve runs.
                        PrimeForm.Form.Invoke(showListCandidatesMethodInvoker ??
                            (showListCandidatesMethodInvoker = new System.Windows.Forms.MethodInvoker(
                                () =>
                                {
                                    // The picker is built on the UI thread because it is a form.
                                    MultipleResolutionCandidatesFoundForm form =
                                        new MultipleResolutionCandidatesFoundForm(selectedIndividuals);

                                    form.StartPosition = FormStartPosition.CenterParent;

                                    // If the picker is cancelled, Individual stays unset and the
                                    // interaction is not resolved.
                                    if (form.ShowDialog(PrimeForm.Form) == DialogResult.OK)
                                    {
                                        Individual = form.Individual;
                                    }
                                }
                                )));
                    }
                    else
                    {
                        // Exactly one match is resolved without asking the user.
                        if (selectedIndividuals[0] != null)
                        {
                            // Save the Individual to resolve to.
                            Individual = selectedIndividuals[0];

                            // Now allow any other processing in the subclass.
                            base.PerformPreResolveAsynchronousTasks();
                        }
                        else
                        {
                            TraceTopics.TrackerPlugin.warning("individual was null after search.  Not resolving interaction {}", _InteractionId.ToString());

                            PrimeForm.Form.Invoke((MethodInvoker)delegate
                            {
                                LocalizedMessageBox.Show(PrimeForm.Form, Resources.ErrorAddingBusinessEmail);
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts the lists of private and public search results of
        /// IndividualView objects to a Collection of Individual objects
        /// preserving whether the Individual is private or not.
        /// </summary>
        /// <param name="privateIndividuals">
        /// A list of private IndividualView objects.
        /// </param>
        /// <param name="publicIndividuals">
        /// A list of public IndividualView objects.
        /// </param>
        /// <returns>
        /// A Collection of Individual objects combining the private and public
        /// search results with the Individuals from the private search results
        /// appearing first in the list.
        /// </returns>
        private Collection<Individual> ConvertSearchResults(
            Collection<IndividualView> privateIndividuals,
            Collection<IndividualView> publicIndividuals)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                // Both lists must be non-null. An empty list is allowed and adds nothing.
                Guard.ArgumentNotNull(privateIndividuals, "privateIndividuals");
                Guard.ArgumentNotNull(publicIndividuals, "publicIndividuals");

                Collection<Individual> individuals = new Collection<Individual>();

                foreach (IndividualView iv in privateIndividuals)
                {
                    Individual ind = ConvertIndividualViewToIndividual(iv);
                    // The private flag comes from which search found the contact, because the view
                    // carries no such flag. It later sets IsPrivate in the resolve data.
                    ind.IsPrivate = true;
                    individuals.Add(ind);
                }

                // A contact returned by both searches appears twice, once as private and once as
                // public, and the two copies count as separate candidates.
                foreach (IndividualView iv in publicIndividuals)
                {
                    Individual ind = ConvertIndividualViewToIndividual(iv);
                    ind.IsPrivate = false;
                    individuals.Add(ind);
                }

                return individuals;
            }
        }

        /// <summary>
        /// Converts an IndividualView to an Individual.
        /// </summary>
        /// <param name="individualView">
        /// An IndividualView to be used to create an Individual.
        /// </param>
        /// <returns>
        /// An Individual with the IndividualView's data in it.
        /// </returns>
        private Individual ConvertIndividualViewToIndividual(IndividualView individualView)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                Guard.ArgumentNotNull(individualView, "individualView");

                // Only names, the id and the organization are copied. Other Individual fields keep
                // their defaults, such as a null type id, which resolves as 0.
                Individual individual = new Individual() 
                {
                    FirstName      = individualView.FirstName,
                    IndividualId   = individualView.Id,
                    LastName       = individualView.LastName,
                    OrganizationId = individualView.OrganizationName,
                };

                return individual;
            }
        }
    }
}
