using System;
using System.Collections;

namespace PELMEDEX.ThinClient.Desktop
{
    /// <summary>
    /// Controls the automatic reconnect interval of the session and lets callers pause it.
    /// </summary>
    public class Autoreconnect : IConnManagerCallback,IDisposable
    {
        private ArrayList _arrPausers = new ArrayList();
        /// <summary>
        /// The seed comes from the current millisecond, so the value is always between 0 and 999.
        /// </summary>
        private Random _randnum = new System.Random(DateTime.Now.Millisecond);

        private static readonly object padlock = new object();
        private static Autoreconnect _instance = null;

        /// <summary>
        /// Creates the single instance if needed and returns it.
        /// </summary>
		/// <returns>AutoReconnect.</returns>
		public static Autoreconnect CreateInstance()
        {
            // The lock keeps two threads from each creating an instance at the same time.
            lock (padlock)
            {
                if (_instance == null)
                {
                    _instance = new Autoreconnect();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Returns the single instance, or null if it was not created.
        /// </summary>
		/// <returns>AutoReconnect.</returns>
		public static Autoreconnect GetInstance()
        {
            // This does not lock and does not create an instance, so it returns null until
            // CreateInstance has run.
            return _instance;
        }

        private Autoreconnect()
        {
            ConnManager.Subscribe(this);
        }

        /// <summary>
        /// Called when a new connection is made.
        /// </summary>
        public void NewConn()
        {
            SetAutoreconnectInterval();
        }

        /// <summary>
        /// Called when a connection comes up.
        /// </summary>
        public void ConnUp()
        {
            SetAutoreconnectInterval();
        }

        /// <summary>
        /// Called when a connection goes down.
        /// </summary>
        public void ConnDown()
        {
            // The random default spreads reconnect attempts from many clients over 20 to 39
            // seconds; the upper bound of Next is excluded.
            int reconnectTime = LocalSettings.GetConfigValue("ConnectionDownReconnectTime", _randnum.Next(20, 40));
            ConnManager.IceLibSession.SetAutoReconnectInterval(reconnectTime);
        }

        /// <summary>
        /// Called when a connection is killed.
        /// </summary>
        public void ConnKilled()
        {
            // A value of -1 means no configured time, which chooses the random interval together
            // with a 60 second maximum.
            int reconnectTime = LocalSettings.GetConfigValue("ConnectionKilledReconnectTime", -1);
            int maximumTime = -1;

            if (reconnectTime == -1)
            {
                reconnectTime = _randnum.Next(15, 25);
                maximumTime = 60;
            }

            ConnManager.IceLibSession.SetAutoReconnectInterval(reconnectTime, maximumTime);
        }

        private void SetAutoreconnectInterval()
        {
            // This reuses the killed-connection key, with a default of 30 instead of -1.
            int reconnectTime = LocalSettings.GetConfigValue("ConnectionKilledReconnectTime", 30);
            try
            {
                ConnManager.Session.IceLibSession.SetAutoReconnectInterval(reconnectTime);
                // This turns reconnect back on whenever a connection comes up, unless pausers
                // are registered.
                lock (_arrPausers)
                {
                    ConnManager.Session.AutoReconnect = _arrPausers.Count == 0;
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Desktop.exception(ex, "Error setting autoreconnect interval.");
            }
        }

        /// <summary>
        /// Pauses automatic reconnect on behalf of the caller.
        /// </summary>
		/// <param name="whosasking">The object requesting the pause.</param>
        public static void PauseReconnect(object whosasking)
        {
            if (_instance != null)
            {
                lock (_instance._arrPausers)
                {
                    // A caller counts only once, so one Unpause undoes any number of Pause calls
                    // from the same object.
                    if (!_instance._arrPausers.Contains(whosasking))
                    {
                        TraceTopics.Desktop.note("Autoreconnect adding pauser {}", whosasking);
                        _instance._arrPausers.Add(whosasking);
                        try
                        {
                            if (ConnManager.IceLibSession != null)
                            {
                                ConnManager.IceLibSession.AutoReconnectEnabled = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.Desktop.exception(ex, "Error setting session AutoReconnect to false");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the caller's pause; automatic reconnect resumes when no pauses remain.
        /// </summary>
		/// <param name="whosasking">The object that requested the pause.</param>
        public static void UnpauseReconnect(object whosasking)
        {
            if (_instance != null)
            {
                lock (_instance._arrPausers)
                {
                    TraceTopics.Desktop.note("Autoreconnect removing pauser {}", whosasking);
                    // Removing a caller that never paused does nothing, but if no pausers remain
                    // reconnect is still turned on.
                    _instance._arrPausers.Remove(whosasking);
                    if (_instance._arrPausers.Count == 0)
                    {
                        try
                        {
                            if (ConnManager.IceLibSession != null)
                            {
                                ConnManager.IceLibSession.AutoReconnectEnabled = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.Desktop.exception(ex, "Error setting session AutoReconnect to true");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the single instance if it is this one.
        /// </summary>
        public void Dispose()
        {
            if (_instance == this)
            {
                // Only the current instance clears the singleton, so disposing an older instance
                // leaves the newer one in place.
                _instance = null;
                ConnManager.Unsubscribe(this);
            }
        }
    }
}
