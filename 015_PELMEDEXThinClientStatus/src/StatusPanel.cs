/*
 * A Windows Forms control that shows and sets the signed-in user's own status: a combo box to pick
 * a status, a link describing the current status, and a label with the time spent in it. A
 * UserStatusList watches this one user; both the watch-start callback and change events feed
 * SetUntilText, which records when the status changed and rewrites the link. Picking an item in
 * the combo starts a one-second one-shot timer, and only when it expires is a UserStatusUpdate
 * sent to the server. If that update fails, the combo is put back to the old status and the
 * set-status form opens with the wanted status selected. Controls are disabled while the
 * connection is down or while a set-status form for this user is open, and calls arriving off the
 * UI thread are passed to it with BeginInvoke.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;
using PELMEDEX.ThinClient.ClientHelpers;

namespace PELMEDEX.ThinClient.Status
{
	using ConnectionState = PELMEDEX.IceLib.Connection.ConnectionState;  // the session's state, not 039's
	public class StatusPanel : UserControl
	{
		private System.Windows.Forms.Panel _panelUntil;
		private System.Windows.Forms.LinkLabel _linkUntil;
		private System.Windows.Forms.Splitter _splitter;
		private System.Windows.Forms.Panel _panelStatus;
		private PELMEDEX.ThinClient.Status.StatusCombo _status;
		private System.Windows.Forms.ToolTip _tooltip;

		private System.Windows.Forms.Label _lbTimeInStatus;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// When the current status started, taken from UserStatus.StatusChanged; the one-second
		/// tick turns it into a duration.
		/// </summary>
		private DateTime _timeInStatus;
		private System.Windows.Forms.Timer _timerTimeInStatus;
		private System.Windows.Forms.Panel _panelSpacer;
		private System.Windows.Forms.PictureBox _pbAgentActivation;
		private Label _labelStatus;

		/// <summary>
		/// Stays false until a non-null status arrives, so the time label stays empty and the
		/// spacer hidden before then.
		/// </summary>
		private bool _bTimeInStatusSet = false;

		private System.Timers.Timer _timerStatusSelection;

		/// <summary>
		/// Set when the watch starts; it indexes _userStatusList and filters change events.
		/// </summary>
		string _userId = string.Empty;
		UserStatusList _userStatusList;

		/// <summary>
		/// Keeps OnLoad from registering the watcher and connection handler more than once.
		/// </summary>
		private bool _bLoaded = false;
		public StatusPanel()
		{
			using(TraceTopics.Status.scope())
			{
				InitializeComponent();

				_timerStatusSelection = new System.Timers.Timer();
				// One-shot: each Start gives exactly one Elapsed, so SendStatusChange runs once
				// per quiet period.
				_timerStatusSelection.AutoReset = false;
				_timerStatusSelection.Interval = 1000;
				// Raises Elapsed on this control's thread, so SendStatusChange can read the combo
				// directly.
				_timerStatusSelection.SynchronizingObject = this;
				_timerStatusSelection.Elapsed += new System.Timers.ElapsedEventHandler(this._timerStatusSelection_Elapsed);

				SetStatusForm.SetStatusFormShown += OnSetStatusFormShown;


				_userStatusList = new UserStatusList(PeopleManager.GetInstance(ConnManager.IceLibSession));
				_userStatusList.WatchedObjectsChanged += _userStatusList_WatchedObjectsChanged;

				this._pbAgentActivation.Image = PELMEDEX.ThinClient.Resources.AgentIcons.AgentActivation16.ToBitmap();

				// Controls stay disabled until OnLoad or a connection-up event starts the watch.
				EnableControls(false);

				this._status.LoadStatuses(ConnManager.User);

				// Subscribed only after LoadStatuses, so filling the combo starts no timer and
				// sends no status.
				this._status.SelectedValueChanged += new System.EventHandler(this.Status_SelectedValueChanged);

				this.SetLabel(ClientHelpers.Status.StatusDetailsLong((UserStatus)null));
			}
		}

		private void OnSetStatusFormShown(object sender, SetStatusFormShownEventArgs e)
		{
			// Case-insensitive match: only a form for this user disables the panel, and its Closed
			// handler enables it again.
			if(string.Compare(e.UserId, ConnManager.User, true) == 0)
			{
				EnableControls(false);
				e.SetStatusForm.Closed += setStatusForm_Closed;
			}
		}


		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if(!_bLoaded)
			{
				_bLoaded = true;

				QueueActivation.AddAvailabilityWatcher(this._pbAgentActivation);

				ConnManager.IceLibSession.ConnectionStateChanged += OnConnectionStateChanged;

				// If the connection is not up yet, watching starts later from
				// OnConnectionStateChanged.
				if(ConnManager.Up)
				{
					WatchStatus();
					EnableControls(true);
				}
			}
		}

		private void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
		{
			try
			{
				// Connection states other than Down and Up change nothing here.
				if(e.State == ConnectionState.Down)
				{
					// Watches are shut down while the connection is gone and restarted when it comes back.
					StopWatchingStatus();
					EnableControls(false);
				}
				else if(e.State == ConnectionState.Up)
				{
					WatchStatus();
					EnableControls(true);
				}
			}
			catch(Exception x)
			{
				TraceTopics.Status.exception(x, "StatusPanel.OnConnectionStateChanged");
				// A failure while stopping or starting the watch leaves the controls disabled.
				EnableControls(false);
			}
		}

		private void StopWatchingStatus()
		{
			// The IsWatching checks make repeated Down or Up events harmless.
			if(_userStatusList.IsWatching())
			{
				this._userStatusList.StopWatchingAsync(null, null);
			}
		}

		private void WatchStatus()
		{
			if(!_userStatusList.IsWatching())
			{
				// Taken fresh on each start, so a restart watches whoever is then signed in.
				_userId = ConnManager.User;
				this._userStatusList.StartWatchingAsync(new string[] { _userId }, WatchStatusAsyncCompleted, null);
			}
		}

		private void WatchStatusAsyncCompleted(object sender, AsyncCompletedEventArgs e)
		{
			try
			{
				// The watch can finish after the control is disposed; touching its controls then
				// would throw.
				if(this.IsDisposed)
				{
					return;
				}

				if(e.Error != null)
				{
					TraceTopics.Status.warning("Start watching status failed -- non-fatal, but status won't be kept up to date: {}", e.Error.Message);
				}
				else
				{
					SetUntilText(_userStatusList[_userId]);
				}
			}
			catch(Exception ex)
			{
				TraceTopics.Status.exception(ex);
			}
		}

		private void _userStatusList_WatchedObjectsChanged(object sender, WatchedObjectsEventArgs<UserStatusProperty> e)
		{
			try
			{
				// A changed entry is found by key and a newly added one by membership; either one
				// refreshes the link.
				if(e.Changed.ContainsKey(_userId) || e.Added.Contains(_userId))
				{
					SetUntilText(_userStatusList[_userId]);
				}
				else // This else shouldn't be triggered; if it is, it indicates a logic problem elsewhere. Not worth bugging the user about, but worth logging.
				{
					TraceTopics.Status.warning("UserStatusList.WatchedObjectsChanged event received that doesn't contain the user we watched ({}), unexpected (but non-fatal)", _userId);
				}
			}
			catch(Exception ex)
			{
				TraceTopics.Status.exception(ex);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				using(TraceTopics.Status.scope())
				{
					ConnManager.IceLibSession.ConnectionStateChanged -= this.OnConnectionStateChanged;
					SetStatusForm.SetStatusFormShown -= OnSetStatusFormShown;

					_userStatusList.WatchedObjectsChanged -= _userStatusList_WatchedObjectsChanged;
					// The list is dropped only after its event is unhooked.
					_userStatusList = null;

					if(components != null)
					{
						components.Dispose();
					}
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatusPanel));
			this._panelUntil = new System.Windows.Forms.Panel();
			this._pbAgentActivation = new System.Windows.Forms.PictureBox();
			this._linkUntil = new System.Windows.Forms.LinkLabel();
			this._panelSpacer = new System.Windows.Forms.Panel();
			this._lbTimeInStatus = new System.Windows.Forms.Label();
			this._splitter = new System.Windows.Forms.Splitter();
			this._panelStatus = new System.Windows.Forms.Panel();
			this._status = new PELMEDEX.ThinClient.Status.StatusCombo();
			this._labelStatus = new System.Windows.Forms.Label();
			this._tooltip = new System.Windows.Forms.ToolTip(this.components);
			this._timerTimeInStatus = new System.Windows.Forms.Timer(this.components);
			this._panelUntil.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._pbAgentActivation)).BeginInit();
			this._panelStatus.SuspendLayout();
			this.SuspendLayout();
			// 
			// _panelUntil
			// 
			this._panelUntil.Controls.Add(this._pbAgentActivation);
			this._panelUntil.Controls.Add(this._linkUntil);
			this._panelUntil.Controls.Add(this._panelSpacer);
			this._panelUntil.Controls.Add(this._lbTimeInStatus);
			resources.ApplyResources(this._panelUntil, "_panelUntil");
			this._panelUntil.Name = "_panelUntil";
			// 
			// _pbAgentActivation
			// 
			resources.ApplyResources(this._pbAgentActivation, "_pbAgentActivation");
			this._pbAgentActivation.Name = "_pbAgentActivation";
			this._pbAgentActivation.TabStop = false;
			this._tooltip.SetToolTip(this._pbAgentActivation, resources.GetString("_pbAgentActivation.ToolTip"));
			this._pbAgentActivation.Click += new System.EventHandler(this.OnAgentActivation);
			// 
			// _linkUntil
			// 
			resources.ApplyResources(this._linkUntil, "_linkUntil");
			this._linkUntil.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._linkUntil.Name = "_linkUntil";
			this._linkUntil.TabStop = true;
			this._linkUntil.UseMnemonic = false;
			this._linkUntil.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._linkUntil_LinkClicked);
			// 
			// _panelSpacer
			// 
			resources.ApplyResources(this._panelSpacer, "_panelSpacer");
			this._panelSpacer.Name = "_panelSpacer";
			// 
			// _lbTimeInStatus
			// 
			resources.ApplyResources(this._lbTimeInStatus, "_lbTimeInStatus");
			this._lbTimeInStatus.Name = "_lbTimeInStatus";
			this._tooltip.SetToolTip(this._lbTimeInStatus, resources.GetString("_lbTimeInStatus.ToolTip"));
			// 
			// _splitter
			// 
			resources.ApplyResources(this._splitter, "_splitter");
			this._splitter.Name = "_splitter";
			this._splitter.TabStop = false;
			this._splitter.MouseLeave += new System.EventHandler(this._splitter_MouseLeave);
			this._splitter.MouseEnter += new System.EventHandler(this._splitter_MouseEnter);
			// 
			// _panelStatus
			// 
			this._panelStatus.Controls.Add(this._status);
			this._panelStatus.Controls.Add(this._labelStatus);
			resources.ApplyResources(this._panelStatus, "_panelStatus");
			this._panelStatus.Name = "_panelStatus";
			// 
			// _status
			// 
			resources.ApplyResources(this._status, "_status");
			this._status.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._status.InInvalidState = false;
			this._status.MaxMRU = 10;
			this._status.MRUTimerInterval = 2000;
			this._status.Name = "_status";
			this._status.ShowAvailableStatuses = true;
			this._status.ShowDoNotDisturbStatuses = true;
			this._status.ShowUnselectableStatuses = false;
			// 
			// _labelStatus
			// 
			resources.ApplyResources(this._labelStatus, "_labelStatus");
			this._labelStatus.Name = "_labelStatus";
			// 
			// _tooltip
			// 
			this._tooltip.ShowAlways = true;
			// 
			// _timerTimeInStatus
			// 
			this._timerTimeInStatus.Enabled = true;
			this._timerTimeInStatus.Interval = 1000;
			this._timerTimeInStatus.Tick += new System.EventHandler(this.OnTimerTimeInStatusElapsed);
			// 
			// StatusPanel
			// 
			this.Controls.Add(this._panelUntil);
			this.Controls.Add(this._splitter);
			this.Controls.Add(this._panelStatus);
			this.Name = "StatusPanel";
			resources.ApplyResources(this, "$this");
			this._panelUntil.ResumeLayout(false);
			this._panelUntil.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._pbAgentActivation)).EndInit();
			this._panelStatus.ResumeLayout(false);
			this._panelStatus.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private void Status_SelectedValueChanged(object sender, EventArgs e)
		{
			using(TraceTopics.Status.scope())
			{
				// Stop then Start resets the one-second window on each change: changes at 0 ms and
				// 600 ms give a single send at about 1600 ms, of the last item picked.
				_timerStatusSelection.Stop();
				_timerStatusSelection.Start();
			}
		}

		private void _timerStatusSelection_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			using(TraceTopics.Status.scope())
			{
				SendStatusChange();
			}
		}

		private bool _ignoreNextItemChangeEvent = false;

		/// <summary>
		/// This is called from the timer that ends X seconds after an item get selected in the combo box.
		/// </summary>
		private void SendStatusChange()
		{
			using(TraceTopics.Status.scope())
			{
				// Set by a failed update just before it reverts the combo; the next expiry is
				// skipped and the flag cleared.
				if(_ignoreNextItemChangeEvent)
				{
					TraceTopics.Status.note("StatusPanel SendStatusChange, _ignoreNextItemChangeEvent set, ignoring change notification");
					_ignoreNextItemChangeEvent = false;
					return;
				}

				if(_status.DroppedDown)
				{
					// Don't change status if the combobox hasn't been deselected.
					_timerStatusSelection.Start();
					TraceTopics.Status.note("StatusPanel SendStatusChange aborted because combo box is dropped down");
					return;
				}

				// Disabled while the connection is down or a set-status form is open.
				if(!_status.Enabled)
				{
					TraceTopics.Status.note("StatusPanel SendStatusChange, status combo not enabled, not sending status change request");
					return;
				}

				if(_status.Items.Count == 0 || _status.SelectedItem == null)
				{
					TraceTopics.Status.error("StatusPanel SendStatusChange, there is no item selected");
					return;
				}

				if(!ConnManager.Up)
				{
					TraceTopics.Status.error("StatusPanel SendStatusChange, Connection is no longer available");
					return;
				}

				try
				{
					if(_status.SelectedItem is StatusCombo.StatusItem && ((StatusCombo.StatusItem)_status.SelectedItem).Status != null)
					{
						// Tell the server about the status change.
						UserStatus oldStatus = (UserStatus)_userStatusList[_userId];
						// A request goes out only when the selected details differ from the ones
						// last watched for this user.
						if(oldStatus.StatusMessageDetails != ((StatusCombo.StatusItem)_status.SelectedItem).Status)
						{
							UserStatusUpdate statusUpdate = new UserStatusUpdate(PeopleManager.GetInstance(ConnManager.IceLibSession));
							statusUpdate.StatusMessageDetails = ((StatusCombo.StatusItem)_status.SelectedItem).Status;

							TraceTopics.Status.status("StatusPanel.SendStatusChange attempting to set status:{}", statusUpdate.StatusMessageDetails);
							// The old and wanted statuses travel in UserState so a failure can
							// revert to one and offer the other.
							statusUpdate.UpdateRequestAsync(UpdateRequestAsyncCompleted, new object[] { oldStatus.StatusMessageDetails, ((StatusCombo.StatusItem)_status.SelectedItem).Status });
						}
						else
						{
							TraceTopics.Status.note("StatusPanel.SendStatusChange status has not changed, doing nothing.");
						}
					}
					else
					{
						TraceTopics.Status.status("StatusCombo.SelectedItem either isn't a StatusItem object, or it doesn't contain a StatusMessageDetails object -- it's likely an error entry, doing nothing");
					}
				}
				catch(Exception ex)
				{
					TraceTopics.Status.exception(ex, "Error setting user status for {}, non-fatal, continuing", _userId);
				}
			}
		}

		/// <summary>
		/// All we do with this is catch an error with our update and update the UI to reflect the actual status, obviously we don't
		/// care if it's a success.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void UpdateRequestAsyncCompleted(object sender, AsyncCompletedEventArgs e)
		{
			// The completion can arrive off the UI thread; it re-posts itself before touching the
			// combo.
			if(this.InvokeRequired)
			{
				BeginInvoke(new AsyncCompletedEventHandler(UpdateRequestAsyncCompleted), new object[] { sender, e });
				return;
			}

			if(e.Error != null)
			{
				using(TraceTopics.Status.scope("Processing failed status change, error={}", e.Error.Message))
				{
					object[] oldAndDesiredStatuses = e.UserState as object[];
					// Only the two-element array built in SendStatusChange is handled; any other
					// UserState is ignored.
					if(oldAndDesiredStatuses != null && oldAndDesiredStatuses.Length == 2)
					{
						StatusMessageDetails currentStatus = oldAndDesiredStatuses[0] as StatusMessageDetails;
						StatusMessageDetails desiredStatus = oldAndDesiredStatuses[1] as StatusMessageDetails;

						_ignoreNextItemChangeEvent = true;
						// Reverts the combo to the status the server still holds.
						_status.UpdateCurrentStatus(currentStatus);

						ShowSetStatusForm(desiredStatus);
					}
				}
			}
		}

		private void _linkUntil_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			using(TraceTopics.Status.scope())
			{
				// Focus moves off the link before the form opens.
				_panelUntil.Focus();
				ShowSetStatusForm(null);
			}
		}
		private void OnTimerTimeInStatusElapsed(object sender, EventArgs e)
		{
			// Runs each second from the designer-enabled timer, so the shown duration keeps
			// counting.
			if (_bTimeInStatusSet == true)
			{
				this._panelSpacer.Visible = true;
				this._lbTimeInStatus.Text = DateTimeHelpers.FormatDuration(_timeInStatus);
			}
			else
			{
				this._panelSpacer.Visible = false;
				this._lbTimeInStatus.Text = string.Empty;
			}
		}

		private void ShowSetStatusForm(StatusMessageDetails statusToSelect)
		{
			if(this.InvokeRequired)
			{
				// Re-posted to the UI thread because the form opens relative to this control's
				// screen position.
				BeginInvoke(new ShowSetStatusFormDel(ShowSetStatusForm), new object[] { statusToSelect });
			}
			else
			{
				// The form opens for the signed-in user at the combo's location turned into screen
				// coordinates.
				SetStatusForm.ShowCommonForm(ConnManager.User, ConnManager.User, statusToSelect, this.PointToScreen(_status.Location));
			}
		}

		private void setStatusForm_Closed(object sender, EventArgs e)
		{
			SetStatusForm setStatusForm;

			using(TraceTopics.Status.scope())
			{
				setStatusForm = sender as SetStatusForm;
				if(setStatusForm != null)
				{
					setStatusForm.Closed -= setStatusForm_Closed;
				}

				// Discards any pending combo send left from before the form closed.
				_timerStatusSelection.Stop();

				// Re-enables only if the connection is still up; otherwise the next Up event does
				// it.
				EnableControls(ConnManager.Up);
			}
		}

		private void _splitter_MouseEnter(object sender, EventArgs e)
		{
			this._splitter.BackColor = SystemColors.Highlight;
		}

		private void _splitter_MouseLeave(object sender, EventArgs e)
		{
			this._splitter.BackColor = SystemColors.Control;
		}
		private void SetUntilText(UserStatus NewStatus)
		{
			// Watch callbacks may come from another thread; the call is re-posted to the UI
			// thread.
			if(this.InvokeRequired)
			{
				SetUntilTextDel D = new SetUntilTextDel(SetUntilText);
				this.BeginInvoke(D, new object[]{NewStatus});
				return;
			}

			if(NewStatus == null)
			{
				// A null status hides the time label at the next tick; the link still gets the
				// text for a null status.
				_bTimeInStatusSet = false;
			}
			else
			{
				_bTimeInStatusSet = true;
				_timeInStatus = NewStatus.StatusChanged;
			}

			SetLabel(ClientHelpers.Status.StatusDetailsLong(NewStatus));
		}

		private void SetLabel(string strLabel)
		{
			using(Graphics graphics = Graphics.FromHwnd(this._linkUntil.Handle))
			{
				// The tooltip is set only when the text is wider than its panel: a 250-pixel
				// string in a 200-pixel panel gets a tooltip, a 150-pixel one has it cleared.
				if(graphics.MeasureString(strLabel,this._linkUntil.Font).Width > this._panelUntil.Width)
				{
					_tooltip.SetToolTip(this._linkUntil,strLabel);
				}
				else
				{
					_tooltip.SetToolTip(this._linkUntil,string.Empty);
				}
			}
			this._linkUntil.Text = strLabel;
			// The whole text is the clickable link.
			this._linkUntil.LinkArea = new LinkArea(0,strLabel.Length);
		}

		private delegate void ShowSetStatusFormDel(StatusMessageDetails statusToSelect);

		private delegate void SetUntilTextDel(UserStatus p_NewStatus);

		private delegate void EnableControlsDel(bool enabled);

		private void EnableControls(bool enabled)
		{
			if(this.InvokeRequired)
			{
				// The call is re-posted to the UI thread because it is also reached from
				// connection and completion callbacks.
				BeginInvoke(new EnableControlsDel(EnableControls), new object [] { enabled });
			}
			else
			{
				_linkUntil.Enabled = enabled;
				_status.Enabled = enabled;
			}
		}

		private void OnAgentActivation(object sender, EventArgs e)
		{
			QueueActivation.ShowMe();
		}
	}
}
