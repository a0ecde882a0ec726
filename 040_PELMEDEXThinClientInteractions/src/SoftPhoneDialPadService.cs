/*
 * Adapts a SIP soft phone to the dial-pad service by forwarding digit sends and hang-ups to the
 * phone. It also republishes the phone's call state as the ActiveConnection and CallerId
 * properties, each with a change event. EnsureSoftPhone creates the phone instance lazily under a
 * dedicated lock, and every operation calls it first. As a result, an instance dropped after an
 * error or after the soft phone quits is recreated on the next use. CleanupSoftPhone is the single
 * teardown path, used for invalid instances, failures, the quit event and Dispose.
 */
using System;

namespace PELMEDEX.ThinClient.Interactions
{
    public class SoftPhoneDialPadService : IDialPadService, IDisposable
    {
        private string _CallerId;
        private bool _ActiveConnection;
        private PELMEDEX.Client.Common.SIPSoftPhone _SoftPhoneInstance;
        /// <summary>
        /// Readonly so that creation and cleanup always lock the same object.
        /// </summary>
        private readonly SoftPhoneInstanceCreationLockType _SoftPhoneInstanceCreationLock = new SoftPhoneInstanceCreationLockType();

        public SoftPhoneDialPadService()
        {
            // Seeds the cached state from a call already in progress; when no phone is available
            // both fields keep their defaults, false and null.
            if (EnsureSoftPhone())
            {
                _ActiveConnection = _SoftPhoneInstance.CallInProgress();
                if (_SoftPhoneInstance.CurrentCallInfo != null)
                {
                    _CallerId = _SoftPhoneInstance.CurrentCallInfo.CallId;
                }
            }
        }

        #region SoftPhone Creation and Clean up Methods

        private bool EnsureSoftPhone()
        {
            // CleanupSoftPhone takes this same lock from inside this block; a C# lock is reentrant
            // on one thread, so that nested call does not deadlock.
            lock (_SoftPhoneInstanceCreationLock)
            {
                try
                {
                    TraceTopics.Interactions.status("Ensuring the _SoftPhoneInstance exists");
                    if (_SoftPhoneInstance == null)
                    {
                        TraceTopics.Interactions.status("The _SoftPhoneInstance did not exist, creating a new one");
                        _SoftPhoneInstance = new PELMEDEX.Client.Common.SIPSoftPhone();
                        // Events are only subscribed when the phone reports itself valid; an
                        // invalid instance is discarded at once, so the method returns false.
                        if (_SoftPhoneInstance.IsValid)
                        {
                            _SoftPhoneInstance.CallStateChanged += OnCallStateChanged;
                            _SoftPhoneInstance.SoftStationQuit += OnSoftStationQuit;
                        }
                        else
                        {
                            CleanupSoftPhone();
                            TraceTopics.Interactions.status("The SIP Soft Phone application is not running.  The _SoftPhoneInstance is invalid");
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Any failure while creating or subscribing discards the instance, so the
                    // caller gets false rather than an exception.
                    CleanupSoftPhone(exception);
                }

                return (_SoftPhoneInstance != null);
            }
        }

        private void CleanupSoftPhone()
        {
            CleanupSoftPhone(null);
        }

        private void CleanupSoftPhone(Exception ex)
        {
            lock (_SoftPhoneInstanceCreationLock)
            {
                try
                {
                    if (ex != null)
                    {
                        TraceTopics.Interactions.exception(ex, "Error received causing us to clean up the softphone interface.");
                    }

                    TraceTopics.Interactions.status("Cleaning up the soft phone interface");
                    // The finally block nulls the field even if Dispose or an unsubscription
                    // throws, and the outer catch logs such errors, so cleanup never throws to its
                    // caller.
                    if (_SoftPhoneInstance != null)
                    {
                        try
                        {
                            _SoftPhoneInstance.Dispose();
                            _SoftPhoneInstance.CallStateChanged -= OnCallStateChanged;
                            _SoftPhoneInstance.SoftStationQuit -= OnSoftStationQuit;
                        }
                        finally
                        {
                            _SoftPhoneInstance = null;
                        }
                    }
                }
                catch (Exception scopeEx)
                {
                    TraceTopics.Interactions.exception(scopeEx);
                }
            }
            
        }

        #endregion

        #region SoftPhoneInstance Event Handling Methods

        private void OnCallStateChanged(object sender, PELMEDEX.Client.Common.CallStateChangedEventArgs e)
        {
            using (TraceTopics.Interactions.scope())
            {
                // An empty call id is shown as a localized no-call text, whereas the constructor
                // copies the id as it is.
                _CallerId = string.IsNullOrEmpty(e.CallInfo.CallId) ? Localization.LoadString("NO_CONNECTED_CALL") : e.CallInfo.CallId;
                this.OnCallerIdChanged(EventArgs.Empty);
                // The caller id event is raised before the connection event, so connection
                // handlers already see the new caller id.
                HandleConnectionChanged(e.CallInfo.CallState);
            }
        }

        /// <summary>
        /// Only drops the instance; the next SendDigits or Disconnect recreates it if the soft
        /// phone is valid again.
        /// </summary>
        private void OnSoftStationQuit(object sender, EventArgs e)
        {
            CleanupSoftPhone();
        }

        private void HandleConnectionChanged(PELMEDEX.Client.Common.CallState state)
        {
            // Only Connected and Disconnected change ActiveConnection; Ringing, Held and any other
            // state leave it as it is and raise no event.
            switch (state)
            {
                case PELMEDEX.Client.Common.CallState.Ringing:
                    break;
                case PELMEDEX.Client.Common.CallState.Connected:
                    this.HandleConnectionConnected();
                    break;
                case PELMEDEX.Client.Common.CallState.Held:
                    break;
                case PELMEDEX.Client.Common.CallState.Disconnected:
                    this.HandleConnectionDisconnected();
                    break;
            }
        }

        private void HandleConnectionDisconnected()
        {
            TraceTopics.Interactions.verbose("Connection Disconnected from client, updating the service.");
            // The event fires even when the flag already held this value, for example on a second
            // Disconnected event.
            _ActiveConnection = false;
            this.OnActiveConnectionChanged(EventArgs.Empty);
        }

        private void HandleConnectionConnected()
        {
            TraceTopics.Interactions.verbose("A new connection to the client has been established, updating the service.");
            _ActiveConnection = true;
            this.OnActiveConnectionChanged(EventArgs.Empty); 
        }

        #endregion

        #region IDialPadService Members

        public event EventHandler ActiveConnectionChanged;

        public event EventHandler CallerIdChanged;

        public void Dispose()
        {
            CleanupSoftPhone();
        }

        public string CallerId
        {
            get
            {
                return _CallerId;
            }
        }

        public bool ActiveConnection
        {
            get
            {
                return _ActiveConnection;
            }
        }

        /// <summary>
        /// Joins the digits into one string, so '1','2','#' becomes "12#", and sends it as DTMF in
        /// a single call. Returns true only when an instance exists, a call is in progress and the
        /// send does not throw; a failure discards the instance and returns false.
        /// </summary>
        public bool SendDigits(params char[] digits)
        {
            using (TraceTopics.Interactions.scope())
            {
                try
                {
                    if (EnsureSoftPhone() && _SoftPhoneInstance.CallInProgress())
                    {
                        var str = new string(digits);
                        TraceTopics.Interactions.status("Playing digits: {}", str);
                        _SoftPhoneInstance.SendDTMF(str);
                        return true;
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.Interactions.exception(exception, "Error using soft phone interface, cleaning it up");
                    CleanupSoftPhone(exception);
                }
            }

            return false;
        }

        /// <summary>
        /// Does nothing when there is no phone or no call in progress; errors are logged and
        /// discard the instance instead of reaching the caller.
        /// </summary>
        public void Disconnect()
        {
            using (TraceTopics.Interactions.scope())
            {
                try
                {
                    if (EnsureSoftPhone() && _SoftPhoneInstance.CallInProgress())
                    {
                        TraceTopics.ThinClient.status("Disconnecting from active call.");
                        _SoftPhoneInstance.DisconnectActiveCall();
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.Interactions.exception(exception, "Error using softphone interface, cleaning it up");
                    CleanupSoftPhone(exception);
                }
            }
        }

        #endregion

        protected virtual void OnActiveConnectionChanged(EventArgs e)
        {
            PELMEDEX.EventsHelper.Raise(ActiveConnectionChanged, this, e);
        }

        protected virtual void OnCallerIdChanged(EventArgs e)
        {
            PELMEDEX.EventsHelper.Raise(CallerIdChanged, this, e);
        }
    }

    /// <summary>
    /// Empty type whose single instance serves only as a lock target.
    /// </summary>
    internal class SoftPhoneInstanceCreationLockType { }
}
