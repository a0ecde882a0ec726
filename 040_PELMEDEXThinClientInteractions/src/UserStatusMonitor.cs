using System;
using System.ComponentModel;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;
using System.Drawing;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.People;
using System.Reflection;
using System.Windows.Forms;
using System.IO;

namespace PELMEDEX.ThinClient.Interactions
{
	using ConnectionState = PELMEDEX.IceLib.Connection.ConnectionState;
	/// <summary>
	/// Watches one user's presence at a time; setting User swaps the old watch for the new one and
	/// raises StatusInfoChanged and StatusImageChanged as status arrives.
	/// </summary>
	public class UserStatusMonitor : IDisposable
	{
		#region SynchronizingObject

		/// <summary>
		/// Specifies the object that is to be used to marshal the event-handler call when an interval has elapsed.
		/// </summary>
		[Description("The object used to marshal the event handler calls issued when an interval has elapsed.")]
		public ISynchronizeInvoke SynchronizingObject
		{
			get { return _SynchronizingObject; }
			set { _SynchronizingObject = value; }
		}

		#endregion

		PeopleManager _peopleManager;
		UserStatusList _userStatusList;

		/// <summary>
		/// Implementation for the property returned from <see cref="SynchronizingObject"/>.
		/// </summary>
		private ISynchronizeInvoke _SynchronizingObject;

		string _User = string.Empty;
		string _WatchedUser = string.Empty;

		/// <summary>
		/// User to monitor
		/// </summary>
		[Description("The User to monitor.")]
		public string User
		{ 
			get { return _User; }
			set
			{ 
				if (value != _User)
				{
					_LastStatusChange = DateTime.MinValue;
				}
				_User = value;
				NewUser();
			}
		}
		

		bool _isStatusWatched = false;
		public bool IsStatusWatched
		{
			get
			{
				return _isStatusWatched;
			}
		}

		#region IceLib constructors

		public UserStatusMonitor()
		{
			try
			{
                ConnManager.IceLibSession.ConnectionStateChanged += new EventHandler<ConnectionStateChangedEventArgs>(OnConnectionStateChanged);
                _peopleManager = PeopleManager.GetInstance(ConnManager.IceLibSession);
				_userStatusList = new UserStatusList(_peopleManager);
				_userStatusList.WatchedObjectsChanged += new EventHandler<WatchedObjectsEventArgs<UserStatusProperty>>(_userStatusList_WatchedObjectsChanged);
				// With the connection down, watching starts from the Up event instead.
				if(ConnManager.Up)
				{			
					NewUser();
				}
			}
			catch(Exception ex)
			{
				TraceTopics.Interactions.note("UserStatusMonitor ConnManager.Subscribe error: {}", ex.Message);
			}
		}

		void NewUser()
		{
			TraceTopics.Interactions.verbose("UserStatusMonitor.NewUser");
			ChangeUserWatch(_User, _WatchedUser);
			// Recorded after the request so the next change removes this user; it is recorded even
			// when the connection is down and no request went out.
			_WatchedUser = _User;
		}

		void ChangeUserWatch(string userToAdd, string userToRemove)
		{
			if (ConnManager.Up)
			{	
				TraceTopics.Interactions.note("UserStatusMonitor.MonitorUser adduser {} removeuser {}", userToAdd, userToRemove);
				if (!string.IsNullOrEmpty(userToAdd) || !string.IsNullOrEmpty(userToRemove))
				{
					// An active list can only be changed, not restarted; with nothing watched yet
					// there is nothing to remove, so only an add starts watching.
					if (_userStatusList.IsWatching())
					{
						string[] usersToAdd = null;
						if (!string.IsNullOrEmpty(userToAdd)) { usersToAdd = new string[] { userToAdd }; }
						string[] usersToRemove = null;
						if (!string.IsNullOrEmpty(userToRemove)) { usersToRemove = new string[] { userToRemove }; }

						// Cleared before each async request and set again only by the completion
						// or a status update, so it means "no request pending".
						_isStatusWatched = false;
						_userStatusList.ChangeWatchedUsersAsync(usersToAdd, usersToRemove, false, WatchingStatusAsyncCompleted, null);
					}
					else
					{
						if (!string.IsNullOrEmpty(userToAdd))
						{
							_isStatusWatched = false;
							_userStatusList.StartWatchingAsync(new string[] { userToAdd }, WatchingStatusAsyncCompleted, null);
						}
					}
				}
			}
			else
			{
				TraceTopics.Interactions.error("UserStatusMonitor Connection down, can't change watch");
			}
		}
		
		void WatchingStatusAsyncCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				TraceTopics.Interactions.error("UserStatusMonitor ModifyStatusMonitorList failed user:{} error:{}", _WatchedUser, e.Error.Message);
				// Set true even on failure so IsStatusWatched stops reporting a pending request.
				_isStatusWatched = true;
			}
			else
			{
				UpdateStatus();
			}
		}

		void StopWatchingUser()
		{
			TraceTopics.Interactions.verbose("UserStatusMonitor.StopWatchingUser");
			if (_userStatusList.IsWatching())
			{
				_isStatusWatched = false;
				_userStatusList.StopWatchingAsync(null, null);
			}
			// Forgetting the watched user makes the next Up event add _User without trying to
			// remove a user the server already dropped.
			_WatchedUser = string.Empty;
			ClearImages();
		}

		#endregion

		#region Image handling

		void ClearImages()
		{
			UpdateStatusImage(null);
		}
		#endregion

		#region Events

		public event EventHandler StatusInfoChanged;
		UserStatus _UserStatus;
		public UserStatus UserStatus
		{
			get
			{
				return _UserStatus;
			}
		}

		// Raises the StatusInfoChanged event.
		private void OnStatusInfoChanged(EventArgs e)
		{
			try
			{
				if (this.StatusInfoChanged != null)
				{
					this.StatusInfoChanged(	this,e);
				}
			}
			catch{}
		}

		/// <summary>
		/// Loaded once for all instances; also the image shown when no status is known.
		/// </summary>
		static Image _DefaultInactiveImage = LoadIcon( "PELMEDEX.ThinClient.Interactions.Res.QueueActivityMonitor.inactive.ico" );

		/// <summary>
		/// Loads a 16x16 image from an embedded icon resource. If the icon cannot be found,
		/// a red bitmap of the same size is manufactured instead.
		/// </summary>
		private static Image LoadIcon( string resourceId )
		{
			Image image = null;
			try
			{
				Assembly myAssembly;
				
				// The resource lives in the assembly holding this type; if the type name does not
				// resolve the call throws and the red square is used.
				myAssembly = System.Type.GetType("PELMEDEX.ThinClient.Interactions.QueueActivityMonitor").Assembly;
				
				// Loading Icon file from an Embedded Resource file
				Stream myStream = myAssembly.GetManifestResourceStream( resourceId );
				if (myStream != null)
				{
					Icon icon = new Icon (myStream, 16,16);
					image = icon.ToBitmap();
				}
			}catch{}

			// Failed to load icon, create default image.
			if( image == null )
			{
				Bitmap defaultImage = new Bitmap( 16 * 1, 16 * 1 );
				Graphics gfx = Graphics.FromImage( defaultImage );
				gfx.FillRectangle( Brushes.Red, 0, 0, 16 * 1, 16 * 1 );
				image = defaultImage;
			}
			return image;
		}


		public event EventHandler StatusImageChanged;
		/// <summary>
		/// The staic image currently being displayed.
		/// </summary>
		[Browsable(false)]
		public Image StatusImage
		{
			get { return _StatusImage; }
		}

		/// <summary>
		/// The staic image currently being displayed.
		/// </summary>
		private Image _StatusImage = _DefaultInactiveImage;

		/// <summary>
		/// Raises StatusImageChanged when the StatusImage changes
		/// </summary>
		private void UpdateStatusImage(UserStatus status)
		{
			Image image = _DefaultInactiveImage;
			if (status != null)
			{
                image = status.StatusMessageDetails.Icon.ToBitmap();
			}

			// Reference comparison: a status image is a fresh bitmap each time, so every status
			// update raises the event, while repeated clears to the default image do not.
			if (image != _StatusImage)		// image changed?
			{
				_StatusImage = image;
				if (this.StatusImageChanged != null)
					this.StatusImageChanged(this, EventArgs.Empty);
			}
		}
		#endregion

		#region private members

		void _userStatusList_WatchedObjectsChanged(object sender, WatchedObjectsEventArgs<UserStatusProperty> e)
		{
			UpdateStatus();
		}
		void UpdateStatus()
		{
			// Reads the status for _User, not _WatchedUser, so a User change before the async
			// watch completes looks up the new name.
			UserStatus status = null;
			try
			{
				if (!string.IsNullOrEmpty(_User))
				{
					status = _userStatusList[_User];
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.note("UserStatusMonitor status lookup failed user:{} error:{}", _User, ex.Message);
			}
			_isStatusWatched = true;
			if (status == null)
			{
				return;
			}
			_UserStatus = status;

			// We got status by proactively going out and getting status, or else
			// by being told about a status update that could have come in.
			// After we get the original status, do not consume
			// status updates that came before we knew the status.
			// After we get the original status we will only listen
			// for updates that come after.
			if (_UserStatus.StatusChanged >= this._LastStatusChange)
			{
				UpdateStatusImage(_UserStatus);
				_LastStatusChange = _UserStatus.StatusChanged;
				OnStatusInfoChanged(EventArgs.Empty);
			}
		}
		private DateTime _LastStatusChange = DateTime.MinValue;
		#endregion

		#region conegent handling

		void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
		{
			switch(e.State)
			{
				case PELMEDEX.IceLib.Connection.ConnectionState.Up:
					if(!disposed)
					{
						NewUser();
					}
					break;
				case PELMEDEX.IceLib.Connection.ConnectionState.Down:
					if(!disposed)
					{
						StopWatchingUser();
					}
					break;

				default:
					break;
			}
		}

		#endregion

		#region Dispose
		public void Dispose()
		{
			Dispose(true);

            GC.SuppressFinalize(this);
		}

		void Dispose(bool disposing)
		{
            // Guarded so a second Dispose does not stop watching or unsubscribe twice.
            if ( disposing && !disposed )
			{
				TraceTopics.Interactions.verbose("UserStatusMonitor.Dispose");
				StopWatchingUser();
                ConnManager.IceLibSession.ConnectionStateChanged -= new EventHandler<ConnectionStateChangedEventArgs>(OnConnectionStateChanged);
				_userStatusList.WatchedObjectsChanged -= new EventHandler<WatchedObjectsEventArgs<UserStatusProperty>>(_userStatusList_WatchedObjectsChanged);
				_userStatusList = null;
				_peopleManager = null;
				disposed = true;
			}
		}

		bool disposed = false;
		#endregion
	}
}
