using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.ThinClient.ClientHelpers
{
    /// <summary>
    /// Drives a Stopped, Starting, Watching, Stopping cycle. Watching should run only while the
    /// connection is up and watching is enabled, and clients report async completion through
    /// WatchStarted and WatchStopped.
    /// </summary>
    public class WatchHelper: IDisposable
    {
        private Session _session;
        private bool _connectionAvailable = false;
        private object _connectionAvailableLock = new object();
        private bool _watchesEnabled = false;
        private object _watchesEnabledLock = new object();
        private WatchStateEnum _watchState = WatchStateEnum.Stopped;

        public enum WatchStateEnum
        {
            Stopped = 0,
            Starting,
            Watching,
            Stopping
        }

        public WatchHelper(Session session)
        {
            // store session, listen for changes to connection state
            _session = session;
            _session.ConnectionStateChanged += new EventHandler<ConnectionStateChangedEventArgs>(Session_ConnectionStateChanged);
            // Going through the property setter means a session that is already up counts as a
            // state change. Watches still won't start here, because WatchesEnabled is false until
            // a caller sets it.
            ConnectionAvailable = _session.ConnectionState == IceLib.Connection.ConnectionState.Up;
        }

        public void Dispose()
        {
            _session.ConnectionStateChanged -= new EventHandler<ConnectionStateChangedEventArgs>(Session_ConnectionStateChanged);
        }

        private void Session_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            try
            {
                ConnectionAvailable = (e.State == IceLib.Connection.ConnectionState.Up);
            }
            catch (Exception ex)
            {
                TraceTopics.ClientHelpers.exception(ex);
            }

            // The helper stays attached through a Down: the client keeps one session for its
            // whole run, which comes back Up after a reconnect, and the watches start again then.
        }

        public WatchStateEnum WatchState
        {
            get {
                WatchStateEnum watchState;
                // State changes happen under lock(this), so reading under the same lock keeps the
                // value from tearing mid-transition.
                lock (this)
                {
                    watchState = _watchState;
                }
                return watchState;
            }
        }

        private bool ConnectionAvailable
        {
            get
            {
                bool connectionAvailable;
                lock (_connectionAvailableLock)
                {
                    connectionAvailable = _connectionAvailable;
                }
                return connectionAvailable;
            }
            set
            {
                lock (this)
                lock (_connectionAvailableLock)
                {
                    // Repeated reports of the same state are ignored, so the Became* handlers run
                    // once per real transition.
                    if (_connectionAvailable == value)
                        return;

                    _connectionAvailable = value;

                    // we've changed state
                    if (value == true)
                        ConnectionBecameAvailable();
                    else
                        ConnectionBecameUnavailable();
                }
            }
        }

        public bool WatchesEnabled
        {
            get
            {
                bool watchesEnabled;
                lock (_watchesEnabledLock)
                {
                    watchesEnabled = _watchesEnabled;
                }
                return watchesEnabled;
            }
            set
            {
                lock (this)
                lock (_watchesEnabledLock)
                {
                    if (_watchesEnabled == value)
                        return;

                    _watchesEnabled = value;

                    // This runs while lock(this) and then _watchesEnabledLock are held, the
                    // same nesting as ConnectionAvailable.
                    if (value == true)
                        WatchesBecameEnabled();
                    else
                        WatchesBecameDisabled();
                }
            }
        }

        private void ConnectionBecameAvailable()
        {
            lock (this)
            {
                if (WatchesEnabled == false)
                    return;

                StartWatchingIfNecessary();
            }
        }

        private void ConnectionBecameUnavailable()
        {
            lock (this)
            {
                StopWatchingIfNecessary();
            }
        }

        private void WatchesBecameEnabled()
        {
            lock (this)
            {
                // Both conditions must hold to start: enabled and connected.
                if (ConnectionAvailable == false)
                    return;

                StartWatchingIfNecessary();
            }
        }

        private void WatchesBecameDisabled()
        {
            lock (this)
            {
                StopWatchingIfNecessary();
            }
        }

        //--------------------------------
        // Starting section

        public event EventHandler<CancelEventArgs> StartWatching;

        /// <summary>
        /// Callers hold lock(this). Starting is attempted only from Stopped. If a Stopping is in
        /// progress, WatchStopped restarts the watch afterward.
        /// </summary>
        private void StartWatchingIfNecessary()
        {
            // if we're in the middle of a state change, or we're already watching,
            // we don't need to do anything.
            if (_watchState != WatchStateEnum.Stopped)
                return;

            // if nobody's listening, don't do anything
            if (StartWatching == null)
                return;

            // default to not starting
            bool watchesStarting = false;

            // remember the old state so we can switch back on failure
            WatchStateEnum oldWatchState = _watchState;

            // we've now changed state
            try
            {
                // The state is set before raising the event, so a re-entrant call made during the
                // handler sees Starting and does nothing.
                _watchState = WatchStateEnum.Starting;

                // construct the event args
                CancelEventArgs cancelEventArgs = new CancelEventArgs();

                // notify our client that we need to start watching
                StartWatching(this, cancelEventArgs);

                // if the client sets Cancel = true, the watches are not starting
                watchesStarting = (cancelEventArgs.Cancel == false);
            }
            catch (Exception)
            {
                // an exception was thrown, we're not starting
            }
            finally
            {
                // if the watches are not starting, switch back to the old state
                if (watchesStarting == false)
                    _watchState = oldWatchState;
            }
        }

        // the client calls this after they've started watching
        public void WatchStarted(object sender, AsyncCompletedEventArgs e)
        {
            // On success the state moves from Starting to Watching. If the connection dropped or
            // watching was disabled in the meantime, finally stops it right away. The earlier stop
            // attempt was a no-op because the state was still Starting.
            lock(this)
            {
                try
                {
                    // A failed start goes back to Stopped. Nothing retries until the connection or
                    // enabled flag changes again.
                    if (e.Error != null)
                    {
                        // an exception was thrown
                        _watchState = WatchStateEnum.Stopped;
                        return;
                    }

                    _watchState = WatchStateEnum.Watching;
                }
                catch (Exception ex)
                {
                    TraceTopics.ClientHelpers.exception(ex);
                }
                finally
                {
                    // if something went wrong with connection state, watches state, etc., 
                    // we need to stop watching.
                    if (ConnectionAvailable == false || WatchesEnabled == false)
                        StopWatchingIfNecessary();
                }
            }
        }

        //--------------------------------
        // Stopping section

        public event EventHandler<CancelEventArgs> StopWatching;

        /// <summary>
        /// Callers hold lock(this). Stopping is attempted only from Watching. A pending Starting is
        /// caught later in WatchStarted.
        /// </summary>
        private void StopWatchingIfNecessary()
        {
            // if we're in the middle of a state change, or we're not watching,
            // we don't need to do anything
            if (_watchState != WatchStateEnum.Watching)
                return;

            // if nobody's listening, don't do anything
            if (StopWatching == null)
                return;

            // default to not stopping asynchronously
            bool watchesStopping = false;

            // we've now changed state
            try
            {
                // Here Cancel means "stopping asynchronously": the state stays Stopping until the
                // client calls WatchStopped. Otherwise it drops straight to Stopped.
                _watchState = WatchStateEnum.Stopping;

                // construct the event args
                CancelEventArgs cancelEventArgs = new CancelEventArgs();

                // notify our clients that we need to stop watching
                StopWatching(this, cancelEventArgs);

                // if the client sets Cancel = true, the watches are still stopping
                watchesStopping = cancelEventArgs.Cancel;
            }
            catch (Exception)
            {
                // an exception was thrown
            }
            finally
            {
                // if the watches are not still stopping, set the state to stopped
                if (watchesStopping == false)
                    _watchState = WatchStateEnum.Stopped;
            }
        }

        // the client calls this after they've stopped watching
        public void WatchStopped(object sender, AsyncCompletedEventArgs e)
        {
            lock (this)
            {
                // watches are no longer stopping
                try
                {
                    // The state becomes Stopped even when the stop reported an error, so a restart
                    // below is still possible.
                    _watchState = WatchStateEnum.Stopped;

                    if (e.Error != null)
                    {
                        // an exception was thrown
                        return;
                    }
                }
                catch (Exception)
                {
                    // an exception was thrown
                }
                finally
                {
                    // if we should be, we need to start watching
                    if (ConnectionAvailable && WatchesEnabled)
                        StartWatchingIfNecessary();
                }
            }
        }
     }
}
