namespace PELMEDEX.ThinClient.Status
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Text;
	using System.Windows.Forms;
	using System.Collections.ObjectModel;
	using System.Timers;
	using PELMEDEX.IceLib.Connection;
	using PELMEDEX.IceLib.People;
	using PELMEDEX.ThinClient.Resources;
	using PELMEDEX.ThinClient.Common;
	using PELMEDEX.ThinClient.Desktop;
	using PELMEDEX.ThinClient.ClientHelpers;

	#region StatusSquare Class

	/// <summary>
	/// Contains information on a user's current status.
	/// </summary>
	[Designer(typeof(PELMEDEX.ThinClient.Common.NoSizeDesigner))]
	public class StatusSquare : System.Windows.Forms.UserControl
	{
		#region Member Variables

		#region object members

		private PeopleManager	_peopleManager;
		private UserStatusList	_userStatusList;
		// Mono's InvokeRequired is false on other threads while the handle is being made.
		private readonly System.Threading.Thread _controlThread = System.Threading.Thread.CurrentThread;

		#endregion

		#region bool members

		// A flag that indicates whether or not the user status list has been loaded
		private bool	_userStatusLoaded = false;

		#endregion

		#region string members

		private string	_strUserID = string.Empty;
		private static readonly string TIME_IN_STATUS_FORMAT = Localization.LoadString( "TIME_IN_STATUS" );

		#endregion

		#endregion

		#region Delegate Definitions

		private delegate void UpdateDisplayDelegate( UserStatus userStatus );
		private delegate void UpdateOnPhoneDelegate( bool bOnPhone );

		#endregion

		#region Constructor

		/// <summary>
		/// Creates a new instance of the <see cref="StatusSquare"/> class.
		/// </summary>
		public StatusSquare()
		{
			// This call is required by the Windows.Forms UI Designer.
			InitializeComponent();

			// Make sure to watch any connection loss and attempt to resync on new connects
			ConnManager.IceLibSession.ConnectionStateChanged += this.OnConnectionStateChanged;

			// Setup people stuff
			this._peopleManager = PeopleManager.GetInstance( ConnManager.IceLibSession );
			this._userStatusList = new UserStatusList( this._peopleManager );
			this._userStatusList.WatchedObjectsChanged += this._userStatusList_WatchedObjectsChanged;
		}

		/// <summary>
		/// On connection up the watch is requested again; on down it is stopped and the loaded flag
		/// is cleared until the next completion.
		/// </summary>
		private void OnConnectionStateChanged( object sender, ConnectionStateChangedEventArgs e )
		{
			switch( e.State )
			{
				case ConnectionState.Up:
					this.StartUserWatch();
					break;

				case ConnectionState.Down:
					this.StopUserWatch();
					break;
			}
		}

		private void _userStatusList_WatchedObjectsChanged( object sender, WatchedObjectsEventArgs<UserStatusProperty> e )
		{
			try
			{
				// Only changes for this control's user are drawn; a user that is first added to
				// the list counts as a change.
				if( e.Changed.ContainsKey( this._strUserID ) || e.Added.Contains( this._strUserID ) )
				{
					this.UpdateDisplay( this._userStatusList[ this._strUserID ] );
				}
			}
			catch( Exception ex )
			{
				TraceTopics.Status.exception( ex, "Non-fatal error updating display with UserStatusList, continuing" );
			}
		}

		#endregion

		#region Public Properties and Methods

		/// <summary>
		/// The user ID to use for this widget.
		/// </summary>
		public string UserID
		{
			get { return this._strUserID; }
			set
			{
				// Clearing the last status first means any pending timer tick finds nothing to
				// time, so the old user's duration is not shown against the new ID even when the
				// ID is unchanged.
				this._statusinfoLast = null;
				this._timerDuration.Stop();

				// Setting the same ID again only resets the duration display; the watch is kept
				// rather than stopped and restarted.
				if( this._strUserID != value )
				{
					StopUserWatch();
					this._strUserID = value;

					// A null or empty ID leaves the control with no watch; StartUserWatch also
					// checks the length but would fail on null.
					if( this._strUserID != null && this._strUserID.Length > 0 )
					{
						this.StartUserWatch();
					}
				}
			}
		}

		/// <summary>
		/// The border of the panel (defaulted to FixedSingle).
		/// </summary>
		public BorderStyle Border
		{
			get { return this._panelBorder.BorderStyle; }
			set { this._panelBorder.BorderStyle = value; }
		}

		#endregion

		#region Helper functions

		private void StopUserWatch()
		{
			this._userStatusLoaded = false;
			// Stopping is skipped when nothing is watched; the loaded flag is cleared either way
			// so OnLoad never draws from a stopped list.
			if( ( this._userStatusList != null ) && this._userStatusList.IsWatching() )
			{
				this._userStatusList.StopWatchingAsync( null, null );
			}
		}

		private void StartUserWatch()
		{
			try
			{
				// The IsWatching check stops a second watch request for the same user when Load
				// and a connection-up event both call this method.
				if( ConnManager.Up && this._strUserID.Length > 0 && !this._userStatusList.IsWatching( this._strUserID ) )
				{
					this._userStatusList.StartWatchingAsync( new[] { this._strUserID } , this.StartWatchingAsyncCompleted, null );
				}
			}
			catch( Exception ex )
			{
				TraceTopics.Status.exception( ex, "StatusSquare.StartUserWatch" );
			}
		}

		private void StartWatchingAsyncCompleted( object sender, AsyncCompletedEventArgs e )
		{
			try
			{
				// A completion that arrives after the connection dropped is ignored, so the flag
				// stays false and nothing stale is drawn.
				if( !ConnManager.Up )
				{
					// Ignore results if the connection is down
					return;
				}

				if( e.Error == null )
				{
					// Set before the display update so OnLoad can tell that the list already holds
					// this user's status.
					this._userStatusLoaded = true;
					// Update UI
					this.UpdateDisplay( this._userStatusList[this._strUserID] );
				}
				else
				{
					TraceTopics.Status.warning( "Error starting watch of user status list for {} - non-fatal, continuing: {}",
						this._strUserID, e.Error.Message );
				}
			}
			catch ( Exception ex )
			{
				TraceTopics.Status.exception( ex );
			}
		}

		/// <summary>
		/// Update display.
		/// </summary>
		/// <param name="userStatus">User status object.</param>
		/// <remarks>
		/// For asynchronous calls.
		/// </remarks>
		public void UpdateDisplay( PELMEDEX.IceLib.People.UserStatus userStatus )
		{
			// Keep control marshaling logic
			if( this.InvokeRequired || System.Threading.Thread.CurrentThread != this._controlThread )
			{
				// Finish refresh in native thread
				UpdateDisplayDelegate del = this.UpdateDisplay;
				object[] objArgs = { userStatus };
				// BeginInvoke queues the call and returns at once, so the caller (a library
				// thread) never waits on the UI thread; the status object is passed along and read
				// later on the UI thread.
				this.BeginInvoke( del, objArgs );
				return;
			}

			// Save for later
			this._statusinfoLast = userStatus;

			this._textStatus.Text = userStatus.StatusMessageDetails.MessageText;
			this._pbStatusIcon.Image = userStatus.StatusMessageDetails.Icon.ToBitmap();

			this._textUntil.Text = Status.StatusUntilTime( userStatus, false );

			// Text line 3
			this._textNotes.Text = String.IsNullOrEmpty( userStatus.Notes ) ? string.Empty : userStatus.Notes;

			// Is the user on the phone?
			UpdateOnPhone( userStatus.OnPhone );

			if ( !userStatus.LoggedIn )
			{
				this._textLoggedIn.Text = Localization.LoadString( "NOT_LOGGED_IN" );
			}
			else
			{
				StringBuilder statusLogin = new StringBuilder();
				statusLogin.Append( Localization.LoadString( "LOGGED_IN" ) );

				ReadOnlyCollection<string> activeStations = userStatus.Stations;
				// Stations follow the logged-in text after one space and are joined by commas with
				// no spaces, e.g. "Logged in S1,S2".
				if ( activeStations.Count > 0 )
				{
					statusLogin.Append( " " );
					int i;
					for ( i = 0; i < activeStations.Count; ++i )
					{
						statusLogin.Append( activeStations[i] );
						if ( i < activeStations.Count - 1 )
						{
							statusLogin.Append( "," );
						}
					}
				}

				ReadOnlyCollection<string> activeICServers = userStatus.ICServers;
				// Servers go after the stations with another space, e.g. "Logged in S1,S2 IC1";
				// with no stations the text is "Logged in IC1".
				if ( activeICServers.Count > 0 )
				{
					statusLogin.Append(" ");
					int j;
					for ( j = 0; j < activeICServers.Count; ++j )
					{
						statusLogin.Append( activeICServers[j] );
						if ( j < activeICServers.Count - 1 )
						{
							statusLogin.Append( "," );
						}
					}
				}
				this._textLoggedIn.Text = statusLogin.ToString();
			}

			// Duration timer
			this.SetDuration();
			// Start is called on every update so the counter keeps ticking each second;
			// SetDuration has already written the first value, so nothing stays blank for a
			// second.
			this._timerDuration.Start();
		}

		private void UpdateOnPhone( bool bOnPhone )
		{
			// Keep control marshaling logic
			if( this.InvokeRequired )
			{
				// Finish refresh in native thread
				UpdateOnPhoneDelegate del = this.UpdateOnPhone;
				object[] objArgs = { bOnPhone };
				this.BeginInvoke( del, objArgs );
				return;
			}

			// Attempt to do smaller icon for smaller display area, if possible
			if ( bOnPhone )
			{
				this._pbOnPhone.Image = InteractionIcons.GetImage( eIntcType.eCall, eIntcState.eConnected, eIntcSize.e16 );
			}
			else
			{
				this._pbOnPhone.Image = null;
			}
		}

		#endregion

		#region Overridden Methods

		/// <summary>
		/// Overridden OnLoad that refreshes the display if the user status is already being watched.
		/// </summary>
		/// <param name="e">An empty <see cref="EventArgs"/> object.</param>
		protected override void OnLoad( EventArgs e )
		{
			try
			{
				// The control may be loaded after the watch has already completed; without this
				// the panel would stay blank until the next status change.
				if( this._userStatusLoaded )
				{
					if( this._userStatusList != null && this._userStatusList.IsWatching( this._strUserID ) )
					{
						this.UpdateDisplay( this._userStatusList[this._strUserID] );
					}
				}
			}
			catch( Exception ex )
			{
				TraceTopics.Status.exception( ex, "Non-fatal error - continuing" );
			}

			// base.OnLoad raises Load, which runs StatusSquare_Load and may start the watch; the
			// refresh above runs before that.
			base.OnLoad( e );
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="StatusSquare"/> control and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The watch is stopped and both handlers are removed before the fields are
				// cleared; the connection session outlives the control and would otherwise keep it
				// reachable and call into it after disposal.
				this.StopUserWatch();

				ConnManager.IceLibSession.ConnectionStateChanged -= this.OnConnectionStateChanged;
				this._userStatusList.WatchedObjectsChanged -= this._userStatusList_WatchedObjectsChanged;

				this._peopleManager = null;
				this._userStatusList = null;

				this._timerDuration.Stop();
				this._timerDuration.Dispose();

				if( this.components != null )
				{
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatusSquare));
			this._panelBorder = new System.Windows.Forms.Panel();
			this._textLoggedIn = new System.Windows.Forms.TextBox();
			this._textNotes = new System.Windows.Forms.TextBox();
			this._textUntil = new System.Windows.Forms.TextBox();
			this._textStatus = new System.Windows.Forms.TextBox();
			this._pbStatusIcon = new System.Windows.Forms.PictureBox();
			this._pbOnPhone = new System.Windows.Forms.PictureBox();
			this._textTimeInStatus = new System.Windows.Forms.TextBox();
			this._timerDuration = new System.Timers.Timer();
			this._panelBorder.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._pbStatusIcon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._pbOnPhone)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._timerDuration)).BeginInit();
			this.SuspendLayout();
			// 
			// _panelBorder
			// 
			this._panelBorder.BackColor = System.Drawing.SystemColors.Control;
			this._panelBorder.BorderStyle = BorderStyle.FixedSingle;
			this._panelBorder.Controls.Add( this._textLoggedIn );
			this._panelBorder.Controls.Add( this._textNotes );
			this._panelBorder.Controls.Add( this._textUntil );
			this._panelBorder.Controls.Add( this._textStatus );
			this._panelBorder.Controls.Add( this._pbStatusIcon );
			this._panelBorder.Controls.Add( this._pbOnPhone );
			this._panelBorder.Controls.Add( this._textTimeInStatus );
			resources.ApplyResources(this._panelBorder, "_panelBorder");
			this._panelBorder.Name = "_panelBorder";
			// 
			// _textLoggedIn
			// 
			resources.ApplyResources(this._textLoggedIn, "_textLoggedIn");
			this._textLoggedIn.BackColor = System.Drawing.Color.White;
			this._textLoggedIn.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._textLoggedIn.Name = "_textLoggedIn";
			this._textLoggedIn.ReadOnly = true;
			// 
			// _textNotes
			// 
			resources.ApplyResources(this._textNotes, "_textNotes");
			this._textNotes.BackColor = System.Drawing.Color.White;
			this._textNotes.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._textNotes.Name = "_textNotes";
			this._textNotes.ReadOnly = true;
			// 
			// _textUntil
			// 
			resources.ApplyResources(this._textUntil, "_textUntil");
			this._textUntil.BackColor = System.Drawing.Color.White;
			this._textUntil.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._textUntil.Name = "_textUntil";
			this._textUntil.ReadOnly = true;
			// 
			// _textStatus
			// 
			resources.ApplyResources(this._textStatus, "_textStatus");
			this._textStatus.BackColor = System.Drawing.Color.White;
			this._textStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._textStatus.Name = "_textStatus";
			this._textStatus.ReadOnly = true;
			// 
			// _pbStatusIcon
			// 
			this._pbStatusIcon.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this._pbStatusIcon, "_pbStatusIcon");
			this._pbStatusIcon.Name = "_pbStatusIcon";
			this._pbStatusIcon.TabStop = false;
			// 
			// _pbOnPhone
			// 
			this._pbOnPhone.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this._pbOnPhone, "_pbOnPhone");
			this._pbOnPhone.Name = "_pbOnPhone";
			this._pbOnPhone.TabStop = false;
			// 
			// _textTimeInStatus
			// 
			resources.ApplyResources(this._textTimeInStatus, "_textTimeInStatus");
			this._textTimeInStatus.BackColor = System.Drawing.Color.White;
			this._textTimeInStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._textTimeInStatus.Name = "_textTimeInStatus";
			this._textTimeInStatus.ReadOnly = true;
			// 
			// _timerDuration
			// 
			this._timerDuration.Interval = 1000;
			this._timerDuration.SynchronizingObject = this;
			this._timerDuration.Elapsed += new System.Timers.ElapsedEventHandler(this.OnDurationTimerElapsed);
			// 
			// StatusSquare
			// 
			this.Controls.Add(this._panelBorder);
			this.Name = "StatusSquare";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.StatusSquare_Load);
			this.BackColorChanged += new System.EventHandler(this.StatusSquare_BackColorChanged);
			this.ForeColorChanged += new System.EventHandler(this.StatusSquare_ForeColorChanged);
			this._panelBorder.ResumeLayout(false);
			this._panelBorder.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._pbStatusIcon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._pbOnPhone)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._timerDuration)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Event handlers

		private void StatusSquare_Load(object sender, System.EventArgs e)
		{
			// Make sure not in design mode
			if ( !this.DesignMode )
			{
				// No borders on these controls
				this._pbOnPhone.BorderStyle = this._pbStatusIcon.BorderStyle = BorderStyle.None;

				// Start watching
				this.StartUserWatch();
			}
		}

		private void StatusSquare_BackColorChanged(object sender, EventArgs e)
		{
			//Change the color of all child controls to match our background
			this._textStatus.BackColor = 
				this._textUntil.BackColor = 
				this._textNotes.BackColor = 
				this._textLoggedIn.BackColor = 
				this._pbOnPhone.BackColor =
				this._pbStatusIcon.BackColor = 
				this._textTimeInStatus.BackColor =
				this._panelBorder.BackColor =
				this.BackColor;
		}

		private void StatusSquare_ForeColorChanged(object sender, EventArgs e)
		{
			//Change the color of all child controls to match our foreground
			this._textStatus.ForeColor = 
				this._textUntil.ForeColor = 
				this._textNotes.ForeColor = 
				this._textLoggedIn.ForeColor = 
				this._pbOnPhone.ForeColor =
				this._pbStatusIcon.ForeColor = 
				this._textTimeInStatus.ForeColor =
				this._panelBorder.ForeColor =
				this.ForeColor;
		}

		/// <summary>
		/// Fires when duration timer hits.
		/// </summary>
		/// <param name="sender">Timer.</param>
		/// <param name="e">An empty <see cref="ElapsedEventArgs"/> object.</param>
		private void OnDurationTimerElapsed(object sender, ElapsedEventArgs e)
		{
			this.SetDuration();
		}

		private void SetDuration()
		{
			if( this._statusinfoLast != null )
			{
				// Format the time spent in the current status
				string sFormattedTime = DateTimeHelpers.FormatDuration( this._statusinfoLast.StatusChanged );

				// Fix translatability
				this._textTimeInStatus.Text = string.Format( StatusSquare.TIME_IN_STATUS_FORMAT, sFormattedTime );
			}
			else
			{
				// No status to time; clear the display and stop the timer
				this._textTimeInStatus.Text = String.Empty;
				this._timerDuration.Stop();
			}
		}

		#endregion

		private Panel _panelBorder;
		private TextBox _textStatus;
		private TextBox _textUntil;
		private TextBox _textNotes;
		private TextBox _textLoggedIn;
		private PictureBox _pbOnPhone;
		private PictureBox _pbStatusIcon;
		private System.Timers.Timer _timerDuration;
		private UserStatus _statusinfoLast;
		private TextBox _textTimeInStatus;
		private System.ComponentModel.Container components;
	}

	#endregion	// StatusSquare Class
}
