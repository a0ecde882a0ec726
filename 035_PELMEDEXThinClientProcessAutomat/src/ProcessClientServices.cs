/*
 * Keeps one process-automation service object per session, created on first request through
 * TryGetInstance and stored in a shared tracker. The object owns the available-process,
 * viewable-process and form controllers; when its WatchHelper raises StartWatching or
 * StopWatching, it starts or stops both process controllers. AddInteractionId and
 * RemoveInteractionId keep a list of work item interaction ids and attach or detach page show and
 * hide handlers for each one. Those handlers open or close the script page viewer form on the UI
 * thread. It also cancels toasts for processes whose started form is already open, and sends
 * holds, warning first if the page has invalid controls.
 */
namespace PELMEDEX.ThinClient.ProcessAutomation
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Reflection;
    using System.Windows.Forms;
    using PELMEDEX.IceLib.Connection;
    using PELMEDEX.IceLib.Interactions;
    using PELMEDEX.IceLib.ProcessAutomation;
    using PELMEDEX.ProcessAutomation.Forms.Runtime;
    using PELMEDEX.ProcessAutomation.Forms.Types;
    using PELMEDEX.ProcessAutomation.Workflow.Main;
    using PELMEDEX.ThinClient.Alerting;
    using PELMEDEX.ThinClient.ClientHelpers;
    using PELMEDEX.ThinClient.Desktop;
    using PELMEDEX.Windows.Forms;

    /// <summary>
    /// Callers cannot construct this class because its constructor is private, so TryGetInstance
    /// decides whether an existing instance is reused or a new one is created and registered for
    /// the session.
    /// </summary>
    public class ProcessClientServices
    {
        public const string CLASS_NAME = "PELMEDEX.ThinClient.ProcessAutomation.ProcessClientServices";

        /// <summary>
        /// Shared by every session: the key is the session plus typeof(ProcessClientServices), and
        /// its SyncLock makes the look-up and register steps in TryGetInstance one atomic step.
        /// </summary>
        private static readonly SessionTracker<Type, ProcessClientServices> s_sessionTracker;

        private readonly Session _session;

        private readonly WatchHelper _watchHelper;

        private readonly AvailableProcessesController _availableProcessesController;
        private readonly ViewableProcessesController _viewableProcessesController;
        /// <summary>
        /// Ids of the interactions whose page pop events this instance currently handles; every
        /// read and write of the contents is done while holding a lock on the list itself, and
        /// AddInteractionId keeps entries unique.
        /// </summary>
        private readonly List<InteractionId> _interactionIds;
        private readonly FormManager _formManager;

        /// <summary>
        /// Runs once, before the type is first used, so the resource culture is already set when
        /// any localized message below is read.
        /// </summary>
        static ProcessClientServices()
        {
            Properties.Resources.Culture = ConnManager.DocSettings.UICulture;
            s_sessionTracker = new SessionTracker<Type, ProcessClientServices>();
        }

        /// <summary>
        /// Called only from TryGetInstance while it holds the tracker lock. The controllers are
        /// created here, but nothing is watched until the WatchHelper raises StartWatching.
        /// </summary>
        private ProcessClientServices(Session session)
        {
            _session = session;
            _availableProcessesController = new AvailableProcessesController(_session);
            _viewableProcessesController = new ViewableProcessesController(_session);
            _formManager = new FormManager(_session);
            _interactionIds = new List<InteractionId>();

            _watchHelper = new WatchHelper(session);
            _watchHelper.StartWatching += WatchHelper_StartWatching;
            _watchHelper.StopWatching += WatchHelper_StopWatching;

            // Subscribe to the toast popping event.
            var broker = ServiceLocator.Current.GetInstance<PELMEDEX.ThinClient.Services.IEventBroker>();
            // With no event broker registered, toasts are never filtered by OnBeforeToast.
            if (broker != null)
            {
                broker.Subscribe(ClientHelpers.Events.Toast.PoppingToast, OnBeforeToast);
            }

            // Subscribe interactions removing from toaster.
            Toaster.Instance.WorkItemHeld += Toaster_WorkItemHeld;
        }

        /// <summary>
        /// If the toast is for a process and the process with the same instance ID has been displayed
        /// don't show the toast.
        /// </summary>
        private void OnBeforeToast(object sender, EventArgs e)
        {
            // The same handler can receive other event types; anything that is not an interaction
            // toast is ignored.
            var eventArgs = e as InteractionToastEventArgs;
            if (eventArgs == null)
            {
                return;
            }

            // A toast that another handler has already cancelled, or one with no interaction,
            // needs no further check.
            if (eventArgs.Interaction == null || eventArgs.Cancel)
            {
                return;
            }

            try
            {
                string processInstanceId;
                // Non-process interactions leave this null or empty, so the check below lets their
                // toasts through.
                ConnManager.Interactions.QueryWatchedAttribute(eventArgs.Interaction, "Eic_ProcessInstanceId", out processInstanceId);

                // Example: a toast arrives for an interaction whose process instance id is P, and
                // a ProcessStartedForm for P is open in the current session; the toast is
                // cancelled. If no such form is open, the toast is shown.
                if (!string.IsNullOrEmpty(processInstanceId) && ProcessStartedForm.IsProcessStartedFormShowing(ScripterServices.CurrentSession, processInstanceId))
                {
                    eventArgs.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                // A failed attribute query is logged and swallowed, and Cancel is left as it was,
                // so the toast still appears.
                TraceTopics.ProcessAutomation.exception(ex);
            }
        }

        /// <summary>
        /// Raised by the toaster when a work item is put on hold from a toast or list item.
        /// </summary>
        private void Toaster_WorkItemHeld(object sender, Alerting.InteractionEventArgs e)
        {
            HoldWorkItem(e.Interaction);
        }

        /// <summary>
        /// Uses the current scripter session, not the session this instance was created for, and
        /// does nothing if there is none. The null parent makes SendHoldCommand fall back to the
        /// current prime form if it has to warn.
        /// </summary>
        public void HoldWorkItem(PELMEDEX.ThinClient.Interaction intc)
        {
            var session = ScripterServices.CurrentSession;
            if (session == null)
            {
                return;
            }

            var interactionId = new InteractionId(intc.ID);
            var scripterServices = ScripterServices.GetInstance(session, interactionId);

            // When the work item is held from the interaction list item of toast and to-do list, perform hold command.
            this.SendHoldCommand(scripterServices, null);
        }

        /// <summary>
        /// Uses the connection manager's current session, so the result is false whenever that
        /// session is null.
        /// </summary>
        public static bool TryGetInstance(out ProcessClientServices processClientServices)
        {
            return TryGetInstance(ConnManager.IceLibSession, out processClientServices);
        }

        /// <summary>
        /// Returns false only for a null session. For any other session it returns true, creating
        /// and registering the instance on the first call for that session.
        /// </summary>
        public static bool TryGetInstance(Session session, out ProcessClientServices processClientServices)
        {
            using (TraceTopics.ProcessAutomation.scope())
            {
                if (session == null)
                {
                    TraceTopics.ProcessAutomation.verbose("Returning false because session is null.");

                    processClientServices = null;
                    return false;
                }

                // Without the lock, two threads could both see null and both create an instance
                // for the same session, and the second would subscribe to the toaster and broker a
                // second time.
                lock (s_sessionTracker.SyncLock)
                {
                    processClientServices = s_sessionTracker.GetInstance(session, typeof(ProcessClientServices));

                    if (processClientServices == null)
                    {
                        TraceTopics.ProcessAutomation.verbose("Creating new instance of ProcessClientServices for session {}.", session);
                        processClientServices = new ProcessClientServices(session);

                        s_sessionTracker.Register(session, typeof(ProcessClientServices), processClientServices);
                    }
                }

                return true;
            }
        }

        #region Watch Control

        /// <summary>
        /// Passes straight through to the WatchHelper. The StartWatching and StopWatching handlers
        /// below are where the controllers are actually started and stopped.
        /// </summary>
        public bool WatchesEnabled
        {
            get
            {
                using (var scope = TraceTopics.ProcessAutomation.scope("ProcessClientServices.WatchesEnabled getter"))
                {
                    var enabled = _watchHelper.WatchesEnabled;

                    TraceTopics.ProcessAutomation.status("Returning WatchesEnabled = {}.", enabled);
                    return enabled;
                }
            }

            set
            {
                using (TraceTopics.ProcessAutomation.scope("ProcessClientServices.WatchesEnabled setter"))
                {
                    TraceTopics.ProcessAutomation.status("Setting WatchesEnabled = {}.", value);
                    _watchHelper.WatchesEnabled = value;
                }
            }
        }

        /// <summary>
        /// The available-process controller starts first. If it throws, the viewable-process
        /// controller is not started. The handler cancels the event and calls WatchStarted with the
        /// exception, so the helper always gets exactly one completion report from this handler.
        /// </summary>
        private void WatchHelper_StartWatching(object sender, CancelEventArgs e)
        {
            using (TraceTopics.ProcessAutomation.scope("ProcessClientServices.WatchHelper_StartWatching()"))
            {
                try
                {
                    _availableProcessesController.StartWatching();
                    _viewableProcessesController.StartWatching();

                    _watchHelper.WatchStarted(this, new AsyncCompletedEventArgs(null, false, null));
                }
                catch (Exception ex)
                {
                    TraceTopics.ProcessAutomation.exception(ex, "An exception occurred while starting the watching. Canceling the watch.");

                    e.Cancel = true;
                    _watchHelper.WatchStarted(this, new AsyncCompletedEventArgs(ex, false, null));
                }
            }
        }

        /// <summary>
        /// Mirror of the start handler. Success is reported with a null error. Any failure,
        /// including one thrown while clearing the ids, cancels the event and is passed to
        /// WatchStopped.
        /// </summary>
        private void WatchHelper_StopWatching(object sender, CancelEventArgs e)
        {
            using (TraceTopics.ProcessAutomation.scope("ProcessClientServices.WatchHelper_StopWatching()"))
            {
                try
                {
                    try
                    {
                        _availableProcessesController.StopWatching();
                        _viewableProcessesController.StopWatching();
                    }
                    finally
                    {
                        // Runs in finally so the page pop handlers are detached even when a
                        // controller fails to stop. The list is cleared as well, so ids added
                        // again after a restart are watched again.
                        ClearAllWorkItemInteractionIds();
                    }

                    // Reached only when both controllers stopped and the id list was cleared
                    // without an exception.
                    _watchHelper.WatchStopped(this, new AsyncCompletedEventArgs(null, false, null));
                }
                catch (Exception ex)
                {
                    e.Cancel = true;
                    _watchHelper.WatchStopped(this, new AsyncCompletedEventArgs(ex, false, null));
                }
            }
        }

        /// <summary>
        /// The ids are copied to an array and the list is emptied while the lock is held. The
        /// handlers are then detached outside the lock, so the list lock is not held during calls
        /// into ScripterServices. Example: with three ids, a three-element array is built, the list
        /// becomes empty, and three detaches follow.
        /// </summary>
        private void ClearAllWorkItemInteractionIds()
        {
            using (TraceTopics.ProcessAutomation.scope("ProcessClientServices.ClearAllWorkItemInteractionIds()"))
            {
                InteractionId[] interactionIds;
                lock (_interactionIds) // Minimize the amount of time spent in the lock
                {
                    if (_interactionIds.Count < 1)
                    {
                        TraceTopics.ProcessAutomation.note("There are no interactions for which watches need to be stopped.");
                        interactionIds = null;
                    }
                    else
                    {
                        TraceTopics.ProcessAutomation.note("Copying {} Ids of interactions that no longer need to be watched.", _interactionIds.Count);
                        interactionIds = new InteractionId[_interactionIds.Count];
                        _interactionIds.CopyTo(interactionIds, 0);
                        _interactionIds.Clear();
                    }
                }

                // A null array means the list was already empty, so there is nothing to detach.
                if (interactionIds != null)
                {
                    foreach (var interactionId in interactionIds)
                    {
                        StopWatchingWorkItemInteraction(interactionId);
                    }
                }
            }
        }

        /// <summary>
        /// Detaches exactly the two handlers that StartWatchingWorkItemInteraction attached for the
        /// same interaction's ScripterServices.
        /// </summary>
        private void StopWatchingWorkItemInteraction(InteractionId interactionId)
        {
            using (TraceTopics.ProcessAutomation.scope("ProcessClientServices.StopWatchingWorkItemInteraction()"))
            {
                TraceTopics.ProcessAutomation.note("Stopping watch on interaction with Id '{}'.", interactionId);
                var scripterServices = ScripterServices.GetInstance(_session, interactionId);
                scripterServices.PageServices.PagePops.ShowPage -= PagePops_ShowPage;
                scripterServices.PageServices.PagePops.HidePage -= PagePops_HidePage;
            }
        }

        #endregion Watch Control

        #region Process Access Methods

        /// <summary>
        /// The same controller instance, created in the constructor, is returned for the whole life
        /// of this object; the two properties below follow the same pattern.
        /// </summary>
        public AvailableProcessesController AvailableProcesses
        {
            get
            {
                return _availableProcessesController;
            }
        }

        public ViewableProcessesController ViewableProcesses
        {
            get
            {
                return _viewableProcessesController;
            }
        }

        public FormManager Forms
        {
            get
            {
                return _formManager;
            }
        }

        #endregion

        #region WorkItems Access Methods

        /// <summary>
        /// Throws on null. Returns true only when the id was new; in that case its page handlers
        /// are attached and the work items page is added next to My Interactions. A duplicate
        /// returns false and attaches nothing, because attaching the same handler twice would run
        /// it twice for one page pop.
        /// </summary>
        public bool AddInteractionId(InteractionId interactionId)
        {
            using (TraceTopics.ProcessAutomation.scope("ProcessClientServices.AddInteractionId()"))
            {
                if (interactionId == null)
                {
                    TraceTopics.ProcessAutomation.error("The 'interactionId' parameter is null.");
                    throw new ArgumentNullException("interactionId");
                }

                bool interactionIdWasAdded = false;
                lock (_interactionIds) // Synchronize access to the _interactionIds collection
                {
                    if (_interactionIds.Contains(interactionId))
                    {
                        TraceTopics.ProcessAutomation.note("Interaction {} already exists in the WorkItemInteraction list.", interactionId);
                    }
                    else
                    {
                        TraceTopics.ProcessAutomation.note("Adding interaction {} to the WorkItemInteraction list.", interactionId);
                        _interactionIds.Add(interactionId);
                        interactionIdWasAdded = true;
                    }
                }

                // Attaching handlers and changing the dock area happen after the lock is released,
                // so the list lock is never held while these calls run.
                if (interactionIdWasAdded)
                {
                    StartWatchingWorkItemInteraction(interactionId);
                    if (this._interactionIds.Count > 0)
                    {
                        ClientDockArea.AddPageNextToMyInteractions(PageDescription.CreateWorkItemsPageDescription(ConnManager.User));
                    }
                }

                return interactionIdWasAdded;
            }
        }

        /// <summary>
        /// Each id in the list has one ShowPage and one HidePage subscription, made here and
        /// removed in StopWatchingWorkItemInteraction.
        /// </summary>
        private void StartWatchingWorkItemInteraction(InteractionId interactionId)
        {
            using (TraceTopics.ProcessAutomation.scope("ProcessClientServices.StartWatchingWorkItemInteraction()"))
            {
                TraceTopics.ProcessAutomation.note("Starting watch on interaction with Id '{}'.", interactionId);
                var scripterServices = ScripterServices.GetInstance(_session, interactionId);
                scripterServices.PageServices.PagePops.ShowPage += PagePops_ShowPage;
                scripterServices.PageServices.PagePops.HidePage += PagePops_HidePage;
            }
        }

        /// <summary>
        /// Throws on null. An id that is not in the list returns false and changes nothing. A
        /// removed id has its page handlers detached.
        /// </summary>
        public bool RemoveInteractionId(InteractionId interactionId)
        {
            using (TraceTopics.ProcessAutomation.scope("ProcessClientServices.RemoveInteractionId()"))
            {
                if (interactionId == null)
                {
                    TraceTopics.ProcessAutomation.error("The 'interactionId' parameter is null.");
                    throw new ArgumentNullException("interactionId");
                }

                bool interactionRemoved = false;

                lock (_interactionIds) // Synchronize access to the _interactionIds collection
                {
                    int index = _interactionIds.IndexOf(interactionId);

                    if (index < 0)
                    {
                        TraceTopics.ProcessAutomation.note("Interaction {} does not exist in the WorkItemInteraction list.", interactionId);
                    }
                    else
                    {
                        TraceTopics.ProcessAutomation.note("Removing interaction {} from the WorkItemInteraction list.", interactionId);
                        _interactionIds.RemoveAt(index);
                        interactionRemoved = true;
                    }
                }

                if (interactionRemoved)
                {
                    StopWatchingWorkItemInteraction(interactionId);

                    // The work items page is removed only when no ids remain and the client is not
                    // licensed for IPA; with that license the page stays even when the list is
                    // empty.
                    if (_interactionIds.Count == 0 && ConnManager.IsLicensedForIPA == false)
                    {
                        ClientDockArea.RemovePageForPageDescriptionFromAllAreas(PageDescription.CreateWorkItemsPageDescription(ConnManager.User));
                    }
                }

                return interactionRemoved;
            }
        }

        #endregion WorkItems Access Methods

        #region Event Handlers

        /// <summary>
        /// Closes the ProcessStartedForm for the same process instance first, then loads and shows
        /// the script page. Any exception raised in this method is logged and reported to the user
        /// in a message box.
        /// </summary>
        private void PagePops_ShowPage(object sender, ShowPageEventArgs e)
        {
            using (TraceTopics.ProcessAutomation.scope("ProcessClientServices.PagePops_ShowPage()"))
            {
                try
                {
                    ProcessStartedForm.CloseForm(_session, e.Interaction.ProcessInstanceId);

                    // When called off the UI thread, the work is queued with BeginInvoke and this
                    // handler returns at once. Exceptions thrown later by GetScriptPageAndShowForm
                    // on the UI thread are not caught by the catch below.
                    if (ScripterServices.CurrentPrimeForm.InvokeRequired)
                    {
                        using (TraceTopics.ProcessAutomation.scope("Invoking GetScriptPageAndShowForm() onto UI thread."))
                        {
                            // Call the current prime form because we know whe have open forms intercepting events.
                            // NOTE: We had an issue when the inbound EventThread (EventServerHandler) would grab the UI thread while
                            //       a dialog box was open and an outbound request to the interactions server was
                            //       in the middle of doing a synchronous call using the non-EventThread.
                            ScripterServices.CurrentPrimeForm.BeginInvoke(new MethodInvoker(() =>
                                {
                                    GetScriptPageAndShowForm(e);
                                }));
                        }
                    }
                    else
                    {
                        TraceTopics.ProcessAutomation.scope("Calling GetScriptPageAndShowForm() on current thread.");
                        GetScriptPageAndShowForm(e);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.ProcessAutomation.exception(ex);

                    TraceTopics.ProcessAutomation.note("Showing 'Error Popping Script' message box.");
                    LocalizedMessageBox.Show(
                        ScripterServices.CurrentPrimeForm,
                        Properties.Resources.ProcessClientServices_ErrorShowingPage_Message,
                        Properties.Resources.ProcessClientServices_ErrorShowingPage_Title,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Gathers every page load error into one list. If there is any, it shows an error message
        /// and returns without opening the viewer. Otherwise it opens the viewer form and asks the
        /// toaster to refresh.
        /// </summary>
        private void GetScriptPageAndShowForm(ShowPageEventArgs e)
        {
            using (TraceTopics.ProcessAutomation.scope("ProcessClientServices.GetScriptPageAndShowForm()"))
            {
                List<PageLoadError> allErrorsEncountered = new List<PageLoadError>();
                IScriptPageData scriptPageData;

                try
                {
                    // Both the ScripterServices look-up and the script page fetch are inside the
                    // try, so a failure in either becomes a single SetDataException error instead
                    // of an exception.
                    var scripterServices = ScripterServices.GetInstance(_session, e.Interaction.InteractionId);

                    // Get the script page and append the errors
                    PageLoadError.AppendErrorLists(
                        allErrorsEncountered,
                        scripterServices.PageServices.CurrentPage.GetScriptPage(out scriptPageData));
                }
                catch (Exception ex)
                {
                    TraceTopics.ProcessAutomation.exception(ex);

                    allErrorsEncountered.Add(PageLoadError.CreateGeneralPageLoadError(PageLoadErrorCodes.SetDataException));
                    scriptPageData = null;
                }

                // Data returned together with errors is discarded; only the error dialog is shown.
                if (allErrorsEncountered.Count > 0)
                {
                    ShowPageLoadError(e, PageLoadError.ToReadOnlyCollection(allErrorsEncountered));
                    return;
                }

                try
                {
                    // A viewer that fails to open is logged only. The toaster update below still
                    // runs.
                    ScriptPageViewerForm.ShowForm(_session, ScripterServices.CurrentPrimeForm, scriptPageData);
                }
                catch (Exception ex)
                {
                    // Ignore a failure to popup.
                    TraceTopics.ProcessAutomation.exception(ex);
                }

                // In case a toast was blocked by this process popup.
                Toaster.Instance.RequestUpdate();
            }
        }

        private delegate ReadOnlyCollection<WorkflowDefinition> GetAvailableProcessesDelegate();

        /// <summary>
        /// Precondition: at least one error, otherwise it throws InvalidOperationException. Only
        /// the first error in the collection chooses the message: a timeout offers Retry or Cancel,
        /// a security violation gets its own message, and any other code gets the generic
        /// cannot-load message.
        /// </summary>
        private void ShowPageLoadError(ShowPageEventArgs e, ReadOnlyCollection<PageLoadError> pageLoadErrors)
        {
            // Assert our state
            if (pageLoadErrors == null || pageLoadErrors.Count < 1)
            {
                var ex = new InvalidOperationException("Should not call ShowPageLoadError if there is no error to show.");
                throw ex;
            }

            // The interaction is formatted into the localized title, so every dialog from this
            // method names the interaction it concerns.
            var errorTitle = string.Format(Properties.Resources.ProcessClientServices_ErrorLoadingPage_Title, e.Interaction);
            var error = pageLoadErrors[0];

            TraceTopics.ProcessAutomation.note("Showing '{}' message box for message id {} and error code {}.", errorTitle, error.MessageId, error.PageLoadErrorCode);
            if (error.PageLoadErrorCode == PageLoadErrorCodes.PageTimedOut)
            {
                var result = LocalizedMessageBox.Show(
                    ScripterServices.CurrentPrimeForm,
                    Properties.Resources.ProcessClientServices_ErrorLoadingPage_TimedOut,
                    errorTitle,
                    MessageBoxButtons.RetryCancel,
                    MessageBoxIcon.Error);

                // Retry queues a new load through BeginInvoke rather than calling it directly, so
                // this dialog is closed before the next attempt. A second timeout shows the dialog
                // again, and so on until Cancel is chosen or the page loads.
                if (result == DialogResult.Retry)
                {
                    TraceTopics.ProcessAutomation.note("Retrying because the use wants to continue waiting.");
                    ScripterServices.CurrentPrimeForm.BeginInvoke(new MethodInvoker(() =>
                        {
                            GetScriptPageAndShowForm(e);
                        }));
                }

                return;
            }

            if (error.PageLoadErrorCode == PageLoadErrorCodes.SecurityViolation)
            {
                LocalizedMessageBox.Show(
                    ScripterServices.CurrentPrimeForm,
                    Properties.Resources.ProcessClientServices_ErrorLoadingPage_SecurityViolation,
                    errorTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                return;
            }

            LocalizedMessageBox.Show(
                ScripterServices.CurrentPrimeForm,
                Properties.Resources.ProcessClientServices_ErrorLoadingPage_CannotLoadPage,
                errorTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        /// <summary>
        /// Closes the viewer form opened for this interaction. A failure is logged and not shown to
        /// the user.
        /// </summary>
        private void PagePops_HidePage(object sender, HidePageEventArgs e)
        {
            using (TraceTopics.ProcessAutomation.scope("ProcessClientServices.PagePops_HidePage()"))
            {
                try
                {
                    ScriptPageViewerForm.CloseForm(_session, e.InteractionId);
                }
                catch (Exception ex)
                {
                    TraceTopics.ProcessAutomation.exception(ex);
                }
            }
        }

        #endregion Event Handlers

        #region Miscellaneous

        /// <summary>
        /// Throws when scripterServices is null. If the current page has invalid controls, the hold
        /// is not sent here: a warning is queued on the parent control's thread and the method
        /// returns before the user answers. Otherwise the hold is sent at once.
        /// </summary>
        public void SendHoldCommand(ScripterServices scripterServices, Control parentControl)
        {
            using (TraceTopics.ProcessAutomation.scope("ProcessClientServices.SendHoldCommand()"))
            {
                // Assert our state
                if (scripterServices == null)
                {
                    var ex = new ArgumentNullException("scripterServices");
                    throw ex;
                }

                if (scripterServices.PageServices.CurrentPage.HasInvalidControlsThatAreNotEmptyRequiredFields)
                {
                    // Callers such as HoldWorkItem pass null, so the warning is owned by the
                    // current prime form.
                    if (parentControl == null)
                    {
                        parentControl = ScripterServices.CurrentPrimeForm;
                    }

                    // Queue this up so the hold doesn't happen too late.
                    TraceTopics.ProcessAutomation.note("Queueing WarnUserAboutInvalidControls().");
                    parentControl.BeginInvoke(new MethodInvoker(() =>
                    {
                        WarnUserAboutInvalidControls(scripterServices, parentControl);
                    }));
                }
                else
                {
                    TraceTopics.ProcessAutomation.note("Executing SendHold() command.  There are no invalid controls.");
                    scripterServices.PageServices.Commands.SendHold();
                }
            }
        }

        /// <summary>
        /// Sends the hold only when the user answers Yes. Answering No leaves the work item not
        /// held and sends no other command.
        /// </summary>
        private void WarnUserAboutInvalidControls(ScripterServices scripterServices, IWin32Window parentWindow)
        {
            using (TraceTopics.ProcessAutomation.scope("ProcessClientServices.WarnUserAboutInvalidControls()"))
            {
                var result = LocalizedMessageBox.Show(
                    parentWindow,
                    Properties.Resources.ProcessClientServices_HoldWithInvalidValues_Message,
                    Properties.Resources.ProcessClientServices_HoldWithInvalidValues_Title,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation);

                if (result == DialogResult.Yes)
                {
                    TraceTopics.ProcessAutomation.note("Executing SendHold() command.  The user accepted the warning about not saving data in invalid controls.");
                    scripterServices.PageServices.Commands.SendHold();
                }
            }
        }

        #endregion Miscellaneous
    }
}
