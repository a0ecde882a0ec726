using System;
using System.Windows.Forms;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Alerting
{
    /// <summary>
    /// Toast for alerting work items; shows one item with pick-up and hold buttons, or a count with
    /// a button that opens the work item list once more than one item is alerting.
    /// </summary>
    internal class WorkItemToast : InteractionToastBase
    {
        #region fields

        private bool _hasMultiple;
        private PickupWorkItemAction _pickupAction = null;
        private HoldWorkItemAction _holdAction = null;
        private OpenMyWorkItemsAction _openMyWorkItemsAction;
        #endregion

        #region public properties
        public bool HasMultiple
        {
            get { return _hasMultiple; }
            set
            {
                // Switching only on a real change keeps repeated sets from re-running the mode
                // switch and restarting the dissolver.
                if (_hasMultiple != value)
                {
                    _hasMultiple = value;
                    // Only a change to true switches the display; setting false here does not
                    // return the toast to single mode.
                    OnHasMultipleChanged();
                }
            }
        }
        #endregion

        #region constructor
        public WorkItemToast(Interaction intc, MonitoredQueue monitoredQueue)
            : base(intc, monitoredQueue)
        {
            // Both actions start on the interaction the toast was made for and are retargeted
            // later as updates arrive.
            _pickupAction = new PickupWorkItemAction(intc);
            _holdAction = new HoldWorkItemAction(intc);
            _openMyWorkItemsAction = new OpenMyWorkItemsAction();

            AddNewToastAdornment(_pickupAction);
            AddNewToastAdornment(_holdAction); 

            //Localize the work item toast title string.
            Text = Localization.LoadString("WORK_ITEM_TOAST_TITLE");

            //Hook the monitored queue events
            MonitoredQueuesEvents.Instance.OnInteractionAlerting += MQE_OnInteractionAlerting;
            // These subscriptions live on shared singletons, so Dispose must remove them or the
            // events keep reaching a closed toast.
            MonitoredQueuesEvents.Instance.OnInteractionStoppedAlerting += MQE_OnInteractionStoppedAlerting;

            //Hook the toaster on request update event
            Toaster.Instance.OnRequestUpdate += OnRequestActionUpdate;

            //Initialize the controls to display properly.
            UpdateDisplay();
            // Buttons are refreshed after the display because UpdateDisplay may replace
            // Interaction with the one alerting item.
            UpdateActions();

            //Start the dessolver timer.
            StartDissolver();

            // Checked after the dissolver starts, so going to multi mode here restarts it once
            // more.
            if (MonitoredQueuesEvents.Instance.AlertingWorkItems.Count > 1)
            {
                HasMultiple = true;
            }
        }
        #endregion

        #region event handlers
        private void OnRequestActionUpdate(object sender, EventArgs e)
        {
            UpdateDisplay();
            UpdateActions();
        }
        #endregion

        #region private methods
        private void OnHasMultipleChanged()
        {
            if (_hasMultiple)
            {
                GoToMultiMode();
            }
        }

        /// <summary>
        /// This method updates the toast when a work item that is still alerting is updated.
        /// </summary>
        private delegate void ProcessUpdatedInteractionDelegate(Interaction intc);
        /// <summary>
        /// Can be raised off the UI thread; the call is marshalled and re-runs on the UI thread.
        /// </summary>
        private void ProcessUpdatedInteraction(Interaction intc)
        {
            // Events can still arrive after the toast closes, and BeginInvoke on a disposed form
            // would throw.
            if (IsDisposed)
            {
                return;
            }

            if (InvokeRequired)
            {
                var method = new ProcessUpdatedInteractionDelegate(this.ProcessUpdatedInteraction);
                BeginInvoke(method, new object[] { intc });
            }
            else
            {
                TraceTopics.Alerting.verbose("WorkItemToast.OnUpdatedInteraction id:{}", intc);
                // Set through the property so a change to multi mode switches the display; once in
                // multi mode only the count text is refreshed, without rebuilding the buttons.
                HasMultiple = (MonitoredQueuesEvents.Instance.AlertingWorkItems.Count > 1);
                // The hidden pick-up and hold actions still follow the latest item, so they point
                // at it if the toast goes back to single mode.
                _pickupAction.Interaction = intc;
                _holdAction.Interaction = intc;
                if (_hasMultiple)
                {
                    FromText = string.Format(Localization.LoadString("WORK_ITEM_TOAST_TEXT_MULTIPLE"), MonitoredQueuesEvents.Instance.AlertingWorkItems.Count);
                }
                else
                {
                    // Runs on every update with one or no items alerting, which re-adds the
                    // pick-up and hold buttons and restarts the dissolver each time.
                    GoToSingleMode();
                }
            }
        }

        /// <summary>
        /// This method puts the toast in multiple mode.
        /// </summary>
        private void GoToMultiMode()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(GoToMultiMode));
            }
            else
            {
                Text = Localization.LoadString("WORK_ITEM_TOAST_TITLE_MULTIPLE");
                FromText = string.Format(Localization.LoadString("WORK_ITEM_TOAST_TEXT_MULTIPLE"), MonitoredQueuesEvents.Instance.AlertingWorkItems.Count);
                NumberText = string.Empty;

                // A generic work item icon is used because no single interaction stands for the
                // group.
                InteractionIcon = Resources.InteractionIcons.GetImage(Resources.eIntcType.eWorkItem, Resources.eIntcState.eNormal, Resources.eIntcSize.e32);
                AddNewToastAdornment(_openMyWorkItemsAction);
                RemoveToastAdornment(_pickupAction, true);
                RemoveToastAdornment(_holdAction, true);
                // Resize after the buttons change so the toast fits the new button set.
                AutoSizeToast(true);
                UpdateActions();
                RestartDissolver();
            }
        }

        /// <summary>
        /// This method puts the toast in single mode.
        /// </summary>
        private void GoToSingleMode()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(GoToSingleMode));
            }
            else
            {
                Text = Localization.LoadString("WORK_ITEM_TOAST_TITLE");
                // Uses the current Interaction, which ProcessUpdatedInteraction does not change,
                // so the icon can belong to an earlier item.
                InteractionIcon = Resources.InteractionIcons.GetImage(Interaction, Resources.eIntcSize.e32);
                RemoveToastAdornment(_openMyWorkItemsAction, true);
                AddNewToastAdornment(_pickupAction);
                AddNewToastAdornment(_holdAction);
                UpdateDisplay();
                UpdateActions();
                RestartDissolver();
            }
        }
        #endregion

        #region monitored queue event handlers
        /// <summary>
        /// This method checks for when alerting has stopped and upates the toast.
        /// </summary>
        private void MQE_OnInteractionStoppedAlerting(Interaction intc, EventArgs e)
        {
            ProcessUpdatedInteraction(intc);
        }

        /// <summary>
        /// This method checks for updates to interactions that are alerting and 
        /// then forwards them to the ProcessUpdatedInteraction method of this class.
        /// </summary>
        private void MQE_OnInteractionAlerting(object sender, MonitoredQueuesEvents.MonitoredQueueAlertingEventArgs e)
        {
            ProcessUpdatedInteraction(e.Interaction);
        }
        #endregion

        #region virtual methods
        /// <summary>
        /// This virtual method updates the toast for when a new interaction arrives at the toaster.
        /// </summary>
        protected override void UpdateDisplay()
        {
            base.UpdateDisplay();

            //If the interaction isn't null and the connection manager it up.
            if (Interaction != null && ConnManager.Up)
            {
                if (!_hasMultiple)
                {
                    // With exactly one item alerting, the toast follows that item, which may
                    // differ from the one it was built for.
                    if (MonitoredQueuesEvents.Instance.AlertingInteractions.Count == 1)
                    {
                        Interaction = ((MonitoredQueuesEvents.MonitoredInteraction)
                            MonitoredQueuesEvents.Instance.AlertingInteractions[0]).Interaction;
                        _pickupAction.Interaction = Interaction;
                        _holdAction.Interaction = Interaction;
                    }
                    string strName, strNumber;
                    // The description is read into the number text and the category into the from
                    // text.
                    ConnManager.Interactions.QueryWatchedAttribute(Interaction, "Eic_WorkItemDescription", out strNumber);
                    ConnManager.Interactions.QueryWatchedAttribute(Interaction, "Eic_WorkItemCategory", out strName);

                    //Set number to 'No Description' If Eic_WorkItemDescription is not present.
                    if (string.IsNullOrEmpty(strNumber))
                    {
                        strNumber = Localization.LoadString("WORK_ITEM_NO_DESCRIPTION");
                    }
                    //Set name to 'No Category' If Eic_WorkItemCategory is not present.
                    if (string.IsNullOrEmpty(strName))
                    {
                        strName = Localization.LoadString("WORK_ITEM_NO_CATEGORY");
                    }
                    //Updating the toast for single work item.
                    InteractionIcon = Resources.InteractionIcons.GetImage(Interaction, Resources.eIntcSize.e32);
                    FromText = strName;
                    NumberText = strNumber;
                    AutoSizeToast(false);
                    TraceTopics.Alerting.verbose("Toast UpdateDisplay Name:{}, Number:{}", strName, strNumber);
                }
                else
                {
                    InteractionIcon = Resources.InteractionIcons.GetImage(Resources.eIntcType.eWorkItem, Resources.eIntcState.eNormal, Resources.eIntcSize.e32);
                }
            }
        }

        /// <summary>
        /// This virtual method cleans up the WorkItemToast when closed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            MonitoredQueuesEvents.Instance.OnInteractionAlerting -= MQE_OnInteractionAlerting;
            MonitoredQueuesEvents.Instance.OnInteractionStoppedAlerting -= MQE_OnInteractionStoppedAlerting;
            Toaster.Instance.OnRequestUpdate -= OnRequestActionUpdate;
            if (_holdAction != null)
                _holdAction.Dispose();

            if (_openMyWorkItemsAction != null)
                _openMyWorkItemsAction.Dispose();

            if (_pickupAction != null)
                _pickupAction.Dispose();

            base.Dispose(disposing);
        }
        #endregion
    }
}
