/*
 * Shows the user's work items queue beside a collapsible panel of category radio buttons that
 * filter the list, and automatically picks up a newly added work item whose process form is
 * waiting. Queue list add and remove events and the shared monitored-queue alerting events all
 * lead into ReconcileWorkItemCategoryGrouping. That method rebuilds the category buttons on the UI
 * thread and, when alerting items exist, adds an indicator to categories, the all button and the
 * hosting tab. Checking a button stores its category in _categoryFilter, which
 * IsFilteredInDelegate then compares with each item's category. Auto-pickup runs on a thread-pool
 * thread and polls the interaction until it can be picked up, and the panel width and collapse
 * state persist in local settings.
 */
namespace PELMEDEX.ThinClient.ProcessAutomation
{
	using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Threading;
	using System.Windows.Forms;
    using Infragistics.Win.Misc;
	using PELMEDEX.ThinClient.Common;
	using PELMEDEX.ThinClient.Desktop;
    using PELMEDEX.ThinClient.Interactions;
	using PELMEDEX.IceLib;
	using PELMEDEX.IceLib.Connection;
    using PELMEDEX.IceLib.Interactions;
	using PELMEDEX.IceLib.ProcessAutomation;

	public class WorkItems : QueueControl
	{
		/// <summary>
		/// Used both as the profile location passed to the base queue control and as the prefix of
		/// the local settings keys, e.g. "My Work Items\ButtonPanelWidth".
		/// </summary>
		const string _MyWorkItemsProfileLocation = "My Work Items";

		/// <summary>
		/// Number of polls AutoPickupIfNecessary makes for the Pickup capability and Alerting
		/// state; each failed poll sleeps AUTO_PICKUP_CAPABILITY_SLEEP_TIME milliseconds.
		/// </summary>
		const int AUTO_PICKUP_CAPABILITY_RETRIES = 9;
		const int AUTO_PICKUP_CAPABILITY_SLEEP_TIME = 500; // 9 x 500ms = 4.5 seconds, the rough amount of time to announce a call

		const int _DefaultButtonPanelWidth = 150;
		/// <summary>
		/// Lower bound for the button panel width read from settings, also used as the splitter's
		/// MinSize and MinExtra.
		/// </summary>
		const int _MininumSplitterPanelWidth = 100;
		Panel _ButtonPanel;
		CollapsibleSplitter _Splitter;
		/// <summary>
		/// Category currently selected in the button panel; empty means no filtering, which is also
		/// the Tag of the all button.
		/// </summary>
		string _categoryFilter = string.Empty;
		WorkItemCategoryRadioButton _AllWorkItemsRadioButton;
		/// <summary>
		/// Extra columns offered to the queue list ahead of the server's columns, built once for
		/// all instances in the static constructor.
		/// </summary>
		static readonly List<QueueColumnAttribute> s_additionalAttributes;
		/// <summary>
		/// Tab header text captured at the end of Initialize, so the new-item indicator is appended
		/// to this base text instead of stacking up on each reconcile.
		/// </summary>
		string _initialTabText = string.Empty;

		static WorkItems()
		{
			s_additionalAttributes = new List<QueueColumnAttribute>();
			s_additionalAttributes.Add(new QueueColumnAttribute(InteractionAttributeName.WorkgroupQueueDisplayName, PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.COLUMN_WORK_ITEM_QUEUE));
			s_additionalAttributes.Add(new QueueColumnAttribute(WorkItemInteractionAttributeName.WorkItemCategory, PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.COLUMN_WORK_ITEM_CATEGORY));
			s_additionalAttributes.Add(new QueueColumnAttribute(WorkItemInteractionAttributeName.WorkItemDescription, PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.COLUMN_WORK_ITEM_DESCRIPTION));
			s_additionalAttributes.Add(new QueueColumnAttribute(InteractionAttributeName.InitiationTime, PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.COLUMN_INITIATION_TIME));
			// The due date column is named by its literal attribute string rather than by a
			// constant.
			s_additionalAttributes.Add(new QueueColumnAttribute("Eic_DueDate", PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.COLUMN_WORK_ITEM_DUE_DATE));
		}

		public WorkItems(PageDescription pd)
			: base(pd.PageID, _MyWorkItemsProfileLocation)
		{
            using (ScopeTrace trace = TraceTopics.ProcessAutomation.scope("WorkItems.WorkItems()"))
            {

                // Adding or removing an item can add or empty a category, so both handlers end by
                // reconciling the category buttons.
                this.QueueListView.InteractionAdded += new QueueListView.InteractionAddedEventHandler(QueueListView_InteractionAdded);
                this.QueueListView.InteractionRemoved += new QueueListView.InteractionRemovedEventHandler(QueueListView_InteractionRemoved);

                // Both alerting events share one handler because any change in alerting state only
                // needs the indicators recomputed.
                PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.Instance.OnInteractionAlerting += new PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(MQE_OnIntcStartedOrStoppedAlerting);
                PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.Instance.OnInteractionStoppedAlerting += new PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.MonitoredQueueEventHandler(MQE_OnIntcStartedOrStoppedAlerting);

                // The list asks this delegate for each item whether it passes the current category
                // filter.
                this.QueueListView.IsFilteredIn = IsFilteredInDelegate;
            }
		}

		/// <summary>
		/// Returns OnFirstActivation to the docking initializer; until Initialize has run,
		/// _ButtonPanel is null and ReconcileWorkItemCategoryGrouping does nothing.
		/// </summary>
		protected override PELMEDEX.ThinClient.Docking.ControlInitializer.InitializationType InitializationType
		{
			get { return PELMEDEX.ThinClient.Docking.ControlInitializer.InitializationType.OnFirstActivation; }
		}

		public override bool AutoPromoteToOnIdle
		{
			get
			{
				// Promotion on idle follows the connection's IPA licence flag.
				return ConnManager.IsLicensedForIPA;
			}
		}

		void QueueListView_InteractionRemoved(object sender, QueueListView.InteractionEventArgs args)
		{
            using (ScopeTrace trace = TraceTopics.ProcessAutomation.scope("WorkItems.QueueListView_InteractionRemoved()"))
            {
                TraceTopics.ProcessAutomation.note("InteractionId = {}", args.Interaction.ID);

                ProcessClientServices clientServices;
                if (ProcessClientServices.TryGetInstance(out clientServices))
                {
                    // Unregisters the removed item's ID from the process client services, when
                    // that singleton exists, before the buttons are reconciled.
                    clientServices.RemoveInteractionId(new IceLib.Interactions.InteractionId(args.Interaction.ID));
                }
                ReconcileWorkItemCategoryGrouping();
            }
		}

		void QueueListView_InteractionAdded(object sender, PELMEDEX.ThinClient.Interactions.QueueListView.InteractionEventArgs e)
		{
            using (ScopeTrace trace = TraceTopics.ProcessAutomation.scope("WorkItems.QueueListView_InteractionAdded(), InteractionId={}", e.Interaction.ID))
            {
                ProcessClientServices clientServices;

                // Auto-pickup is attempted only when the client services exist, AddInteractionId
                // returns true for this ID, and at least one process-started form is showing in
                // the current scripter session; the conditions short-circuit left to right.
                if (ProcessClientServices.TryGetInstance(out clientServices) && clientServices.AddInteractionId(new IceLib.Interactions.InteractionId(e.Interaction.ID)) && ProcessStartedForm.IsAnyProcessStartedFormShowing(PELMEDEX.ProcessAutomation.Forms.Runtime.ScripterServices.CurrentSession))
                {
                    AutoPickupIfNecessaryDelegate AutoPickupIfNecessaryDel;

                    AutoPickupIfNecessaryDel = new AutoPickupIfNecessaryDelegate(this.AutoPickupIfNecessary);
                    // Runs AutoPickupIfNecessary on a thread-pool thread, because it may sleep for
                    // several seconds; the delegate itself is passed as the async state so the
                    // callback can call EndInvoke on it.
                    AutoPickupIfNecessaryDel.BeginInvoke(e.Interaction, new AsyncCallback(this.AutoPickupIfNecessary_Callback), AutoPickupIfNecessaryDel);
                }
                this.ReconcileWorkItemCategoryGrouping();
            }
		}

		/// <summary>
		/// Handles both alerting events; ReconcileWorkItemCategoryGrouping marshals itself to the
		/// UI thread when called from another thread.
		/// </summary>
		void MQE_OnIntcStartedOrStoppedAlerting(object sender, EventArgs e)
		{
			ReconcileWorkItemCategoryGrouping();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// Catches up on reconciles skipped while no handle existed, since
			// ReconcileWorkItemCategoryGrouping cannot BeginInvoke without one.
			ReconcileWorkItemCategoryGrouping();
		}

		delegate void AutoPickupIfNecessaryDelegate(PELMEDEX.ThinClient.Interaction thinInteraction);

		/// <summary>
		/// DONT THROW EXCEPTIONS!!!
		/// </summary>
		/// <param name="thinInteraction"></param>
		void AutoPickupIfNecessary(PELMEDEX.ThinClient.Interaction thinInteraction)
		{
            using (ScopeTrace trace = TraceTopics.ProcessAutomation.scope("WorkItems.AutoPickupIfNecessary()"))
            {
                TraceTopics.ProcessAutomation.note("InteractionId = {}", thinInteraction.ID);
                WorkItemInteraction workItemInteraction = null;
                bool isInAutoPickup = false;

                try
                {
                    Session session = PELMEDEX.ProcessAutomation.Forms.Runtime.ScripterServices.CurrentSession;
                    ProcessManager processManager = ProcessManager.GetInstance(session);
                    InteractionId interactionId = new InteractionId(thinInteraction.ID);
                    workItemInteraction = new WorkItemInteraction(processManager, interactionId);
                    // Watching these attributes is what lets the Capabilities, State and queue
                    // properties read below pick up later server changes.
                    workItemInteraction.StartWatching(new string[] { InteractionAttributeName.Capabilities, WorkItemInteractionAttributeName.ProcessInstanceId, InteractionAttributeName.State, InteractionAttributeName.WorkgroupQueueName, InteractionAttributeName.WorkgroupQueueDisplayName });

                    string processInstanceId = workItemInteraction.ProcessInstanceId;
                    // Only the process instance whose started form is open is of interest; other
                    // new items are left alone.
                    if (!ProcessStartedForm.IsProcessStartedFormShowing(session, processInstanceId))
                    {
                        TraceTopics.ProcessAutomation.note("Skipping auto-pickup for interaction {} because we are not interested in process instance {}.", interactionId, processInstanceId);
                        return;
                    }

                    // One can never reach a workgroup queue from the Process Automation client so don't do auto-pickup
                    // for work items from workgroups.
                    if (!string.IsNullOrEmpty(workItemInteraction.WorkgroupQueueName) ||
                        !string.IsNullOrEmpty(workItemInteraction.WorkgroupQueueDisplayName))
                    {
                        TraceTopics.ProcessAutomation.note("Skipping auto-pickup for interaction {} because the interaction is associated with a workgroup.", interactionId);
                        // The waiting form is closed here too, since the item will never reach the
                        // user's own queue for pickup.
                        ProcessStartedForm.CloseForm(session, processInstanceId);
                        return;
                    }

                    // Each pass checks the Pickup capability, then the Alerting state; failing
                    // either sleeps 500 ms and retries. With 9 retries, an item that never
                    // qualifies gives up after about 4.5 seconds with the form still open and no
                    // pickup attempted.
                    for (int retries = AUTO_PICKUP_CAPABILITY_RETRIES; retries > 0; retries--)
                    {
                        TraceTopics.ProcessAutomation.verbose("Checking for Pickup capability.");

                        // The interaction.Capabilities changes eventually
                        if (((workItemInteraction.Capabilities & InteractionCapabilities.Pickup) != InteractionCapabilities.Pickup))
                        {
                            TraceTopics.ProcessAutomation.verbose("User does not yet have the Pickup capability.");
                            Thread.Sleep(AUTO_PICKUP_CAPABILITY_SLEEP_TIME);
                            continue;
                        }

                        // The interaction.State changes eventually
                        TraceTopics.ProcessAutomation.verbose("Checking for Alerting state.");
                        if (workItemInteraction.State != InteractionState.Alerting)
                        {
                            TraceTopics.ProcessAutomation.verbose("Interaction is not in the Alerting state.");
                            Thread.Sleep(AUTO_PICKUP_CAPABILITY_SLEEP_TIME);
                            continue;
                        }

                        TraceTopics.ProcessAutomation.note("User has the Pickup capability and the interaction is in the Alerting state.");
                        // Pickup happens only after the form has been closed successfully; if
                        // closing fails, the loop ends with isInAutoPickup still false.
                        if (!ProcessStartedForm.CloseForm(session, processInstanceId))
                        {
                            // The form could not be closed: do not do auto-pickup.
                            break;
                        }

                        TraceTopics.ProcessAutomation.note("Doing auto-pickup for interaction {}.", interactionId);
                        isInAutoPickup = true;
                        // isInAutoPickup is set before the call, so if Pickup throws, the "did not
                        // attempt" note below is not written and the exception is traced instead.
                        workItemInteraction.Pickup();
                        break;
                    }

                    if (!isInAutoPickup)
                    {
                        TraceTopics.ProcessAutomation.note("Did not attempt to auto-pickup interaction {}.", interactionId);
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.ProcessAutomation.exception(e, "An exception occouured while attempting to auto-pickup the interaction.");
                }
                finally
                {
                    // workItemInteraction is null when construction failed, and the IsWatching
                    // check keeps StopWatching from being called unless watching was started.
                    if (workItemInteraction != null && workItemInteraction.IsWatching(WorkItemInteractionAttributeName.ProcessInstanceId))
                    {
                        try
                        {
                            workItemInteraction.StopWatching();
                        }
                        catch (Exception)
                        {
                            // do not rethrow exceptions from the finally block
                        }
                    }
                }
            }
		}

		void AutoPickupIfNecessary_Callback(IAsyncResult ar)
		{
            using (ScopeTrace trace = TraceTopics.ProcessAutomation.scope("WorkItems.AutoPickupIfNecessary_Callback()"))
            {
                // The delegate comes from the async state given to BeginInvoke; EndInvoke
                // completes the call and releases its resources.
                AutoPickupIfNecessaryDelegate del = ar.AsyncState as AutoPickupIfNecessaryDelegate;
                del.EndInvoke(ar);
            }
		}

		protected override void CreateActions()
		{
            using (ScopeTrace trace = TraceTopics.ProcessAutomation.scope("WorkItems.CreateActions()"))
            {
                // View process details appears in both the menu and the toolbar, ahead of the
                // separated groups.
                base.NewAction(new ViewProcessDetailsAction(), ActionContext.Menu | ActionContext.Toolbar);

                // Pickup
                PELMEDEX.ThinClient.Common.Action sep = base.NewAction(new SeparatorAction(), ActionContext.Toolbar);
                PELMEDEX.ThinClient.Common.Action pickup = base.NewAction(new ScriptInteractionPickupAction(), ActionContext.Menu | ActionContext.Toolbar);
                sep.SubActions.Add(pickup);

                // Remove interaction
                PELMEDEX.ThinClient.Common.Action remove = base.NewAction(new RemoveFromQueueInteractionAction(), ActionContext.Menu | ActionContext.Toolbar);
                sep.SubActions.Add(remove);

                // Hold
                PELMEDEX.ThinClient.Common.Action sep2 = base.NewAction(new SeparatorAction(), ActionContext.Toolbar);
                PELMEDEX.ThinClient.Common.Action hold = base.NewAction(new ScriptCommandHoldAction(), ActionContext.Menu | ActionContext.Toolbar);
                sep2.SubActions.Add(hold);
            }
		}

		protected override void Initialize()
		{
            using (ScopeTrace trace = TraceTopics.ProcessAutomation.scope("WorkItems.Initialize()"))
            {

                // Subscribed before base.Initialize runs, so the column filter is already in place
                // for anything the base does with the list during initialization.
                base.QueueListView.AllowedQueueColumns += new QueueListView.AllowedQueueColumnsDelegate(QueueListView_AllowedQueueColumns);

                // Base
                base.Initialize();

                // Restores the button panel width and collapse state saved by
                // Splitter_LocationChanged, defaulting to 150 pixels and expanded.
                int buttonPanelWidth = PELMEDEX.ThinClient.Desktop.LocalSettings.GetValue(string.Format("{0}\\ButtonPanelWidth", _MyWorkItemsProfileLocation), _DefaultButtonPanelWidth);
                bool splitterIsCollapsed = PELMEDEX.ThinClient.Desktop.LocalSettings.GetValue(string.Format("{0}\\SplitterIsCollapsed", _MyWorkItemsProfileLocation), false);

                // Sanity check!?
                if (buttonPanelWidth < _MininumSplitterPanelWidth)
                {
                    // A stored width below the minimum is raised to it, e.g. a saved 40 becomes
                    // 100.
                    buttonPanelWidth = _MininumSplitterPanelWidth;
                }

                // ButtonPanel
                _ButtonPanel = new Panel();
                _ButtonPanel.Visible = true;
                _ButtonPanel.AutoScroll = true;
                // The 300 height has no lasting effect because Dock Left stretches the panel to
                // the control's full height.
                _ButtonPanel.Size = new Size(buttonPanelWidth, 300);
                _ButtonPanel.Dock = DockStyle.Left;

                // Splitter
                _Splitter = new CollapsibleSplitter();
                _Splitter.ControlToHide = _ButtonPanel;
                _Splitter.Visible = true;
                _Splitter.MinExtra = _MininumSplitterPanelWidth;
                _Splitter.MinSize = _MininumSplitterPanelWidth;
                _Splitter.BorderStyle3D = Border3DStyle.Raised;
                _Splitter.LocationChanged += new EventHandler(Splitter_LocationChanged);
                _Splitter.MouseClick += new MouseEventHandler(Splitter_MouseClick);
                // ToggleState is used to match the saved collapsed state, and it runs only when
                // the current state differs.
                if (_Splitter.IsCollapsed != splitterIsCollapsed)
                {
                    _Splitter.ToggleState();
                }

                // Controls
                base.Controls.Add(_Splitter);
                base.Controls.Add(_ButtonPanel);

                // Work items (all)
                _AllWorkItemsRadioButton = new WorkItemCategoryRadioButton();
                _AllWorkItemsRadioButton.Text = PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.MY_WORK_ITEMS_ALL;
                // The empty Tag makes checking this button clear _categoryFilter, which shows
                // every item.
                _AllWorkItemsRadioButton.Tag = string.Empty;
                _AllWorkItemsRadioButton.Dock = DockStyle.Top;
                _AllWorkItemsRadioButton.Checked = true;
                _AllWorkItemsRadioButton.CheckedChanged += new EventHandler(WorkItemCategoryRadioButton_CheckedChanged);
                _ButtonPanel.Controls.Add(_AllWorkItemsRadioButton);

                // Store the tab header's initial state so that we can put it back again later
                _initialTabText = this.Text;
            }
		}

		void Splitter_MouseClick(object sender, MouseEventArgs e)
		{
			// Collapsing the panel hides the category buttons, so the filter is reset to all items
			// to keep no hidden filter in effect.
			if (_Splitter.IsCollapsed)
			{
				_AllWorkItemsRadioButton.Checked = true;
			}
		}

		void Splitter_LocationChanged(object sender, EventArgs e)
		{
            using (ScopeTrace trace = TraceTopics.ProcessAutomation.scope("WorkItems.Splitter_LocationChanged()"))
            {
                // Persists the current width and collapsed state under the same keys Initialize
                // reads.
                if (_ButtonPanel != null)
                {
                    PELMEDEX.ThinClient.Desktop.LocalSettings.SetValue(string.Format("{0}\\ButtonPanelWidth", _MyWorkItemsProfileLocation), _ButtonPanel.Width);
                    PELMEDEX.ThinClient.Desktop.LocalSettings.SetValue(string.Format("{0}\\SplitterIsCollapsed", _MyWorkItemsProfileLocation), _Splitter.IsCollapsed);
                }
            }
		}

		protected override string[] GetDefaultButtons()
		{
            using (ScopeTrace trace = TraceTopics.ProcessAutomation.scope("WorkItems.GetDefaultButtons()"))
            {

                // Four action IDs form the default toolbar buttons; the hold entry is given by
                // literal string.
                return new ArrayList() {
                ScriptInteractionPickupAction.ACTION_ID
                , "SendScriptHoldCommand"
                , ViewProcessDetailsAction.ACTION_ID
                , RemoveFromQueueInteractionAction.id
            }.ToArray(typeof(string)) as string[];
            }
		}

		/// <summary>
		/// Offers the static work item columns first, then only the call state and call ID columns
		/// from the server's allowed list; every other server column is dropped.
		/// </summary>
		ArrayList QueueListView_AllowedQueueColumns()
		{
            using (ScopeTrace trace = TraceTopics.ProcessAutomation.scope("WorkItems.QueueListView_AllowedQueueColumns()"))
            {
                ArrayList ret = new ArrayList();
                foreach (QueueColumnAttribute attr in s_additionalAttributes)
                {
                    ret.Add(attr.ToString());
                }

				// Add the call columns the server allows
                foreach (string queueColumnString in this.QueueListView.QueryServerAllowedColumns())
                {
                    string attribute = null;
                    string label = null;
                    // Each server column string carries both an attribute name and a label; only
                    // the attribute part is matched.
                    QueueColumnHelper.SplitAttributeAndLabel(queueColumnString, ref attribute, ref label);
                    switch (attribute)
                    {
                        case "Eic_CallStateString":
                        case "Eic_CallId":
                            ret.Add(queueColumnString);
                            break;
                    }
                }

                return ret;
            }
		}

		bool IsFilteredInDelegate(QueueListItem item)
		{
            using (ScopeTrace trace = TraceTopics.ProcessAutomation.scope("WorkItems.IsFilteredInDelegate()"))
            {
                // With no category selected, every item passes.
                if (string.IsNullOrEmpty(_categoryFilter))
                    return true;

                string workItemCategory;
                // Reads the item's category from the watched attributes; the match with
                // _categoryFilter is exact and case-sensitive.
                ConnManager.Interactions.QueryWatchedAttribute(item.ID, "Eic_WorkItemCategory", out workItemCategory);
                return workItemCategory.Equals(_categoryFilter);
            }
		}

		/// <summary>
		/// Rebuilds the category buttons from the current interactions. It keeps existing buttons
		/// and refreshes their alert text, adds buttons for new non-empty categories, removes
		/// buttons whose category vanished, and always ends with the all button last. Does nothing
		/// before Initialize has created the panel or while the connection is down.
		/// </summary>
		void ReconcileWorkItemCategoryGrouping()
		{
            using (ScopeTrace trace = TraceTopics.ProcessAutomation.scope("WorkItems.ReconcileWorkItemCategoryGrouping()"))
            {
                if (_ButtonPanel == null) return;
                if (!ConnManager.Up) return;

                // Off the UI thread it queues itself with BeginInvoke; without a handle it
                // returns, and OnHandleCreated runs it later.
                if (base.InvokeRequired)
                {
                    if (IsHandleCreated) base.BeginInvoke(new MethodInvoker(ReconcileWorkItemCategoryGrouping)); // else done in OnHandleCreated
                    return;
                }

                // Cache the old buttons
                bool tabHasAlerts = false;
                ArrayList oldButtons = new ArrayList(_ButtonPanel.Controls.Count);
                WorkItemCategoryRadioButton currentlyCheckedButton = null;
                // Every child of the panel is a category radio button, including the all button,
                // so the cast holds. The checked one is remembered to decide later whether the
                // selection survived.
                foreach (WorkItemCategoryRadioButton b in _ButtonPanel.Controls)
                {
                    oldButtons.Add(b);
                    if (b.Checked)
                    {
                        currentlyCheckedButton = b;
                    }
                }

                _ButtonPanel.SuspendLayout();
                // Layout is suspended and redraw locked while buttons are removed and re-added, so
                // the panel updates once at ResumeLayout.
                using (new ControlRedrawLock(_ButtonPanel))
                {
                    // Add/update categories
                    List<string> categoryList = GetCategories();
                    foreach (string category in categoryList)
                    {
                        // Refresh an existing button or add a new one
                        bool buttonFound = false;
                        string textNoAlerts = category;
                        string textWithAlerts = string.Format("{0}{1}", category, PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.NEW_WORK_ITEM_INDICATOR);
                        foreach (WorkItemCategoryRadioButton radio in oldButtons)
                        {
                            // The all button also sits in oldButtons with an empty Tag, so an
                            // empty category matches it here; its text is overwritten further down
                            // either way.
                            if (radio.Tag.ToString().Equals(category))
                            {
                                buttonFound = true;

                                if (HasAlertingWorkItems(category))
                                {
                                    radio.Text = textWithAlerts;
                                    tabHasAlerts = true;
                                }
                                else
                                {
                                    radio.Text = textNoAlerts;
                                }

                                _ButtonPanel.Controls.Add(radio);
                                // Re-adding and moving each kept button to the last index rebuilds
                                // the docking order in category order.
                                _ButtonPanel.Controls.SetChildIndex(radio, _ButtonPanel.Controls.Count - 1); // Mono's Add leaves a child where it is
                                break;
                            }
                        }


                        if (!buttonFound)
                        {
                            // Empty categories get no button
                            if (!string.IsNullOrEmpty(category))
                            {
                                WorkItemCategoryRadioButton radio = new WorkItemCategoryRadioButton();
                                radio.Tag = category;
                                radio.Dock = DockStyle.Top;

                                // Make sure new buttons get alerting/not alerting colors properly
                                if (HasAlertingWorkItems(category) && !radio.Text.Equals(textWithAlerts))
                                {
                                    radio.Text = textWithAlerts;
                                    tabHasAlerts = true;
                                }
                                else if (!radio.Text.Equals(textNoAlerts))
                                {
                                    radio.Text = textNoAlerts;
                                }

                                radio.CheckedChanged += new EventHandler(WorkItemCategoryRadioButton_CheckedChanged);

                                _ButtonPanel.Controls.Add(radio);
                            }
                        }
                    }

                    // Remove unneeded categories
                    foreach (WorkItemCategoryRadioButton radio in oldButtons)
                    {
                        // Also removes the all button when no item has an empty category, which is
                        // why it is added back unconditionally below.
                        if (!categoryList.Contains(radio.Tag.ToString()))
                        {
                            _ButtonPanel.Controls.Remove(radio);
                        }
                    }

                    // Always re-add the "all" button
                    if (tabHasAlerts)
                    {
                        _AllWorkItemsRadioButton.Text = string.Format("{0}{1}", PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.MY_WORK_ITEMS_ALL, PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.NEW_WORK_ITEM_INDICATOR);
                        // The tab header is changed only when this control sits directly on a page
                        // inside a TabControl.
                        if (base.Parent != null && base.Parent.Parent is TabControl)
                        {
                            ((TabPage)base.Parent).Text = string.Format("{0}{1}", _initialTabText, PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.NEW_WORK_ITEM_INDICATOR);
                        }
                    }
                    else
                    {
                        _AllWorkItemsRadioButton.Text = PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources.MY_WORK_ITEMS_ALL;
                        if (base.Parent != null && base.Parent.Parent is TabControl)
                        {
                            ((TabPage)base.Parent).Text = _initialTabText;
                        }
                    }

                    // Make sure something is checked
                    if (!_ButtonPanel.Controls.Contains(currentlyCheckedButton) && !_AllWorkItemsRadioButton.Checked)
                    {
                        _AllWorkItemsRadioButton.Checked = true;
                    }

                    _ButtonPanel.Controls.Add(_AllWorkItemsRadioButton);
                    // Put last so the all button docks first and stays on top of the category
                    // buttons.
                    _ButtonPanel.Controls.SetChildIndex(_AllWorkItemsRadioButton, _ButtonPanel.Controls.Count - 1);
                }
                _ButtonPanel.ResumeLayout(true);
            }
		}

		/// <summary>
		/// Returns true on the first alerting work item whose category equals the given one, and
		/// false when there are none.
		/// </summary>
		bool HasAlertingWorkItems(string category)
		{
			bool alerts = false;

			// The alerting list is shared with other threads, so it is enumerated only while
			// holding its SyncRoot.
			lock (PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.Instance.AlertingWorkItems.SyncRoot)
			{
				foreach (PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.MonitoredInteraction mi in PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.Instance.AlertingWorkItems)
				{
					string workItemCategory;
					ConnManager.Interactions.QueryWatchedAttribute(mi.Interaction, "Eic_WorkItemCategory", out workItemCategory);
					if (workItemCategory.Equals(category))
					{
						alerts = true;
						break;
					}
				}
			}

			return alerts;
		}

		void WorkItemCategoryRadioButton_CheckedChanged(object sender, EventArgs e)
		{
            using (ScopeTrace trace = TraceTopics.ProcessAutomation.scope("WorkItems.WorkItemCategoryRadioButton_CheckedChanged()"))
            {
                // The handler may run off the UI thread; it re-posts itself with the same sender
                // and arguments rather than touch controls there.
                if (this.InvokeRequired)
                {
                    TraceTopics.ProcessAutomation.note("Doing BeginInvoke onto main UI thread.");
                    EventHandler del = new EventHandler(WorkItemCategoryRadioButton_CheckedChanged);
                    object[] args = new object[] { sender, e };
                    this.BeginInvoke(del, args);
                    return;
                }

                WorkItemCategoryRadioButton radio = sender as WorkItemCategoryRadioButton;
                // Unchecking a button raises this event too; only the newly checked button sets
                // the filter.
                if (radio != null && radio.Checked)
                {
                    _categoryFilter = radio.Tag.ToString();
                    // After the filter is stored, the list is pointed at its own current scoped
                    // queue again with the "Work Item" type, using the same profile location.
                    this.QueueListView.ChangeToNewQueue(this.QueueListView.ScopedQueueName, _MyWorkItemsProfileLocation, new string[] { "Work Item" });
                }
            }
		}

		/// <summary>
		/// Collects each distinct category of the user's monitored interactions, including an empty
		/// one if present, and sorts them in descending order.
		/// </summary>
		List<string> GetCategories()
		{
            using (ScopeTrace trace = TraceTopics.ProcessAutomation.scope("WorkItems.GetCategories()"))
            {
                List<string> retVal = new List<string>();

                foreach (PELMEDEX.ThinClient.Interaction thinInteraction in PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.Instance.MyInteractions)
                {
                    string workItemCategory;
                    ConnManager.Interactions.QueryWatchedAttribute(thinInteraction, "Eic_WorkItemCategory", out workItemCategory);

                    // Duplicates are skipped, so each category is listed once however many items
                    // share it.
                    if (!retVal.Contains(workItemCategory))
                    {
                        retVal.Add(workItemCategory);
                    }
                }

                retVal.Sort(
                    delegate(string x, string y)
                    {
                        // Swapping the arguments of string.Compare reverses the order, e.g.
                        // "Claims" sorts before "Billing".
                        return string.Compare(y, x);
                    }
                );

                return retVal;
            }
		}
	}
}
