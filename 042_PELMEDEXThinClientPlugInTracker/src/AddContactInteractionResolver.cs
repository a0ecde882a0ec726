/*
 * Resolves an interaction to a contact created on the spot. The constructor opens the shared Quick
 * Add form without waiting for it. The resolver's OK handler copies the entered individual, phone,
 * e-mail and attributes into fields and then calls the base class's ResolveAsync. The overridden
 * pre-resolve hook first writes the individual to Tracker and only then adds the phone, e-mail and
 * attributes under the id that insert returned. Failures are logged and shown in a message box run
 * on the main form's thread; a failed individual insert stops all later steps, while a failed
 * phone or e-mail insert does not.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.Windows.Forms;


namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// The <see cref="AddContactInteractionResolver" /> is an <see cref="InteractionResolver" />
    /// that resolves an <see cref="Interaction" /> to a new <see cref="Individual" /> after
    /// presenting the user with a "Quick Add" contact form.  If the user provides enough
    /// information, a new contact is created in IceLib before the interaction is resolved to it.
    /// </summary>
    public class AddContactInteractionResolver
        : InteractionResolver
    {
        #region Private Fields

        /// <summary>
        /// Created per resolver from the desktop's IceLib session and used for the individual and
        /// both addresses; attributes are written through TrackerPlugIn.TrackerUser instead.
        /// </summary>
        private TrackerUser _TrackerUser;
        
        /// <summary>
        /// The remote party's details are handed to the shared form through SetData and are not
        /// read again here.
        /// </summary>
        private string _RemoteAddress;
        private string _RemoteId;
        private string _RemoteName;

        /// <summary>
        /// Built in the OK handler from the form's values; their IndividualId is overwritten after
        /// AddIndividual succeeds, because the id it returns is what links them to the new contact.
        /// </summary>
        private IndividualInteractionAddress _BusinessPhone;
        private IndividualInteractionAddress _BusinessEmail;
        /// <summary>
        /// The OK handler currently attached to the shared form, if any.
        /// </summary>
        private static EventHandler<EventArgs> _ActiveOkHandler;
        /// <summary>
        /// Reference taken from the form when OK is clicked; null or an empty collection means no
        /// attributes are written.
        /// </summary>
        private Collection<TrackerAttribute> _ContactAttributes;
        #endregion

        #region Constructors

        /// <summary>
        /// Showing the form is the last step, so every field the OK handler relies on is set first.
        /// Show is non-modal, so the constructor returns before the user acts and the rest of the
        /// work happens in the OK handler.
        /// </summary>
        public AddContactInteractionResolver(long interactionId, string remoteAddress, string remoteId, string remoteName)
            : base(interactionId)
        {
            _TrackerUser = new TrackerUser(PELMEDEX.ThinClient.Desktop.ConnManager.IceLibSession);

            _RemoteAddress = remoteAddress;
            _RemoteId = remoteId;
            _RemoteName = remoteName;

            ShowQuickAddForm();
        }

        #endregion

        #region Private Methods

        #region Form Handling
        private void ShowQuickAddForm()
        {
            // Static scope tracing
            using (TraceTopics.TrackerPlugin.scope())
            {
                // The form is one shared instance, so the static field tracks the single handler
                // attached to it. Detaching the previous resolver's handler before attaching this
                // one means OK resolves only the newest interaction, and an earlier resolver whose
                // form was taken over never gets its callback.
                if (_ActiveOkHandler != null)
                {
                    QuickAddContactForm.GetInstance().OkButtonClicked -= _ActiveOkHandler;
                }
                _ActiveOkHandler = new EventHandler<EventArgs>(QuickAddContactForm_OkButtonClicked);
                QuickAddContactForm.GetInstance().OkButtonClicked += _ActiveOkHandler;

                QuickAddContactForm.GetInstance().StartPosition = FormStartPosition.CenterParent;
                QuickAddContactForm.GetInstance().SetData(_InteractionId, _RemoteAddress, _RemoteId, _RemoteName);

                QuickAddContactForm.GetInstance().Show(PrimeForm.Form);
            }
        }
        #endregion
        #region Tracker Handling
        private void AddContactToTracker()
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                // Add the new Individual
                if (Individual != null)
                {
                    try
                    {
                        // AddIndividual returns the new id, which is stored on the object so the
                        // address and attribute steps below can reference it.
                        Individual.IndividualId = _TrackerUser.AddIndividual(Individual);
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while adding the contact to Tracker.");

                        // Control.Invoke runs the message box on the thread that owns the main
                        // form and blocks until it is dismissed, so it works even when this hook
                        // runs on a worker thread.
                        PrimeForm.Form.Invoke(new MethodInvoker(() => LocalizedMessageBox.Show(PrimeForm.Form,
                                                      Resources.ErrorAddingContact,
                                                      Resources.ErrorCaptionTrackerError,
                                                      MessageBoxButtons.OK,
                                                      MessageBoxIcon.Warning)));
                        // Clearing the individual makes the base resolve skip, so the interaction
                        // is not linked to a contact that was never saved.
                        Individual = null;
                        // Returning here skips the phone, e-mail and attribute steps, since they
                        // all need a stored individual.
                        return;
                    }

                    // Add the business phone
                    if (_BusinessPhone != null && !String.IsNullOrEmpty(_BusinessPhone.Value))
                    {
                        // A null address or an empty value takes the else branch and is only
                        // logged.
                        try
                        {
                            TraceTopics.TrackerPlugin.status("Adding business phone: {} for new contact.", _BusinessPhone.Value);
                            _BusinessPhone.IndividualId = Individual.IndividualId;

                            // A failure here is reported but does not stop the e-mail and
                            // attribute steps.
                            _TrackerUser.AddIndividualInteractionAddress(_BusinessPhone);
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while adding the business phone.");

                            PrimeForm.Form.Invoke(new MethodInvoker(() => LocalizedMessageBox.Show(PrimeForm.Form,
                                                              Resources.ErrorAddingBusinessPhone,
                                                              Resources.ErrorCaptionTrackerError,
                                                              MessageBoxButtons.OK,
                                                              MessageBoxIcon.Warning)));
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.status("Not adding business phone for new contact becuase it was not specified.");
                    }

                    // Add the business email
                    if (_BusinessEmail != null && !String.IsNullOrEmpty(_BusinessEmail.Value))
                    {
                        try
                        {
                            TraceTopics.TrackerPlugin.status("Adding business e-mail: {} for new contact.", _BusinessEmail.Value);
                            _BusinessEmail.IndividualId = Individual.IndividualId;

                            // A failure here is reported but does not stop the attribute step.
                            _TrackerUser.AddIndividualInteractionAddress(_BusinessEmail);
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while adding the business e-mail address.");

                            PrimeForm.Form.Invoke(new MethodInvoker(() => LocalizedMessageBox.Show(PrimeForm.Form,
                                                          Resources.ErrorAddingBusinessEmail,
                                                          Resources.ErrorCaptionTrackerError,
                                                          MessageBoxButtons.OK,
                                                          MessageBoxIcon.Warning)));
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.status("Not adding business e-mail for new contact becuase it was not specified.");
                    }

                    // Add the individual's attribute(s)
                    if (Individual != null)
                    {
                        TraceTopics.TrackerPlugin.status("Adding the attributes for individual with Id: {}", Individual.IndividualId);

                        try
                        {
                            // A null collection and an empty collection both only log and write
                            // nothing.
                            if (_ContactAttributes != null && _ContactAttributes.Count > 0)
                            {
                                foreach (TrackerAttribute contactAttribute in _ContactAttributes)
                                {
                                    // Every attribute gets the new id, including those skipped
                                    // below because their value is empty.
                                    contactAttribute.TrackerEntityId = Individual.IndividualId;

                                    if (!string.IsNullOrEmpty(contactAttribute.Value))
                                    {
                                        // One try covers the whole loop, so an exception on one
                                        // attribute leaves the later ones unwritten.
                                        TrackerPlugIn.TrackerUser.AddUpdateIndividualTrackerAttribute(contactAttribute);
                                    }
                                }
                            }
                            else
                            {
                                TraceTopics.TrackerPlugin.status("Not adding individual attributes for new contact becuase none were specified.");
                            }
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.TrackerPlugin.exception(ex, "An error occurred while adding attributes for Contact {} {} with id {}", Individual.FirstName, Individual.LastName, Individual.IndividualId);

                            PrimeForm.Form.Invoke(new MethodInvoker(() => LocalizedMessageBox.Show(PrimeForm.Form,
                                                          Resources.ErrorAddingContactAttribute,
                                                          Resources.ErrorCaptionTrackerError,
                                                          MessageBoxButtons.OK,
                                                          MessageBoxIcon.Warning)));
                        }
                    }
                }
                else
                {
                    // We never added the Individual
                    TraceTopics.TrackerPlugin.status("Not adding contact to Tracker database because the Individual object was null.");
                }

            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Detaching first means a second OK click on the shared form cannot resolve this
        /// interaction twice. Delegate removal matches by target and method, so this new delegate
        /// removes the one attached in ShowQuickAddForm.
        /// </summary>
        private void QuickAddContactForm_OkButtonClicked(object sender, EventArgs e)
        {
            using (TraceTopics.TrackerPlugin.scope())
            {
                QuickAddContactForm.GetInstance().OkButtonClicked -= new EventHandler<EventArgs>(QuickAddContactForm_OkButtonClicked);

                // If the form returns no individual, the handler ends without resolving and the
                // address and attribute fields stay unset.
                Individual = QuickAddContactForm.GetInstance().Individual;
                if (Individual != null)
                {
                    // These are not currently displayed on the UI, but need to be set explicitly, else defaults will be set to true
                    Individual.IsPrivate = false;
                    Individual.IsActive = true;

                    _ContactAttributes = QuickAddContactForm.GetInstance().ContactAttributes;

                    // The IndividualId copied here is the form individual's value before
                    // insertion; AddContactToTracker replaces it. The phone is marked as the
                    // default address and the e-mail is not.
                    _BusinessPhone = new IndividualInteractionAddress();
                    _BusinessPhone.IndividualId = Individual.IndividualId;
                    _BusinessPhone.Value = QuickAddContactForm.GetInstance().NormalizedBusinessPhone;
                    _BusinessPhone.InteractionAddressTypeId = TrackerPlugIn.PhoneInteractionAddressTypeId;
                    _BusinessPhone.InteractionAddressSubtypeId = TrackerPlugIn.BusinessInteractionAddressSubtypeId;
                    _BusinessPhone.IsDefault = true;

                    _BusinessEmail = new IndividualInteractionAddress();
                    _BusinessEmail.IndividualId = Individual.IndividualId;
                    _BusinessEmail.Value = QuickAddContactForm.GetInstance().BusinessEmail;
                    _BusinessEmail.InteractionAddressTypeId = TrackerPlugIn.EmailInteractionAddressTypeId;
                    _BusinessEmail.InteractionAddressSubtypeId = TrackerPlugIn.BusinessInteractionAddressSubtypeId;
                    _BusinessEmail.IsDefault = false;

                    try
                    {
                        // Exceptions that ResolveAsync throws before it returns are caught here
                        // and reported.
                        ResolveAsync();
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.TrackerPlugin.exception(ex, "Caught an exception while resolving the interaction to the new contact.");

                        PrimeForm.Form.Invoke(new MethodInvoker(() => LocalizedMessageBox.Show(PrimeForm.Form,
                                                      Resources.ErrorResolvingInteraction,
                                                      Resources.ErrorCaptionTrackerError,
                                                      MessageBoxButtons.OK,
                                                      MessageBoxIcon.Warning)));
                    }
                }
            }
        }
        #endregion
        #endregion

        #region InteractionResolver Overrides
        /// <summary>
        /// Right before resolving the <see cref="Interaction" />, create the new <see cref="Individual" />.
        /// </summary>
        protected override void PerformPreResolveAsynchronousTasks()
        {
            // Autotrace
            using (TraceTopics.TrackerPlugin.scope())
            {
                // With no individual, nothing is added and the base pre-resolve step is skipped as
                // well. The base step runs after AddContactToTracker so the contact exists before
                // the interaction is resolved to it.
                if (Individual != null)
                {
                    // Individual is read again after this call, because AddContactToTracker sets
                    // it to null when the insert fails.
                    AddContactToTracker();

                    base.PerformPreResolveAsynchronousTasks();
                }
            }
        }
        #endregion
    }
}
