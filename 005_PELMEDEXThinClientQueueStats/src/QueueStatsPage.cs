/*
 * Shows a docked page of per-workgroup queue statistics panels stacked in a scrolling bordered
 * panel, with a sorted drop-down and button underneath for adding workgroups not yet shown.
 * ConnManager callbacks drive SetUp and TearDown, which build or destroy the panels; building
 * restores the saved panel order from the profile, filtered by the user's view permission, then
 * auto-adds workgroups and lists the rest in the drop-down. Permission changes re-check the panels
 * or remove the page. Adding, closing or moving a panel writes the current panel order back to the
 * profile. The page subscribes to ConnManager on Load, and SetUp does nothing until it is
 * subscribed, connected, not hibernating and not already watching.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;
using System.Collections;

namespace PELMEDEX.ThinClient.QueueStats
{
	/// <summary>
	/// Summary description for QueueStatsPage.
	/// </summary>
	public class QueueStatsPage : PELMEDEX.ThinClient.Desktop.DockPage , IConnManagerCallback , IUserSettingsCallback
	{
		/// <summary>
		/// Matched against a page description's ID ignoring case in CheckPageDescription.
		/// </summary>
		internal const String		QueueStatsPageID = "QueueStatsPageID";

		#region Controls
		private System.Windows.Forms.Panel	_panelBorder;
		private System.Windows.Forms.Panel	_panelBottom;
		private System.Windows.Forms.ComboBox	_cbQueues;
		private System.Windows.Forms.Button	_btAddQueue;
		private System.Windows.Forms.Panel	_panelSpacer;
		#endregion


		/// <summary>
		/// Set true by SetUp and false by TearDown.
		/// </summary>
		private bool			_ShouldWatch = false;
		/// <summary>
		/// Set true by SetupQueuePanels once at least one saved workgroup is shown, and cleared by
		/// TearDown; while true, SetUp and SetupQueuePanels skip rebuilding. If no saved workgroup
		/// qualifies, it stays false, so a later SetUp rebuilds again.
		/// </summary>
		private bool			_IsWatching = false;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		//-------------------------------------------------------------------------------------------------------------------------
		public QueueStatsPage()
		{
			using (TraceTopics.QueueStats.scope("QueueStatsPage.QueueStatsPage ctor"))
			{
				this.Load += new EventHandler(this.QueueStatsPage_Load);

				InitializeComponent();
				_cbQueues.ValueMember = "Name";
				// Set after InitializeComponent so it overrides whatever the resources loaded.
				_panelBorder.AutoScroll = true;
			}
		}

		/// <summary>
		/// Throws if pageDescription is null, because its PageID is read without a check.
		/// </summary>
		public static bool CheckPageDescription( PELMEDEX.ThinClient.Desktop.PageDescription pageDescription)
		{
 			if( String.Equals(pageDescription.PageID, QueueStatsPage.QueueStatsPageID, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			return false;
		}

		public static bool HasPermissionsForPage
		{
			get
			{
				// Defaults to false, so a down connection or a missing setting both deny the page;
				// IsValueTrue is also given false as its fallback.
				bool p_Ret = false;
				string	l_value = null;

				if( ConnManager.Up && ConnManager.UserSettings.UserSettingsGetValue( Permissions.WORKGROUP_STAT_PAGE, out l_value))
				{
					p_Ret = Permissions.IsValueTrue( l_value , false );
				}
				return p_Ret;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Stops the user-settings watch that NewConn started, but only while connected.
				if ( ConnManager.Up )
				{
					ConnManager.UserSettings.WatchUserSettingsChanges( this , false , true );
				}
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(QueueStatsPage));
			this._panelBorder = new System.Windows.Forms.Panel();
			this._panelBottom = new System.Windows.Forms.Panel();
			this._btAddQueue = new System.Windows.Forms.Button();
			this._panelSpacer = new System.Windows.Forms.Panel();
			this._cbQueues = new System.Windows.Forms.ComboBox();
			this._panelBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// _panelBorder
			// 
			this._panelBorder.AccessibleDescription = resources.GetString("_panelBorder.AccessibleDescription");
			this._panelBorder.AccessibleName = resources.GetString("_panelBorder.AccessibleName");
			this._panelBorder.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_panelBorder.Anchor")));
			this._panelBorder.AutoScroll = ((bool)(resources.GetObject("_panelBorder.AutoScroll")));
			this._panelBorder.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("_panelBorder.AutoScrollMargin")));
			this._panelBorder.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("_panelBorder.AutoScrollMinSize")));
			this._panelBorder.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_panelBorder.BackgroundImage")));
			this._panelBorder.BorderStyle = BorderStyle.FixedSingle;
			this._panelBorder.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_panelBorder.Dock")));
			this._panelBorder.Enabled = ((bool)(resources.GetObject("_panelBorder.Enabled")));
			this._panelBorder.Font = ((System.Drawing.Font)(resources.GetObject("_panelBorder.Font")));
			this._panelBorder.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_panelBorder.ImeMode")));
			this._panelBorder.Location = ((System.Drawing.Point)(resources.GetObject("_panelBorder.Location")));
			this._panelBorder.Name = "_panelBorder";
			this._panelBorder.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_panelBorder.RightToLeft")));
			this._panelBorder.Size = ((System.Drawing.Size)(resources.GetObject("_panelBorder.Size")));
			this._panelBorder.TabIndex = ((int)(resources.GetObject("_panelBorder.TabIndex")));
			this._panelBorder.Text = resources.GetString("_panelBorder.Text");
			this._panelBorder.Visible = ((bool)(resources.GetObject("_panelBorder.Visible")));
			// 
			// _panelBottom
			// 
			this._panelBottom.AccessibleDescription = resources.GetString("_panelBottom.AccessibleDescription");
			this._panelBottom.AccessibleName = resources.GetString("_panelBottom.AccessibleName");
			this._panelBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_panelBottom.Anchor")));
			this._panelBottom.AutoScroll = ((bool)(resources.GetObject("_panelBottom.AutoScroll")));
			this._panelBottom.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("_panelBottom.AutoScrollMargin")));
			this._panelBottom.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("_panelBottom.AutoScrollMinSize")));
			this._panelBottom.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_panelBottom.BackgroundImage")));
			this._panelBottom.Controls.Add(this._btAddQueue);
			this._panelBottom.Controls.Add(this._panelSpacer);
			this._panelBottom.Controls.Add(this._cbQueues);
			this._panelBottom.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_panelBottom.Dock")));
			this._panelBottom.DockPadding.All = 5;
			this._panelBottom.Enabled = ((bool)(resources.GetObject("_panelBottom.Enabled")));
			this._panelBottom.Font = ((System.Drawing.Font)(resources.GetObject("_panelBottom.Font")));
			this._panelBottom.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_panelBottom.ImeMode")));
			this._panelBottom.Location = ((System.Drawing.Point)(resources.GetObject("_panelBottom.Location")));
			this._panelBottom.Name = "_panelBottom";
			this._panelBottom.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_panelBottom.RightToLeft")));
			this._panelBottom.Size = ((System.Drawing.Size)(resources.GetObject("_panelBottom.Size")));
			this._panelBottom.TabIndex = ((int)(resources.GetObject("_panelBottom.TabIndex")));
			this._panelBottom.Text = resources.GetString("_panelBottom.Text");
			this._panelBottom.Visible = ((bool)(resources.GetObject("_panelBottom.Visible")));
			// 
			// _btAddQueue
			// 
			this._btAddQueue.AccessibleDescription = resources.GetString("_btAddQueue.AccessibleDescription");
			this._btAddQueue.AccessibleName = resources.GetString("_btAddQueue.AccessibleName");
			this._btAddQueue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_btAddQueue.Anchor")));
			this._btAddQueue.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_btAddQueue.BackgroundImage")));
			this._btAddQueue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_btAddQueue.Dock")));
			this._btAddQueue.Enabled = ((bool)(resources.GetObject("_btAddQueue.Enabled")));
			this._btAddQueue.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_btAddQueue.FlatStyle")));
			this._btAddQueue.Font = ((System.Drawing.Font)(resources.GetObject("_btAddQueue.Font")));
			this._btAddQueue.Image = ((System.Drawing.Image)(resources.GetObject("_btAddQueue.Image")));
			this._btAddQueue.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_btAddQueue.ImageAlign")));
			this._btAddQueue.ImageIndex = ((int)(resources.GetObject("_btAddQueue.ImageIndex")));
			this._btAddQueue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_btAddQueue.ImeMode")));
			this._btAddQueue.Location = ((System.Drawing.Point)(resources.GetObject("_btAddQueue.Location")));
			this._btAddQueue.Name = "_btAddQueue";
			this._btAddQueue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_btAddQueue.RightToLeft")));
			this._btAddQueue.Size = ((System.Drawing.Size)(resources.GetObject("_btAddQueue.Size")));
			this._btAddQueue.TabIndex = ((int)(resources.GetObject("_btAddQueue.TabIndex")));
			this._btAddQueue.Text = resources.GetString("_btAddQueue.Text");
			this._btAddQueue.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_btAddQueue.TextAlign")));
			this._btAddQueue.Visible = ((bool)(resources.GetObject("_btAddQueue.Visible")));
			this._btAddQueue.Click += new System.EventHandler(this.OnAddQueue);
			// 
			// _panelSpacer
			// 
			this._panelSpacer.AccessibleDescription = resources.GetString("_panelSpacer.AccessibleDescription");
			this._panelSpacer.AccessibleName = resources.GetString("_panelSpacer.AccessibleName");
			this._panelSpacer.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_panelSpacer.Anchor")));
			this._panelSpacer.AutoScroll = ((bool)(resources.GetObject("_panelSpacer.AutoScroll")));
			this._panelSpacer.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("_panelSpacer.AutoScrollMargin")));
			this._panelSpacer.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("_panelSpacer.AutoScrollMinSize")));
			this._panelSpacer.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_panelSpacer.BackgroundImage")));
			this._panelSpacer.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_panelSpacer.Dock")));
			this._panelSpacer.Enabled = ((bool)(resources.GetObject("_panelSpacer.Enabled")));
			this._panelSpacer.Font = ((System.Drawing.Font)(resources.GetObject("_panelSpacer.Font")));
			this._panelSpacer.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_panelSpacer.ImeMode")));
			this._panelSpacer.Location = ((System.Drawing.Point)(resources.GetObject("_panelSpacer.Location")));
			this._panelSpacer.Name = "_panelSpacer";
			this._panelSpacer.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_panelSpacer.RightToLeft")));
			this._panelSpacer.Size = ((System.Drawing.Size)(resources.GetObject("_panelSpacer.Size")));
			this._panelSpacer.TabIndex = ((int)(resources.GetObject("_panelSpacer.TabIndex")));
			this._panelSpacer.Text = resources.GetString("_panelSpacer.Text");
			this._panelSpacer.Visible = ((bool)(resources.GetObject("_panelSpacer.Visible")));
			// 
			// _cbQueues
			// 
			this._cbQueues.AccessibleDescription = resources.GetString("_cbQueues.AccessibleDescription");
			this._cbQueues.AccessibleName = resources.GetString("_cbQueues.AccessibleName");
			this._cbQueues.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_cbQueues.Anchor")));
			this._cbQueues.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_cbQueues.BackgroundImage")));
			this._cbQueues.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_cbQueues.Dock")));
			this._cbQueues.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbQueues.Enabled = ((bool)(resources.GetObject("_cbQueues.Enabled")));
			this._cbQueues.Font = ((System.Drawing.Font)(resources.GetObject("_cbQueues.Font")));
			this._cbQueues.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_cbQueues.ImeMode")));
			this._cbQueues.IntegralHeight = ((bool)(resources.GetObject("_cbQueues.IntegralHeight")));
			this._cbQueues.ItemHeight = ((int)(resources.GetObject("_cbQueues.ItemHeight")));
			this._cbQueues.Location = ((System.Drawing.Point)(resources.GetObject("_cbQueues.Location")));
			this._cbQueues.MaxDropDownItems = ((int)(resources.GetObject("_cbQueues.MaxDropDownItems")));
			this._cbQueues.MaxLength = ((int)(resources.GetObject("_cbQueues.MaxLength")));
			this._cbQueues.Name = "_cbQueues";
			this._cbQueues.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_cbQueues.RightToLeft")));
			this._cbQueues.Size = ((System.Drawing.Size)(resources.GetObject("_cbQueues.Size")));
			this._cbQueues.Sorted = true;
			this._cbQueues.TabIndex = ((int)(resources.GetObject("_cbQueues.TabIndex")));
			this._cbQueues.Text = resources.GetString("_cbQueues.Text");
			this._cbQueues.Visible = ((bool)(resources.GetObject("_cbQueues.Visible")));
			this._cbQueues.SelectedValueChanged += new System.EventHandler(this.OnAddQueueChanged);
			// 
			// QueueStatsPage
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this._panelBorder);
			this.Controls.Add(this._panelBottom);
			this.DockPadding.All = 2;
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "QueueStatsPage";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this._panelBottom.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		


		#endregion

		//-------------------------------------------------------------------------------------------------------------------------
		private void SetupQueuePanels()
		{
			// Re-queues itself on the UI thread and returns at once, so a caller such as SetUp
			// finishes (and runs UpdateDisabledState) before the panels are built.
			if( InvokeRequired )
			{
				this.BeginInvoke( new MethodInvoker( this.SetupQueuePanels ) );
				return;
			}

			if( this._IsWatching )
			{
				TraceTopics.QueueStats.status( "We are already watching QueueStats.  Returning." );
				return;
			}

			// SetUp has already cleared this; clearing again covers calls that arrive via
			// BeginInvoke after panels were added.
			_panelBorder.Controls.Clear();
			// add back all the panels
			String[] l_workgroupsWithViewPermission = null;
			// The workgroups the user may view; null or empty means no panels are restored, though
			// the two calls at the end still run and handle null.
			ConnManager.UserSettings.UserSettingsGetValue( Permissions.WORKGROUP_QUEUE_LIST_VIEW, out l_workgroupsWithViewPermission);
			if( (null != l_workgroupsWithViewPermission) && (l_workgroupsWithViewPermission.Length > 0) )
			{
				//get persisted workgroups
				String[] l_workgroups = null;
				// The saved list holds names in the panel order last written by
				// SavePanelsPosition, so panels come back in that order.
				if( ProfileManager.GetValues( "QueueStats", "Workgroups", out l_workgroups) && (null != l_workgroups) && (l_workgroups.Length > 0) )
				{
					// add existing workgroups
					foreach (String l_workgroup in l_workgroups)
					{
						String wgAsEnteredByAdmin = l_workgroup;
						// The saved name must match a viewable workgroup ignoring case; the panel
						// keeps the saved spelling.
						if ( IsValidWorkgroup(wgAsEnteredByAdmin, l_workgroupsWithViewPermission))
						{
							AddPanel(wgAsEnteredByAdmin);
							this._IsWatching = true;
						}
					}
				}
			}

			// Runs after restoring so DoesPanelExist sees the restored panels and neither list
			// duplicates them.
			AutoAddNewWorkgroups(l_workgroupsWithViewPermission);
			FillUnwatchedQueues(l_workgroupsWithViewPermission);
		}

		//-------------------------------------------------------------------------------------------------------------------------
		private void AddPanel( String workgroup)
		{
			using(TraceTopics.QueueStats.scope())
			{
				TraceTopics.QueueStats.status("Adding QueueStatsPanel for workgroup: '{}'" , workgroup );
				
				// Each panel spans the page width and docks to the top, so panels stack vertically
				// inside the scrolling border panel.
				QueueStatPanel panel = new QueueStatPanel( workgroup );
				panel.Width = this.ClientSize.Width;
				panel.Dock = DockStyle.Top;
				// Closing or moving a panel comes back here to update the drop-down and the saved
				// order.
				panel.PanelButtons.PanelClosed += new EventHandler(this.PanelClosed);
				panel.PanelButtons.PositionChanged += new EventHandler(this.PanelsPositionChanged);

				_panelBorder.Controls.Add( panel);
			}
		}

		//-------------------------------------------------------------------------------------------------------------------------
		private void PanelClosed( Object sender , EventArgs e)
		{
			// Only when the sender is a QueueStatPanel does the workgroup return to the drop-down
			// and get marked closed; the order is saved either way.
			QueueStatPanel panel = sender as QueueStatPanel;
			if( null != panel)
			{
				_cbQueues.Items.Add( panel.WorkgroupName );
				ResetQueueComboxIndex();
				// false.ToString() gives "False", the exact value AutoAddNewWorkgroups looks for
				// to keep a closed workgroup from being re-added.
				ProfileManager.SetValue( "QueueStats", "Workgroup:" + panel.WorkgroupName, false.ToString() );
			}
			this.SavePanelsPosition();
		}
		//-------------------------------------------------------------------------------------------------------------------------
		private void PanelsPositionChanged( Object sender , EventArgs e)
		{
			// save post there
			this.SavePanelsPosition();
		}

		//-------------------------------------------------------------------------------------------------------------------------
		private void SavePanelsPosition()
		{
			// Nothing is saved while the connection is down.
			if( ConnManager.Up)
			{
				using(TraceTopics.QueueStats.scope("QueueStatsPage.SavePanelsPosition "))
				{
					ArrayList workgroups = new ArrayList();
					// The foreach casts every child to QueueStatPanel, so _panelBorder must hold
					// nothing else or this throws InvalidCastException; DoesPanelExist, TearDown
					// and VerifyPanels rely on the same rule.
					foreach( QueueStatPanel panel in this._panelBorder.Controls )
					{
						workgroups.Add( panel.WorkgroupName );
					}
					// Stored in child order, which SetupQueuePanels reads back as the display
					// order.
					ProfileManager.SetValues( "QueueStats", "Workgroups" , workgroups );
				}
			}
		}

		//-------------------------------------------------------------------------------------------------------------------------
		private void AutoAddNewWorkgroups( String[] workgroups)
		{
			// nothing that we have view rights on
			if( (null == workgroups) || (workgroups.Length <= 0) )
			{
				// No viewable workgroups means nothing can be added.
				return;
			}

			// Get WorkgroupMembership Permissions
			String[] l_workgroupsWithMembershipPermissions = null;
			ConnManager.UserSettings.UserSettingsGetValue( Permissions.WORKGROUP_MEMBERSHIP, out l_workgroupsWithMembershipPermissions);
			// Without any membership list no workgroup can pass the membership check below, so the
			// loop is skipped.
			if( (l_workgroupsWithMembershipPermissions == null) || l_workgroupsWithMembershipPermissions.Length <= 0)
			{
				//not dealing with activiy queues, wg membership bail
				return;
			}

			String l_value = null;
			foreach (String workgroup in workgroups)
			{
				// is there a panel for this
				if( !DoesPanelExist( workgroup))
				{
					// do we care? has it been explicitely removed by the user?
					if( ProfileManager.GetValue( "QueueStats",  "Workgroup:" + workgroup ,out l_value ) )
					{
						// A workgroup is added only if it has a saved entry that is not "False"
						// and is in the membership list. Example: view {"A","B","C"}, membership
						// {"b","c"}, entries A="", B="", C="False" gives one new panel, B; A fails
						// membership, C was closed, and a workgroup with no entry is never added.
						if( l_value != false.ToString() && IsValidWorkgroup( workgroup , l_workgroupsWithMembershipPermissions))
						{
							TraceTopics.QueueStats.note("QueueStatsPage.AutoAddNewWorkgroups {} appears to be a new workgroup, auto adding it" , workgroup );
							this.AddPanel( workgroup );
						}
					}
				}
			}
		}

		//-------------------------------------------------------------------------------------------------------------------------
		protected override void SetUp()
		{
			using(TraceTopics.QueueStats.scope())
			{
				// Only logged; execution continues even off the UI thread.
				if( InvokeRequired )
				{
					TraceTopics.QueueStats.error( "SetUp() should only be called from the UI thread.");
				}
				// Every early return and any exception still reaches the finally, so the drop-down
				// and button always reflect the connection state.
				try
				{
					if( !ConnManager.Up )
					{
						TraceTopics.QueueStats.error("Connection Down.  Can't start the watch for QueueStatsPage.  Exiting SetUp()" );
						return;
					}

					if( this.IsHibernating )
					{
						TraceTopics.QueueStats.status( "QueueStatsPage is hibernating.  Not starting the watch.  Exiting SetUp()" );
						return;					
					}
				
					// Before Load subscribes the page, connection callbacks cannot start the
					// watch.
					if( !ConnManager.IsSubscribed( this ) )
					{
						TraceTopics.QueueStats.status("QueueStatsPage is not subscribed to ConnManager yet.  Returning.");
						return;
					}
					if( this._IsWatching )
					{
						TraceTopics.QueueStats.status( "QueueStatsPage is already watching.  Not starting the watch.  Exiting SetUp()" );
						return;
					}

					TraceTopics.QueueStats.status( "QueueStatsPage is not watching and not hibernating. Continue SetUp(), Begin start watching.");
					this._ShouldWatch = true;

					// Panels are dropped before rebuilding so a repeat SetUp never stacks
					// duplicate panels.
					this._panelBorder.Controls.Clear();
					this.SetupQueuePanels();

				}
				// catch all exceptions because we want to make sure the UpdateDisableState() call gets made in the finally
				catch (Exception e )
				{
					TraceTopics.QueueStats.exception(e);
				}
				finally
				{
					UpdateDisabledState();
				}
			}
		}

		//-------------------------------------------------------------------------------------------------------------------------
		protected override void TearDown()
		{
			using(TraceTopics.QueueStats.scope())
			{
				if( this.InvokeRequired )
				{
					TraceTopics.QueueStats.error( "TearDown() should only be called from the UI thread.");
				}
				// Panels survive hibernation; this return and the next skip the try, so
				// UpdateDisabledState is not called on them.
				if( this.IsHibernating )
				{
					TraceTopics.QueueStats.status( "We are hibernating.  Not stopping the watches.  Exiting TearDown()");
					return;				
				}

				if( !ConnManager.IsSubscribed( this ) )
				{
					TraceTopics.QueueStats.status("QueueStatsPage is not subscribed to ConnManager yet.  Returning.");
					return;
				}

				TraceTopics.QueueStats.status( "Connected and not hibernating. Continue TearDown(), Begin stop watching.");

				try
				{
					// The children are copied first because removing from the collection while
					// enumerating it would break the foreach.
					this._panelBorder.SuspendLayout();
					// copy current controls collection, so we can manipulate controls on the panel
					ArrayList collection = new ArrayList( this._panelBorder.Controls );					
					// look through all panels
					foreach( QueueStatPanel panel in collection )
					{
						// get rid of the panel
						this._panelBorder.Controls.Remove( panel );
						// Each removed panel is disposed here; the page owns the panels it
						// created.
						panel.Dispose();
					}
					TraceTopics.QueueStats.status( "Successfully removed and disposed all QueueStatsPanels.");

					// Clearing both flags lets the next SetUp rebuild from the profile.
					this._ShouldWatch = false;
					this._IsWatching = false;

					this._panelBorder.PerformLayout();
					this._panelBorder.ResumeLayout();
				}
				// catch all exceptions because we want to make sure the UpdateDisabledState() call gets made in the finally
				catch (Exception e )
				{
					TraceTopics.QueueStats.exception(e);
				}
				finally
				{
					UpdateDisabledState();
				}
			}
		}

		//-------------------------------------------------------------------------------------------------------------------------
	// IConnManagerCallback
		public void NewConn()
		{
			try
			{
				// Registers for user-settings changes so permission updates reach
				// UserSettingsValuesChanged; Dispose unregisters.
				if( ConnManager.UserSettings != null )
				{
					TraceTopics.QueueStats.verbose("QueueStats - watch for user settings changes.");
					ConnManager.UserSettings.WatchUserSettingsChanges( this , true, true );
				}
                TraceTopics.QueueStats.status("Calling SetUp() for QueueStatsPage" );

				// Any exception from SetUp that escapes its own handler is logged here rather than
				// thrown back to ConnManager.
				this.SetUp();
			}
			catch ( Exception exc )
			{
				TraceTopics.QueueStats.exception(exc);
			}
		}

		//-------------------------------------------------------------------------------------------------------------------------
		public void ConnKilled()
		{
            TraceTopics.QueueStats.status("Calling TearDown() for QueueStats." );

			// A killed connection and a down connection are both handled by TearDown.
			this.TearDown();
		}

		//-------------------------------------------------------------------------------------------------------------------------
		public void ConnDown()
		{
            TraceTopics.QueueStats.status("Calling TearDown() for QueueStats." );

			this.TearDown();
		}
		//-------------------------------------------------------------------------------------------------------------------------
		public void ConnUp()
		{
            TraceTopics.QueueStats.status("Calling SetUp() for QueueStats." );

            // Unlike NewConn, this does not re-register for user-settings changes.
            this.SetUp();
		}

		//-------------------------------------------------------------------------------------------------------------------------
		public void UserSettingsValuesChanged( string[] p_Names , string[][] p_Values )
		{
			// Ensures VerifyPanels runs at most once per batch, even if both the view and
			// membership names are present.
			Boolean verified = false;
			for( int i = 0; i < p_Names.Length; ++i )
			{
				// verify panels
				if( !verified && ( p_Names[i] == Permissions.WORKGROUP_QUEUE_LIST_VIEW || p_Names[i] == Permissions.WORKGROUP_MEMBERSHIP ) )
				{
					verified = true;
					TraceTopics.QueueStats.note("QueueStatsPage.UserSettingsValuesChanged new value for view workgroup queue list or workgroup membership");
					this.VerifyPanels();
				}
				// re-check for stat page
				if( p_Names[i] == Permissions.WORKGROUP_STAT_PAGE )
				{
					TraceTopics.QueueStats.note("QueueStatsPage.UserSettingsValuesChanged workgroup stat page permission chagned");
					// Re-read from the current settings rather than from p_Values.
					if( !HasPermissionsForPage )
					{
						TraceTopics.QueueStats.note("QueueStatsPage.UserSettingsValuesChanged lost rights to this page, removing");
						RemoveMe();
					}
				}
			}
		}

		//-------------------------------------------------------------------------------------------------------------------------
		public void UserSettingsFileChanged( string p_FileName )
		{
		}

		//-------------------------------------------------------------------------------------------------------------------------
		private bool IsValidWorkgroup( String workgroup , String[] workgroups )
		{
			// Null input on either side counts as not valid rather than throwing.
			if(workgroup == null)
			{
				TraceTopics.QueueStats.note("The workgroup specified is null; returning false.");
				return false;
			}
			if(workgroups == null)
			{
				TraceTopics.QueueStats.note("The workgroup list specified is null; returning false.");
				return false;
			}

			bool retVal = false;

			foreach( String item in workgroups)
			{
				// Case-insensitive, so "Sales" matches "SALES" in the list.
				if( String.Equals(workgroup, item, StringComparison.InvariantCultureIgnoreCase) )
				{
					retVal = true;
					break;
				}
			}

			if(retVal == false)
			{
				TraceTopics.QueueStats.note("QueueStatPage.IsValidWorkgroup the specified workgroup ({}) was not found in the workgroup list; returning false" , workgroup);
			}

			return retVal;
		}

		//-------------------------------------------------------------------------------------------------------------------------
		private bool DoesPanelExist( String workgroup)
		{
			// Same case-insensitive rule as IsValidWorkgroup, so a panel stored as "Sales" blocks
			// "sales" from being added again.
			foreach( QueueStatPanel panel in _panelBorder.Controls )
				if( String.Compare( panel.WorkgroupName, workgroup, true, CultureInfo.InvariantCulture) == 0 )
					return true;
			return false;
		}

		//-------------------------------------------------------------------------------------------------------------------------
		private void VerifyPanels()
		{
			// Settings callbacks may arrive off the UI thread; the work is re-posted to it.
			if( this.InvokeRequired )
			{
				this.BeginInvoke( new MethodInvoker( this.VerifyPanels ) );
				return;
			}

			this._panelBorder.SuspendLayout();

			String[] workgroups = null;
			ConnManager.UserSettings.UserSettingsGetValue( Permissions.WORKGROUP_QUEUE_LIST_VIEW , out workgroups );

			// Copied because panels are removed inside the loop.
			ArrayList collection = new ArrayList(_panelBorder.Controls);
			foreach( QueueStatPanel panel in collection )
			{
				// A null view list fails every panel, so all panels are removed.
				if ( !IsValidWorkgroup( panel.WorkgroupName , workgroups) )
				{
					TraceTopics.QueueStats.note("QueueStatsPage.VerifyPanels removing wg:{} because user no longer has view permissions" , panel.WorkgroupName );
					this._panelBorder.Controls.Remove( panel );
					panel.Dispose();
				}
			}

			// After removals, new workgroups may be added and the drop-down is rebuilt from the
			// same list.
			this.AutoAddNewWorkgroups( workgroups );
			this.FillUnwatchedQueues( workgroups );
			this._panelBorder.PerformLayout();
			this._panelBorder.ResumeLayout();
			this.UpdateDisabledState();
		}

		//-------------------------------------------------------------------------------------------------------------------------
		private void FillUnwatchedQueues( String[] workgroups)
		{
			// Cleared even when the list is null, leaving nothing to add.
			_cbQueues.Items.Clear();
			if( null == workgroups )
				return;
			foreach( String item in workgroups )
			{
				if( !DoesPanelExist(item) )
				{
					// The combo is Sorted, so items appear alphabetically regardless of list
					// order.
					_cbQueues.Items.Add( item );
				}
			}
			ResetQueueComboxIndex();
		}

		//-------------------------------------------------------------------------------------------------------------------------
		private void OnAddQueueChanged( object sender, EventArgs e )
		{
			ResetQueueComboxIndex();
		}

		//-------------------------------------------------------------------------------------------------------------------------
		private void OnAddQueue(object sender, EventArgs e)
		{
			if (this._cbQueues.SelectedIndex >= 0)
			{
				String workgroup = this._cbQueues.SelectedItem as String;
				if (workgroup == null)
				{
					return;
				}
				// An empty value, unlike "False", lets AutoAddNewWorkgroups add this workgroup
				// again later.
				ProfileManager.SetValue( "QueueStats", "Workgroup:" + workgroup , string.Empty );

				AddPanel( workgroup );

				this._cbQueues.Items.Remove( workgroup );
				// Mono's Remove raises the selection change before the item goes, so the handler
				// may select it again: the stale selection is cleared here.
				this._cbQueues.SelectedIndex = -1;
				ResetQueueComboxIndex();

				// Saves the order including the new panel, so it is restored at its position next
				// time.
				this.SavePanelsPosition();
			}
		}

		//-------------------------------------------------------------------------------------------------------------------------
		private void ResetQueueComboxIndex()
		{
			// Keeps a selection whenever there are items, so the button can stay enabled.
			if( this._cbQueues.SelectedIndex == -1 && this._cbQueues.Items.Count > 0 )
			{
				this._cbQueues.SelectedIndex = 0;
			}
			// The button is disabled when the connection is down or the list is empty.
			this._btAddQueue.Enabled = ConnManager.Up && ( this._cbQueues.SelectedIndex >= 0 );
		}

		//-------------------------------------------------------------------------------------------------------------------------
		private void UpdateDisabledState()
		{
 			// Disables the drop-down while the connection is down; the button state follows the
 			// connection too.
 			this._cbQueues.Enabled = ConnManager.Up;
			this.ResetQueueComboxIndex();
		}

		//-------------------------------------------------------------------------------------------------------------------------
		private void QueueStatsPage_Load(object sender, EventArgs e)
		{
			// Subscribes once; IsSubscribed is what SetUp and TearDown check before acting.
			if( !ConnManager.IsSubscribed( this) )
				ConnManager.Subscribe( this );
		}


	}
}
