/*
 * Keeps one shared object per process that holds the desktop session, the people, interactions and
 * unified messaging managers obtained for it, and a copy of the current user's station list. The
 * constructor subscribes to connection state changes and then runs UpdateUserStatus once itself.
 * While the connection is Up and no watch exists, UpdateUserStatus creates a UserStatusList for
 * the session's user id and starts watching it asynchronously. When that watch completes, or the
 * watched status changes, the stations are copied into a new array and UserStationsChanged is
 * raised. On Down the handler is detached and the list dropped, so the next Up builds a fresh
 * watch.
 */
namespace PELMEDEX.ThinClient.PlugIn.Voicemail
{
	using System;
	using System.ComponentModel;

	using PELMEDEX.IceLib.Connection;
	using PELMEDEX.IceLib.People;
	using PELMEDEX.IceLib.Interactions;
	using PELMEDEX.IceLib.UnifiedMessaging;
	using PELMEDEX.ThinClient.Desktop;


	public class SessionManager
	{
		/// <summary>
		/// Built once when the type initializes; the constructor reads ConnManager.IceLibSession,
		/// so that session must be usable before Instance is first read.
		/// </summary>
		private static readonly SessionManager _instance = new SessionManager();

		private Session _session;
		private PeopleManager _peopleManager;
		private UserStatusList _userStatusList;
		private InteractionsManager _interactionsManager;
		private UnifiedMessagingManager _unifiedMessagingManager;
		/// <summary>
		/// Replaced by a new array on each update and never filled in place; it starts empty, so
		/// callers get a zero-length array until the first watch completes.
		/// </summary>
		private string[] _userStations;

		public static SessionManager Instance
		{
			get { return SessionManager._instance; }
		}

		public event EventHandler UserStationsChanged;

		public string[] UserStations
		{
			get
			{
				if( this._userStations == null )
				{
					lock( this._userStations )
					{
						if( this._userStations == null )
						{
							this._userStations = new string[0];
						}
					}
				}

				return this._userStations;
			}
		}

		private SessionManager()
		{
			using( TraceTopics.VoicemailPlugin.scope( "SessionManager.ctor" ) )
			{
				this._session = ConnManager.IceLibSession;
				this._userStations = new string[0];

				// Update the user status when the connection state changes (also
				// do it here right away).
				this._session.ConnectionStateChanged += 
					new EventHandler<ConnectionStateChangedEventArgs>( this.OnSessionConnectionStateChanged );

				// All three managers come from the same session and are only read back through the
				// properties below.
				this._peopleManager = PeopleManager.GetInstance( this._session );
				this._interactionsManager = InteractionsManager.GetInstance( this._session );
				this._unifiedMessagingManager = UnifiedMessagingManager.GetInstance( this._session );

				// Handles the connection state at construction time; later changes reach
				// UpdateUserStatus through the handler subscribed above.
				this.UpdateUserStatus();
			}
		}

		public Session Session
		{
			get { return this._session; }
		}

		public PeopleManager PeopleManager
		{
			get { return this._peopleManager; }
		}

		public InteractionsManager InteractionsManager
		{
			get { return this._interactionsManager; }
		}

		public UnifiedMessagingManager UnifiedMessagingManager
		{
			get { return this._unifiedMessagingManager; }
		}

		private void OnSessionConnectionStateChanged( object sender, ConnectionStateChangedEventArgs e )
		{
			this.UpdateUserStatus();
		}

		private void UpdateUserStatus()
		{
			using( TraceTopics.VoicemailPlugin.scope( "SessionManager.UpdateUserStatus" ) )
			{
				if( this._session != null )
				{
					// Watch the user status list for the current user.
					if( this._session.ConnectionState == ConnectionState.Up )
					{
						// Create it once...
						if( this._userStatusList == null )
						{
							// Only created while no list exists, so repeated Up notifications do
							// not start a second watch or attach the handler twice.
							this._userStatusList = new UserStatusList( this._peopleManager );
							this._userStatusList.WatchedObjectsChanged +=
								new EventHandler<WatchedObjectsEventArgs<UserStatusProperty>>( this.OnUserStatusChanged );

							// Only the session's own user id is watched, which is why both
							// callbacks can index the list by that id.
							this._userStatusList.StartWatchingAsync( new string[] { this._session.UserId },
								new AsyncCompletedEventHandler( this.StartStatusWatchCompleted ), null );
						}
					}
					else if( this._session.ConnectionState == ConnectionState.Down &&
						this._userStatusList != null )
					{
						// Clean up...
						this._userStatusList.WatchedObjectsChanged -=
							new EventHandler<WatchedObjectsEventArgs<UserStatusProperty>>( this.OnUserStatusChanged );

						// Cannot stop watching when session is down, need to re-create the user status list.
						this._userStatusList = null;
					}
				}
			}
		}

		private void StartStatusWatchCompleted( object sender, AsyncCompletedEventArgs e )
		{
			using( TraceTopics.VoicemailPlugin.scope( "SessionManager.StartStatusWatchCompleted" ) )
			{
				// On a failed watch the previous station array stays in place and no change event
				// is raised.
				if( e.Error != null )
				{
					TraceTopics.VoicemailPlugin.exception( e.Error );

					return;
				}

				UserStatus us = this._userStatusList[ this._session.UserId ];

				// With two stations, for example, a two-element array is allocated and filled by
				// CopyTo before the field is read by event subscribers.
				this._userStations = new string[ us.Stations.Count ];
				us.Stations.CopyTo( this._userStations, 0 );

				TraceTopics.VoicemailPlugin.note( "Retrieved user stations: {}", this._userStations );

				this.OnUserStationsChanged( );
			}
		}

		private void OnUserStatusChanged( object sender, WatchedObjectsEventArgs<UserStatusProperty> args )
		{
			using( TraceTopics.VoicemailPlugin.scope( "SessionManager.OnUserStatusChanged" ) )
			{
				UserStatus us = this._userStatusList[ this._session.UserId ];

				this._userStations = new string[ us.Stations.Count ];
				us.Stations.CopyTo( this._userStations, 0 );

				TraceTopics.VoicemailPlugin.note( "User status changed, stations: {}", this._userStations );

				this.OnUserStationsChanged();
			}
		}

		private void OnUserStationsChanged()
		{
			try
			{
				// Subscriber exceptions are caught and written to the console, so they do not
				// propagate back into the status callback that raised the event.
				if ( this.UserStationsChanged != null )
				{
					this.UserStationsChanged( this, EventArgs.Empty );
				}
			}
			catch ( Exception ex )
			{
				Console.WriteLine( ex.Message );
			}
		}
	}
}
