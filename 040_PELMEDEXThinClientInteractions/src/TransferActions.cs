/*
 * Drives what one agent does with a caller interaction that is being moved elsewhere: a blind or
 * consult transfer, a transfer with call forwarding bypassed, a park, or a send to voicemail. The
 * constructor subscribes to the caller interaction's events and may mute the caller when the
 * user's mute-on-transfer setting is on. MakeConsultCall places a second call, and its completion
 * handler stores that call as the consult interaction and attaches the same handlers to it. Those
 * shared handlers tell the two calls apart by InteractionId, track the caller's remote name,
 * follow the consult call through morphs, and release it when it ends. Each finishing action shows
 * the wrapup form when required, unmutes the caller, pushes the edited caller name, then starts an
 * asynchronous request whose callback only logs errors; DisconnectTransfer detaches the caller
 * handlers and Dispose detaches any remaining consult handlers.
 */
using System;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.People;

namespace PELMEDEX.ThinClient.Interactions
{
    public class TransferActions : Disposable
    {
        /// <summary>
        /// Attribute name and value that TransferWithBypassCallForwarding writes to the caller
        /// interaction before it transfers; the value is a string because it goes through
        /// SetStringAttributeAsync.
        /// </summary>
        private const string BYPASS_CALLFORWARDING = "Eic_ByPassCallForwarding";
        private const string BYPASS_CALLFORWARDING_VALUE = "TRUE";

        /// <summary>
        /// Fixed at construction from the caller's interaction type; stays false when the
        /// constructor returns early for lack of a connection.
        /// </summary>
        private readonly bool _isCall;
        /// <summary>
        /// Set by TransferNow, ParkCall and SendToVoicemail; while it is false and a consult call
        /// was made, DisconnectTransfer takes the caller off hold and unmutes it.
        /// </summary>
        private bool _actionTaken;
        /// <summary>
        /// True only while this object holds a mute it applied itself, so UnMuteCaller never lifts
        /// a mute set elsewhere and ConsultCallCompleted does not mute twice.
        /// </summary>
        private bool _mutedCall;
        /// <summary>
        /// Set as soon as TransferNow sends a consult transfer request, not when that request
        /// succeeds; blind transfers leave it false.
        /// </summary>
        private bool _consultTransferred;
        /// <summary>
        /// True from a sent ConsultMakeCallAsync request until the consult call fails to complete,
        /// throws during completion, or is seen disconnected.
        /// </summary>
        private bool _consultCallProceeding;
        /// <summary>
        /// Set once a consult call completion delivered an interaction; it is never cleared, so
        /// DisconnectTransfer still restores the caller after that consult call has ended.
        /// </summary>
        private bool _consultCallMade;
        /// <summary>
        /// Queue scope handed to the wrapup code check and form by every finishing action.
        /// </summary>
        private readonly string _scopedQueueName;

        /// <summary>
        /// When set, a blind transfer dials its Extension instead of _consultName.
        /// </summary>
        private LookupEntry _transferToEntry;
        /// <summary>
        /// Starts as Unknown; written by SpeakToCaller, SpeakToConsult, DisconnectConsultCall and
        /// OnInteractionUpdated, and by outside code through ConsultState.
        /// </summary>
        private ConsultCallState _consultCallState;

        /// <summary>
        /// Raised by OnInteractionUpdated after the consult call is seen disconnected and has
        /// already been released.
        /// </summary>
        public event EventHandler ConsultCallDisconnected;
        /// <summary>
        /// Raised at the end of ConsultCallCompleted whether or not an interaction was delivered,
        /// with the same arguments it received, which may be null.
        /// </summary>
        public event EventHandler<InteractionCompletedEventArgs> ConsultCallComplete;

        /// <summary>
        /// Null if the constructor found no connection; protected so subclasses can act on the
        /// caller directly.
        /// </summary>
        protected PELMEDEX.IceLib.Interactions.Interaction _callerInteraction;
        /// <summary>
        /// Replaced by the new object on a morph and set back to null when the call is
        /// disconnected, loses rights or is deallocated.
        /// </summary>
        private PELMEDEX.IceLib.Interactions.Interaction _consultInteraction;

        public PELMEDEX.IceLib.Interactions.Interaction CallerInteraction
        {
            get { return _callerInteraction; }
        }

        public PELMEDEX.IceLib.Interactions.Interaction ConsultInteraction
        {
            get { return _consultInteraction; }
        }

        public bool IsCall
        {
            get { return _isCall; }
        }

        /// <summary>
        /// Write-only; SetRemoteName sends this value to the caller interaction when it differs
        /// from _originalRemoteName.
        /// </summary>
        public string CallerName
        {
            set { _callerName = value; }
        }

        public LookupEntry TransferToEntry
        {
            get { return _transferToEntry; }
            set { _transferToEntry = value; }
        }

        /// <summary>
        /// Used as the blind transfer target when TransferToEntry is null.
        /// </summary>
        public string ConsultName
        {
            set { _consultName = value; }
        }

        public bool ConsultTransferred
        {
            get { return _consultTransferred; }
        }

        public bool ConsultCallProceeding
        {
            get { return _consultCallProceeding; }
        }

        public ConsultCallState ConsultState
        {
            get
            {
                return _consultCallState;
            }
            set
            {
                _consultCallState = value;
            }
        }

        private string _callerName = "";
        /// <summary>
        /// Holds the caller's current remote name: seeded in the constructor and refreshed by
        /// OnInteractionUpdated, so SetRemoteName compares against what the caller shows now.
        /// </summary>
        private string _originalRemoteName = "";
        private string _consultName = "";
        
        public TransferActions(PELMEDEX.IceLib.Interactions.Interaction interaction, string scopedQueueName)
        {
            using (ScopeTrace t = TraceTopics.Interactions.scope("TransferActions ctor")) {
                // Set before the connection check so ConsultState reads Unknown even when
                // construction stops early.
                _consultCallState = ConsultCallState.Unknown;

                // Without a connection nothing is subscribed and _callerInteraction stays null.
                if (!Desktop.ConnManager.Up) {
                    TraceTopics.Interactions.error("No connection");
                    return;
                }

                _callerInteraction = interaction;
                _scopedQueueName = scopedQueueName;

                try {
                    // The same four handlers are later attached to the consult interaction; each
                    // one compares the sender's InteractionId to find out which call raised it.
                    _callerInteraction.AttributesChanged +=
                        new EventHandler<AttributesEventArgs>(OnInteractionUpdated);

                    _callerInteraction.Morphed += new EventHandler<InteractionEventArgs>
                        (OnInteractionMorphed);

                    _callerInteraction.LostRights +=
                        new EventHandler(OnInteractionLostRights);

                    _callerInteraction.Deallocated +=
                        new EventHandler(OnInteractionDeallocated);

                    // Attribute watching is what makes AttributesChanged fire for these
                    // attributes; DisconnectTransfer calls StopWatching to end it.
                    _callerInteraction.StartWatching(IntcHelpers.NecessaryAttributes);

                    _isCall = _callerInteraction.InteractionType == InteractionType.Call;

                    // First value the SetRemoteName comparison works against.
                    _originalRemoteName = _callerInteraction.RemoteName;

                    string muteOnTransferSetting;
                    // The caller is muted only when the setting could be read and IsValueTrue
                    // accepts it; _mutedCall records that this object applied the mute.
                    bool rc = Desktop.ConnManager.UserSettings.UserSettingsGetValue(
                        UserSettings.MUTE_ON_TRANSFER, out muteOnTransferSetting);
                    if (rc && UserSettings.IsValueTrue(muteOnTransferSetting,false)) {
                        TraceTopics.Interactions.note("TransferActions.TransferActions Muting call");
                        _callerInteraction.MuteAsync(true, MuteCompleted, null);
                        _mutedCall = true;
                    }
                }
                catch (Exception e) {
                    // A failure part way through subscribing is logged and swallowed, so later
                    // handlers may not be attached.
                    TraceTopics.Interactions.exception(e);
                }
            }
        }

        /// <summary>
        /// Subscribers run inside a try so an exception thrown by one is logged instead of reaching
        /// the interaction event that led here.
        /// </summary>
        protected virtual void OnConsultCallDisconnected()
        {
            try {
                if (ConsultCallDisconnected != null) {
                    TraceTopics.Interactions.note("TransferActions.OnConsultCallDisconnected called");
                    ConsultCallDisconnected(this, EventArgs.Empty);
                }
            }
            catch (Exception e) {
                TraceTopics.Interactions.exception(e, "TransferActions.OnConsultCallDisconnected");
            }

        }

        /// <summary>
        /// Same guard as OnConsultCallDisconnected: a throwing subscriber is logged and
        /// ConsultCallCompleted carries on.
        /// </summary>
        protected virtual void OnConsultCallComplete(InteractionCompletedEventArgs args)
        {
            try {
                if (ConsultCallComplete != null) {
                    ConsultCallComplete(this, args);
                }
            }
            catch (Exception e) {
                TraceTopics.Interactions.exception(e,
                    "TransferActions.OnConsultCallComplete()");
            }
        }

        /// <summary>
        /// Attached to both calls, but only the consult interaction is released here; a lost-rights
        /// event on the caller interaction is ignored.
        /// </summary>
        protected void OnInteractionLostRights(object sender, EventArgs e)
        {
            var intc = sender as PELMEDEX.IceLib.Interactions.Interaction;
            TraceTopics.Interactions.note("TransferActions.OnInteractionLostRights intc:{}", intc);

            // No op if this is not our consult interaction.
            if (_consultInteraction == null || !intc.InteractionId.Equals(_consultInteraction.InteractionId)) {
                return;
            }

            // Detaching happens inside a try so that _consultInteraction is still cleared below
            // when the library throws.
            try {
                _consultInteraction.AttributesChanged -= OnInteractionUpdated;
                _consultInteraction.Morphed -= OnInteractionMorphed;
                _consultInteraction.LostRights -= OnInteractionLostRights;
                _consultInteraction.Deallocated -= OnInteractionDeallocated;
                _consultInteraction.StopWatching();
            }
            catch (Exception exc) {
                TraceTopics.Interactions.exception(exc,
                    "TransferActions.OnInteractionLostRights intc:{}", _consultInteraction);
            }

            _consultInteraction = null;
        }

        /// <summary>
        /// Releases the consult call exactly as OnInteractionLostRights does; a deallocated caller
        /// interaction is ignored.
        /// </summary>
        protected void OnInteractionDeallocated(object sender, EventArgs e)
        {
            var intc = sender as PELMEDEX.IceLib.Interactions.Interaction;
            TraceTopics.Interactions.note("TransferActions.OnInteractionDeallocated intc:{}", intc);

            // No op if this is not our consult interaction.
            if (_consultInteraction == null || !intc.InteractionId.Equals(_consultInteraction.InteractionId)) {
                return;
            }

            try {
                _consultInteraction.AttributesChanged -= OnInteractionUpdated;
                _consultInteraction.Morphed -= OnInteractionMorphed;
                _consultInteraction.LostRights -= OnInteractionLostRights;
                _consultInteraction.Deallocated -= OnInteractionDeallocated;
                _consultInteraction.StopWatching();
            }
            catch (Exception exc) {
                TraceTopics.Interactions.exception(exc,
                    "TransferActions.OnInteractionDeallocated intc:{}", _consultInteraction);
            }

            _consultInteraction = null;
        }

        /// <summary>
        /// Runs for attribute changes on both calls: the first block tracks the caller's remote
        /// name, the rest reacts to the consult call ending.
        /// </summary>
        protected void OnInteractionUpdated(object sender, AttributesEventArgs e)
        {
            var intc = sender as PELMEDEX.IceLib.Interactions.Interaction;
            TraceTopics.Interactions.note("TransferActions.OnInteractionUpdated intc:{}", intc);

            // Keeps _originalRemoteName current when the caller's name is changed elsewhere.
            // Example: it starts as "Alice", another client renames the caller to "A. Smith", so a
            // later CallerName of "A. Smith" makes SetRemoteName do nothing.
            if (_callerInteraction != null && intc.InteractionId.Equals(_callerInteraction.InteractionId)) {
                var callerStr = e.InteractionAttributeNames;
                if (callerStr.Contains(InteractionAttributeName.RemoteName) &&
                    string.Compare(_callerInteraction.RemoteName, _originalRemoteName) != 0) {
                    _originalRemoteName = _callerInteraction.RemoteName;
                }
            }

            // No op if this is not our consult interaction.
            if (_consultInteraction == null || !intc.InteractionId.Equals(_consultInteraction.InteractionId)) {
                return;
            }

            // Other attribute changes on a live consult call need no action.
            if (!_consultInteraction.IsDisconnected) {
                return;
            }

            // DisconnectConsultCall detaches the handlers, unmutes the caller and nulls the field
            // before subscribers hear of the disconnect; it also sets the state to Disconnected.
            ConsultState = ConsultCallState.Disconnected;
            DisconnectConsultCall();
            OnConsultCallDisconnected();
            _consultCallProceeding = false;
        }

        /// <summary>
        /// When the library replaces an interaction object with a new one, the handlers and
        /// watching move to the new object so the consult call is still tracked.
        /// </summary>
        protected void OnInteractionMorphed(object sender, InteractionEventArgs e)
        {
            var oldIntc = sender as PELMEDEX.IceLib.Interactions.Interaction;
            var newIntc = e.Interaction;

            // No op if this is not our consult interaction.
            if (_consultInteraction == null || !oldIntc.InteractionId.Equals(_consultInteraction.InteractionId)) {
                return;
            }

            TraceTopics.Interactions.note("TransferActions.InteractionConsultMorphed old:{} new:{}",
                oldIntc, newIntc);

            // The new object is subscribed before the old one is released, each step in its own
            // try, so a failure in one step does not skip the other and the field is replaced
            // either way.
            try {
                newIntc.AttributesChanged += OnInteractionUpdated;
                newIntc.Morphed += OnInteractionMorphed;
                newIntc.LostRights += OnInteractionLostRights;
                newIntc.Deallocated += OnInteractionDeallocated;
                newIntc.StartWatching(IntcHelpers.NecessaryAttributes);
            }
            catch (Exception exc) {
                TraceTopics.Interactions.exception(exc,
                    "TransferActions.OnInteractionMorphed new intc:{}", newIntc);
            }

            try {
                oldIntc.AttributesChanged -= OnInteractionUpdated;
                oldIntc.Morphed -= OnInteractionMorphed;
                oldIntc.LostRights -= OnInteractionLostRights;
                oldIntc.Deallocated -= OnInteractionDeallocated;
                oldIntc.StopWatching();
            }
            catch (Exception err) {
                TraceTopics.Interactions.exception(err,
                    "TransferActions.OnInteractionMorphed old intc:{}", oldIntc);
            }

            _consultInteraction = newIntc;
        }

        /// <summary>
        /// string.Compare is case-sensitive, so a change only in letter case is still sent to the
        /// caller interaction.
        /// </summary>
        public void SetRemoteName()
        {
            if (string.Compare(_callerName, _originalRemoteName) == 0) {
                return;
            }

            using (ScopeTrace t = TraceTopics.Interactions.scope(
                "TransferActions.SetRemoteName was={}, setting to={}", _originalRemoteName, _callerName))
            {
                try {
                    _callerInteraction.SetRemoteName(_callerName);
                }
                catch (Exception e) {
                    TraceTopics.Interactions.exception(e);
                }
            }
        }

        /// <summary>
        /// Order matters: wrapup first, then unmute and rename, then the transfer request, since
        /// after the transfer the caller interaction may no longer accept these changes.
        /// </summary>
        public void TransferNow()
        {
            using (ScopeTrace t = TraceTopics.Interactions.scope()) 
            {
                if (!Desktop.ConnManager.Up) {
                    return;
                }

                try {
                    var intcHelper = new IntcHelpers(Desktop.ConnManager.Interactions);
                    // The wrapup check works on a separate Interaction built from the caller's id;
                    // it can replace that object through ref, and the form is shown for whatever
                    // comes back.
                    var intc = new Interaction(_callerInteraction.InteractionId.Id);
                    if (WrapupCodeHelper.IsValidForWrapup(out var details, ref intc, 
                        intcHelper, _scopedQueueName, false, setOnce: true)) {
                        WrapupCodeForm.ShowCommonForm(intc, details, _scopedQueueName, 
                            showModal: true);
                    }
                }
                catch (Exception e) {
                    // A wrapup failure is logged and the transfer continues.
                    TraceTopics.Interactions.exception(e, "TransferActions.TransferNow Error handling wrapup codes");
                }

                UnMuteCaller();

                SetRemoteName();

                // isLive picks the transfer kind: a consult call that is still connected gets the
                // caller joined to it, anything else gets a blind transfer. If the disconnected
                // state is not cached, NotCachedException leaves isLive false and the blind path
                // runs.
                bool isLive = false;
                try {
                    if (_consultInteraction != null && !_consultInteraction.IsDisconnected) {
                        isLive = true;
                    }
                }
                catch (NotCachedException e) {
                    TraceTopics.Interactions.exception(e,
                        "TransferActions.TransferNow Error determining if the consult interaction is disconnected. intc:{}", _consultInteraction);
                }

                try {
                    if (isLive) {
                        TraceTopics.Interactions.note("BeginConsultTransfer to:{}",
                            _consultInteraction);
                        _callerInteraction.ConsultTransferAsync(_consultInteraction.InteractionId,
                            ConsultTransferCompleted, null);
                        _consultTransferred = true;
                    }
                    else {
                        TraceTopics.Interactions.note("BlindTransfer to:{}", _consultName);
                        // Example: an entry with Extension "1234" is dialled even when ConsultName
                        // is "Bob"; with no entry the name itself is passed as the target.
                        if (_transferToEntry != null) {
                            _callerInteraction.BlindTransferAsync(_transferToEntry.Extension, 
                                BlindTransferCompleted, null);
                        }
                        else {
                            _callerInteraction.BlindTransferAsync(_consultName, 
                                BlindTransferCompleted, null);
                        }
                    }
                } catch (Exception e) {
                    TraceTopics.Interactions.exception(e,
                        "TransferActions.TransferNow()");
                }

                // Set whatever the outcome of the request above.
                _actionTaken = true;
            }
        }

        /// <summary>
        /// Only sets the bypass attribute here; TransferWithBypassCallForwardCompleted runs
        /// TransferNow once the attribute was written without error, so a failed write means no
        /// transfer.
        /// </summary>
        public void TransferWithBypassCallForwarding()
        {
            using (ScopeTrace t = TraceTopics.Interactions.scope()) {
                try {

                    if (Desktop.ConnManager.Up) {
                        _callerInteraction.SetStringAttributeAsync(BYPASS_CALLFORWARDING,
                            BYPASS_CALLFORWARDING_VALUE, TransferWithBypassCallForwardCompleted, _transferToEntry);
                    }
                } catch (Exception e) {
                    TraceTopics.Interactions.exception(e, "TransferActions.TransferWithBypassCallForwarding");
                }
            }
        }

        /// <summary>
        /// Same preparation as TransferNow, but the wrapup check is not wrapped in a try: an
        /// exception there leaves ParkCall before the caller is unmuted or parked.
        /// </summary>
        public void ParkCall(string parkNumber)
        {
            using (ScopeTrace t = TraceTopics.Interactions.scope(
                "TransferActions.ParkCall to={}", parkNumber)) {

                if (!Desktop.ConnManager.Up) {
                    return;
                }

                var intcHelper = new IntcHelpers(Desktop.ConnManager.Interactions);
                var intc = new Interaction(_callerInteraction.InteractionId.Id);
                if (WrapupCodeHelper.IsValidForWrapup(out var details, 
                    ref intc, intcHelper, _scopedQueueName, false, setOnce: true)) {
                    WrapupCodeForm.ShowCommonForm(intc, details, _scopedQueueName, 
                        showModal: true);
                }

                UnMuteCaller();

                SetRemoteName();

                // Marked before the park request is sent, so DisconnectTransfer will not restore
                // the caller even if the request throws.
                _actionTaken = true;

                try {
                    _callerInteraction.ParkAsync(parkNumber, ParkCompleted, null);
                } catch (Exception e)  {
                    TraceTopics.Interactions.exception(e,
                        "TransferActions.ParkCall()");
                }
            }
        }

        /// <summary>
        /// Mirrors ParkCall: wrapup, unmute, rename, mark the action, then the voicemail transfer
        /// request.
        /// </summary>
        public void SendToVoicemail(string voicemailNumber)
        {
            using (ScopeTrace t = TraceTopics.Interactions.scope(
                "TransferActions.SendToVoicemail to={}", voicemailNumber)) {
                if (!Desktop.ConnManager.Up) {
                    return;
                }

                var intcHelper = new IntcHelpers(Desktop.ConnManager.Interactions);
                var intc = new Interaction(_callerInteraction.InteractionId.Id);
                if (WrapupCodeHelper.IsValidForWrapup(out var details, 
                    ref intc, intcHelper, _scopedQueueName, false, setOnce: true)) {
                    WrapupCodeForm.ShowCommonForm(intc, details, _scopedQueueName, 
                        showModal: true);
                }

                UnMuteCaller();

                SetRemoteName();

                _actionTaken = true;

                try {
                    _callerInteraction.TransferToVoicemailAsync(voicemailNumber, TransferToVoicemailCompleted, null);
                } catch (Exception e)  {
                    TraceTopics.Interactions.exception(e,
                        "TransferActions.SendToVoicemail()");
                }
            }
        }

        /// <summary>
        /// Restores the caller only when a consult call was made and no finishing action ran, then
        /// always detaches the caller handlers; the consult interaction is left as it is.
        /// </summary>
        public void DisconnectTransfer()
        {
            try {
                if (!_actionTaken && _consultCallMade) {
                    // Takes the caller off hold only when it is held.
                    if (_callerInteraction.IsHeld) {
                        TraceTopics.Interactions.note("TransferActions.DisconnectTransfer taking caller off hold {}", _callerInteraction);
                        _callerInteraction.HoldAsync(false, HoldCompleted, null);
                    }
                    UnMuteCaller();
                }

                _callerInteraction.AttributesChanged -= OnInteractionUpdated;
                _callerInteraction.Morphed -= OnInteractionMorphed;
                _callerInteraction.LostRights -= OnInteractionLostRights;
                _callerInteraction.Deallocated -= OnInteractionDeallocated;
                _callerInteraction.StopWatching();
            }
            catch (Exception e) {
                TraceTopics.Interactions.exception(e);
            }
        }

        /// <summary>
        /// The static completion callbacks below only log a failure; none of them changes this
        /// object's state.
        /// </summary>
        private static void MuteCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error != null) {
                var intc = sender as PELMEDEX.IceLib.Interactions.Interaction;
                TraceTopics.Interactions.exception(e.Error, "TransferActions.MuteCompleted intc:{}", intc);
            }
        }

        private static void ConsultTransferCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error != null) {
                var intc = sender as PELMEDEX.IceLib.Interactions.Interaction;
                TraceTopics.Interactions.exception(e.Error,
                    "TransferActions.ConsultTransferCompleted intc:{}", intc);
            }
        }

        private static void BlindTransferCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error != null) {
                var intc = sender as PELMEDEX.IceLib.Interactions.Interaction;
                TraceTopics.Interactions.exception(e.Error,
                    "TransferActions.BlindTransferCompleted intc:{}", intc);
            }
        }

        private static void HoldCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error != null) {
                var intc = sender as PELMEDEX.IceLib.Interactions.Interaction;
                TraceTopics.Interactions.exception(e.Error, "TransferActions.HoldCompleted intc:{}", intc);
            }
        }

        private static void ParkCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error != null) {
                var intc = sender as PELMEDEX.IceLib.Interactions.Interaction;
                TraceTopics.Interactions.exception(e.Error,
                    "TransferActions.ParkCompleted intc:{}", intc);
            }
        }

        private static void TransferToVoicemailCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error != null) {
                var intc = sender as PELMEDEX.IceLib.Interactions.Interaction;
                TraceTopics.Interactions.exception(e.Error,
                    "TransferActions.TransferToVoicemailCompleted intc:{}", intc);
            }
        }

        /// <summary>
        /// Instance method because success continues into TransferNow, which chooses between
        /// consult and blind transfer as usual.
        /// </summary>
        private void TransferWithBypassCallForwardCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error == null) {
                TransferNow();
                return;
            }
            var intc = sender as PELMEDEX.IceLib.Interactions.Interaction;
            TraceTopics.Interactions.exception(e.Error,
                "TransferActions.TransferWithBypassCallForwardCompleted intc:{}", intc);
        }

        /// <summary>
        /// Does nothing without a connection, for an empty number, or while a consult call is still
        /// connected, which keeps at most one open consult call.
        /// </summary>
        public void MakeConsultCall(string number)
        {
            using (var t = TraceTopics.Interactions.scope("TransferActions.MakeConsultCall() to={}", number)) {
                if (!Desktop.ConnManager.Up) {
                    return;
                }

                if (number.Length == 0) {
                    return;
                }

                // Only want one open consult call at a time.
                if (_consultInteraction != null && !_consultInteraction.IsDisconnected) {
                    return;
                }

                TraceTopics.Interactions.note("to:{}", number);

                try {
                    // set remote name on caller.
                    SetRemoteName();

                    var iMgr = PELMEDEX.IceLib.Interactions.InteractionsManager.GetInstance(Desktop.ConnManager.IceLibSession);
                    // The consult call is placed through the session's interactions manager rather
                    // than on the caller; ConsultCallCompleted receives the result, and proceeding
                    // is flagged as soon as the request is sent.
                    iMgr.ConsultMakeCallAsync(number,
                    CallMadeStage.Allocated, ConsultCallCompleted, null);

                    _consultCallProceeding = true;
                }
                catch (Exception e) {
                    TraceTopics.Interactions.exception(e,
                        "TransferActions.MakeConsultCall()");
                }
            }
        }

        /// <summary>
        /// Starts by releasing any previous consult interaction, which does nothing when there is
        /// none, so a new consult call replaces the old one.
        /// </summary>
        protected void ConsultCallCompleted(object sender, InteractionCompletedEventArgs e)
        {
            DisconnectConsultCall();

            try {
                if (e != null) {
                    // With null event args the previous value is kept, but DisconnectConsultCall
                    // has already set it to null.
                    _consultInteraction = e.Interaction;
                }

                TraceTopics.Interactions.note("TransferActions.ConsultCallCompleted interaction:{}", _consultInteraction);

                if (_consultInteraction != null) {
                    _consultInteraction.AttributesChanged += OnInteractionUpdated;
                    _consultInteraction.Morphed += OnInteractionMorphed;
                    _consultInteraction.LostRights += OnInteractionLostRights;
                    _consultInteraction.Deallocated += OnInteractionDeallocated;
                    _consultInteraction.StartWatching(IntcHelpers.NecessaryAttributes);

                    _consultCallMade = true;

                    string muteOnTransferSetting;
                    bool rc = Desktop.ConnManager.UserSettings.UserSettingsGetValue(UserSettings.MUTE_ON_TRANSFER, out muteOnTransferSetting);
                    // Mutes here only when this object has not already muted the caller and the
                    // caller is not muted; this covers the case where the constructor did not mute
                    // it.
                    if (rc && UserSettings.IsValueTrue(muteOnTransferSetting,false) && !_mutedCall && !_callerInteraction.IsMuted) {
                        TraceTopics.Interactions.note("TransferActions.ConsultCallCompleted Muting call");
                        _callerInteraction.MuteAsync(true, MuteCompleted, null);
                        _mutedCall = true;
                    }
                } else {
                    // With null event args the message falls back to "unknown".
                    TraceTopics.Interactions.verbose("TransferActions.ConsultCallCompleted - ConsultCall failed to complete with error={}",
                        e == null ? "unknown" : e.Error.Message);
                    _consultCallProceeding = false;
                }
                OnConsultCallComplete(e);

            } catch (Exception exc) {
                TraceTopics.Interactions.exception(exc, "TransferActions.ConsultCallCompleted");
                // Any failure during setup also clears the proceeding flag, and
                // ConsultCallComplete is then not raised.
                _consultCallProceeding = false;
            }
        }

        /// <summary>
        /// The state is set before the connection check, so it changes even when nothing is sent;
        /// it goes back to Unknown only when the pickup request throws at once.
        /// </summary>
        public void SpeakToCaller()
        {
            _consultCallState = ConsultCallState.SpeakingToCaller;

            using (ScopeTrace t = TraceTopics.Interactions.scope()) {
                if (!Desktop.ConnManager.Up) {
                    return;
                }

                // Unmutes first so the agent can hear the caller being picked up again.
                UnMuteCaller();
                try {
                    _callerInteraction.PickupAsync(PickupCompleted, null);
                } catch (Exception e) {
                    TraceTopics.Interactions.exception(e);
                    _consultCallState = ConsultCallState.Unknown;
                }
            }
        }

        /// <summary>
        /// Picks up only the consult call and leaves the caller's mute and hold as they are; the
        /// state is set even when there is no consult call.
        /// </summary>
        public void SpeakToConsult()
        {
            _consultCallState = ConsultCallState.SpeakingToConsult;

            using (ScopeTrace t = TraceTopics.Interactions.scope()) {
                if (!Desktop.ConnManager.Up || _consultInteraction == null) {
                    return;
                }

                try {
                    _consultInteraction.PickupAsync(PickupCompleted, null);
                } catch (Exception e) {
                    TraceTopics.Interactions.exception(e);
                    _consultCallState = ConsultCallState.Unknown;
                }
            }
        }

        private static void PickupCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error != null) {
                var intc = sender as PELMEDEX.IceLib.Interactions.Interaction;
                TraceTopics.Interactions.exception(e.Error,
                    "TransferActions.PickupCompleted intc:{}", intc);
            }
        }

        /// <summary>
        /// Ends the consult call and returns the caller to unmuted; the field is nulled even when a
        /// step throws, and the state is set to Disconnected before any library call.
        /// </summary>
        public virtual void DisconnectConsultCall()
        {
            if (!Desktop.ConnManager.Up || _consultInteraction == null) {
                return;
            }

            using (ScopeTrace t = TraceTopics.Interactions.scope("TransferActions.DisconnectConsultCall")) {
                try {
                    _consultCallState = ConsultCallState.Disconnected;

                    // Disconnect is only asked for while the call is still up, as when
                    // OnInteractionUpdated calls this after it has ended.
                    if (!_consultInteraction.IsDisconnected) {
                        _consultInteraction.Disconnect();
                    }

                    _consultInteraction.AttributesChanged -= OnInteractionUpdated;
                    _consultInteraction.Morphed -= OnInteractionMorphed;
                    _consultInteraction.LostRights -= OnInteractionLostRights;
                    _consultInteraction.Deallocated -= OnInteractionDeallocated;
                    _consultInteraction.StopWatching();

                    UnMuteCaller();
                }
                catch (Exception e) {
                    TraceTopics.Interactions.exception(e, "TransferActions.DisconnectConsultCall()");
                }
                _consultInteraction = null;
            }
        }

        /// <summary>
        /// Lifts only a mute this object applied, and only while the caller is still muted; if the
        /// caller was unmuted another way, _mutedCall stays true.
        /// </summary>
        protected void UnMuteCaller()
        {
            if (!Desktop.ConnManager.Up) {
                return;
            }
            try {
                if (_mutedCall && _callerInteraction.IsMuted) {
                    TraceTopics.Interactions.note("TransferActions.UnMuteCaller");
                    _callerInteraction.MuteAsync(false, MuteCompleted, null);
                    _mutedCall = false;
                }
            }
            catch(Exception e) {
                TraceTopics.Interactions.exception(e,
                    "TransferActions.UnMuteCaller intc:{}", _callerInteraction);
            }
        }

        /// <summary>
        /// Releases only the consult call's handlers and does not disconnect it; the caller
        /// handlers are released by DisconnectTransfer.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (_consultInteraction != null) {
                    _consultInteraction.AttributesChanged -= OnInteractionUpdated;
                    _consultInteraction.Morphed -= OnInteractionMorphed;
                    _consultInteraction.LostRights -= OnInteractionLostRights;
                    _consultInteraction.Deallocated -= OnInteractionDeallocated;
                    _consultInteraction.StopWatching();
                }
            }
            base.Dispose(disposing);
        }
    }
}
