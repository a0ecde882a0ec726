using System;
using System.Collections.Generic;
using System.Threading;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.ThinFax.Desktop
{
	/// <summary>
	/// The program's one server session: connects (in the background), reconnects with the same settings, and tells
	/// subscribers when a new session logs on (NewConn), comes up, goes down or is ended.
	/// </summary>
	public static class ConnManager
	{
		public const string ApplicationName = "InteractionFax";
		private static readonly List<IConnManagerCallback> _subscribers = new List<IConnManagerCallback>();
		private static Session _session;
		private static volatile bool _connecting;

		public static DocSettings DocSettings { get; set; }
		public static Session IceLibSession { get { return _session; } }
		public static bool Up { get { return _session != null && _session.ConnectionState == ConnectionState.Up; } }
		/// <summary>A session exists (it was logged on before), so it can be reconnected.</summary>
		public static bool Valid { get { return _session != null; } }
		public static bool ConnectionInProgress { get { return _connecting; } }
		public static string User { get { return _session != null && _session.UserId != null ? _session.UserId : string.Empty; } }
		/// <summary>The message of the last failed log-on.</summary>
		public static string LastError { get; private set; }

		/// <summary>Raised (on the connecting thread) when a connection attempt ends, whatever its result.</summary>
		public static event EventHandler ConnectCompleted;

		public static void Subscribe(IConnManagerCallback callback) { lock (_subscribers) if (!_subscribers.Contains(callback)) _subscribers.Add(callback); }
		public static void Unsubscribe(IConnManagerCallback callback) { lock (_subscribers) _subscribers.Remove(callback); }

		private static void Notify(Action<IConnManagerCallback> a)
		{
			IConnManagerCallback[] list;
			lock (_subscribers) list = _subscribers.ToArray();
			foreach (IConnManagerCallback c in list) a(c);
		}

		/// <summary>Starts logging on with the settings on a background thread; silent attempts only trace a failure.</summary>
		public static void ConnectBackground(DocSettings settings, bool silent)
		{
			_connecting = true;
			Thread t = new Thread(delegate () { Connect(settings); });
			t.IsBackground = true;
			t.Name = "Connect";
			t.Start();
		}

		/// <summary>Logs on with the settings; the old session is ended first. Returns whether the session is up.</summary>
		public static bool Connect(DocSettings settings)
		{
			_connecting = true;
			try
			{
				if (_session != null) { _session.ConnectionStateChanged -= OnStateChanged; _session.Disconnect(); }
				AuthSettings auth = settings.StoredCredentials != null && !settings.WindowsLoginAuthentication && settings.Password == null
					? settings.StoredCredentials.AuthSettings
					: settings.WindowsLoginAuthentication ? (AuthSettings)new WindowsAuthSettings() : new ICAuthSettings(settings.Username, settings.Password ?? string.Empty);
				string host = string.IsNullOrEmpty(settings.Host) ? "localhost" : settings.Host;
				int colon = host.LastIndexOf(':'), port;
				HostEndpoint ep = colon > 0 && int.TryParse(host.Substring(colon + 1), out port) ? new HostEndpoint(host.Substring(0, colon), port) : new HostEndpoint(host);
				Session s = new Session();
				_session = s;
				s.ConnectionStateChanged += OnStateChanged;
				s.Connect(new SessionSettings(), new HostSettings(ep), auth, new StationlessSettings());
				DocSettings = settings;
				LastError = null;
				if (settings.RememberPassword || settings.StoredCredentials == null)
					CommonCredentials.SetCredentials(new StoredCredentials(ApplicationName, new SessionSettings(), new HostSettings(ep), auth, new StationlessSettings(), settings.RememberPassword), true);
				settings.Save();
				Notify(c => c.NewConn());
				return true;
			}
			catch (Exception e)
			{
				LastError = e.Message;
				return false;
			}
			finally
			{
				_connecting = false;
				EventHandler h = ConnectCompleted;
				if (h != null) h(null, EventArgs.Empty);
			}
		}

		private static void OnStateChanged(object sender, ConnectionStateChangedEventArgs e)
		{
			if (e.State == ConnectionState.Up) Notify(c => c.ConnUp());
			else if (e.State == ConnectionState.Down) Notify(c => c.ConnDown());
		}

		/// <summary>Logs off; subscribers hear ConnKilled.</summary>
		public static void Disconnect()
		{
			if (_session == null || _session.ConnectionState != ConnectionState.Up) return;
			_session.Disconnect();
			Notify(c => c.ConnKilled());
		}
	}
}
