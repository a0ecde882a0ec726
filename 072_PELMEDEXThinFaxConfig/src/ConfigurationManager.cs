/*
 * A process-wide singleton holding the fax settings read from the server. Its static constructor
 * subscribes it to ConnManager callbacks, and each new connection starts Synchronize. Synchronize
 * loads a fresh FaxConfiguration on a pool thread and swaps it in only after Refresh succeeds.
 * DataAvailable, Synchronizing and DataSyncCompleteEvent report that work to other threads. The
 * typed properties all read through Get, so they give null or defaults until the first load
 * finishes.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using PELMEDEX.IceLib.UnifiedMessaging;
using PELMEDEX.ThinFax.Desktop;

namespace PELMEDEX.ThinFax.Config
{
	/// <summary>
	/// The fax configuration of the logged-on user, read from the server after each log-on (synchronization runs on a
	/// background thread; DataSyncCompleteEvent is set when it ends). A setting the server does not give is null and
	/// its ...Valid property false.
	/// </summary>
	public class ConfigurationManager : IConnManagerCallback
	{
		private static readonly ConfigurationManager _instance = new ConfigurationManager();
		/// <summary>
		/// Starts signalled, so a wait made before any synchronization returns at once.
		/// </summary>
		private static readonly ManualResetEvent _syncComplete = new ManualResetEvent(true);
		private static volatile bool _dataAvailable, _synchronizing;
		private FaxConfiguration _config;

		private ConfigurationManager() { }

		static ConfigurationManager()
		{
			ConnManager.Subscribe(_instance);
			// Runs on first use of the class; when a connection is already up, it does not wait
			// for the next NewConn.
			if (ConnManager.Up) _instance.Synchronize();
		}

		public static ConfigurationManager Instance { get { return _instance; } }
		public static bool DataAvailable { get { return _dataAvailable; } }
		public static bool Synchronizing { get { return _synchronizing; } }
		public static ManualResetEvent DataSyncCompleteEvent { get { return _syncComplete; } }

		/// <summary>Reads the configuration again (in the background).</summary>
		public void Synchronize()
		{
			// Locking makes the check and the set one step: a call made while a load runs returns
			// without queuing another, and the reset makes waiters block until that load ends.
			lock (_syncComplete)
			{
				if (_synchronizing) return;
				_synchronizing = true;
				_syncComplete.Reset();
			}
			ThreadPool.QueueUserWorkItem(delegate
			{
				try
				{
					FaxConfiguration c = new FaxConfiguration(UnifiedMessagingManager.GetInstance(ConnManager.IceLibSession));
					c.Refresh();
					_config = c;
					_dataAvailable = true;
				}
				catch (Exception e)
				{
					// The previous configuration stays in _config, so the getters keep returning
					// the old values.
					_dataAvailable = false;
					TraceTopics.Config.exception(e, "Fax configuration synchronization failed");
				}
				finally
				{
					// Runs on failure too, so waiters on the event always wake.
					_synchronizing = false;
					_syncComplete.Set();
				}
			});
		}

		public void NewConn() { Synchronize(); }
		public void ConnUp() { }
		public void ConnDown() { }
		/// <summary>
		/// Only the flag is cleared; the last loaded values stay readable.
		/// </summary>
		public void ConnKilled() { _dataAvailable = false; }

		public string Get(string name) { return _config == null ? null : _config.GetSetting(name); }

		/// <summary>Stores the user's own value at the server.</summary>
		public void Set(string name, string value) { if (_config != null) _config.SetSetting(name, value); }

		/// <summary>
		/// Parses "true" or "false" in any letter case; a missing or other value gives null.
		/// </summary>
		private bool? Bool(string name) { bool b; return bool.TryParse(Get(name), out b) ? b : (bool?)null; }
		private int? Int(string name) { int i; return int.TryParse(Get(name), out i) ? i : (int?)null; }

		public ReadOnlyCollection<string> CoverPages { get { return _config == null ? new ReadOnlyCollection<string>(new string[0]) : _config.CoverPages; } }
		public string DefaultCoverPage { get { return Get("DefaultCoverPage"); } }
		public string DefaultFromName { get { return Get("DefaultFromName"); } }
		public string DefaultFromFax { get { return Get("DefaultFromFax"); } }
		public string DefaultFromVoice { get { return Get("DefaultFromVoice"); } }
		public string DefaultFromCompany { get { return Get("DefaultFromCompany"); } }
		public string DefaultComment { get { return Get("DefaultComment"); } }
		public string DefaultAccountCode { get { return Get("DefaultAccountCode"); } }
		public string DefaultFaxGroup { get { return Get("DefaultFaxGroup"); } }
		public string PageHeader { get { return Get("PageHeader"); } }
		public string StationId { get { return Get("StationId"); } }
		public string NotificationEmail { get { return Get("NotificationEmail"); } }
		public string FailureEmail { get { return Get("FailureEmail"); } }
		/// <summary>
		/// A missing setting reads as false here, and the Valid property tells it apart from a real
		/// false.
		/// </summary>
		public bool NotifyOnSuccess { get { return Bool("NotifyOnSuccess") ?? false; } }
		public bool NotifyOnSuccessValid { get { return Bool("NotifyOnSuccess").HasValue; } }
		public bool NotifyOnFailure { get { return Bool("NotifyOnFailure") ?? false; } }
		public bool NotifyOnFailureValid { get { return Bool("NotifyOnFailure").HasValue; } }
		public bool DisplayMonitor { get { return Bool("DisplayMonitor") ?? false; } }
		public bool DisplayMonitorValid { get { return Bool("DisplayMonitor").HasValue; } }
		/// <summary>
		/// Text such as "abc" reads as 0, with TransmissionSpeedValid false.
		/// </summary>
		public int TransmissionSpeed { get { return Int("TransmissionSpeed") ?? 0; } }
		public bool TransmissionSpeedValid { get { return Int("TransmissionSpeed").HasValue; } }
		public int RetryAttempts { get { return Int("RetryAttempts") ?? 0; } }
		public bool RetryAttemptsValid { get { return Int("RetryAttempts").HasValue; } }
		public int RetryDelay { get { return Int("RetryDelay") ?? 0; } }
		public bool RetryDelayValid { get { return Int("RetryDelay").HasValue; } }
	}
}
