/*
 * Keeps a shared, ordered list of emergency calls, fed by one interaction monitor per call
 * classification the user may see, and a cursor that the UI moves through that list. The
 * connection state drives the watches: when the connection comes up, the provider watches the
 * user's allowed classifications and supervised workgroups and starts a monitor per
 * classification; when it goes down, it stops them and clears the list. Monitor callbacks add,
 * replace or remove list entries under _ListLock, then raise the count, current-call and message
 * events outside the lock. Record, listen and capability queries act on the interaction behind the
 * current entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using System.Collections.ObjectModel;
using PELMEDEX.IceLib.People;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace PELMEDEX.ThinClient.Interactions {
    using ConnectionState = PELMEDEX.IceLib.Connection.ConnectionState;
    public class EmergencyCallAlertProvider : IDisposable, IEmergencyAlertProvider {
        /// <summary>
        /// Calls in the order their Added callbacks arrived; each entry is identified by its CallId
        /// string.
        /// </summary>
        private readonly LinkedList<EmergencyCallInteraction> _callList;
        /// <summary>
        /// Cursor into _callList. It is null only when the list is empty or has just been reset.
        /// </summary>
        private LinkedListNode<EmergencyCallInteraction> _currentCallNode;
        /// <summary>
        /// Watches the user's allowed classification list and supervised workgroups. A change to
        /// either rebuilds all monitors, and IsSupervisor reads its workgroups.
        /// </summary>
        private readonly UserDataSettings _classificationRights;
        /// <summary>
        /// One-based position of _currentCallNode, used in CallCountChanged. It is 0 after a reset,
        /// and MoveNext and MovePrevious keep it in step.
        /// </summary>
        private int _currentIndex;
        /// <summary>
        /// One monitor per allowed classification. Guarded by _WatcherLock when built or torn down;
        /// ValidateCallCount reads it under _ListLock.
        /// </summary>
        private readonly List<InteractionAttributeMonitor> _classificationMonitors;

        /// <summary>
        /// Guards _callList, _currentCallNode and _currentIndex. Nested entry on one thread is fine
        /// because Monitor locks are reentrant, which GetNextCall and GetPreviousCall rely on.
        /// </summary>
        public readonly Object _ListLock = new Object();
        public readonly Object _WatcherLock = new Object();

        /// <summary>
        /// Attributes every classification monitor asks the server to watch. EmergencyCallObject
        /// reads several of them, and Capabilities backs IsValidCapability.
        /// </summary>
        private static string[] _NecessaryAttributes = new string[] {
            InteractionAttributeName.InteractionId , 
            InteractionAttributeName.RemoteName, 
            InteractionAttributeName.RemoteAddress,
            InteractionAttributeName.Recorders,
            InteractionAttributeName.SupervisorRecorders,
            InteractionAttributeName.Monitors,
            InteractionAttributeName.SupervisorMonitors,
            InteractionAttributeName.Direction,
            InteractionAttributeName.LocalName,
            InteractionAttributeName.UserQueueNames,
            InteractionAttributeName.StationQueueNames,
            InteractionAttributeName.WorkgroupQueueName,
            InteractionAttributeName.State,
            InteractionAttributeName.StateDescription,
            InteractionAttributeName.CallClassification,
            InteractionAttributeName.DisconnectionTime,
            InteractionAttributeName.InitiationTime,
            InteractionAttributeName.StationEmergencyCustomerLocationDescription,
            InteractionAttributeName.StationEmergencyCustomerName,
            InteractionAttributeName.StationEmergencyOutboundAni,
            InteractionAttributeName.StationLocationDescription,
            InteractionAttributeName.Capabilities
        };

        /// <summary>
        /// Built once on first use of the type, so the constructor's subscriptions and any initial
        /// watch start happen then.
        /// </summary>
        private static IEmergencyAlertProvider _instance = new EmergencyCallAlertProvider();
        public static IEmergencyAlertProvider Instance {
            get { return _instance; }
        }

        public event EventHandler<EmergencyAlertEventArgs> CurrentCallChanged;
        public event EventHandler<EmergencyCountEventArgs> CallCountChanged;
        public event EventHandler<EmergencyMessageEventArgs> ShowEmergencyMessage;

        /// <summary>
        /// Subscribes to connection changes before anything else, so a later Up or Down is not
        /// missed. It starts watching at once only if the connection is already up.
        /// </summary>
        private EmergencyCallAlertProvider() {
            using (TraceTopics.Interactions.scope()) {
                _callList = new LinkedList<EmergencyCallInteraction>();

                _classificationMonitors = new List<InteractionAttributeMonitor>();

                // Watch for connection state changes
                ThinClient.Desktop.ConnManager.IceLibSession.ConnectionStateChanged += ConnectionStateChanged;

                PeopleManager pm = PeopleManager.GetInstance(ThinClient.Desktop.ConnManager.IceLibSession);
                _classificationRights = new UserDataSettings(pm);

                if (Desktop.ConnManager.Up)
                    StartWatches();
            }
        }

        /// <summary>
        /// Down tears the watches down and clears the list; Up builds them again. Any other state
        /// is ignored.
        /// </summary>
        private void ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e) {
            if (e.State == ConnectionState.Down)
                StopWatches();

            if (e.State == ConnectionState.Up) 
                StartWatches();
        }

        /// <summary>
        /// Subscribes before StartWatching so attribute changes are caught.
        /// StartClassificationWatches then reads the allowed classification list that the watch
        /// supplies. Failures are only traced.
        /// </summary>
        private void StartWatches() {
            try {
                TraceTopics.Interactions.note("Starting.");

                var watchedAttributes = new
                string[] { 
                    UserDataAttributes.AllowedClassificationList,
                    UserDataAttributes.SupervisedWorkgroups 
                };

                _classificationRights.WatchedAttributesChanged += ClassificationListChanged;
                _classificationRights.StartWatching(watchedAttributes);
                StartClassificationWatches();
            }
            catch (Exception ex) {
                TraceTopics.Interactions.exception(ex);
            }
        }

        /// <summary>
        /// Mirrors StartWatches and also empties the call list, so the UI hides the emergency
        /// message and dialog while disconnected.
        /// </summary>
        private void StopWatches() {
            try {
                TraceTopics.Interactions.note("Stopping.");

                _classificationRights.WatchedAttributesChanged -= ClassificationListChanged;

                if (_classificationRights.IsWatching())
                    _classificationRights.StopWatching();

                StopClassificationWatches();
                ResetCallList();
            }
            catch (Exception ex) {
                TraceTopics.Interactions.exception(ex);
            }
        }

        /// <summary>
        /// After Clear, First is null, so the cursor becomes null and the index 0. Events fire
        /// after the lock is released.
        /// </summary>
        private void ResetCallList() {
            lock (_ListLock) {
                _callList.Clear();
                _currentCallNode = _callList.First;
                _currentIndex = 0;
            }
            PELMEDEX.EventsHelper.Raise(ShowEmergencyMessage, this, new EmergencyMessageEventArgs(false));
            ThinClient.Interactions.EmergencyCallAlertForm.ShowEmergencyCallDialog(false, false);
        }

        /// <summary>
        /// Does nothing while disconnected. Each classification gets its own monitor, filtered on
        /// the CallClassification attribute equal to that value.
        /// </summary>
        private void StartClassificationWatches() {
            using (TraceTopics.Interactions.scope()) {
                if (!Desktop.ConnManager.Up) {
                    return;
                }

                lock (_WatcherLock) {
                    ReadOnlyCollection<string> classifications = _classificationRights.AllowedClassificationList;
                    InteractionsManager manager = InteractionsManager.GetInstance(ThinClient.Desktop.ConnManager.IceLibSession);
                    // The try sits inside the loop, so a failure for one classification still lets
                    // the rest be watched.
                    foreach (var classification in classifications) {
                        try {
                            TraceTopics.Interactions.note("EmergencyCallAlertProvider: StartClassificationWatches() adding watch for classification{}",classification);

                            AttributeMonitorId monitorId = new AttributeMonitorId(InteractionAttributeName.CallClassification, classification);
                            InteractionAttributeMonitor monitor = new InteractionAttributeMonitor(manager, monitorId);
                            _classificationMonitors.Add(monitor);
                            monitor.InteractionAdded += InteractionAdded;
                            monitor.InteractionChanged += InteractionChanged;
                            monitor.InteractionRemoved += InteractionRemoved;

                            // The classification goes in as user state, so
                            // WatchClassificationCompleted can name it in its log.
                            monitor.StartWatchingAsync(_NecessaryAttributes, this.WatchClassificationCompleted, classification);
                        }
                        catch (Exception ex) {
                            TraceTopics.Interactions.exception(ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only logs the result. A failed watch is not retried, and its monitor stays in
        /// _classificationMonitors.
        /// </summary>
        private void WatchClassificationCompleted(object sender, AsyncCompletedEventArgs e) {
            if (e.Error != null) {
                TraceTopics.Interactions.error("Error Completing Classification Watch for{}",(string) e.UserState);
                return;
            }

            TraceTopics.Interactions.note("Classification:{} Watch Completed Successfully",(string) e.UserState);
        }

        /// <summary>
        /// Unhooks the handlers before stopping, so no callback from an old monitor reaches the
        /// list afterwards.
        /// </summary>
        private void StopClassificationWatches() {
            using (TraceTopics.Interactions.scope()) {
                lock (_WatcherLock) {
                    foreach (var monitor in _classificationMonitors) {
                        try {
                            TraceTopics.Interactions.note("EmergencyCallAlertProvider: StopClassificationWatches - Removing watch for clasification {}",monitor.AttributeMonitorId.AttributeValue);

                            monitor.InteractionAdded -= InteractionAdded;
                            monitor.InteractionChanged -= InteractionChanged;
                            monitor.InteractionRemoved -= InteractionRemoved;


                            if (monitor.IsWatching())
                                monitor.StopWatching();
                        }
                        catch (Exception ex) {
                            TraceTopics.Interactions.exception(ex);
                        }
                    }
                    // Emptied so the next StartClassificationWatches builds a fresh set and
                    // ValidateCallCount stops counting old caches.
                    _classificationMonitors.Clear();
                }
            }
        }
        /// <summary>
        /// Appends a new call unless an entry with the same CallId exists. If the cursor was empty,
        /// the new call becomes current with index 1. The message event and dialog fire on every
        /// add, but CurrentCallChanged fires only for that first call.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Object disposed indirectly")]
        private void InteractionAdded(object sender, InteractionAttributesEventArgs e) {
            using (TraceTopics.Interactions.scope()) {
                EmergencyCallInteraction call = new EmergencyCallObject(e);
                bool first = false;
               
                lock (_ListLock) {
                   
                    // Linear scan for a duplicate by ordinal CallId match. On a duplicate the
                    // method returns with no events.
                    LinkedListNode<EmergencyCallInteraction> eNode = _callList.First;
                    for (; eNode != null; eNode = eNode.Next) {
                        if (eNode.Value.CallId.Equals(e.Interaction.InteractionId.ToString(), StringComparison.Ordinal))
                            break;
                    }
                    if (eNode != null) {
                        TraceTopics.Interactions.error("Call added that is already in our List! CallId{}",e.Interaction.InteractionId);
                        return;
                    }
                    _callList.AddLast(call);
                    if (_currentCallNode == null) {
                        TraceTopics.Interactions.note("This is the first interaction in our list, making current call");
                        _currentCallNode = _callList.First;
                        _currentIndex = 1;
                        first = true;
                    }
                }
                TraceTopics.Interactions.note("This is the first/only interaction in our list, Showing the Emergency Message Link");
                PELMEDEX.EventsHelper.Raise(ShowEmergencyMessage, this, new EmergencyMessageEventArgs(true));
                if (first) 
                    PELMEDEX.EventsHelper.Raise(CurrentCallChanged, this, new EmergencyAlertEventArgs(_currentCallNode.Value, false));
                // Example: two calls listed and the cursor on the first, so a third add raises
                // index 1 and count 3.
                PELMEDEX.EventsHelper.Raise(CallCountChanged, this, new EmergencyCountEventArgs(_currentIndex, GetEmergencyCallCount()));
                ThinClient.Interactions.EmergencyCallAlertForm.ShowEmergencyCallDialog(true,true);
            }
        }

        /// <summary>
        /// Removes the entry whose CallId matches. If it was current, the cursor moves and the
        /// index is recomputed; if the list becomes empty, the message and dialog are hidden.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Object disposed indirectly")]
        private void InteractionRemoved(object sender, InteractionAttributesEventArgs e) {
            using (TraceTopics.Interactions.scope()) {
                EmergencyCallInteraction call = new EmergencyCallObject(e);
                bool changeNode = false;

                lock (_ListLock) {

                    LinkedListNode<EmergencyCallInteraction> eNode = _callList.First;
                    for (; eNode != null; eNode = eNode.Next) {
                        if (eNode.Value.CallId.Equals(e.Interaction.InteractionId.ToString()))
                            break;
                    }

                    if (eNode == null) {
                        TraceTopics.Interactions.error("Call Removed that was not in our list! CallId{}", e.Interaction.InteractionId);
                        return;
                    }

                    // After Remove the node no longer belongs to the list, so its Next is null.
                    // MoveNext below therefore always lands on the list's first call, or on null
                    // if none remain.
                    _callList.Remove(eNode);
                    if (eNode.Value.CallId == _currentCallNode.Value.CallId) {
                        TraceTopics.Interactions.error("The current call was removed, moving to the next call",e.Interaction.InteractionId);
                        MoveNext();
                        changeNode = true;
                    }

                    // The removed entry may have sat before the cursor. Example: with calls A, B,
                    // C and C current, removing A leaves B, C, and the index becomes 2.
                    RecalulateCurrentIndex();
                }

                
                if (GetEmergencyCallCount() == 0) {
                    PELMEDEX.EventsHelper.Raise(ShowEmergencyMessage, this, new EmergencyMessageEventArgs(false));
                    ThinClient.Interactions.EmergencyCallAlertForm.ShowEmergencyCallDialog(false, false);
                }

                // The nested if pairs the else with the inner test. A null value is passed when
                // the list has no current call left.
                if (changeNode)
                if (_currentCallNode != null)
                    PELMEDEX.EventsHelper.Raise(CurrentCallChanged, this, new EmergencyAlertEventArgs(_currentCallNode.Value, true));
                else
                    PELMEDEX.EventsHelper.Raise(CurrentCallChanged, this, new EmergencyAlertEventArgs(null, true));

                PELMEDEX.EventsHelper.Raise(CallCountChanged, this, new EmergencyCountEventArgs(_currentIndex, GetEmergencyCallCount()));
            }
        }

        /// <summary>
        /// Replaces the stored snapshot with one built from the new attributes, keeping the node's
        /// place in the list. CurrentCallChanged is raised only if that node is the current one.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Object disposed indirectly")]
        private void InteractionChanged(object sender, InteractionAttributesEventArgs e) {
            using (TraceTopics.Interactions.scope()) {
                EmergencyCallInteraction call = new EmergencyCallObject(e);
                bool changed = false;

                lock (_ListLock) {

                LinkedListNode<EmergencyCallInteraction> eNode = _callList.First;
                    for (; eNode != null; eNode = eNode.Next) {
                        if (eNode.Value.CallId.Equals(e.Interaction.InteractionId.ToString()))
                            break;
                    }
                    if (eNode == null) {
                        TraceTopics.Interactions.error("Call changed that was not in our list! CallId{}", e.Interaction.InteractionId);
                        return;
                    }
                    // The node keeps its position, so the cursor and index stay valid.
                    eNode.Value = call;
                    if (eNode.Value.CallId == _currentCallNode.Value.CallId)
                        changed = true;
                }

                if (changed)
                    PELMEDEX.EventsHelper.Raise(CurrentCallChanged, this, new EmergencyAlertEventArgs(_currentCallNode.Value, false));
                
            }
        }

        /// <summary>
        /// Capability 0 counts as valid whenever the connection is up, even with no current call.
        /// Other values are cast to InteractionCapabilities and checked on the current call's
        /// interaction.
        /// </summary>
        public bool IsValidCapability(int capability) {
            EmergencyCallInteraction call = GetCurrentCall();
            EmergencyCallObject call2 = (call as EmergencyCallObject);
            
            bool isValidCapability = false;
            if (capability == 0 && Desktop.ConnManager.Up) 
                    isValidCapability = true;
            else if (call2 != null && Desktop.ConnManager.Up) 
                    isValidCapability = call2.Interacton.IsValidCapability((InteractionCapabilities)capability);
            TraceTopics.Interactions.note("IsValidCapability returning {} for capability:{}",isValidCapability,capability);
            return isValidCapability;
        }

        public bool IsMonitoredByMe() {
            EmergencyCallInteraction call = GetCurrentCall();
            EmergencyCallObject call2 = (call as EmergencyCallObject);
            bool isMonitored = false;

            if (call2 != null && Desktop.ConnManager.Up) 
                isMonitored = call2.Interacton.IsMonitored;
            TraceTopics.Interactions.note("IsMonitoredByMe returning {}",isMonitored);
            return isMonitored;
        }

        public bool IsRecordedByMe() {
            EmergencyCallInteraction call = GetCurrentCall();
            EmergencyCallObject call2 = (call as EmergencyCallObject);
            bool isRecorded = false;

            if (call2 != null && Desktop.ConnManager.Up) 
                isRecorded = call2.Interacton.IsRecording;
            TraceTopics.Interactions.note("IsRecordedByMe returning {}",isRecorded);
            return isRecorded;
        }

        /// <summary>
        /// Toggles recording: it passes true to start when the current call is not being recorded
        /// and false to stop when it is. Supervisor mode is chosen by IsSupervisor.
        /// </summary>
        public bool PerformRecord(AsyncCompletedEventHandler completedCallback) {
            using (TraceTopics.Interactions.scope()) {
                EmergencyCallObject call = (EmergencyCallObject)GetCurrentCall();
                if (call != null && Desktop.ConnManager.Up)
                    call.Interacton.RecordAsync(!IsRecordedByMe(), IsSupervisor(), completedCallback, "Record");
                // Returns true whether or not a request was sent; the outcome arrives through
                // completedCallback.
                return true;
            }
        }

        public bool PerformMonitor(AsyncCompletedEventHandler completedCallback) {
            using (TraceTopics.Interactions.scope()) {
                EmergencyCallObject call = (EmergencyCallObject)GetCurrentCall();
                if (call != null && Desktop.ConnManager.Up)
                    call.Interacton.ListenAsync(!IsMonitoredByMe(), IsSupervisor(), completedCallback, "Listen");
                return true;
            }
        }

        /// <summary>
        /// True only when the current call has a non-empty workgroup queue name found in the user's
        /// supervised workgroups. It is false on any exception, with no call, or while
        /// disconnected.
        /// </summary>
        public bool IsSupervisor() {
            bool isSupervisor = false;
            try {
                EmergencyCallInteraction call = GetCurrentCall();
                EmergencyCallObject call2 = (call as EmergencyCallObject);
                if (call2 != null && Desktop.ConnManager.Up) {
                    if (String.IsNullOrEmpty(call2.Interacton.WorkgroupQueueName))
                        isSupervisor = false;
                    else if (_classificationRights.SupervisedWorkgroups.Contains(call2.Interacton.WorkgroupQueueName))
                        isSupervisor = true;
                }
            }
            catch (Exception e) {
                TraceTopics.Interactions.exception(e, "InteractionAction.IsSupervisor failed to detect supervisor");
            }
            TraceTopics.Interactions.note("IsSupervisor returning {}",isSupervisor);

            return isSupervisor;
        }

        /// <summary>
        /// Advances the cursor and wraps to the first call. Example: with 3 calls at index 3, Next
        /// is null, so the cursor goes to First and the index to 1.
        /// </summary>
        private void MoveNext() {
            using (TraceTopics.Interactions.scope()) {
                lock (_ListLock) {
                    if (_currentCallNode != null) {
                        _currentCallNode = _currentCallNode.Next;
                        _currentIndex++;
                    }
                    if (_currentCallNode == null) {
                        _currentCallNode = _callList.First;
                        _currentIndex = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Steps back and wraps to the last call. Example: with 3 calls at index 1, Previous is
        /// null, so the cursor goes to Last and the index to 3.
        /// </summary>
        private void MovePrevious() {
            using (TraceTopics.Interactions.scope()) {
                lock (_ListLock) {
                    if (_currentCallNode != null) {
                        _currentCallNode = _currentCallNode.Previous;
                        _currentIndex--;
                    }
                    if (_currentCallNode == null) {
                        _currentCallNode = _callList.Last;
                        _currentIndex = _callList.Count;
                    }
                }
            }
        }
        /// <summary>
        /// Walks from the head until the CallId matches the cursor's and stores that one-based
        /// position. With an empty list the loop does not run and the index is unchanged.
        /// </summary>
        private void RecalulateCurrentIndex() {
            using (TraceTopics.Interactions.scope()) {
                lock (_ListLock) {
                    LinkedListNode<EmergencyCallInteraction> eNode = _callList.First;
                    for (int i = 1; i <= _callList.Count; i++) {
                        if (eNode != null && (_currentCallNode.Value.CallId != eNode.Value.CallId))
                            eNode = eNode.Next;
                        else {
                            _currentIndex = i;
                            break;
                        }
                    }
                }
            }
        }

        public int GetEmergencyCallCount() {
            int count;
            lock (_ListLock) {
                count = _callList.Count;
            }
            return count;
        }

        public int GetCurrentCallIndex() {
            int index;
            lock (_ListLock) {
                index = _currentIndex;
            }
            return index;
        }

        /// <summary>
        /// Compares the list with the monitors' caches. It only repairs the case where the caches
        /// are empty, by clearing the list. The cursor and index are reset in that case too.
        /// </summary>
        public bool ValidateCallCount() {
            using (TraceTopics.Interactions.scope()) {
                int cacheCount = 0;
                bool valid = true;
                string error;
                lock (_ListLock) {
                    foreach (var monitor in _classificationMonitors) {
                        cacheCount += monitor.CachedInteractions.Count;
                    }

                    // GetEmergencyCallCount takes _ListLock again on the same thread, which is
                    // allowed. Example: caches hold 2 and the list holds 3, so a warning is logged
                    // and false is returned while the list stays as it is.
                    if (cacheCount != GetEmergencyCallCount()) {
                        error = string.Format("Call counts do not match!: CacheCount:{0}, ListCount:{1}",cacheCount,GetEmergencyCallCount());
                        TraceTopics.Interactions.warning(error);
                        if (cacheCount == 0) {
                            _callList.Clear();
                            _currentCallNode = null;
                            _currentIndex = 0;
                        }
                        valid = false;
                    }
                }
                // Raised whenever the list is empty, even when the counts matched.
                if (GetEmergencyCallCount() == 0) 
                    PELMEDEX.EventsHelper.Raise(ShowEmergencyMessage, this, new EmergencyMessageEventArgs(false));

                return valid;

            }
        }
        
        /// <summary>
        /// Returns true when there is no current call, so callers treat an empty list as a
        /// disconnected call.
        /// </summary>
        public bool IsCurrentCallDisconnected() {
            EmergencyCallObject call;
            lock (_ListLock) {
                call = (EmergencyCallObject)GetCurrentCall();
                if (call != null) 
                    return call.Interacton.IsDisconnected;
            }
            // Reached only when GetCurrentCall returned null.
            return true;
        }

        public EmergencyCallInteraction GetCurrentCall() {
            lock (_ListLock) {
                if (_currentCallNode != null)
                    return _currentCallNode.Value;
            }
            return null;
        }
        /// <summary>
        /// Moves the cursor and reads the call under one lock, so no callback can change the list
        /// between the two steps.
        /// </summary>
        public EmergencyCallInteraction GetPreviousCall() {
            EmergencyCallInteraction call;
            lock (_ListLock) {
                MovePrevious();
                call = GetCurrentCall();
            }
            return call;
        }
        public EmergencyCallInteraction GetNextCall() {
            EmergencyCallInteraction call;
            lock (_ListLock) {
                MoveNext();
                call = GetCurrentCall();
            }
            return call;
        }

        /// <summary>
        /// Order matters: old monitors stop before the list is reset, so none of them can add calls
        /// after the clear, and new monitors then use the updated classification list.
        /// </summary>
        private void ClassificationListChanged(object sender, WatchedAttributesEventArgs e) {
            using (TraceTopics.Interactions.scope()) {
                StopClassificationWatches();
                ResetCallList();
                StartClassificationWatches();
            } 
        }

        #region IDisposable Members

        /// <summary>
        /// Undoes the constructor's and StartWatches' subscriptions and stops all watches. It
        /// leaves the call list as it is and raises no events.
        /// </summary>
        public void Dispose() {
            using (TraceTopics.Interactions.scope()) {
                try {
                    _classificationRights.WatchedAttributesChanged -= ClassificationListChanged;

                    if (_classificationRights.IsWatching())
                        _classificationRights.StopWatching();

                    StopClassificationWatches();

                    Desktop.ConnManager.IceLibSession.ConnectionStateChanged -= ConnectionStateChanged;
                }
                catch (Exception e) {
                    TraceTopics.Interactions.exception(e);
                }
            }
        }
        #endregion
    }
}
