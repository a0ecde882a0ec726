/*
 * Lets the user edit a working copy of the monitored queues in a list view, along with each
 * queue's alerting options. LoadInitialValues copies the stored queues into
 * m_configMonitoredQueues, reads the default alerting flags into m_defaultMonitoredQueue, and
 * fills the list with every queue whose type is not WorkgroupIncomingInteractionQueue. Each row's
 * Tag is the same MonitoredQueue object held in the working copy, so UpdateData writes
 * detail-control edits straight into that entry. Add, remove and move change the list rows and the
 * working copy together. SaveCurrentSettingValues writes the working copy back only when
 * IsModified finds it differs from the stored queues.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Collections.Generic;
using PELMEDEX.IceLib.Interactions; 
using PELMEDEX.ThinClient.Config.DataManager;
using PELMEDEX.ThinClient.Config.WinConfig;
using PELMEDEX.ThinClient.Config.WinConfig.Pages;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Config
{
    /// <summary>
    /// A settings page whose state lives in m_configMonitoredQueues until the settings dialog asks
    /// it to save.
    /// </summary>
    public class I3PageMonitoredQueues : AWinFormUserSettingControlPage
    {
        /// <summary>
        /// Names of user settings that LoadAlertingDefaults reads as boolean strings to build the
        /// defaults given to newly added queues.
        /// </summary>
        internal const string ALERTING_RING_PHONE = "Ring Phone";
		internal const string ALERTING_RING_COMPUTER = "Ring Computer";
		internal const string ALERTING_RING_WHEN_ON_PHONE = "Ring When on Phone";
		internal const string ALERTING_POP_CLIENT = "Pop Client";
        internal const string DESKTOP_ALERT_DISPLAY = "Desktop Alerts Display";
        internal const string ALERTING_CALL_RING_SOUND = "Call Sound";

        public I3PageMonitoredQueues()
        {
            InitializeComponent();

            // The handler is attached only at run time and only when a main window exists; without
            // this subscription no row is preselected.
            if (!DesignMode && SettingsMain.MainWindow != null)
            {
                SettingsMain.MainWindow.PlugInInitializationComplete += new EventHandler(
                    PlugInInitializationComplete);
            }
        }

        #region Settings Parent Members

        /// <summary>
        /// Loads the monitored queues and the alerting defaults, and fills the queue list.
        /// </summary>
        /// <param name="parentControl"></param>
        /// <param name="MainForm"></param>
        /// <returns></returns>
        public override bool LoadInitialValues(Control parentControl, SettingsMain MainForm)
        {
            try
            {
                // The sound picker gets a manager that does not save, so its value is not stored
                // as a user setting of its own. It reaches a queue only through UpdateData. The
                // two flags below override the true values set in InitializeComponent.
                callRingSound.SetDataManager(m_noSaveStringManager);
                callRingSound.InvalidPathIsError = false;
                callRingSound.ShowModified = false;

                // Order matters: LoadMonitoredQueueList reads m_configMonitoredQueues, so
                // LoadMonitoredQueuesConfig must run first. The alerting defaults are used only
                // later, by OnButtonAdd.
                LoadMonitoredQueuesConfig();
                LoadAlertingDefaults();
                LoadMonitoredQueueList();
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the base load still runs and the page
                // shows whatever was filled before the failure.
                TraceTopics.UserSettings.error("Exception caught when calling I3PageMonitoredQueues::LoadInitialValues().  Exception Message: '{}'", ex.Message);
            }
            return base.LoadInitialValues(parentControl, MainForm);
        }

        /// <summary>
        /// Once the plugins have been initialized on the station, this function will be 
        /// called by the PlugInInitializationComplete event to select the queue that 
        /// was selected when the configuration dialog was launched.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlugInInitializationComplete(object sender, EventArgs e)
        {
            // Scoped queue to select that was passed in on the command line
            String strScopedQueueToSelect = SettingsMain.MainWindow.
                GetInitialPageCustomAttribute("I3", "MONITOREDQUEUES", "SCOPED_QUEUE_NAME");

            // Selects at most one row, the first match. With no scoped queue name (null or empty),
            // the first row whose Tag is a MonitoredQueue is chosen. The name match ignores case,
            // so "Sales" selects a queue scoped as "sales". Setting Selected raises
            // SelectedIndexChanged, which loads the details.
            foreach (ListViewItem item in monitoredQueuesList.Items)
            {
                MonitoredQueue monitoredQueue = item.Tag as MonitoredQueue;
                if (monitoredQueue != null)
                {
                    if(strScopedQueueToSelect == null ||
                        strScopedQueueToSelect.Length == 0 ||
                        String.Compare(monitoredQueue.ScopedQueueName, 
                        strScopedQueueToSelect, true) == 0)
                    {
                        item.Selected = true;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// I3PageMonitoredQueues.SaveCurrentSettingValues() saves the monitored queues when they have been modified.
        /// </summary>
        /// <param name="parentControl"></param>
        /// <returns></returns>
        public override bool SaveCurrentSettingValues(Control parentControl)
        {
            try
            {
                // Nothing is written while the working copy equals the stored queues. After a
                // successful save, CheckIfModified refreshes the list's events against the new
                // state; a failed save is only traced.
                if (IsModified() == true)
                {
                    if (MonitoredQueuesData.Instance.Save(m_configMonitoredQueues) == true)
                    {
                        CheckIfModified();
                    }
                    else
                    {
                        TraceTopics.UserSettings.error("I3PageMonitoredQueues::SaveCurrentSettingValues(): Error saving monitored queues.");
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.UserSettings.error("Exception caught when calling I3PageMonitoredQueues::SaveCurrentSettingValues().  Exception Message: '{}'", ex.Message);
            }

            return base.SaveCurrentSettingValues(parentControl);
        }
		#endregion

		/// <summary>
		/// Compares the working copy with the currently stored queues, position by position, using
		/// MonitoredQueue.Equals. This makes the comparison sensitive to order. For example, stored
		/// [A, B, C] against a working copy [A, C, B] after a move returns true at index 1, and
		/// four entries against three returns true at once. Hidden workgroup queues are part of
		/// both lists, so they are compared too.
		/// </summary>
		public bool IsModified()
		{
            MonitoredQueue[] monitoredQueues = MonitoredQueuesData.Instance.GetMonitoredQueues();;

			// Lengths are different, have been modified
            if (m_configMonitoredQueues.Count != monitoredQueues.Length)
            {
                return true;
            }
            else
            {
                for (int i = 0; i < monitoredQueues.Length; i++)
                {
                    if (!monitoredQueues[i].Equals(m_configMonitoredQueues[i] as MonitoredQueue))
                    {
                        return true;
                    }
                }
            }
			// not modified
			return false;
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the designer components container is disposed here; the base class handles the
            // rest.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Reads the five alerting settings as a chain, where each one is read only if the one
        /// before it was found. It returns true only when all five exist. If a later setting is
        /// missing, the earlier fields stay set and the rest keep what new MonitoredQueue() gave
        /// them. CallRingSound is assigned only at the end of a complete chain. LoadInitialValues
        /// ignores the return value.
        /// </summary>
        private bool LoadAlertingDefaults()
        {
            String strValue = null;

            // Load up the default alerting values.
            if ((ConnManager.Connection != null) && (ConnManager.Connection.IsConnectionUp() == true) &&
                (ConnManager.UserSettings.UserSettingsGetValue(ALERTING_RING_PHONE, out strValue) == true))
            {
                // bValue is reset to false before every conversion, so one setting's result never
                // carries into the next field.
                bool bValue = false;
                CDSSetting.ConvertStringToBool(strValue, out bValue);
                m_defaultMonitoredQueue.RingPhone = bValue;

                // RingAlwaysStation setting from server overrides user settings for ringing phone which
                // means users will always ring no matter what the setting is.
                if (SettingsMain.MainWindow.IsRingAlwaysStation == true)
                {
                    // This is applied after the user's value, so a ring-always station turns
                    // ringing on even when the stored setting says false.
                    m_defaultMonitoredQueue.RingPhone = true;
                }

                if (ConnManager.UserSettings.UserSettingsGetValue(ALERTING_RING_COMPUTER, out strValue) == true)
                {
                    bValue = false;
                    CDSSetting.ConvertStringToBool(strValue, out bValue);
                    m_defaultMonitoredQueue.RingPC = bValue;

                    if (ConnManager.UserSettings.UserSettingsGetValue(ALERTING_RING_WHEN_ON_PHONE, out strValue) == true)
                    {
                        bValue = false;
                        CDSSetting.ConvertStringToBool(strValue, out bValue);
                        m_defaultMonitoredQueue.RingWhenOnPhone = bValue;

                        if (ConnManager.UserSettings.UserSettingsGetValue(ALERTING_POP_CLIENT, out strValue) == true)
                        {
                            bValue = false;
                            CDSSetting.ConvertStringToBool(strValue, out bValue);

                            m_defaultMonitoredQueue.PopClient = bValue;

                            if (ConnManager.UserSettings.UserSettingsGetValue(DESKTOP_ALERT_DISPLAY, out strValue) == true)
                            {
                                bValue = false;
                                CDSSetting.ConvertStringToBool(strValue, out bValue);

                                m_defaultMonitoredQueue.DisplayDesktopAlerts = bValue;

                                m_defaultMonitoredQueue.CallRingSound = RingSoundHelper.DefaultMonitoredQueueRingSound;

                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the rows from the working copy, with the friendly name in the first column and
        /// the queue name in the second. Workgroup queues are skipped, so row indices can differ
        /// from working-copy indices. For this reason, removing and moving locate entries by type
        /// and name instead of by index.
        /// </summary>
        private bool LoadMonitoredQueueList()
        {
            monitoredQueuesList.Items.Clear();

            // Note: The m_configMonitoredQueues member variable is populated by LoadMonitoredQueuesConfig.
            for (int i = 0; i < m_configMonitoredQueues.Count; i++)
            {
                MonitoredQueue monitoredQueue = m_configMonitoredQueues[i] as MonitoredQueue;

                // Only display "other" queues from this manager.  
                // Other monitored queues (queues with a type of WorkgroupIncomingInteractionQueue should be stored and manipulated 
                // by the Monitored Queues manager - WorkgroupMonitoredQueuesManager).
                if(monitoredQueue.QueueType != MonitoredQueueType.WorkgroupIncomingInteractionQueue)
                {
                    ListViewItem item = new ListViewItem(monitoredQueue.FriendlyName);
                    item.Tag = monitoredQueue;
                    item.SubItems.Add(monitoredQueue.QueueName);
                    monitoredQueuesList.Items.Add(item);
                }
            }

            return true;
        }

        /// <summary>
        /// Insert and Delete act like the Add and Remove buttons. This handler is attached to both
        /// the list and the page, and it passes null sender and args because neither handler uses
        /// them.
        /// </summary>
        private void OnKeyDown(Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Insert)
            {
                OnButtonAdd(null, null);
            }
            else if (e.KeyCode == Keys.Delete)
            {
                OnButtonRemove(null, null);
            }
        }

        /// <summary>
        /// The button states and detail controls both follow the selection, which can hold zero,
        /// one or several rows.
        /// </summary>
        private void OnSelectedIndexChanged(object sender, System.EventArgs e)
        {
            EnableDisableButtons();
            LoadMonitoredQueueDetails();
        }

        /// <summary>
        /// Copies the control values into the selected queue first, then reloads the details so
        /// that dependent enabling follows the new values. For example, clearing ringComputer
        /// disables ringWhenOnPhone. It then refreshes the modified state.
        /// </summary>
        private void OnControlChanged(object sender, System.EventArgs e)
        {
            UpdateData(true);
            LoadMonitoredQueueDetails();
            CheckIfModified();
        }

        private void OnButtonAdd(object sender, System.EventArgs e)
        {
            // The new queue starts from the loaded alerting defaults. The dialog receives both the
            // queue and the working list by reference, and the queue is added only when the dialog
            // returns OK. The dialog is disposed whatever the result.
            MonitoredQueue monitoredQueue = new MonitoredQueue(m_defaultMonitoredQueue);
            ListViewItem item = null;
            I3PageMonitoredQueueModify addQueue = new I3PageMonitoredQueueModify(ref monitoredQueue, ref m_configMonitoredQueues);

            if (addQueue.ShowDialog(this) == DialogResult.OK)
            {
                // Clearing the selection first leaves the new row as the only selected row, so the
                // details show the queue just added.
                monitoredQueuesList.SelectedItems.Clear();
                m_configMonitoredQueues.Add(monitoredQueue);

                item = new ListViewItem(monitoredQueue.FriendlyName);
                item.Tag = monitoredQueue;
                item.SubItems.Add(monitoredQueue.QueueName);
                item.Selected = true;
                monitoredQueuesList.Items.Add(item);
                monitoredQueuesList.EnsureVisible(monitoredQueuesList.Items.Count - 1);

                CheckIfModified();
            }

            addQueue.Dispose();
        }

        private void OnButtonRemove(object sender, System.EventArgs e)
        {
            // The removeSelctedIndex is used to arrange for a selected
            // item after a removal
            int removeSelectedIndex = 0;

            // Each pass removes the first selected row, which shrinks SelectedItems until the loop
            // ends. It also removes the first working-copy entry with the same type and queue
            // name. Afterwards removeSelectedIndex holds the index of the last row removed, and
            // the row that now sits there becomes selected. For example, with five rows, removing
            // index 4 leaves four rows and clamps the index to 3. Removing every row gives -1, so
            // nothing is selected.
            ListView.SelectedListViewItemCollection items = this.monitoredQueuesList.SelectedItems;
            if (items.Count > 0)
            {
                while (items.Count > 0)
                {
                    removeSelectedIndex = monitoredQueuesList.SelectedIndices[0];

                    // A guard so that RemoveAt and the Items indexer are never handed -1.
                    if (removeSelectedIndex != -1)
                    {
                        ListViewItem item = monitoredQueuesList.Items[removeSelectedIndex];
                        MonitoredQueue monitoredQueue = item.Tag as MonitoredQueue;

                        monitoredQueuesList.Items.RemoveAt(removeSelectedIndex);

                        for (int i = 0; i < m_configMonitoredQueues.Count; i++)
                        {
                            MonitoredQueue queue = m_configMonitoredQueues[i] as MonitoredQueue;

                            if (queue.QueueType == monitoredQueue.QueueType && queue.QueueName == monitoredQueue.QueueName)
                            {
                                m_configMonitoredQueues.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }

                if (removeSelectedIndex >= monitoredQueuesList.Items.Count)
                {
                    removeSelectedIndex = monitoredQueuesList.Items.Count - 1;
                }

                if (removeSelectedIndex >= 0)
                {
                    ListViewItem item = monitoredQueuesList.Items[removeSelectedIndex];
                    item.Focused = true;
                    item.Selected = true;
                }

                EnableDisableButtons();
                CheckIfModified();
            }
        }

        /// <summary>
        /// Moving is allowed only with exactly one row selected, and never above the top row.
        /// </summary>
        private void OnButtonUp(object sender, EventArgs e)
        {
            int nFrom = -1;

            if (monitoredQueuesList.SelectedItems.Count == 1)
            {
                nFrom = monitoredQueuesList.SelectedIndices[0];

                if (nFrom > 0)
                {
                    MoveMonitoredQueueItem(nFrom, nFrom - 1);
                }
            }
        }

        /// <summary>
        /// The same rule applies at the bottom: the last row cannot move down.
        /// </summary>
        private void OnButtonDown(object sender, EventArgs e)
        {
            int nFrom = -1;

            if (monitoredQueuesList.SelectedItems.Count == 1)
            {
                nFrom = monitoredQueuesList.SelectedIndices[0];

                if (nFrom < monitoredQueuesList.Items.Count - 1)
                {
                    MoveMonitoredQueueItem(nFrom, nFrom + 1);
                }
            }
        }

        /// <summary>
        /// With one row selected, Remove is on, Up is off only at the top, and Down is off only at
        /// the bottom. For example, with three rows and index 2 selected, Up is on and Down is off.
        /// Several selected rows allow only Remove, and no selection turns all three buttons off.
        /// </summary>
        private void EnableDisableButtons()
        {
            int nSelectedCount = this.monitoredQueuesList.SelectedItems.Count;

            if (nSelectedCount == 1)
            {
                removeButton.Enabled = true;

                int nSelected = monitoredQueuesList.SelectedIndices[0];

                if (nSelected == 0)
                {
                    moveUpButton.Enabled = false;
                }
                else
                {
                    moveUpButton.Enabled = true;
                }

                if (nSelected == monitoredQueuesList.Items.Count - 1)
                {
                    moveDownButton.Enabled = false;
                }
                else
                {
                    moveDownButton.Enabled = true;
                }
            }
            else if (nSelectedCount > 1)
            {
                removeButton.Enabled = true;
                moveUpButton.Enabled = false;
                moveDownButton.Enabled = false;
            }
            else
            {
                removeButton.Enabled = false;
                moveUpButton.Enabled = false;
                moveDownButton.Enabled = false;
            }
        }

        /// <summary>
        /// Exactly one selected row makes its queue the detail target and enables the controls.
        /// Anything else clears the target and disables every detail control. In both cases the
        /// controls are then refreshed from the target through UpdateData(false).
        /// </summary>
        private void LoadMonitoredQueueDetails()
        {
            ResourceManager resourceManager = new ResourceManager(typeof(I3PageMonitoredQueues));

            if (monitoredQueuesList.SelectedItems.Count == 1)
            {
                ListViewItem item = monitoredQueuesList.SelectedItems[0];

                if (item != null)
                {
                    m_selectedMonitoredQueue = item.Tag as MonitoredQueue;

                    // Key base workstations are remote stations, ringphone is always station.
                    if (SettingsMain.MainWindow.IsRemoteStation == true)
                    {
                        ringPhone.Enabled = false;
                    }
                    else
                    {
                        ringPhone.Enabled = true;
                    }

                    ringComputer.Enabled = true;

                    if (m_selectedMonitoredQueue.RingPC == true)
                    {
                        ringWhenOnPhone.Enabled = true;
                    }
                    else
                    {
                        ringWhenOnPhone.Enabled = false;
                    }

                    settingsGroupbox.Enabled = true;
                    friendlyNameLabel.Enabled = true;
                    friendlyName.Enabled = true;
                    active.Enabled = true;
                    popClient.Enabled = true;
                    displayDesktopAlerts.Enabled = true;
                    callRingSoundLabel.Enabled = true;
                    callRingSound.Enabled = true;
                }
            }
            else
            {
                m_selectedMonitoredQueue = null;
                friendlyNameLabel.Enabled = false;
                friendlyName.Enabled = false;
                active.Enabled = false;
                ringPhone.Enabled = false;
                ringComputer.Enabled = false;
                ringWhenOnPhone.Enabled = false;
                popClient.Enabled = false;
                displayDesktopAlerts.Enabled = false;
                callRingSoundLabel.Enabled = false;
                callRingSound.Enabled = false;
                settingsGroupbox.Enabled = false;
            }

            UpdateData(false);
        }

        /// <summary>
        /// With true, it copies every detail control into the selected queue. With false, it copies
        /// the queue into the controls. It does nothing to the queue when none is selected, and
        /// with false and no selection it simply clears the controls.
        /// </summary>
        private void UpdateData(bool bSaveAndValidate)
        {
            if (m_selectedMonitoredQueue != null)
            {
                if (bSaveAndValidate == true)
                {
                    m_selectedMonitoredQueue.FriendlyName = friendlyName.Text;
                    m_selectedMonitoredQueue.Active = active.Checked;
                    m_selectedMonitoredQueue.RingPhone = ringPhone.Checked;
                    m_selectedMonitoredQueue.RingPC = ringComputer.Checked;
                    m_selectedMonitoredQueue.RingWhenOnPhone = ringWhenOnPhone.Checked;
                    m_selectedMonitoredQueue.PopClient = popClient.Checked;
                    m_selectedMonitoredQueue.DisplayDesktopAlerts = displayDesktopAlerts.Checked;
                    m_selectedMonitoredQueue.CallRingSound = callRingSound.Text;
                }
                else
                {
                    // The handlers are detached while the controls are set. Otherwise each
                    // assignment would raise OnControlChanged, which calls UpdateData(true) and
                    // would write the partly refreshed controls back into the queue.
                    friendlyName.TextChanged -= new System.EventHandler(this.OnFriendlyNameChanged);
                    active.CheckedChanged -= new System.EventHandler(this.OnControlChanged);
                    ringPhone.CheckedChanged -= new System.EventHandler(this.OnControlChanged);
                    ringComputer.CheckedChanged -= new System.EventHandler(this.OnControlChanged);
                    ringWhenOnPhone.CheckedChanged -= new System.EventHandler(this.OnControlChanged);
                    popClient.CheckedChanged -= new System.EventHandler(this.OnControlChanged);
                    displayDesktopAlerts.CheckedChanged -= new System.EventHandler(this.OnControlChanged);
                    callRingSound.ControlValueChanged -= new EventHandler(this.OnControlChanged);

                    // Each control is assigned only when its value differs from the queue's, which
                    // avoids needless change events and redraws.
                    if (friendlyName.Text != m_selectedMonitoredQueue.FriendlyName)
                    {
                        friendlyName.Text = m_selectedMonitoredQueue.FriendlyName;
                    }

                    if (active.Checked != m_selectedMonitoredQueue.Active)
                    {
                        active.Checked = m_selectedMonitoredQueue.Active;
                    }

                    if (ringPhone.Checked != m_selectedMonitoredQueue.RingPhone)
                    {
                        ringPhone.Checked = m_selectedMonitoredQueue.RingPhone;
                    }

                    if (ringComputer.Checked != m_selectedMonitoredQueue.RingPC)
                    {
                        ringComputer.Checked = m_selectedMonitoredQueue.RingPC;
                    }

                    if (ringWhenOnPhone.Checked != m_selectedMonitoredQueue.RingWhenOnPhone)
                    {
                        ringWhenOnPhone.Checked = m_selectedMonitoredQueue.RingWhenOnPhone;
                    }

                    if (popClient.Checked != m_selectedMonitoredQueue.PopClient)
                    {
                        popClient.Checked = m_selectedMonitoredQueue.PopClient;
                    }

                    if (displayDesktopAlerts.Checked != m_selectedMonitoredQueue.DisplayDesktopAlerts)
                    {
                        displayDesktopAlerts.Checked = m_selectedMonitoredQueue.DisplayDesktopAlerts;
                    }

                    if (callRingSound.Text != m_selectedMonitoredQueue.CallRingSound)
                    {
                        callRingSound.Text = m_selectedMonitoredQueue.CallRingSound;
                    }

                    // These must match the subscriptions in InitializeComponent exactly. A
                    // mismatch leaves a control with no handler or with two, and two would run
                    // OnControlChanged twice per edit.
                    friendlyName.TextChanged += new System.EventHandler(this.OnFriendlyNameChanged);
                    active.CheckedChanged += new System.EventHandler(this.OnControlChanged);
                    ringPhone.CheckedChanged += new System.EventHandler(this.OnControlChanged);
                    ringComputer.CheckedChanged += new System.EventHandler(this.OnControlChanged);
                    ringWhenOnPhone.CheckedChanged += new System.EventHandler(this.OnControlChanged);
                    popClient.CheckedChanged += new System.EventHandler(this.OnControlChanged);
                    displayDesktopAlerts.CheckedChanged += new System.EventHandler(this.OnControlChanged);
                    callRingSound.ControlValueChanged += new EventHandler(this.OnControlChanged);
                }
            }
            else
            {
                if (bSaveAndValidate == false)
                {
                    friendlyName.Text = "";
                    active.Checked = false;
                    ringPhone.Checked = false;
                    ringComputer.Checked = false;
                    ringWhenOnPhone.Checked = false;
                    popClient.Checked = false;
                    displayDesktopAlerts.Checked = false;
                    callRingSound.Text = "";
                }
            }
        }

        /// <summary>
        /// Every edit path on this page (add, remove, move, detail change and save) ends by calling
        /// this, which raises the list control's events.
        /// </summary>
        private void CheckIfModified()
        {
            monitoredQueuesList.FireEvents();
        }

        /// <summary>
        /// Clears the working list first so a reload never duplicates entries. It then adds a new
        /// MonitoredQueue built from each stored queue, keeping the stored order so IsModified can
        /// compare by position.
        /// </summary>
        private void LoadMonitoredQueuesConfig()
        {
            MonitoredQueue[] monitoredQueues = MonitoredQueuesData.Instance.GetMonitoredQueues();

            m_configMonitoredQueues.Clear();

            for (int i = 0; i < monitoredQueues.Length; i++)
			{
				m_configMonitoredQueues.Add(new MonitoredQueue(monitoredQueues[i]));
			}
        }

        /// <summary>
        /// Swaps two rows and their queues. The working-copy entries are found by type and queue
        /// name, because hidden workgroup queues can shift indices. For example, with rows [A, B]
        /// and a working copy [W, A, B], moving A down turns the working copy into [W, B, A]. The
        /// row text, second column and Tag are exchanged the same way.
        /// </summary>
        private bool MoveMonitoredQueueItem(int nFrom, int nTo)
        {
            ListViewItem fromItem = monitoredQueuesList.Items[nFrom];
            ListViewItem toItem = monitoredQueuesList.Items[nTo];

            MonitoredQueue fromQueue = fromItem.Tag as MonitoredQueue;
            MonitoredQueue toQueue = toItem.Tag as MonitoredQueue;

            for (int i = 0; i < m_configMonitoredQueues.Count; i++)
            {
                MonitoredQueue queue = m_configMonitoredQueues[i] as MonitoredQueue;

                if (queue.QueueType == fromQueue.QueueType && queue.QueueName == fromQueue.QueueName)
                {
                    m_configMonitoredQueues[i] = toQueue;
                }
                else if (queue.QueueType == toQueue.QueueType && queue.QueueName == toQueue.QueueName)
                {
                    m_configMonitoredQueues[i] = fromQueue;
                }
            }

            // The selection moves with the queue, and the resulting selection change reloads the
            // details for it. Button states are recomputed below for the new position.
            fromItem.Selected = false;
            toItem.Selected = true;
            fromItem.Text = toQueue.FriendlyName;
            fromItem.SubItems[1].Text = toQueue.QueueName;
            fromItem.Tag = toQueue;
            toItem.Text = fromQueue.FriendlyName;
            toItem.SubItems[1].Text = fromQueue.QueueName;
            toItem.Tag = fromQueue;
            monitoredQueuesList.EnsureVisible(nTo);

            EnableDisableButtons();
            CheckIfModified();

            return true;
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(I3PageMonitoredQueues));
            this.addButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
            this.moveUpButton = new System.Windows.Forms.Button();
            this.moveDownButton = new System.Windows.Forms.Button();
            this.monitoredQueuesList = new PELMEDEX.ThinClient.Config.I3SettingMonitoredQueuesListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.settingsGroupbox = new System.Windows.Forms.GroupBox();
            this.displayDesktopAlerts = new System.Windows.Forms.CheckBox();
            this.active = new System.Windows.Forms.CheckBox();
            this.friendlyNameLabel = new System.Windows.Forms.Label();
            this.callRingSoundLabel = new System.Windows.Forms.Label();
            this.callRingSound = new PELMEDEX.ThinClient.Config.I3SettingUserPickSoundFile();
            this.popClient = new System.Windows.Forms.CheckBox();
            this.ringWhenOnPhone = new System.Windows.Forms.CheckBox();
            this.ringComputer = new System.Windows.Forms.CheckBox();
            this.ringPhone = new System.Windows.Forms.CheckBox();
            this.friendlyName = new System.Windows.Forms.TextBox();
            this.settingsGroupbox.SuspendLayout();
            this.SuspendLayout();
            // 
            // addButton
            // 
            resources.ApplyResources(this.addButton, "addButton");
            this.addButton.Name = "addButton";
            this.addButton.Click += new System.EventHandler(this.OnButtonAdd);
            // 
            // removeButton
            // 
            resources.ApplyResources(this.removeButton, "removeButton");
            this.removeButton.Name = "removeButton";
            this.removeButton.Click += new System.EventHandler(this.OnButtonRemove);
            // 
            // moveUpButton
            // 
            resources.ApplyResources(this.moveUpButton, "moveUpButton");
            this.moveUpButton.Name = "moveUpButton";
            this.moveUpButton.Click += new System.EventHandler(this.OnButtonUp);
            // 
            // moveDownButton
            // 
            resources.ApplyResources(this.moveDownButton, "moveDownButton");
            this.moveDownButton.Name = "moveDownButton";
            this.moveDownButton.Click += new System.EventHandler(this.OnButtonDown);
            // 
            // monitoredQueuesList
            // 
            resources.ApplyResources(this.monitoredQueuesList, "monitoredQueuesList");
            this.monitoredQueuesList.AutoArrange = false;
            this.monitoredQueuesList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.monitoredQueuesList.FullRowSelect = true;
            this.monitoredQueuesList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.monitoredQueuesList.HideSelection = false;
            this.monitoredQueuesList.Name = "monitoredQueuesList";
            this.monitoredQueuesList.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.monitoredQueuesList.Tag = "";
            this.monitoredQueuesList.UseCompatibleStateImageBehavior = false;
            this.monitoredQueuesList.View = System.Windows.Forms.View.Details;
            this.monitoredQueuesList.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            this.monitoredQueuesList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // settingsGroupbox
            // 
            resources.ApplyResources(this.settingsGroupbox, "settingsGroupbox");
            this.settingsGroupbox.Controls.Add(this.displayDesktopAlerts);
            this.settingsGroupbox.Controls.Add(this.active);
            this.settingsGroupbox.Controls.Add(this.friendlyNameLabel);
            this.settingsGroupbox.Controls.Add(this.callRingSoundLabel);
            this.settingsGroupbox.Controls.Add(this.callRingSound);
            this.settingsGroupbox.Controls.Add(this.popClient);
            this.settingsGroupbox.Controls.Add(this.ringWhenOnPhone);
            this.settingsGroupbox.Controls.Add(this.ringComputer);
            this.settingsGroupbox.Controls.Add(this.ringPhone);
            this.settingsGroupbox.Controls.Add(this.friendlyName);
            this.settingsGroupbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.settingsGroupbox.Name = "settingsGroupbox";
            this.settingsGroupbox.TabStop = false;
            // 
            // displayDesktopAlerts
            // 
            resources.ApplyResources(this.displayDesktopAlerts, "displayDesktopAlerts");
            this.displayDesktopAlerts.Name = "displayDesktopAlerts";
            this.displayDesktopAlerts.CheckedChanged += new System.EventHandler(this.OnControlChanged);
            // 
            // active
            // 
            resources.ApplyResources(this.active, "active");
            this.active.Checked = true;
            this.active.CheckState = System.Windows.Forms.CheckState.Checked;
            this.active.Name = "active";
            this.active.CheckedChanged += new System.EventHandler(this.OnControlChanged);
            // 
            // friendlyNameLabel
            // 
            this.friendlyNameLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.friendlyNameLabel, "friendlyNameLabel");
            this.friendlyNameLabel.Name = "friendlyNameLabel";
            // 
            // callRingSoundLabel
            // 
            this.callRingSoundLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.callRingSoundLabel, "callRingSoundLabel");
            this.callRingSoundLabel.Name = "callRingSoundLabel";
            // 
            // callRingSound
            // 
            resources.ApplyResources(this.callRingSound, "callRingSound");
            this.callRingSound.DefaultValue = "";
            this.callRingSound.InvalidPathIsError = true;
            this.callRingSound.Name = "callRingSound";
            this.callRingSound.SettingName = "";
            this.callRingSound.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.None;
            this.callRingSound.ShowModified = true;
            this.callRingSound.TraceSettingValues = true;
            this.callRingSound.ControlValueChanged += new System.EventHandler(this.OnControlChanged);
            // 
            // popClient
            // 
            resources.ApplyResources(this.popClient, "popClient");
            this.popClient.Name = "popClient";
            this.popClient.CheckedChanged += new System.EventHandler(this.OnControlChanged);
            // 
            // ringWhenOnPhone
            // 
            resources.ApplyResources(this.ringWhenOnPhone, "ringWhenOnPhone");
            this.ringWhenOnPhone.Name = "ringWhenOnPhone";
            this.ringWhenOnPhone.CheckedChanged += new System.EventHandler(this.OnControlChanged);
            // 
            // ringComputer
            // 
            resources.ApplyResources(this.ringComputer, "ringComputer");
            this.ringComputer.Name = "ringComputer";
            this.ringComputer.CheckedChanged += new System.EventHandler(this.OnControlChanged);
            // 
            // ringPhone
            // 
            resources.ApplyResources(this.ringPhone, "ringPhone");
            this.ringPhone.Name = "ringPhone";
            this.ringPhone.CheckedChanged += new System.EventHandler(this.OnControlChanged);
            // 
            // friendlyName
            // 
            resources.ApplyResources(this.friendlyName, "friendlyName");
            this.friendlyName.Name = "friendlyName";
            this.friendlyName.TextChanged += new System.EventHandler(this.OnFriendlyNameChanged);
            this.friendlyName.Validating += new System.ComponentModel.CancelEventHandler(this.friendlyName_Validating);
            // 
            // I3PageMonitoredQueues
            // 
            this.AllowChangeDefaultValue = true;
            this.AllowChangeSettingName = "Monitored Queues Pane Allow Change";
            this.Controls.Add(this.settingsGroupbox);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.moveUpButton);
            this.Controls.Add(this.moveDownButton);
            this.Controls.Add(this.monitoredQueuesList);
            this.Name = "I3PageMonitoredQueues";
            resources.ApplyResources(this, "$this");
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            this.settingsGroupbox.ResumeLayout(false);
            this.settingsGroupbox.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The selected row's first column mirrors the text box as the user types, and the new name
        /// then goes through the usual control-change path.
        /// </summary>
        private void OnFriendlyNameChanged(object sender, System.EventArgs e)
        {
            // Update name in the list.
            if (monitoredQueuesList.SelectedItems.Count == 1)
            {
                ListViewItem item = monitoredQueuesList.SelectedItems[0];

                item.SubItems[0].Text = friendlyName.Text;
            }

            OnControlChanged(null, null);
        }

        /// <summary>
        /// Setting Cancel keeps focus in the text box until the name is non-empty and free of the
        /// pipe character.
        /// </summary>
        private void friendlyName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (friendlyName.Text.Length == 0)
            {
                LocalizedMessageBox.Show(Localization.LoadString("MONITORED_QUEUE_MISSING_LABEL"), Localization.LoadString("SETTINGS_DIALOG_CAPTION_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                e.Cancel = true;
            }
            // Name can't have a pipe character in it.
            else if (friendlyName.Text.IndexOf("|") != -1)
            {
                LocalizedMessageBox.Show(Localization.LoadString("MONITORED_QUEUE_INVALID_NAME"), Localization.LoadString("SETTINGS_DIALOG_CAPTION_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                e.Cancel = true;
            }
        }
        #endregion

        #region Member Variables

        /// <summary>
        /// The working copy, in stored order and including the workgroup queues not shown in the
        /// list. List rows hold references to its elements.
        /// </summary>
        MonitoredQueuesArrayList m_configMonitoredQueues = new MonitoredQueuesArrayList();

        /// <summary>
        /// The template for OnButtonAdd, filled by LoadAlertingDefaults.
        /// </summary>
        MonitoredQueue m_defaultMonitoredQueue = new MonitoredQueue();
        /// <summary>
        /// The queue the detail controls edit. It is null whenever zero or several rows are
        /// selected.
        /// </summary>
        MonitoredQueue m_selectedMonitoredQueue = null;

        private System.ComponentModel.Container components = null;
        private Button addButton;
        private Button removeButton;
        private Button moveUpButton;
        private Button moveDownButton;
        private I3SettingMonitoredQueuesListView monitoredQueuesList;
        private GroupBox settingsGroupbox;
        private CheckBox ringComputer;
        private CheckBox ringWhenOnPhone;
        private CheckBox popClient;
        private I3SettingUserPickSoundFile callRingSound;
        private Label callRingSoundLabel;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private CheckBox active;
        private Label friendlyNameLabel;
        private TextBox friendlyName;
        private CheckBox displayDesktopAlerts;
        private CheckBox ringPhone;

        /// <summary>
        /// The data manager given to callRingSound in LoadInitialValues.
        /// </summary>
        NoSaveStringManager m_noSaveStringManager = new NoSaveStringManager(null);
        #endregion
    }
}
