/*
 * A Windows Forms user control for typing or picking a phone number and starting a call through
 * AdvancedDialOptionsHelper, optionally on behalf of a workgroup chosen from the split button's
 * menu. The number combo holds a blank entry at index 0 followed by recent numbers, which are
 * loaded from the profile on each new connection and saved back as display/number pairs. Outbound
 * call interactions reported by MonitoredQueuesEvents move their remote number to the top of that
 * list. Connection state changes re-enable or disable the controls. Handlers that can arrive on
 * other threads are re-posted to the UI thread with BeginInvoke before they touch any control.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Rules;
using PELMEDEX.ThinClient.ClientHelpers;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Receives connection callbacks through IConnManagerCallback; registration happens in the
	/// constructor and is undone in Dispose.
	/// </summary>
	public class MakeCallPanel : 
		System.Windows.Forms.UserControl,
		IConnManagerCallback
	{
        /// <summary>
        /// Raised after a dial has begun and the number field has been cleared; exceptions thrown
        /// by subscribers are logged rather than passed back to the dialer.
        /// </summary>
        public event System.EventHandler MakeCallBegun;

		private System.Windows.Forms.Panel _panelButton;
		private System.Windows.Forms.Panel _panelNumber;
		private System.Windows.Forms.ComboBox _cbNumber;
		private System.Windows.Forms.Label _lbNumber;
		private System.Windows.Forms.Panel _panelCombos;
		private PELMEDEX.ThinClient.Common.SplitButton _btMakeCall;
        private LinkLabel emergencyMessageLbl;

		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Guards _isDirtyActivatedWorkgroupsList, which the workgroup-change event sets and the
        /// menu-opening handler reads and clears.
        /// </summary>
        private readonly object _lockIsDirty = new object();
        /// <summary>
        /// The cap counts every combo item, including the blank entry at index 0, so the default of
        /// 50 keeps 49 real numbers; the constructor replaces it with the "MaxRecentNumbers"
        /// setting.
        /// </summary>
        private readonly int _iMaxNumbers = 50;
        /// <summary>
        /// Starts true so the first opening of the split button menu builds the workgroup items.
        /// </summary>
        private bool _isDirtyActivatedWorkgroupsList = true;
		public MakeCallPanel()
		{
			TraceTopics.Interactions.verbose("MakeCallPanel ctor");
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			EnableControls();
            // The label starts hidden, so the panel height drops by the label's height;
            // ShowEmergencyMessage adds that height back when it shows the label.
            Height -= emergencyMessageLbl.Height;
            emergencyMessageLbl.Visible = false;
			ConnManager.Subscribe(this);
			MonitoredQueuesEvents.Instance.OnUpdatedOutboundInteraction += 
				new MonitoredQueuesEvents.MonitoredQueueEventHandler(OnOutboundInteraction);
			MonitoredQueuesEvents.Instance.OnNewOutboundInteraction += 
				new MonitoredQueuesEvents.MonitoredQueueEventHandler(OnOutboundInteraction);
            ActivatedWorkgroupsManager.Instance.ActivatedWorkgroupsChanged += new EventHandler(OnActivatedWorkgroupsChanged);
            _iMaxNumbers = LocalSettings.GetConfigValue("MaxRecentNumbers", 50);
		    TraceTopics.Interactions.verbose("MakeCallPanel MaxRecentNumbers {}", _iMaxNumbers);
            _btMakeCall.ContextMenuStrip = new ContextMenuStrip();
            _btMakeCall.ContextMenuStrip.Opening += new CancelEventHandler(ContextMenuStrip_Opening);

            // In the Outlook client the panel listens for emergency-call alerts and shows the
            // message at once if calls are already counted; the early return skips the anchor
            // setup below.
            if(ProcessInfo.RunningInOutlookClient() == ProcessInfo.RIPResult.YES)
            {
                EmergencyCallAlertProvider.Instance.ShowEmergencyMessage += ShowEmergencyMessage;
                ShowEmergencyMessage((EmergencyCallAlertProvider.Instance.GetEmergencyCallCount() > 0));
                return;
            }
           

            // With right-to-left layout the button is pinned to the left edge instead of the
            // right.
            if (this.RightToLeft == RightToLeft.Yes)
            {
                _panelButton.Anchor = (AnchorStyles.Left | AnchorStyles.Top);
            }
            else
            {
                _panelButton.Anchor = (AnchorStyles.Right | AnchorStyles.Top);
            }
            _panelNumber.Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right);
		}

        /// <summary>
        /// Only marks the menu as stale; the items are rebuilt the next time the menu opens.
        /// </summary>
        private void OnActivatedWorkgroupsChanged(object sender, EventArgs e)
        {
            lock (_lockIsDirty)
            {
                _isDirtyActivatedWorkgroupsList = true;
            }
        }

        /// <summary>
        /// Changes visibility and height only when the requested state differs from the current
        /// one, so calling it twice with true grows the panel once, not twice.
        /// </summary>
        public void ShowEmergencyMessage(bool Show)
        {
            if(Show == true && emergencyMessageLbl.Visible == false)
            {
                emergencyMessageLbl.Visible = true;
                this.Height += emergencyMessageLbl.Height;
                SetEmergencyMessageText(Localization.LoadString("EMERGENCYCALL_ACTIVE_CALLS_MSG"));   
                return;
            }

            if(Show == false && emergencyMessageLbl.Visible == true)
            {
                emergencyMessageLbl.Visible = false;
                this.Height -= emergencyMessageLbl.Height;
            }
        }

        /// <summary>
        /// Alert events can come from a non-UI thread, so the handler re-posts itself before
        /// changing the label and height.
        /// </summary>
        public void ShowEmergencyMessage(object sender, EmergencyMessageEventArgs e)
        {
            if (InvokeRequired == true)
            {
                BeginInvoke(new System.EventHandler<EmergencyMessageEventArgs>(this.ShowEmergencyMessage), new object[] { sender, e });
                return;

            }

            ShowEmergencyMessage(e.Show);

        }

        public void SetEmergencyMessageText(string message)
        {
            emergencyMessageLbl.Text = message;
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Removing a newly built delegate works because delegates compare equal by target and
			// method.
			if( disposing )
			{
				TraceTopics.Interactions.verbose("MakeCallPanel Disposing");
				MonitoredQueuesEvents.Instance.OnUpdatedOutboundInteraction -= 
					new MonitoredQueuesEvents.MonitoredQueueEventHandler(OnOutboundInteraction);
				MonitoredQueuesEvents.Instance.OnNewOutboundInteraction -= 
					new MonitoredQueuesEvents.MonitoredQueueEventHandler(OnOutboundInteraction);
                EmergencyCallAlertProvider.Instance.ShowEmergencyMessage -= ShowEmergencyMessage;
				ConnManager.Unsubscribe(this);
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MakeCallPanel));
            this._panelButton = new System.Windows.Forms.Panel();
            this._btMakeCall = new PELMEDEX.ThinClient.Common.SplitButton();
            this._panelCombos = new System.Windows.Forms.Panel();
            this._panelNumber = new System.Windows.Forms.Panel();
            this._cbNumber = new System.Windows.Forms.ComboBox();
            this._lbNumber = new System.Windows.Forms.Label();
            this.emergencyMessageLbl = new System.Windows.Forms.LinkLabel();
            this._panelButton.SuspendLayout();
            this._panelNumber.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButton
            // 
            resources.ApplyResources(this._panelButton, "_panelButton");
            this._panelButton.Controls.Add(this._btMakeCall);
            this._panelButton.Name = "_panelButton";
            // 
            // _btMakeCall
            // 
            resources.ApplyResources(this._btMakeCall, "_btMakeCall");
            this._btMakeCall.Name = "_btMakeCall";
            this._btMakeCall.UseVisualStyleBackColor = true;
            this._btMakeCall.Click += new System.EventHandler(this.OnMakeCall);
            // 
            // _panelCombos
            // 
            resources.ApplyResources(this._panelCombos, "_panelCombos");
            this._panelCombos.Name = "_panelCombos";
            // 
            // _panelNumber
            // 
            resources.ApplyResources(this._panelNumber, "_panelNumber");
            this._panelNumber.Controls.Add(this._cbNumber);
            this._panelNumber.Controls.Add(this._lbNumber);
            this._panelNumber.Name = "_panelNumber";
            // 
            // _cbNumber
            // 
            this._cbNumber.AllowDrop = true;
            resources.ApplyResources(this._cbNumber, "_cbNumber");
            this._cbNumber.Name = "_cbNumber";
            this._cbNumber.DragOver += new System.Windows.Forms.DragEventHandler(this.OnNumberDragOver);
            this._cbNumber.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnNumberDragDrop);
            this._cbNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnNumberFieldKeyPress);
            this._cbNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnNumberFieldKeyDown);
            this._cbNumber.TextChanged += new System.EventHandler(this.OnNumberFieldTextChanged);
            // 
            // _lbNumber
            // 
            resources.ApplyResources(this._lbNumber, "_lbNumber");
            this._lbNumber.Name = "_lbNumber";
            // 
            // emergencyMessageLbl
            // 
            resources.ApplyResources(this.emergencyMessageLbl, "emergencyMessageLbl");
            this.emergencyMessageLbl.AutoEllipsis = true;
            this.emergencyMessageLbl.Name = "emergencyMessageLbl";
            this.emergencyMessageLbl.TabStop = true;
            this.emergencyMessageLbl.Click += new System.EventHandler(this.OnMessageClick);
            // 
            // MakeCallPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.emergencyMessageLbl);
            this.Controls.Add(this._panelNumber);
            this.Controls.Add(this._panelButton);
            this.Controls.Add(this._panelCombos);
            this.Name = "MakeCallPanel";
            this._panelButton.ResumeLayout(false);
            this._panelButton.PerformLayout();
            this._panelNumber.ResumeLayout(false);
            this._panelNumber.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
		#region IConnManagerCallback Members

		/// <summary>
		/// Implements IConnManagerCallback
		/// </summary>
		public void NewConn()
		{
			TraceTopics.Interactions.verbose("MakeCallPanel NewConn");
			EnableControls();
			// Index 0 is always a blank entry; recent numbers and drops are inserted at index 1 so
			// it stays first.
			_cbNumber.Items.Clear();
			_cbNumber.Items.Add(new RecentNumber("", ""));
			string[] sNumbers;
			// The profile stores a flat list of display/number pairs, e.g. ["Desk", "100",
			// "Lobby", "200"] gives two entries; a list with an odd length is ignored and only the
			// blank entry remains.
			if (ProfileManager.GetValues("MakeCall", "Numbers", out sNumbers))
			{
				if ((sNumbers != null) && ((sNumbers.Length % 2) == 0))
				{
					for (int i = 0; i < sNumbers.Length; i += 2)
					{
						_cbNumber.Items.Add(new RecentNumber(sNumbers[i], sNumbers[i+1]));
	 					TraceTopics.Interactions.verbose("MakeCallPanel New Recent Number {}:{}", 
							sNumbers[i], sNumbers[i+1]);
					}
				}
			}
			else
				TraceTopics.Interactions.warning("MakeCallPanel error getting recent numbers");
		}

		/// <summary>
		/// Implements IConnManagerCallback
		/// </summary>
		public void ConnUp()
		{
			TraceTopics.Interactions.verbose("MakeCallPanel ConnUp");
			EnableControls();
		}

		/// <summary>
		/// Implements IConnManagerCallback
		/// </summary>
		public void ConnDown()
		{
			TraceTopics.Interactions.verbose("MakeCallPanel ConnDown");
			EnableControls();
		}

		/// <summary>
		/// Implements IConnManagerCallback
		/// </summary>
		public void ConnKilled()
		{
			TraceTopics.Interactions.verbose("MakeCallPanel ConnKilled");
			EnableControls();
		}
		#endregion

        /// <summary>
        /// When the menu is not stale it opens only if it already has items; otherwise it is
        /// rebuilt from the current activated workgroups and cancelled when there are none.
        /// </summary>
        void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            if (InvokeRequired == true)
            {
                BeginInvoke(new CancelEventHandler(ContextMenuStrip_Opening), new object[] { sender, e });
                return;
            }
            lock (_lockIsDirty)
            {
                if (_isDirtyActivatedWorkgroupsList == false)
                {
                    if (_btMakeCall.ContextMenuStrip.Items.Count < 1)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        e.Cancel = false;
                    }
                    return;
                }
            }
            _btMakeCall.ContextMenuStrip.Items.Clear();
            IList<string> activatedWorkgroups = ActivatedWorkgroupsManager.Instance.ActivatedWorkgroups;
            lock (_lockIsDirty)
            {
                _isDirtyActivatedWorkgroupsList = false;
            }
            if (activatedWorkgroups == null || activatedWorkgroups.Count < 1)
            {
                e.Cancel = true;
                return;
            }
            _btMakeCall.ContextMenuStrip.Items.Clear();
            // Each menu item carries its workgroup name in Tag, which ContextMenuItem_Click passes
            // to MakeCall.
            System.Windows.Forms.ToolStripItem[] toolStripItems = new System.Windows.Forms.ToolStripItem[activatedWorkgroups.Count];
            int count = 0;
            foreach (string activatedWorkgroup in activatedWorkgroups)
            {
                System.Windows.Forms.ToolStripMenuItem toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem(activatedWorkgroup);
                toolStripMenuItem.Tag = activatedWorkgroup;
                toolStripMenuItem.Click += new EventHandler(ContextMenuItem_Click);
                toolStripItems[count++] = toolStripMenuItem;
            }
            _btMakeCall.ContextMenuStrip.Items.AddRange(toolStripItems);
            e.Cancel = false;
        }

        void ContextMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            if (tsmi == null) return;
            if (InvokeRequired == true)
            {
                BeginInvoke(new EventHandler(ContextMenuItem_Click), new object[] { sender, e });
                return;
            }
            TraceTopics.Interactions.note("MakeCallPanel ContextMenuItem_Click");
            string workgroup = tsmi.Tag as string;
            MakeCall(workgroup);
        }
		// Enable/Disable all controls based on whether we are connected
		private void EnableControls()
		{
			// The number panel needs only a live connection, but the call button also needs
			// non-blank text, so "   " keeps it disabled.
			bool bConnected = ConnManager.Up;
			_panelNumber.Enabled = bConnected;
			_btMakeCall.Enabled = (bConnected && (_cbNumber.Text.Trim().Length > 0));
		}

		// Save numbers to profile
		private void SaveNumbers()
		{
			// Entries with an empty display are skipped, which drops the blank entry at index 0;
			// the rest are written in list order as display, number pairs, and nothing is written
			// when no entry qualifies.
			ArrayList sNumbers = new ArrayList();
			foreach (RecentNumber rn in _cbNumber.Items)
			{
				if (rn.Display.Length > 0)
				{
					sNumbers.Add(rn.Display);
					sNumbers.Add(rn.Number);
				}
			}
			if (sNumbers.Count > 0)
				ProfileManager.SetValues("MakeCall", "Numbers", sNumbers);
		}

		/// <summary>
		/// Allows digits to be added to the dialer.
		/// </summary>
		/// <param name="digits">The digits to add.</param>
		public void AddDigits(string digits)
		{
			string sNumber = _cbNumber.Text;
			_cbNumber.Text = "";
			// Emptying the field selects the blank entry; Mono keeps that selection when the digits go in
			// (Windows drops it), and MakeCall would dial the entry's empty number.
			_cbNumber.SelectedIndex = -1;
			// Clearing the text and then setting SelectedText rebuilds the field as old text plus
			// new digits, e.g. "55" and "5" give "555".
			_cbNumber.SelectedText = sNumber + digits;
		}

		/// <summary>
		/// Removes the last digit from the dialer.
		/// </summary>
		public void RemoveLastDigit()
		{
			if(!string.IsNullOrEmpty(_cbNumber.Text))
			{
				// Drops the final character, e.g. "1234" becomes "123"; an empty field is left
				// alone.
				_cbNumber.Text = _cbNumber.Text.Substring(0, _cbNumber.Text.Length - 1);
			}
		}

		/// <summary>
		/// Make a call to the number
		/// </summary>
		/// <returns>True on success</returns>
		public bool MakeCall(string workgroup)
		{
			// The result is false on every path, so OnNumberFieldKeyPress never marks Enter as
			// handled.
			if (ConnManager.Up)
			{
				// Get the raw number and dial it
				string sNumber;
				// A chosen list entry dials its stored number, which can differ from its display
				// text; free text is dialed as typed.
				RecentNumber rn = _cbNumber.SelectedItem as RecentNumber;
				if (rn == null) // Use raw text entered if not selecting from the list
					sNumber = _cbNumber.Text;
				else // Use the number from the selection
					sNumber = rn.Number;
				TraceTopics.Interactions.note("MakeCallPanel calling {}", sNumber);
                AdvancedDialOptionsHelper advDialHelper = AdvancedDialOptionsHelper.Instance;
                try
                {
                    // The handler is attached only while BeginDial runs, and finally detaches it
                    // even if BeginDial throws, so only a MakeCallBegun raised during this call
                    // reaches this panel.
                    advDialHelper.MakeCallBegun += advDialHelper_MakeCallBegun;
                    advDialHelper.BeginDial(sNumber, workgroup, null, FindForm());
                }
                finally
                {
                    advDialHelper.MakeCallBegun -= advDialHelper_MakeCallBegun;
                }
			}
			else
				EnableControls();
			return false;
		}

        /// <summary>
        /// Clearing the text also fires OnNumberFieldTextChanged, which disables the call button
        /// until new input arrives.
        /// </summary>
        void advDialHelper_MakeCallBegun(object sender, EventArgs e)
        {
            // Clear out the existing input
            _cbNumber.Text = string.Empty;
            if (MakeCallBegun != null)
            {
                try { MakeCallBegun(this, e); }
                catch (Exception ex)
                {
                    TraceTopics.Interactions.exception(ex, "Exception caught while processing MakeCallBegun in MakeCallPanel.advDialHelper_MakeCallBegun().");
                }
            }
        }

		// User pressed button to make call
		private void OnMakeCall(object sender, EventArgs e)
		{
			// Re-posts itself when not on the UI thread, then dials without a workgroup.
			if (InvokeRequired == true)
			{
				BeginInvoke(new EventHandler(OnMakeCall), new object[] { sender, e });
				return;
			}
			TraceTopics.Interactions.note("MakeCallPanel OnMakeCall");
			MakeCall(null);
		}

		// Text field changed
		private void OnNumberFieldTextChanged(object sender, EventArgs e)
		{
			EnableControls();
		}

		// Check for special key sequences in the number field
		private void OnNumberFieldKeyDown(object sender, KeyEventArgs e)
		{
			// Shift+Delete removes the selected entry whether or not the list is open; plain
			// Delete removes it only while the list is dropped down, so ordinary text deletion is
			// unaffected. The selection is cleared before the removal and the list is saved
			// afterwards.
			if ((e.KeyCode == Keys.Delete) && (e.Modifiers == Keys.Shift))
			{
				// Shift+Delete deletes an item
				RecentNumber rn = _cbNumber.SelectedItem as RecentNumber;
				if (rn != null)
				{
					TraceTopics.Interactions.note("MakeCallPanel deleting entry {}", rn);
					_cbNumber.SelectedItem = null;
					_cbNumber.Items.Remove(rn);
					SaveNumbers();
					e.Handled = true;
				}
			}
			else if ((e.KeyCode == Keys.Delete) && (e.Modifiers == Keys.None))
			{
				// Delete deletes item if dropped down
				if (_cbNumber.DroppedDown == true)
				{
					RecentNumber rn = _cbNumber.SelectedItem as RecentNumber;
					if (rn != null)
					{
						TraceTopics.Interactions.note("MakeCallPanel deleting entry {}", rn);
						_cbNumber.SelectedItem = null;
						_cbNumber.Items.Remove(rn);
						SaveNumbers();
						e.Handled = true;
					}
				}
			}
			else if ((e.KeyCode == Keys.Insert) && (e.Modifiers == Keys.Shift))
			{
				// Shift+Insert inserts an item using Display|Number format
				if (_cbNumber.SelectedItem as RecentNumber == null)
				{
					// Not on selection
					string[] sParts = _cbNumber.Text.Split(new char[] { '|' });
					// Free text such as "Front desk|5551234" becomes display "Front desk" and
					// number "5551234"; text with no '|' or with more than one is ignored.
					if (sParts.Length == 2)
					{
						TraceTopics.Interactions.note("MakeCallPanel adding entry {}", sParts);
                        _cbNumber.Items.Insert(1, new RecentNumber(sParts[0], sParts[1]));
						SaveNumbers();
						e.Handled = true;
					}
				}
			}
		}

		// Interaction has become outbound
		private void OnOutboundInteraction(Interaction intc, EventArgs e)
		{
			// Queue events can arrive off the UI thread, so the handler re-posts itself before
			// touching the combo.
			if (InvokeRequired == true)
			{
				MonitoredQueuesEvents.MonitoredQueueEventHandler function = 
					new MonitoredQueuesEvents.MonitoredQueueEventHandler(OnOutboundInteraction);
				BeginInvoke(function, new object[] { intc, e });
				return;
			}
			try
			{
				// An empty item list means NewConn has not yet loaded the list, because it always
				// adds the blank entry.
				if (_cbNumber.Items.Count == 0)
					return;
				TraceTopics.Interactions.verbose("MakeCallPanel OnOutboundInteraction intc:{}", intc);
				// Make sure we're still connected
				if (ConnManager.Up == false)
					return;

				// Check for call intc
				IntcHelpers intcHelp = new IntcHelpers(ConnManager.Interactions);
				// Only call interactions update the recent list.
				if (intcHelp.IsCall(intc) == false)
					return;

				// Get remote phone number
				string sNumber;
				ConnManager.Interactions.QueryWatchedAttribute(intc, "Eic_RemoteAddress", out sNumber);
				if (sNumber.Length == 0)
					return;

				// See if we have seen this call before
				bool bChanged = false;
				RecentNumber rn = null;
				// An existing entry with the same number is removed so it can be reinserted at the
				// top; the list needs saving only if it was not already at index 1, e.g. an entry
				// found at index 3 moves up and triggers a save.
				foreach (RecentNumber rn2 in _cbNumber.Items)
				{
					if (rn2.Number == sNumber)
					{
						if (_cbNumber.Items.IndexOf(rn2) != 1)
							bChanged = true;
						_cbNumber.Items.Remove(rn2);
						rn = rn2;
						break;
					}
				}
				// A new entry starts with its number as its display until a name is found below.
				if (rn == null)
                    rn = new RecentNumber(sNumber, sNumber);


				// Get display name
				string sName;
				ConnManager.Interactions.QueryWatchedAttribute(intc, "Eic_RemoteName", out sName);
                // Get remote ID
                string sRemoteId;
                ConnManager.Interactions.QueryWatchedAttribute(intc, "Eic_RemoteId", out sRemoteId);
                // The display is built from the remote ID and name: ID "1234" with name "Smith"
                // gives "1234 - Smith", an empty name gives the ID alone, and an empty ID leaves
                // the name as is.
                if (sName.Length == 0)
                    sName = sRemoteId;
                else if (sRemoteId.Length != 0)
                    sName = sRemoteId + " - " + sName;
                // Update display
				if (rn.Display != sName)
				{
					// The Display setter trims the value, so the stored text may be shorter than
					// sName.
					rn.Display = sName;
					bChanged = true;
				}

                // Reinserting at index 1 keeps the blank entry first; the loop below then trims
                // items from the end down to _iMaxNumbers, and the list is saved only if an entry
                // moved or its display changed.
                _cbNumber.Items.Insert(1, rn);

				// Remove extra items
				while (_cbNumber.Items.Count > _iMaxNumbers)
					_cbNumber.Items.RemoveAt(_cbNumber.Items.Count - 1);

				// Save the numbers
				if (bChanged == true)
					SaveNumbers();
			}
			catch (Exception ex)
			{
				// Any failure while updating the list is logged, and the list is left in whatever
				// state it reached.
				TraceTopics.Interactions.exception(ex, "MakeCallPanel.OnOutboundInteraction");
			}
		}

		// Catch Enter pressed, dial the number
		private void OnNumberFieldKeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter dials whatever is selected or typed, without a workgroup.
			if (e.KeyChar == '\r')
			{
				TraceTopics.Interactions.note("MakeCallPanel Enter pressed, dialing...");
				// Dialing was successful, suppress Enter keypress
				if (MakeCall(null) == true)
					e.Handled = true;
			}
		}

		// We want to accept the drag
		private void OnNumberDragOver(object sender, DragEventArgs e)
		{
			// The Link effect is granted only when the dragged data yields a number; otherwise the
			// effect is left unchanged and the drop is refused.
			RecentNumber rn;
			if (GetNumber(e, out rn))
				e.Effect = DragDropEffects.Link;
		}

		// Put the real data in the field
		private void OnNumberDragDrop(object sender, DragEventArgs e)
		{
			RecentNumber rn;
			if (GetNumber(e, out rn))
			{
				TraceTopics.Interactions.note("MakeCallPanel.OnNumberDragDrop {}", rn);
				// The dropped contact goes to the top and is selected so MakeCall dials its dial
				// string; it is not saved to the profile here.
				_cbNumber.Items.Insert(1, rn);
				_cbNumber.SelectedIndex = 1;
			}
		}

		// Get data object from dropped item
		private bool GetNumber(DragEventArgs e, out RecentNumber number)
		{
			// Returns true only when the data holds contact drag info whose default phone number
			// has a non-empty display string; any exception raised while reading the payload is
			// logged and treated as no number.
			number = null;
			try
			{
				// Get the drag data
                ContactEntryDragInfo di = e.Data.GetData(ContactEntryDragDropHandler.DataObjectIdentifier) as ContactEntryDragInfo;
                if (di != null)
				{
					// Make sure there is a number to show
					PELMEDEX.IceLib.Directories.DirectoryPhoneNumber dpn = di.ContactEntry.GetDefaultPhoneNumber();
					string sDisplay, sNumber;
                    
                    sDisplay = dpn.DisplayString;
                    sNumber = dpn.DialString;
					if (sDisplay.Length > 0)
					{
						number = new RecentNumber(sDisplay, sNumber);
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "MakeCallPanel.GetNumber");
			}
			return false;
		}

        /// <summary>
        /// The call count is rechecked first; when it is zero the stale message is hidden and the
        /// dialog is shown with false, otherwise the dialog is shown with true.
        /// </summary>
        private void OnMessageClick(object sender, EventArgs e)
        {
            IEmergencyAlertProvider emergencyCallAlertProvider = EmergencyCallAlertProvider.Instance;
            emergencyCallAlertProvider.ValidateCallCount();
            if (emergencyCallAlertProvider.GetEmergencyCallCount() == 0 && emergencyMessageLbl.Visible == true)
            {
                 ShowEmergencyMessage(false);
                  EmergencyCallAlertForm.ShowEmergencyCallDialog(false, false);
                  return;
            }
            EmergencyCallAlertForm.ShowEmergencyCallDialog(true, false);
        }

		// RecentNumber private class
		// Contains a string display and a string number
		private class RecentNumber
		{
			/// <summary>
			/// The display goes through the property setter and so is trimmed; the number is stored
			/// unchanged.
			/// </summary>
			public RecentNumber(string strDisplay, string strNumber)
			{
				Display = strDisplay;
				_strNumber = strNumber;
			}
			private string _strDisplay;
			public string Display
			{
				get { return _strDisplay; }
				set { _strDisplay = value.Trim(); }
			}
			private string _strNumber;
			public string Number { get { return _strNumber; } }
			/// <summary>
			/// The combo shows this text, so an entry with no display shows its number and the
			/// blank entry at index 0 shows nothing.
			/// </summary>
			public override string ToString()
			{
				// The display name is displayed in the combo box
				// Return the display as the string if it's not empty
				if (Display.Length > 0)
					return Display;
				return Number;
			}
		}
	}
}
