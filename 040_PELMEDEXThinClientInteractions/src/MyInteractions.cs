/*
 * Shows the user's interaction list and, when ConnManager.VermillionOrHigher holds, a side column
 * of radio buttons with one button per active monitored queue; checking a button re-scopes and
 * tints the list view through ChangeToNewQueue. Each change to the monitored-queue data runs
 * ReconcileMonitoredQueues, which rebuilds the buttons and reuses existing ones where it can.
 * Selection is kept in step both ways with MonitoredQueuesEvents: list selections are published
 * with the checked button's queue, and incoming selections click the matching button and select
 * the row. Dropping a contact creates a user monitored queue and stores its user id in a static
 * field, so the next reconcile checks that queue's button. Key presses open a transfer form, send
 * dial-pad digits, or pick up or hold a call, and incoming calls can open a properties form once
 * per interaction id.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Runtime;
using System.Windows.Forms;

using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Directories;

using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Rules;
using PELMEDEX.ThinClient.ClientHelpers;
// using PELMEDEX.ThinClient.LookInFor;  // binds nothing in the tree
using PELMEDEX.ThinClient.eFAQ;
using PELMEDEX.ThinClient.Common;

using PELMEDEX.InteractionClient.AddIn;
// using PELMEDEX.ThinClient.Interactions.Queue;  // binds nothing in the tree
using PELMEDEX.ThinClient.Status;

using Action = PELMEDEX.ThinClient.Common.Action;

namespace PELMEDEX.ThinClient.Interactions
{
    public class MyInteractions : QueueControl
    {
        /// <summary>
        /// Serves as the base path of the stored button panel width key and as the profile passed
        /// to the list view whenever it changes queue.
        /// </summary>
        private const string _MyInteractionsProfileLocation = "My Interactions";
        /// <summary>
        /// Floor for the stored button panel width, and also the splitter's MinSize and MinExtra.
        /// </summary>
        private const int _MininumSplitterPanelWidth = 100;
        /// <summary>
        /// Used when no width is stored. A missing value gives 150, and a stored 60 is raised to
        /// 100 by Initialize.
        /// </summary>
        private const int _DefaultButtonPanelWidth = 150;

        private MyInteractions _instance;
        /// <summary>
        /// The splitter and button panel are only created in Initialize when
        /// ConnManager.VermillionOrHigher holds, and otherwise stay null, so handlers that touch
        /// _ButtonPanel check it for null first.
        /// </summary>
        private AutoHideSplitter _Splitter;
        private Panel _ButtonPanel;

        /// <summary>
        /// Static, so it is shared by every instance. A drop sets it just before asking for the
        /// queue to be created, and the next reconcile that finds monitored queues uses it to pick
        /// the checked button and then clears it.
        /// </summary>
        private static string s_DroppedMonitoredAppearanceUserId;

        /// <summary>
        /// Keyed by interaction ID and holding each interaction whose properties form has already
        /// been auto-opened. Every access takes a lock on the list itself.
        /// </summary>
        private SortedList _firstShowList = new SortedList();

        // the constructor
        public MyInteractions() : base(string.Empty, _MyInteractionsProfileLocation)
        {
            if (_instance == null)
                _instance = null;

            if (ConnManager.VermillionOrHigher && _ButtonPanel.Visible)
                this.Text = Localization.LoadString("MONITORED_APPEARANCES");
            else
                this.Text = Localization.LoadString("MY_INTERACTIONS");

            // The page description is built from the title chosen above. ReconcileMonitoredQueues
            // later switches the page label between the two strings as the button column appears
            // or disappears.
            this.PageDescription = PageDescription.CreateMyInteractionsPageDescription(this.Text);

            this.QueueListView.KeyPress += new KeyPressEventHandler(QueueListView_KeyPress);
            this.QueueListView.KeyDown += new KeyEventHandler(QueueListView_KeyDown);
            this.QueueListView.SelectionUpdated += new EventHandler<QueueListView.SelectionUpdateEventArgs>(QueueListView_SelectionUpdated);

            // These handlers are attached to the MonitoredQueuesEvents singleton. Dispose detaches
            // them with new delegates of the same target and method, which .NET treats as equal,
            // so the removal matches.
            MonitoredQueuesEvents.Instance.OnSelectedInteractionChanged += new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(SelectionInteractionChanged);
            MonitoredQueuesEvents.Instance.OnConnectedCall += new MonitoredQueuesEvents.MonitoredQueueEventHandler(MQE_ConnectedCall);
            MonitoredQueuesEvents.Instance.OnInteractionAlerting += new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(MQE_InteractionAlerting);
            MonitoredQueuesEvents.Instance.OnInteractionRemoved += new MonitoredQueuesEvents.MonitoredQueueEventHandler(MQE_InteractionRemoved);

            // The control and its list view share one set of drop handlers. Buttons created later
            // in ReconcileMonitoredQueues are wired to the same handlers, so a contact can be
            // dropped anywhere on the page.
            if (ConnManager.VermillionOrHigher)
            {
                this.AllowDrop = true;
                this.DragEnter += new DragEventHandler(MyInteractions_DragEnter);
                this.DragOver += new DragEventHandler(MyInteractions_DragOver);
                this.DragDrop += new DragEventHandler(MyInteractions_DragDrop);

                this.QueueListView.DragEnter += new DragEventHandler(MyInteractions_DragEnter);
                this.QueueListView.DragOver += new DragEventHandler(MyInteractions_DragOver);
                this.QueueListView.DragDrop += new DragEventHandler(MyInteractions_DragDrop);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (_instance == this)
                _instance = null;

            // Singleton subscriptions are only removed on explicit disposal. Without this step the
            // singletons would keep referencing the control and keep calling its handlers.
            if (disposing)
            {
                // ArrayChanged is attached in Initialize rather than the constructor. Removing a
                // handler that was never added is a no-op, so this line is harmless when
                // Initialize did not attach it.
                MonitoredQueuesData.Instance.ArrayChanged -= new EventHandler(MonitoredQueuesData_ArrayChanged);
                this.QueueListView.KeyPress -= new KeyPressEventHandler(QueueListView_KeyPress);
                this.QueueListView.KeyDown -= new KeyEventHandler(QueueListView_KeyDown);
                this.QueueListView.SelectionUpdated -= new EventHandler<QueueListView.SelectionUpdateEventArgs>(QueueListView_SelectionUpdated);

                MonitoredQueuesEvents.Instance.OnSelectedInteractionChanged -= new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(SelectionInteractionChanged);
                MonitoredQueuesEvents.Instance.OnConnectedCall -= new MonitoredQueuesEvents.MonitoredQueueEventHandler(MQE_ConnectedCall);
                MonitoredQueuesEvents.Instance.OnInteractionAlerting -= new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(MQE_InteractionAlerting);
                MonitoredQueuesEvents.Instance.OnInteractionRemoved -= new MonitoredQueuesEvents.MonitoredQueueEventHandler(MQE_InteractionRemoved);
            }
            base.Dispose(disposing);
        }

        protected override void Initialize()
        {
            // The stored width is clamped from below only, so any value under 100 becomes 100 and
            // larger values pass unchanged.
            int buttonWidth = LocalSettings.GetValue(_MyInteractionsProfileLocation + "\\ButtonPanelWidth", _DefaultButtonPanelWidth);
            if (buttonWidth < _MininumSplitterPanelWidth)
                buttonWidth = _MininumSplitterPanelWidth;

            // The right-to-left handler is attached only in this branch, where the panel and
            // splitter exist, so it never touches null fields.
            if (ConnManager.VermillionOrHigher)
            {
                this.RightToLeftChanged += new EventHandler(MyInteractionsRightToLeftChanged);

                // The panel starts hidden and is only shown by ReconcileMonitoredQueues once it
                // finds at least one active non-system monitored queue.
                _ButtonPanel = new Panel();
                _ButtonPanel.Visible = false;
                _ButtonPanel.AutoScroll = true;
                _ButtonPanel.Size = new Size(buttonWidth, 300);
                _ButtonPanel.Dock = DockStyle.Left;
                FullQueueActivityMenu menu = new FullQueueActivityMenu(null);
                _ButtonPanel.ContextMenuStrip = menu;

                // The splitter resizes _ButtonPanel from the same docking side. Each move fires
                // LocationChanged, which stores the new panel width.
                _Splitter = new AutoHideSplitter(_ButtonPanel, DockStyle.Left) ;
                _Splitter.Visible = false;
                _Splitter.MinExtra = _MininumSplitterPanelWidth;
                _Splitter.MinSize = _MininumSplitterPanelWidth;
                _Splitter.LocationChanged += new EventHandler(Splitter_LocationChanged);
                // WinForms docks controls from the end of the Controls collection backward, so
                // adding the panel after the splitter puts the panel at the outer edge with the
                // splitter just inside it.
                base.Controls.Add(_Splitter);
                base.Controls.Add(_ButtonPanel);
            }

            // this needs to be done after everything is in place. 
            base.Initialize();

            if (ConnManager.VermillionOrHigher)
            {
                // Idle handler as well to handle any monitored queue changes that fired while intact was 
                // initializing and trying to put the rows into the list view.
                MonitoredQueuesData.Instance.ArrayChanged += new EventHandler(MonitoredQueuesData_ArrayChanged);

                // Runs once immediately, so the buttons match the current data even if no change
                // event follows.
                ReconcileMonitoredQueues();
            }
        }

        private void MyInteractionsRightToLeftChanged(object sender, EventArgs e)
        {
            // Mirrors the docking side for right-to-left layouts, moving both panel and splitter
            // together so the splitter stays next to the panel.
            DockStyle style = (this.RightToLeft == RightToLeft.Yes) ? DockStyle.Right : DockStyle.Left;
            _ButtonPanel.Dock = style;
            _Splitter.Dock = style;
        }

        /// <summary>
        /// Adds monitored-queue actions after the base actions: a separator carrying the queue
        /// activation action and, only under an IPA licence, a second separator carrying a process
        /// automation entry for both menu and toolbar, with associate, disassociate and launch
        /// sub-actions.
        /// </summary>
        protected override void CreateActions()
        {
            base.CreateActions();

            // Actions specific to Monitored Queues
            Action priorSeparator = NewAction(new SeparatorAction(), QueueControl.ActionContext.Menu);
            Action monitoredQueueActivationAction = NewAction(new MonitoredQueueActivationAction(), QueueControl.ActionContext.Menu);
            priorSeparator.SubActions.Add(monitoredQueueActivationAction);

            if (ConnManager.IsLicensedForIPA)
            {
                Action separatorAction = NewAction(new SeparatorAction(), QueueControl.ActionContext.Menu);
                Action processAutomationMenuAction = NewAction(new ProcessAutomationAction(), QueueControl.ActionContext.Menu | QueueControl.ActionContext.Toolbar);
                separatorAction.SubActions.Add(processAutomationMenuAction);

                processAutomationMenuAction.SubActions.Add(new AssociateProcessAction());
                processAutomationMenuAction.SubActions.Add(new DisassociateProcessAction());
                processAutomationMenuAction.SubActions.Add(new LaunchProcessAction());
            }
        }

        /// <summary>
        /// SelectionUpdated can arrive in batches, and only the last event of a batch is handled.
        /// </summary>
        private void QueueListView_SelectionUpdated(object sender, QueueListView.SelectionUpdateEventArgs e)
        {
            // boost real easy performance
            if ( e.LastEventInQueue == false )
                return;

            Interaction selectedInteraction = this.QueueListView.SelectedInteraction;
            // Publishes only when the selection was cleared or differs from the one
            // MonitoredQueuesEvents already holds, so a selection that came from that singleton is
            // not sent back to it.
            if ( (selectedInteraction == null) ||
                ((selectedInteraction != null) && !selectedInteraction.Equals(MonitoredQueuesEvents.Instance.SelectedInteraction)))
            {
                // Default queue, used when there is no button panel or no button is checked.
                MonitoredQueue queueToUpdate = MonitoredQueuesData.Instance.MyInteractions;
                if (_ButtonPanel != null)
                {
                    // The foreach casts every child to QueueActivityRadioButton, which relies on
                    // the panel holding only those buttons, as ReconcileMonitoredQueues ensures.
                    foreach (QueueActivityRadioButton button in _ButtonPanel.Controls)
                    {
                        if (button.Checked)
                        {
                            queueToUpdate = button.MonitoredQueue;
                            break;
                        }
                    }
                }

                MonitoredQueuesEvents.Instance.SelectInteraction(selectedInteraction, queueToUpdate);
            }
        }
        
        /// <summary>
        /// Handles the inbound direction: finds the button whose queue is the same object as the
        /// event's queue, checks it if needed, then selects the event's interaction in the list.
        /// </summary>
        private void SelectionInteractionChanged(object sender, MonitoredQueuesEvents.MonitoredQueueAlertingEventArgs e)
        {
            Interaction intc = this.QueueListView.SelectedInteraction;
            QueueActivityRadioButton radioButtonToSelect = null;
            if (_ButtonPanel != null)
            {
                foreach (QueueActivityRadioButton button in _ButtonPanel.Controls)
                {
                    if (button.MonitoredQueue == e.MonitoredQueue)
                    {
                        radioButtonToSelect = button;
                        break;
                    }
                }
            }

            // A button needs selecting only if one matches and is not already checked. For
            // example, if the matching button is checked and nothing is selected in the list,
            // nothing changes at all.
            bool needToSelectRadioButton = (radioButtonToSelect != null && !radioButtonToSelect.Checked);

            if ((intc != null && (e.Interaction == null || !e.Interaction.Equals(intc))) || needToSelectRadioButton )
            {
                // PerformClick checks the button, and its CheckedChanged handler re-scopes the
                // list to that queue before the row is selected on the next line.
                if (needToSelectRadioButton)
                    radioButtonToSelect.PerformClick();

                this.QueueListView.SetSelectedItem(e.Interaction);
            }
        }

        /// <summary>
        /// The branches are tried in order. With no selection or a disconnected item the key is
        /// only traced. On an operator console a digit opens a transfer form seeded with that
        /// digit. Otherwise, when the item is the connected call, digits, '*' and '#' are sent as
        /// tones.
        /// </summary>
        private void QueueListView_KeyPress(object sender, KeyPressEventArgs e)
        {
            QueueListItem item = this.QueueListView.SelectedItem;
            
            string scopedQueueNameToUse = this.QueueListView.ScopedQueueName;

            if (item == null)
            {
                TraceTopics.Interactions.note("MyInteractions.QueueListView_KeyPress no selected item {}", e.KeyChar);
            }
            else if (item.Disconnected)
            {
                TraceTopics.Interactions.note("MyInteractions.QueueListView_KeyPress intc:{} is disconnected key:{}", item.ID, e.KeyChar);
            }
            else if (ConnManager.OperatorConsole && Char.IsDigit(e.KeyChar))
            {
                TraceTopics.Interactions.note("MyInteractions.QueueListView_KeyPress popping transfer dialog intc:{} key:{}", item.ID, e.KeyChar);
                e.Handled = true;

                // The scoped queue name captured above tells the transfer form which queue view
                // the interaction came from.
                TransferForm transfer = TransferForm.ShowTransferForm(PrimeForm.Form, item.ID, scopedQueueNameToUse);

                transfer.AddDigit(e.KeyChar);
            }
            else if (MonitoredQueuesEvents.Instance.ConnectedCall != null &&
                     MonitoredQueuesEvents.Instance.ConnectedCall.Equals(item.ID))
            {
                if (Char.IsDigit(e.KeyChar) || e.KeyChar == '*' || e.KeyChar == '#')
                {
                    TraceTopics.Interactions.note("MyInteractions.QueueListView_KeyPress popping dial pad intc:{} key:{}", item.ID, e.KeyChar);
                    e.Handled = true;

                    IDialPadService dpService;
                    // The dial-pad service follows the SIP softphone setting. A new service is
                    // created for each key press and disposed right after the single digit is
                    // sent.
                    if (ConnManager.DocSettings.SIPSoftphone)
                    {
                        dpService = new SoftPhoneDialPadService();
                    }
                    else
                    {
                        dpService = new ICDialPadService();
                    }
                    dpService.SendDigits(new char[] { e.KeyChar });
                    dpService.Dispose();
                }
            }
            // Reached for every key, including ones marked Handled above, so the base key handling
            // always sees the press.
            base.OnKeyPress(e);
        }

        private void QueueListView_KeyDown(object sender, KeyEventArgs e)
        {
            QueueListItem item = this.QueueListView.SelectedItem;

            // Enter only acts on an operator console with a live connection and a selected,
            // connected item.
            if (e.KeyData == Keys.Return &&
                  ConnManager.Up &&
                  ConnManager.OperatorConsole &&
                  item != null &&
                  !item.Disconnected)
            {
                IntcHelpers helper = new IntcHelpers(ConnManager.Interactions);
                // Pickup is preferred over hold. An item that allows neither is only logged.
                if (helper.IsValidCapability(item.ID, InteractionCapability.CAPABILITY_PICKUP))
                {
                    // call pickup
                    TraceTopics.Interactions.note("MyInteractions.QueueListView_KeyDown picking up intc:{}", item.ID);
                    // Passing item.ID as the async state lets EnterPickup report which interaction
                    // failed through result.AsyncState.
                    ConnManager.Interactions.BeginPickup(item.ID, new AsyncCallback(EnterPickup), item.ID);
                }
                else if (helper.IsValidCapability(item.ID, InteractionCapability.CAPABILITY_HOLD))
                {
                    // place on hold
                    TraceTopics.Interactions.note("MyInteractions.QueueListView_KeyDown putting intc:{} on hold");
                    ConnManager.Interactions.BeginHold(item.ID, true, new AsyncCallback(EnterHold), item.ID);
                }
                else 
                {
                    TraceTopics.Interactions.warning("MyInteractions.QueueListView_KeyDown not sure what to do with intc:{} on enter", item.ID);
                    return; 
                }

            }
        }

        /// <summary>
        /// Completes the hold request started from QueueListView_KeyDown. A false result is logged
        /// together with the session's last error text.
        /// </summary>
        private void EnterHold(IAsyncResult result)
        {
            if (!ConnManager.Interactions.EndHold(result))
            {
                TraceTopics.Interactions.warning("MyInteractions.EnterHold failed for intc:{} error:{}", result.AsyncState, ConnManager.Session.GetLastErrorText());
            }
        }

        /// <summary>
        /// Completes the pickup request. On failure, the last error text is read from the session
        /// right away and logged with the interaction ID carried in AsyncState.
        /// </summary>
        private void EnterPickup(IAsyncResult result)
        {
            if (!ConnManager.Interactions.EndPickup(result))
            {
                string error = ConnManager.Session.GetLastErrorText();
                TraceTopics.Interactions.warning("MyInteractions.EndPickup failed for intc:{} error:{}", result.AsyncState, error);
            }
        }

        // This code does not need to guard against the main Vermillion queue as it is not guaranteed to exist, so the 
        // code has to handle it peripherally
        private void ReconcileMonitoredQueues()
        {
            // Without a button panel there is nothing to reconcile, because monitored queues are
            // not shown.
            if (_ButtonPanel == null)
                return;

            // When called off the control's thread, the method re-queues itself on the UI thread
            // and returns, so every control change below runs on that thread.
            if (base.InvokeRequired == true)
            {
                base.BeginInvoke(new MethodInvoker(ReconcileMonitoredQueues));
                return;
            }

            QueueActivityRadioButton buttonToSelect = null;
            QueueActivityRadioButton myInteractionsButton = null;
            QueueActivityRadioButton selfButton = null;
            MonitoredQueue[] queues = MonitoredQueuesData.Instance.GetMonitoredQueues();
            ArrayList activeQueues = new ArrayList();
            // Counts only active non-system queues. For example, an active system queue plus two
            // user queues give activeQueues 3 and numOfMonitorQueues 2, while only the system
            // queue gives 0 and hides the panel.
            int numOfMonitorQueues = 0;

            foreach (MonitoredQueue monitoredQueue in queues)
            {
                if (monitoredQueue.Active && monitoredQueue.QueueType != MonitoredQueueType.None)
                {
                    activeQueues.Add(monitoredQueue);
                    if (monitoredQueue.QueueType != MonitoredQueueType.System)
                        numOfMonitorQueues++;
                }
            }

            MonitoredQueue queue;
            // Snapshot of the current buttons, taken before Clear, so buttons whose queue still
            // exists can be reused instead of recreated.
            ArrayList oldControls = new ArrayList(_ButtonPanel.Controls.Count);
            foreach (QueueActivityRadioButton button in _ButtonPanel.Controls)
                oldControls.Add(button);

            // Layout is suspended and redraw locked while the panel is cleared and refilled, so
            // the intermediate states are not drawn.
            _ButtonPanel.SuspendLayout();
            using (ControlRedrawLock redrawlock = new ControlRedrawLock(_ButtonPanel))
            {
                _ButtonPanel.Controls.Clear();

                if (numOfMonitorQueues > 0)
                {
                    // Runs in reverse because Dock Top places the last added control topmost.
                    // Queues A, B, C are added as C, B, A, so they read A, B, C from top to
                    // bottom.
                    for (int i = activeQueues.Count - 1; i >= 0; i--)
                    {
                        MonitoredQueue frameworkMonitoredQueue = activeQueues[i] as MonitoredQueue;
                        QueueActivityRadioButton currentButton = null;
                        // A reused button matches on both queue type and name. Removing it from
                        // oldControls leaves only the buttons with no active queue; the loop
                        // breaks at once, so the collection changing under it does no harm.
                        foreach (QueueActivityRadioButton button in oldControls)
                        {
                            queue = button.MonitoredQueue;
                            if (queue.QueueType == frameworkMonitoredQueue.QueueType &&
                              queue.QueueName == frameworkMonitoredQueue.QueueName)
                            {
                                button.Parent = _ButtonPanel;
                                currentButton = button;
                                oldControls.Remove(button);
                                break;
                            }
                        }

                        if (currentButton == null)
                        {
                            // New buttons get the same drag handlers as the page, plus checked and
                            // validity handlers that drive the list view.
                            currentButton = new QueueActivityRadioButton(frameworkMonitoredQueue);
                            currentButton.Dock = DockStyle.Top;
                            currentButton.CheckedChanged += new EventHandler(QueueActivityButton_CheckedChanged);
                            currentButton.DragEnter += new DragEventHandler(MyInteractions_DragEnter);
                            currentButton.DragOver += new DragEventHandler(MyInteractions_DragOver);
                            currentButton.DragDrop += new DragEventHandler(MyInteractions_DragDrop);
                            currentButton.IsValidMonitorChanged += new EventHandler(QueueActivityButton_IsValidMonitorChanged);

                            // It's important to set the parent of the control last to prevent lag.
                            currentButton.Parent = _ButtonPanel;
                            // Windows pushes the button's bindings (name, image) when it is created; Mono only when its
                            // BindingContext changes, which a button added to the never-shown panel does not get.
                            currentButton.BindingContext = _ButtonPanel.BindingContext;
                        }

                        // With a pending dropped user id, the button whose queue name matches it
                        // ignoring case is checked. Every other button is unchecked, and the first
                        // one whose scoped name equals the list's current queue is kept as a
                        // fallback.
                        if (s_DroppedMonitoredAppearanceUserId != null)
                        {
                            if (string.Compare(frameworkMonitoredQueue.QueueName, s_DroppedMonitoredAppearanceUserId, true) == 0)
                            {
                                buttonToSelect = currentButton;
                                buttonToSelect.Checked = true;
                            }
                            else
                            {
                                currentButton.Checked = false;
                                if (myInteractionsButton == null && this.QueueListView.ScopedQueueName == frameworkMonitoredQueue.ScopedQueueName)
                                {
                                    myInteractionsButton = currentButton;
                                }
                            }
                        }
                        else if (buttonToSelect == null &&
                            this.QueueListView.ScopedQueueName == frameworkMonitoredQueue.ScopedQueueName)
                        {
                            buttonToSelect = currentButton;
                            buttonToSelect.Checked = true;
                        }
                        else
                        {
                            currentButton.Checked = false;
                        }

                        // The system queue's button is remembered as the last-resort selection.
                        if (frameworkMonitoredQueue.QueueType == MonitoredQueueType.System)
                            selfButton = currentButton;
                    }

                    // If no button matched the dropped id, the list's current queue button is
                    // checked instead. The id is cleared so only this reconcile acts on it.
                    if (s_DroppedMonitoredAppearanceUserId != null)
                    {
                        if (buttonToSelect == null && myInteractionsButton != null)
                        {
                            buttonToSelect = myInteractionsButton;
                            buttonToSelect.Checked = true;
                        }

                        s_DroppedMonitoredAppearanceUserId = null;
                    }

                    if(this.PageDescription != null)
                        ClientDockArea.DockAreas.SetPageLabel(PageDescription, Localization.LoadString("MONITORED_APPEARANCES"));

                    // When no button matched, the list is reset to its default queue, and the
                    // system button, if present, is checked, which sends its own queue change
                    // through CheckedChanged.
                    if (buttonToSelect == null)
                    {
                        ChangeToNewQueue(null, true);
                        if (selfButton != null)
                        {
                            buttonToSelect = selfButton;
                            buttonToSelect.Checked = true;
                        }
                    }

                    _ButtonPanel.ResumeLayout();
                    _ButtonPanel.PerformLayout();

                    _Splitter.Visible = true;
                    _ButtonPanel.Visible = true;
                    // Scrolls the checked button into view, since the panel can scroll when there
                    // are more buttons than fit.
                    if (buttonToSelect != null)
                        _ButtonPanel.ScrollControlIntoView(buttonToSelect);
                }
                else
                {
                    // With no monitored queues the column is hidden, the page label reverts, and
                    // the list returns to its default queue.
                    _Splitter.Visible = false;
                    _ButtonPanel.Visible = false;
                    if (this.PageDescription != null)
                        ClientDockArea.DockAreas.SetPageLabel(PageDescription, Localization.LoadString("MY_INTERACTIONS"));
                    buttonToSelect = null;
                    ChangeToNewQueue(null, true);

                    _ButtonPanel.ResumeLayout();
                    _ButtonPanel.PerformLayout();
                }
            }

            // Buttons still in oldControls had no matching active queue and were already removed
            // by Clear. Detaching their handlers here stops them from driving this control.
            foreach (QueueActivityRadioButton oldBtn in oldControls)
            {
                oldBtn.CheckedChanged -= new EventHandler(QueueActivityButton_CheckedChanged);
                oldBtn.DragEnter -= new DragEventHandler(MyInteractions_DragEnter);
                oldBtn.DragOver -= new DragEventHandler(MyInteractions_DragOver);
                oldBtn.DragDrop -= new DragEventHandler(MyInteractions_DragDrop);
                oldBtn.IsValidMonitorChanged -= new EventHandler(QueueActivityButton_IsValidMonitorChanged);
            }
        }

        /// <summary>
        /// When a checked button's monitor validity changes, only the list's colors and validity
        /// flag are refreshed; the queue stays the same. Calls from other threads are re-posted to
        /// the UI thread with the same arguments.
        /// </summary>
        private void QueueActivityButton_IsValidMonitorChanged(object sender, EventArgs e)
        {
            if (base.InvokeRequired == true)
            {
                EventHandler d = QueueActivityButton_IsValidMonitorChanged;
                object[] args = { sender, e };
                base.BeginInvoke(d, args);
                return;
            }

            QueueActivityRadioButton button = sender as QueueActivityRadioButton;
            if (button != null && button.Checked == true)
                UpdateQueueUI(button.MonitoredQueue, button.IsValidMonitor);

        }

        /// <summary>
        /// CheckedChanged fires on both checking and unchecking, so only the newly checked button
        /// switches the queue.
        /// </summary>
        private void QueueActivityButton_CheckedChanged(object sender, EventArgs e)
        {
            if (base.InvokeRequired == true)
            {
                EventHandler d = QueueActivityButton_CheckedChanged;
                object[] args = { sender, e };
                base.BeginInvoke(d, args);
                return;
            }

            QueueActivityRadioButton button = sender as QueueActivityRadioButton;
            if (button != null && button.Checked == true)
                ChangeToNewQueue(button.MonitoredQueue, button.IsValidMonitor);
        }

        /// <summary>
        /// Maps a null or system queue to an empty scoped name with no grouping. A user queue uses
        /// its scoped name and groups by "Call".
        /// </summary>
        private void ChangeToNewQueue(MonitoredQueue monitoredQueue, bool isValidMonitor)
        {
            UpdateQueueUI(monitoredQueue, isValidMonitor);

            string scopedQueueName = "";
            if (monitoredQueue != null && monitoredQueue.QueueType != MonitoredQueueType.System)
                scopedQueueName = monitoredQueue.ScopedQueueName;

            string[] groupedTypes = null;
            if (monitoredQueue != null && monitoredQueue.QueueType != MonitoredQueueType.System)
                groupedTypes = new string[] { "Call" };

            this.QueueListView.ChangeToNewQueue(scopedQueueName, _MyInteractionsProfileLocation, groupedTypes);
        }

        /// <summary>
        /// A non-system queue is drawn in the system info colors, which sets a monitored queue's
        /// list apart from the user's own.
        /// </summary>
        private void UpdateQueueUI(MonitoredQueue monitoredQueue, bool isValidMonitor)
        {
            Color backColor = SystemColors.Window;
            Color foreColor = SystemColors.WindowText;

            if (monitoredQueue != null && monitoredQueue.QueueType != MonitoredQueueType.System)
            {
                backColor = SystemColors.Info;
                foreColor = SystemColors.InfoText;
            }

            this.QueueListView.BackColor = backColor;
            this.QueueListView.ForeColor = foreColor;
            this.QueueListView.IsValidQueue = isValidMonitor;
        }

        /// <summary>
        /// Stores the panel width each time the splitter moves, and Initialize reads it back.
        /// </summary>
        private void Splitter_LocationChanged(object sender, EventArgs e)
        {
            if(_ButtonPanel != null)
                LocalSettings.SetValue(_MyInteractionsProfileLocation + "\\ButtonPanelWidth", _ButtonPanel.Width);
        }

        private void MonitoredQueuesData_ArrayChanged(object sender, EventArgs e)
        {
            // Make sure the interactions are updated to the new array
            ReconcileMonitoredQueues();
        }

        /// <summary>
        /// Returns true only when the connection is up and the interaction is not disconnected and
        /// allows transfer.
        /// </summary>
        private static bool VerifyIntcTransfer(Interaction intc)
        {
            if (!ConnManager.Up)
                return false;

            IntcHelpers intcHelper = new IntcHelpers(ConnManager.Interactions);
            if (!intcHelper.IsDisconnected(intc) && intcHelper.IsValidCapability(intc, InteractionCapability.CAPABILITY_TRANSFER))
                return true;

            return false;
        }

        private void MyInteractions_DragEnter(object sender, DragEventArgs e)
        {
            VerifyDrag(e);
        }

        private void MyInteractions_DragOver(object sender, DragEventArgs e)
        {
            VerifyDrag(e);
        }

        /// <summary>
        /// Stores the user id before asking for the queue to be created, so a later reconcile can
        /// check the new queue's button.
        /// </summary>
        private void MyInteractions_DragDrop(object sender, DragEventArgs e)
        {
            if (ConnManager.Up == false)
                return;

            if (ConnManager.VermillionOrHigher == false)
                return;

            ContactEntryDragInfo cedi = null;
            if (VerifyDrag(e, out cedi, true) && cedi != null)
            {
                s_DroppedMonitoredAppearanceUserId = cedi.ContactEntry.UserId;
                MonitoredQueuesData.Instance.CreateMonitoredQueue(MonitoredQueueType.User,
                    cedi.ContactEntry.UserId, cedi.ContactEntry.DisplayName);
            }
        }

        private void VerifyDrag(DragEventArgs e)
        {
            VerifyDrag(e, false);
        }

        private void VerifyDrag(DragEventArgs e, bool ProcessItemDrag)
        {
            ContactEntryDragInfo cedi = null;
            VerifyDrag(e, out cedi, ProcessItemDrag);
        }

        /// <summary>
        /// Sets Effect to Link for a contact with a user id that can be monitored, and to None when
        /// the queue cannot be created, such as for the user's own queue. Any other data leaves
        /// Effect unchanged and returns false.
        /// </summary>
        private bool VerifyDrag(DragEventArgs e, out ContactEntryDragInfo cedi, bool ProcessItemDrag)
        {
            cedi = null;

            if (ConnManager.Up == false)
                return false;

            if (ConnManager.VermillionOrHigher == false)
                return false;

            cedi = e.Data.GetData(ContactEntryDragDropHandler.DataObjectIdentifier) as ContactEntryDragInfo;
            if (cedi != null)
            {
                ContactEntry ce = cedi.ContactEntry;
                if (ce != null && ce.UserId != null)
                {
                    // Can't monitor our own queue.
                    if (MonitoredQueuesData.Instance.CanMonitoredQueueBeCreated(MonitoredQueueType.User, ce.UserId) == false)
                    {
                        e.Effect = DragDropEffects.None;
                        return false;
                    }

                    e.Effect = DragDropEffects.Link;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// List-item drag overrides run through the same checks and drop handling as drags over the
        /// page.
        /// </summary>
        public override void ItemDragEnter(object sender, DragEventArgs e)
        {
            VerifyDrag(e);
        }

        public override void ItemDragOver(object sender, DragEventArgs e)
        {
            VerifyDrag(e);
        }

        public override void ItemDragDrop(object sender, DragEventArgs e)
        {
            MyInteractions_DragDrop(sender, e);
        }

        public override void ItemDragHover(object sender, DragEventArgs e)
        {
            VerifyDrag(e);
        }

        /// <summary>
        /// Lets PopInteractionProperties re-post itself to the UI thread through BeginInvoke.
        /// </summary>
        private delegate void InteractionDelegate(Interaction interaction);

        /// <summary>
        /// Exceptions are logged rather than passed back to the event source, so one failed pop
        /// does not break the event.
        /// </summary>
        private void MQE_ConnectedCall(Interaction interaction, EventArgs e)
        {
            try
            {
                AutoPopInteractionProperties(interaction);
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "MyInteraction.MQE_ConnectedCall: An error occurred while calling AutoPopInteractionProperties for interaction {}", interaction);
            }
        }

        /// <summary>
        /// Only interactions alerting on the system queue open properties, never those on monitored
        /// user queues.
        /// </summary>
        private void MQE_InteractionAlerting(object sender, MonitoredQueuesEvents.MonitoredQueueAlertingEventArgs e)
        {
            try
            {
                if (e.MonitoredQueue.QueueType == MonitoredQueueType.System)
                    AutoPopInteractionProperties(e.Interaction);
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "MyInteraction.MQE_InteractionAlerting: An error occurred while calling AutoPopInteractionProperties for interaction {} or queue {}", e.Interaction, e.MonitoredQueue);
            }
        }

        private void MQE_InteractionAdded(Interaction interaction, EventArgs e)
        {
        }

        /// <summary>
        /// Forgetting the ID means that if the same ID is seen again, its properties can be opened
        /// again.
        /// </summary>
        private void MQE_InteractionRemoved(Interaction interaction, EventArgs e)
        {
            try
            {
                RemoveFromFirstShowList(interaction);
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "MyInteraction.MQE_ConnectedCall: An error occurred while calling AutoPopInteractionProperties for interaction {}", interaction);
            }
        }

        /// <summary>
        /// Guards run in order: the open-new-call-properties setting must exist and be true, and
        /// the interaction must be an incoming call seen for the first time.
        /// </summary>
        private void AutoPopInteractionProperties(Interaction interaction)
        {
            if (interaction == null)
                return;

            string openPropertiesSetting;
            if (!ConnManager.UserSettings.UserSettingsGetValue(UserSettings.OPEN_NEW_CALL_PROPERTIES, out openPropertiesSetting))
                return;
            if (UserSettings.IsValueTrue(openPropertiesSetting, false) == false)
                return;

            IntcHelpers intcHelpers = new IntcHelpers(ConnManager.Interactions);
            if (intcHelpers.IsCall(interaction) == false)
                return;
            if (intcHelpers.Direction(interaction) != IntcHelpers.InteractionDirection.eIncoming)
                return;

            if (FirstShow(interaction))
            {
                PopInteractionProperties(interaction);
            }
        }

        /// <summary>
        /// The form must be shown on the UI thread, so calls from other threads re-post themselves
        /// and return.
        /// </summary>
        private void PopInteractionProperties(Interaction interaction)
        {
            if (base.InvokeRequired == true)
            {
                base.BeginInvoke(new InteractionDelegate(PopInteractionProperties), interaction);
                return;
            }

            TraceTopics.Interactions.note("MyInteractions.PopInteractionProperties Popping the call properties window");
            string scopedQueueNameToUse = this.QueueListView.ScopedQueueName;
            PropertiesForm.ShowCommonForm(interaction, scopedQueueNameToUse);
        }

        /// <summary>
        /// Checks and records the ID under one lock. The first call for ID 42 returns true and adds
        /// it, and every later call returns false until RemoveFromFirstShowList drops 42.
        /// </summary>
        private bool FirstShow(Interaction interaction)
        {
            bool returnValue = false;
            lock (_firstShowList)
            {
                if (!_firstShowList.Contains(interaction.ID))
                {
                    returnValue = true;
                    _firstShowList.Add(interaction.ID, interaction);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Runs under the same lock as FirstShow, so a removal cannot interleave with a
        /// check-and-add for the same ID.
        /// </summary>
        private void RemoveFromFirstShowList(Interaction interaction)
        {
            lock (_firstShowList)
            {
                if (_firstShowList.Contains(interaction.ID))
                    _firstShowList.Remove(interaction.ID);
            }
        }
    }
}
