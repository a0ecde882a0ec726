/*
 * Keeps one shared server connection for the voicemail player, plus the watches that depend on it.
 * The single instance takes its session from MainForm, so that session must exist before Instance
 * is first read. BeginConnect runs ConnectAsync on a worker thread. ConnectAsync picks auth and
 * host settings from stored or configured credentials, tries to connect, and saves the credentials
 * that worked; EndConnect returns any error it threw. Each time the session comes up, the
 * connection-state handler starts watching the user's status and personal queue, and drops them
 * when the session goes down. Station lists from the status watch are cached in UserStations and
 * announced through UserStationsChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.UnifiedMessaging;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.People;

namespace PELMEDEX.Voicemail.Player
{
	internal class SessionManager
	{
		private delegate void ConnectAsyncDelegate(bool manualLogin, SessionManager manager);
		/// <summary>
		/// Built during type initialization, before the static constructor body runs; the instance
		/// constructor needs nothing that the static constructor sets.
		/// </summary>
		private static readonly SessionManager _instance = new SessionManager();
		/// <summary>
		/// Interaction attribute requested, together with State, when the personal queue watch
		/// starts.
		/// </summary>
		public static string VM_ATTRIBUTE_NAME = "Eic_VMPlayerReuseKey";
		public event EventHandler UserStationsChanged;

		private Session _session;
		private PeopleManager _peopleManager;
		private UserStatusList _userStatusList;
		private InteractionsManager _interactionsManager;
		private UnifiedMessagingManager _unifiedMessagingManager;
		private InteractionQueue _myInteractions;
		/// <summary>
		/// Starts empty so UserStations returns a collection before the first status watch reports.
		/// </summary>
		private ReadOnlyCollection<string> _userStations = new ReadOnlyCollection<string>(new string[0]);
		private readonly string _applicationName;
		private bool _restartRequired = false;

		private static ConnectAsyncDelegate _connectAsyncDelegate;

		public static SessionManager Instance
		{
			get { return _instance; }
		}

		static SessionManager()
		{
			// EndInvoke must be called on the same delegate that began the call, so one static
			// delegate serves both BeginConnect and EndConnect.
			_connectAsyncDelegate = ConnectAsync;
		}

		private SessionManager()
		{
			using(TraceTopics.VoicemailPlayer.scope())
			{
				_applicationName = "Interaction Voicemail Player";

				// This is the session we inherit from the MainForm. It already ran through its initial
				// login process and thus will not be disconnected when we log in to this new session.
				_session = MainForm.TheIceLibSession;
				
				// Monitor the session so we can set up and drop the status and queue watches
				_session.ConnectionStateChanged += OnSessionConnectionStateChanged;
			
				_peopleManager = PeopleManager.GetInstance(_session);
				_interactionsManager = InteractionsManager.GetInstance(_session);
				_unifiedMessagingManager = UnifiedMessagingManager.GetInstance(_session);
			}
		}

		public Session Session
		{
			get { return _session; }
		}

		public PeopleManager PeopleManager
		{
			get { return _peopleManager; }
		}
		public InteractionsManager InteractionsManager
		{
			get { return _interactionsManager; }
		}
		public UnifiedMessagingManager UnifiedMessagingManager
		{
			get { return _unifiedMessagingManager; }
		}
		public InteractionQueue MyInteractions
		{
			get { return _myInteractions; }
		}
		public ReadOnlyCollection<string> UserStations
		{
			get { return _userStations; }
		}

		public string ApplicationName
		{
			get { return _applicationName; }
		}

		public bool RestartRequired
		{
			get { return _restartRequired; }
			set { _restartRequired = value; }
		}

		public IAsyncResult BeginConnect(bool manualLogin, AsyncCallback callback, object state)
		{
			using(TraceTopics.VoicemailPlayer.scope())
			{
				try
				{
					// Runs ConnectAsync on a thread-pool thread; the caller must pass the returned
					// result to EndConnect to learn whether the connection failed.
					return _connectAsyncDelegate.BeginInvoke(manualLogin, this, callback, state);
				}
				catch(Exception e)
				{
					TraceTopics.VoicemailPlayer.exception(e);
					throw;
				}
			}
		}

		/// <summary>
		/// Connects synchronously, at most twice: first with the chosen credentials and, if those
		/// are not Windows auth and the attempt fails, once more with Windows auth. Any failure
		/// ends in an exception.
		/// </summary>
		private static void ConnectAsync(bool manualLogin, SessionManager manager)
		{
			using(TraceTopics.VoicemailPlayer.scope())
			{
				TraceTopics.VoicemailPlayer.note("sessionId={}, manualLogin={}", manager._session.SessionId, manualLogin);

				bool connected = false;
				bool skipWindowsAuth = false;
				try
				{
					Dictionary<string, string> parameters = new Dictionary<string, string>();
					parameters["identitydetail"] = "<identity-detail>";
					
					bool useWindowsAuth = ConfigurationManager.Settings.UseWindowsAuthentication;
					string userId = ConfigurationManager.Settings.UserId;
					string password = ConfigurationManager.Settings.Password;
					string host = ConfigurationManager.Settings.Host;
					bool hasStoredHostSettings = false;

					SessionSettings sessionSettings = new SessionSettings(parameters);
					sessionSettings.ApplicationName = manager.ApplicationName;
					sessionSettings.ClassOfService = ClassOfService.None;
					sessionSettings.DeviceType = DeviceType.PC;

					HostSettings hostSettings = new HostSettings(new HostEndpoint(host));
					// The alternate-server flag is set only when the registry specifies it;
					// otherwise the HostSettings default is kept.
					if (Registry.IgnoreAlternateServersSpecified())
						hostSettings.IgnoreAlternateServerList = Registry.IgnoreAlternateServers();

					AuthSettings authSettings = null;
					StationlessSettings stationSettings = new StationlessSettings();

					// Without a manual login, credentials saved by an earlier login take
					// precedence over the configured user, password and auth mode.
					if (!manualLogin)
					{
						TraceTopics.VoicemailPlayer.note("Using global connection information");
						StoredCredentials credentials = CommonCredentials.GetCredentials();
						if (credentials != null)
						{
							authSettings = credentials.AuthSettings;
							// Stored alternate Windows credentials without a saved password cannot
							// be reused, so they are dropped and the configured settings below
							// apply; useWindowsAuth then keeps its configured value.
							if (authSettings is AlternateWindowsAuthSettings
								&& !credentials.HasPersistedPassword)
							{
								authSettings = null;
							}
							else
								useWindowsAuth = (credentials.AuthSettings is WindowsAuthSettings);

							// Stored host settings replace the configured host here. The
							// empty-host check further down is then not applied.
							if (credentials.HostSettings != null)
							{
								hostSettings = credentials.HostSettings;
								hasStoredHostSettings = true;
							}

							TraceTopics.VoicemailPlayer.note("Connection information retrieved from Common Credentials: {}", host);
						}
					}

					// Configured settings choose the auth type. Windows auth is used if
					// configured. A user id containing a backslash or @, such as user@domain, gets
					// alternate Windows auth when a password is stored. Any other id gets server
					// auth with user id and password. An alternate Windows id with no stored
					// password skips the connect loop and fails.
					if (authSettings == null)
					{
						if (useWindowsAuth)
							authSettings = new WindowsAuthSettings();
						else if (userId.IndexOf('\\') != -1 || userId.IndexOf('@') != -1)
						{
							if (ConfigurationManager.Settings.IsPasswordSet)
								authSettings = new AlternateWindowsAuthSettings(userId, password);
							else
								skipWindowsAuth = true;
						}
						else
							authSettings = new ICAuthSettings(userId, password);
					}

					// An empty host without stored host settings skips the connect loop entirely,
					// so the login fails with the default error.
					if (host.Length == 0 && !hasStoredHostSettings)
					{
						TraceTopics.VoicemailPlayer.warning("No hostname is found, cancelling login attempt");
						skipWindowsAuth = true;
					}

					// If we aren't using windows authentication and connecting fails for any reason, we 
					// are going to attempt to connect using windows authentication because that's the
					// only thing the user can know unless they entered a password or are using Windows
					// authentication.
					while (!connected && !skipWindowsAuth)
					{
						try
						{
							manager._session.Connect(sessionSettings, hostSettings, authSettings, stationSettings);
							connected = true;
						}
						catch (Exception e)
						{
							connected = false;
							TraceTopics.VoicemailPlayer.exception(e, "Non-fatal error connecting");
						}

						// Example: server auth fails, so it is disposed, replaced by Windows auth,
						// and the loop runs again. If that attempt also fails, authSettings is now
						// WindowsAuthSettings, skipWindowsAuth is set and the loop ends. A
						// successful connect also reaches the else branch.
						if (!connected && !(authSettings is WindowsAuthSettings))
						{
							authSettings.Dispose();
							authSettings = new WindowsAuthSettings();
							useWindowsAuth = true;
						}
						else
							skipWindowsAuth = true;
					}

					if (!connected)
					{
						TraceTopics.VoicemailPlayer.warning("Not connected, failing with ConnectionException");
						throw new ConnectionException(Localization.LoadString("DEFAULT_LOGIN_ERROR"));
					}

					// Saves the settings that actually connected, which may be Windows auth after
					// a fallback, so the next automatic login reuses them.
					StoredCredentials creds = new StoredCredentials(manager.ApplicationName, sessionSettings, hostSettings, 
						authSettings, stationSettings, ConfigurationManager.Settings.SavePassword);
					CommonCredentials.SetCredentials(creds, false);
				}
				catch (Exception e)
				{
					// Rethrown so that EndInvoke raises it to the caller of EndConnect.
					TraceTopics.VoicemailPlayer.exception(e);
					throw;
				}
			}
		}

		public void EndConnect(IAsyncResult asyncResult)
		{
			using(TraceTopics.VoicemailPlayer.scope())
			{
				try
				{
					// Blocks until ConnectAsync finishes and rethrows any exception it raised.
					_connectAsyncDelegate.EndInvoke(asyncResult);
				}
				catch(Exception e)
				{
					TraceTopics.VoicemailPlayer.exception(e);
					throw;
				}
			}
		}

		/// <summary>
		/// Runs on every connection state change of the shared session. On Up, the status list and
		/// queue are created only if absent, so a reconnect after Down builds fresh ones.
		/// </summary>
		void OnSessionConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
		{
			using(TraceTopics.VoicemailPlayer.scope())
			{
			try
			{
				if(_session == null)
				{
					TraceTopics.VoicemailPlayer.note("_session is null, returning without processing the event");
					return;
				}

				if (_session.ConnectionState == ConnectionState.Up)
				{
					// Setup watching people stations
					if (_userStatusList == null)
					{
						try
						{
							// Watches only the logged-in user; a failure here is logged and the
							// queue setup below still runs.
							_userStatusList = new UserStatusList(_peopleManager);
							_userStatusList.WatchedObjectsChanged += OnUserStatusChanged;
							_userStatusList.StartWatchingAsync(new[] { _session.UserId }, StartStatusWatchCompleted, null);
						}
						catch(Exception exc)
						{
							TraceTopics.VoicemailPlayer.exception(exc, "Error setting up UserStatusList, continuing");
						}
					}

					// Create My Interactions
					if (_myInteractions == null)
						_myInteractions = new InteractionQueue(_interactionsManager, new QueueId(QueueType.User, _session.UserId));

					try
					{
						// Started on every Up event, even for a queue that already existed; a
						// failure here is only noted.
						_myInteractions.StartWatchingAsync(new[] { VM_ATTRIBUTE_NAME, InteractionAttributeName.State }, StartWatchingQueueCompleted, null);
					}
					catch (Exception exc)
					{
						TraceTopics.VoicemailPlayer.note("Error starting watching MyInteractions queue: {}", exc.Message);
					}
				}
				else if(_session.ConnectionState == ConnectionState.Down)
				{
					if (_userStatusList != null)
					{
						// Unhooked before the reference is dropped so the old list no longer
						// drives OnUserStatusChanged.
						_userStatusList.WatchedObjectsChanged -= OnUserStatusChanged;
						_userStatusList = null;
					}
                    
					if (_myInteractions != null)
					{
						_myInteractions = null;
					}
				}
			}
			catch(Exception exc)
			{
				TraceTopics.VoicemailPlayer.exception(exc, "Error handling ConnectionStateChanged, trapping.");
				
				// Don't propagate as it will crash the app 
			}
			}
		}

		/// <summary>
		/// Only logs a failed queue watch; nothing retries it.
		/// </summary>
		void StartWatchingQueueCompleted(object sender, AsyncCompletedEventArgs e)
		{
			using (TraceTopics.VoicemailPlayer.scope())
			{
				if (e.Error != null)
					TraceTopics.VoicemailPlayer.exception(e.Error);
			}
		}

		/// <summary>
		/// On success, reads the current user's entry and caches its stations, as
		/// OnUserStatusChanged does for later updates.
		/// </summary>
		void StartStatusWatchCompleted(object sender, AsyncCompletedEventArgs e)
		{
			using (TraceTopics.VoicemailPlayer.scope())
			{
				if (e.Error != null)
					TraceTopics.VoicemailPlayer.exception(e.Error);
				else
				{
					UserStatus us = _userStatusList[_session.UserId];
					_userStations = us.Stations;
					TraceTopics.VoicemailPlayer.note("Retrieved user stations: {}", _userStations);
					OnUserStationsChanged();
				}
			}
		}

		void OnUserStatusChanged(object sender, WatchedObjectsEventArgs<UserStatusProperty> args)
		{
			using (TraceTopics.VoicemailPlayer.scope())
			{
				UserStatus us = _userStatusList[_session.UserId];
				_userStations = us.Stations;
				TraceTopics.VoicemailPlayer.note("User status changed, stations: {}", _userStations);
				OnUserStationsChanged();
			}
		}

		/// <summary>
		/// Subscriber exceptions are caught and written to the console so they do not escape into
		/// the status callback that raised the event.
		/// </summary>
		void OnUserStationsChanged()
		{
			try
			{
				if (UserStationsChanged != null)
					UserStationsChanged(this, EventArgs.Empty);
			}
			catch(Exception exc)
			{
				Console.WriteLine(exc.Message);
			}
		}
	}
}
