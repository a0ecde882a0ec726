/*
 * A single shared object watches the queues listed in MonitoredQueuesData and turns the
 * connection's queue and conference callbacks into higher-level events for the desktop UI. When
 * the configured list changes, and on every new connection, the registered queues are reconciled
 * with that list: active queues get a watch and alerting set up, and missing or inactive ones are
 * torn down. Each added or modified interaction goes through NewNotification, which records it in
 * per-category lists (mine, outbound, inbound, alerting) and raises the matching events. Removals
 * stop alerting and raise a removal event only once no other queue still holds the interaction.
 * Each category list is locked on itself; ConnDown and ConnKilled empty them, and ConnKilled also
 * forgets the registered queues.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;

using Thread = System.Threading.Thread;
using System.Collections;
using System.Threading;

using PELMEDEX.IceLib.Configuration;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Directories;

using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Docking;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.Windows.Forms;

using System.Runtime.CompilerServices;
using PELMEDEX.IceLib.People;

namespace PELMEDEX.ThinClient.Desktop
{
    public sealed class MonitoredQueuesEvents : IQueueWatchCallback, IConnManagerCallback
	{
		#region Private (static) members

		/// <summary>
		/// Created on first access to Instance and kept for the life of the process.
		/// </summary>
		private static MonitoredQueuesEvents _instance = null;

		/// <summary>
		/// Attributes this class needs on every watched queue. IntcHelpers.AddNecessaryAttributes
		/// extends them before each QueueStartWatch call.
		/// </summary>
		private static readonly string[] MonitoredAttributes =
            new string[] { "Eic_AlertSound", "Eic_ClientMsg", "Eic_PopApplication" };

		#endregion Private (static) members

		#region Private members

        /// <summary>
        /// Used only to build _userStatusList, which StartAlerting reads to find out whether the
        /// current user is in a do-not-disturb status.
        /// </summary>
        private PeopleManager _peopleManager = null;
        private UserStatusList _userStatusList = null;

		public const string UNKNOWN_SCOPED_QUEUE_NAME = "";
		/// <summary>
		/// Queue of the current selection. SelectInteraction resets it to UNKNOWN_SCOPED_QUEUE_NAME
		/// when no queue is given.
		/// </summary>
		private string _scopedQueueName = UNKNOWN_SCOPED_QUEUE_NAME;

		/// <summary>
		/// Written only inside a lock on _selectedSyncObject, on the UI thread, by
		/// SelectInteraction.
		/// </summary>
		private Interaction _intcSelected = null;
		private object _selectedSyncObject = new object();

		/// <summary>
		/// Call in my own queue whose Eic_State is "C". NewConnectedCall sets it, and sets it to
		/// null when that call leaves the state or is removed.
		/// </summary>
		private Interaction _intcConnectedCall;

		/// <summary>
		/// Registered queues keyed by scoped queue name. The true argument makes keys
		/// case-insensitive, matching the case-insensitive String.Compare used everywhere else on
		/// queue names.
		/// </summary>
		private HybridDictionary _CurrentlyMonitoredQueues =
			new HybridDictionary(true);

		/// <summary>
		/// Set by NewConn to the current user's system queue. IsMyInteractions compares queue names
		/// against it.
		/// </summary>
		private String _strMyInteractionsQueue;
		/// <summary>
		/// Each list holds MonitoredInteraction entries, so one interaction can appear once per
		/// queue it was reported on. Contains and Remove match on interaction plus case-insensitive
		/// queue name.
		/// </summary>
		private ArrayList _arrMyInteractions = new ArrayList();
		private ArrayList _arrInboundInterations = new ArrayList();
		private ArrayList _arrAlertingInterations = new ArrayList();
		private ArrayList _arrAlertingWorkItems = new ArrayList();
		private ArrayList _arrOutboundInterations = new ArrayList();

		#endregion

		#region Constructor

		/// <summary>
		/// Instance constructor
		/// </summary>
		private MonitoredQueuesEvents()
		{
			TraceTopics.Desktop.verbose("new MonitoredQueuesEvents");

            // Requires ConnManager.IceLibSession to exist when Instance is first read, because the
            // constructor runs from there.
            _peopleManager = PeopleManager.GetInstance(ConnManager.IceLibSession);
            _userStatusList = new UserStatusList(_peopleManager);
		}

		private static void CreateInstance()
		{
			// Only the first call constructs anything; later calls do nothing, so the Instance
			// getter can call this on every read.
			if (_instance is null)
			{
				using (ScopeTrace scope = TraceTopics.Desktop.scope("MonitoredQueuesEvents.CreateInstance"))
				{
					_instance = new MonitoredQueuesEvents();

					if (!(_instance is null))
					{
						TraceTopics.Desktop.verbose("Subscribing for ConnManager callbacks.");
						// From here on, every change to the configured queue list and every
						// connection callback reaches this object and triggers
						// ReconcileMonitoredQueueLists or the Conn* handlers.
						MonitoredQueuesData.Instance.ArrayChanged += _instance.MonitoredQueuesData_ArrayChanged;
						ConnManager.Subscribe(_instance);
					}
					else
					{
						TraceTopics.Desktop.error("Unable to create static instance.");
					}
				}
			}
		}

		#endregion

		#region Properties (instance)

		/// <summary>
		/// MonitoredQueuesEvents instance (the only one we'll ever need).
		/// </summary>
		public static MonitoredQueuesEvents Instance
		{
			get
			{
				CreateInstance();
				return _instance;
			}
		}

		#endregion

		#region Events

		public delegate void MonitoredQueueAlertingEventHandler(object sender, MonitoredQueueAlertingEventArgs e);
		public event MonitoredQueueAlertingEventHandler OnInteractionAlerting;
		
		/// <summary>
		/// Handlers of this type receive the interaction itself as the sender and EventArgs.Empty.
		/// The alerting, state-changed and selection events instead pass this object and a
		/// MonitoredQueueAlertingEventArgs.
		/// </summary>
		public delegate void MonitoredQueueEventHandler(Interaction intc, EventArgs e);
		public event MonitoredQueueEventHandler OnInteractionStoppedAlerting;
		public event MonitoredQueueEventHandler OnNewOutboundInteraction;
		public event MonitoredQueueEventHandler OnUpdatedOutboundInteraction;
		public event MonitoredQueueEventHandler OnUpdatedInboundInteraction;
		public event MonitoredQueueEventHandler OnInteractionRemoved;
		public event MonitoredQueueEventHandler OnConnectedCall;

		public event MonitoredQueueAlertingEventHandler OnStateChanged;

		public event MonitoredQueueAlertingEventHandler OnSelectedInteractionChanged;

		/// <summary>
		/// Requires a queue but allows a null interaction, so a selection cleared with a queue
		/// still carries that queue.
		/// </summary>
		public class MonitoredQueueAlertingEventArgs : EventArgs
		{
			private Interaction _Interaction;
			private MonitoredQueue _MonitoredQueue;

			public MonitoredQueueAlertingEventArgs(Interaction interaction, MonitoredQueue monitoredQueue)
			{
				if (monitoredQueue is null)
					throw new ArgumentNullException("monitoredQueue");
				_Interaction = interaction;
				_MonitoredQueue = monitoredQueue;
			}

			public Interaction Interaction
			{
				get { return _Interaction; }
			}

			public MonitoredQueue MonitoredQueue
			{
				get { return _MonitoredQueue; }
			}
		}

		#endregion

		#region Private classes

		/// <summary>
		/// Registration record kept in _CurrentlyMonitoredQueues. RingPhoneEnabled remembers the
		/// ring-phone flag last sent to the server, so UpdateMonitoredQueue only calls
		/// QueueSetAlerting when the queue's flag differs from it.
		/// </summary>
		private class MonitoredQueueData
		{
			private MonitoredQueue _MonitoredQueue;
			private bool _RingPhoneEnabled = false;

			public MonitoredQueueData(MonitoredQueue monitoredQueue)
			{
				_MonitoredQueue = monitoredQueue;
			}

			public MonitoredQueue MonitoredQueue
			{
				get { return _MonitoredQueue; }
			}

			public bool RingPhoneEnabled
			{
				get { return _RingPhoneEnabled; }
				set { _RingPhoneEnabled = value; }
			}
		}

		/// <summary>
		/// Pairs an interaction with the queue it was reported on. The same call seen on two queues
		/// yields two distinct entries.
		/// </summary>
		public class MonitoredInteraction
		{
			private Interaction _interaction = null;
			private string _scopedQueueName = null;

			public MonitoredInteraction(Interaction interaction, string scopedQueueName)
			{
				_interaction = interaction;
				_scopedQueueName = scopedQueueName;
			}

			public string ScopedQueueName
			{
				get { return _scopedQueueName; }
			}

			public Interaction Interaction
			{
				get { return _interaction; }
			}

			/// <summary>
			/// Equal only when both wrap equal interactions and the queue names match ignoring
			/// case. A wrapper around a null interaction equals nothing, not even itself.
			/// </summary>
			public override bool Equals(object obj)
			{
				if (ReferenceEquals(_interaction, null) ||
					ReferenceEquals(obj, null))
				{
					return false;
				}
				if (obj is MonitoredInteraction)
				{
					MonitoredInteraction mi = obj as MonitoredInteraction;
					if (_interaction.Equals(mi._interaction) &&
						String.Compare(_scopedQueueName, mi._scopedQueueName, true) == 0)
					{
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Hashes the interaction alone. This agrees with Equals, since equal entries always
			/// share an interaction.
			/// </summary>
			public override int GetHashCode()
			{
				return _interaction.GetHashCode();
			}
		}

		private class StartAlertingParameters
		{
			public Interaction Interaction;
			public string ScopedQueueName;

			public StartAlertingParameters(Interaction interaction, string scopedQueueName)
			{
				Interaction = interaction;
				ScopedQueueName = scopedQueueName;
			}
		}

		/// <summary>
		/// Carries the interaction and queue name through ThreadPool.QueueUserWorkItem into
		/// StartAlertingAsync.
		/// </summary>
		private class StartAlertingData
		{
			public Interaction Interaction;
			public string ScopedQueueName;

			public StartAlertingData(Interaction interaction, string scopedQueueName)
			{
				Interaction = interaction;
				ScopedQueueName = scopedQueueName;
			}
		}

		#endregion

		#region SelectInteraction and SelectedInteraction

		/// <summary>
		/// The currently selected interaction or null if none is selected.
		/// </summary>
		public Interaction SelectedInteraction
		{
			get
			{
				return _intcSelected;
			}
		}

		/// <summary>
		/// Queue of the selected interaction as recorded by the last SelectInteraction call that
		/// changed the selection.
		/// </summary>
		public string ScopedQueueName
		{
			get
			{
				return _scopedQueueName;
			}
		}

		/// <summary>
		/// Set/unset the current selected interaction.
		/// </summary>
		public void SelectInteraction(Interaction intc)
		{
			SelectInteraction(intc, null);
		}

		/// <summary>
		/// Set/unset the current selected interaction.
		/// </summary>
		public void SelectInteraction(Interaction intc, MonitoredQueue monitoredQueue)
		{
			using (ScopeTrace scope = TraceTopics.Desktop.scope())
			{
				// Called off the UI thread, the call re-posts itself to PrimeForm.Form and blocks
				// in EndInvoke until the UI thread has run it. State therefore changes only on the
				// UI thread, and the caller returns after the change.
				if (PrimeForm.Form.InvokeRequired)
				{
					MethodInvoker invoker = delegate() { SelectInteraction(intc, monitoredQueue); };
					TraceTopics.Desktop.note("Invoking SelectInteraction onto UI thread.");
					IAsyncResult e = PrimeForm.Form.BeginInvoke(invoker);
					TraceTopics.Desktop.verbose("Waiting for SelectInteraction to complete on UI thread...");
					PrimeForm.Form.EndInvoke(e);
					TraceTopics.Desktop.verbose("SelectInteraction completed on UI thread.");
					return;
				}

				// Reselecting the same object does nothing. In particular, a different queue for
				// the same interaction neither updates _scopedQueueName nor raises the event.
				if (!ReferenceEquals(_intcSelected, intc))
				{
					lock (_selectedSyncObject)
					{
						_intcSelected = intc;
						_scopedQueueName = (monitoredQueue is null) ? UNKNOWN_SCOPED_QUEUE_NAME : monitoredQueue.ScopedQueueName;
						// With no queue supplied, the selection still changes but no
						// OnSelectedInteractionChanged handler runs, because the event args
						// require a queue.
						if (!(OnSelectedInteractionChanged is null) && !(monitoredQueue is null))
						{
							Delegate[] dels = OnSelectedInteractionChanged.GetInvocationList();
							MonitoredQueueAlertingEventArgs args = new MonitoredQueueAlertingEventArgs(_intcSelected, monitoredQueue);
							this.InvokeEventControlled("MonitoredQueuesEvents SelectectInteraction", dels, new object[] { this, args });

						}
					}
				}
			}
		}

		#endregion

		#region Monitored queues

		/// <summary>
		/// Does nothing when the connection is down or the name is already registered, so calling
		/// it again for a registered queue is harmless. Example: registering "Sales" twice leaves
		/// one entry and starts one watch.
		/// </summary>
		private void RegisterMonitoredQueue(MonitoredQueue monitoredQueue)
		{
			using (ScopeTrace scope = TraceTopics.Desktop.scope("MonitoredQueuesEvents.RegisterMonitoredQueue"))
			{
				lock (_CurrentlyMonitoredQueues)
				{
					TraceTopics.Desktop.note("queue:{}, ringPhone:{}", monitoredQueue.ScopedQueueName, monitoredQueue.RingPhone);

					if (ConnManager.Up && !_CurrentlyMonitoredQueues.Contains(monitoredQueue.ScopedQueueName))
					{
						MonitoredQueueData monitoredQueueData = new MonitoredQueueData(monitoredQueue);

						// MonitoredQueue instance events.
						if (monitoredQueue.QueueType != MonitoredQueueType.System)
						{
							// System queues get no ring-phone handling. They are neither
							// subscribed here nor passed to QueueSetAlerting below.
							monitoredQueue.RingPhoneChanged += monitoredQueue_RingPhoneChanged;
						}

						// When the connection is down the queue is not recorded, so a later
						// NewConn reconcile registers it and starts its watch.
						if (ConnManager.Up)
						{
							// Add monitored attributes (if not already specified).
							string[] attributesWithThingsWeNeed = IntcHelpers.AddNecessaryAttributes(MonitoredAttributes);

							// Start watching events.
							ConnManager.Queue.QueueStartWatch(this,
								monitoredQueue.ScopedQueueName, attributesWithThingsWeNeed);

							if (monitoredQueue.QueueType != MonitoredQueueType.System)
							{
								// Update client's ring phone state (based on ring-phone-enabled attribute).
								monitoredQueueData.RingPhoneEnabled = monitoredQueue.RingPhone;
								// The third argument is the inverse of the ring-phone flag.
								// UpdateMonitoredQueue and UnregisterMonitoredQueue call
								// QueueSetAlerting with the same argument pattern.
								ConnManager.Queue.QueueSetAlerting(monitoredQueue.ScopedQueueName, true, !monitoredQueueData.RingPhoneEnabled);
							}
						}

						// Track monitored queues.
						_CurrentlyMonitoredQueues[monitoredQueue.ScopedQueueName] = monitoredQueueData;
					}
				}
			}
		}

		/// <summary>
		/// Unknown names are ignored. StopAlerting(scopedQueueName) runs while the dictionary lock
		/// is held, so the alerting lists are locked inside it.
		/// </summary>
		private void UnregisterMonitoredQueue(string scopedQueueName)
		{
			using (ScopeTrace scope = TraceTopics.Desktop.scope("MonitoredQueuesEvents.UnregisterMonitoredQueue: {}", scopedQueueName))
			{
				lock (_CurrentlyMonitoredQueues)
				{
					if (_CurrentlyMonitoredQueues.Contains(scopedQueueName))
					{
						// Remove from monitored queues
						MonitoredQueueData monitoredQueueData = _CurrentlyMonitoredQueues[scopedQueueName] as MonitoredQueueData;
						MonitoredQueue monitoredQueue = monitoredQueueData.MonitoredQueue;
						if (monitoredQueue.QueueType != MonitoredQueueType.System)
						{
							// Unregister for events
							monitoredQueue.RingPhoneChanged -= monitoredQueue_RingPhoneChanged;
						}

						// With the connection down only local state is dropped, and
						// RingPhoneEnabled keeps its last value on the discarded record.
						if (ConnManager.Up)
						{
							// Stop watching
							ConnManager.Queue.QueueStopWatch(this, scopedQueueName);

							// Turn off ring phone
							ConnManager.Queue.QueueSetAlerting(scopedQueueName, false, true);
							monitoredQueueData.RingPhoneEnabled = false;
						}

						// Remove monitor
						_CurrentlyMonitoredQueues.Remove(scopedQueueName);

						// Stop alerting for the queue's interactions
						StopAlerting(scopedQueueName);
					}
				}
			}
		}

		/// <summary>
		/// Queues not yet registered are ignored. Their ring-phone state is applied when
		/// RegisterMonitoredQueue runs.
		/// </summary>
		private void UpdateMonitoredQueue(MonitoredQueue monitoredQueue)
		{
			using (ScopeTrace scope = TraceTopics.Desktop.scope("MonitoredQueuesEvents.UpdateMonitoredQueue"))
			{
				lock (_CurrentlyMonitoredQueues)
				{
					TraceTopics.Desktop.note("queue:{}, ringPhone:{}", monitoredQueue.ScopedQueueName, monitoredQueue.RingPhone);

					// If we already know about this queue
					if (_CurrentlyMonitoredQueues.Contains(monitoredQueue.ScopedQueueName))
					{
						MonitoredQueueData monitoredQueueData = _CurrentlyMonitoredQueues[monitoredQueue.ScopedQueueName] as MonitoredQueueData;
						if (monitoredQueue.QueueType != MonitoredQueueType.System)
						{
							// The server is only told when the flag actually differs. When the
							// connection is down the stored flag stays stale, so the next change
							// is still detected.
							if (monitoredQueueData.RingPhoneEnabled != monitoredQueue.RingPhone)
							{
								if (ConnManager.Up)
								{
									// Update client's ring phone state (based on ring-phone-enabled attribute).
									monitoredQueueData.RingPhoneEnabled = monitoredQueue.RingPhone;
									ConnManager.Queue.QueueSetAlerting(monitoredQueue.ScopedQueueName, true, !monitoredQueueData.RingPhoneEnabled);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Raised by a registered non-system queue. Anything that is not a MonitoredQueue is
		/// ignored.
		/// </summary>
		private void monitoredQueue_RingPhoneChanged(object sender, EventArgs e)
		{
			MonitoredQueue monitoredQueue = sender as MonitoredQueue;
			if (!(monitoredQueue is null))
			{
				this.UpdateMonitoredQueue(monitoredQueue);
			}
		}

		#endregion

		#region New Interaction Notification

		/// <summary>
		/// Routes a conference member to the updated-outbound or updated-inbound event by its
		/// direction. It touches no list and raises no new or alerting events.
		/// </summary>
		private void ConferenceItemChangedNotification(Interaction interaction, string scopedQueueName)
		{
			IntcHelpers intcHelp = new IntcHelpers(ConnManager.Interactions);

			if (IntcHelpers.InteractionDirection.eOutgoing == intcHelp.Direction(interaction))
			{
				this.UpdatedOutboundInteractionEvent(interaction);
			}
			else if (IntcHelpers.InteractionDirection.eIncoming == intcHelp.Direction(interaction))
			{
				this.UpdatedInboundInteractionEvent(interaction);
			}
		}

		// Check for and process any other interactions OR alerting
		private void NewNotification(Interaction interaction, string scopedQueueName, params string[] changedAttributeNames)
		{
			// Are these my interactions?  if so, they are important
			this.CheckForMyInteractions(interaction, scopedQueueName);

			// Work items skip the connected-call, outbound and inbound checks and only get
			// alerting and state-change handling.
			if (IsWorkItemInteraction(interaction))
			{
				this.CheckAlertingInteraction(interaction, scopedQueueName, changedAttributeNames);
				this.CheckStateChanged(interaction, scopedQueueName, changedAttributeNames);
				return;
			}
			this.CheckForConnectedCalls(interaction, scopedQueueName, changedAttributeNames);
			this.CheckOutboundInteraction(interaction, scopedQueueName);
			this.CheckAlertingInteraction(interaction, scopedQueueName, changedAttributeNames);
			this.CheckInboundInteraction(interaction, scopedQueueName);
			this.CheckStateChanged(interaction, scopedQueueName, changedAttributeNames);
		}

		/// <summary>
		/// The current interactions connected to myself
		/// </summary>
		public Interaction[] MyInteractions
		{
			// Returns a fresh array copied under the list lock, so callers can iterate it freely.
			// If copying throws, the exception is traced and the array created so far is returned.
			get
			{
				Interaction[] intc = new Interaction[0];

				try
				{
					lock (_arrMyInteractions)
					{
						intc = new Interaction[_arrMyInteractions.Count];
						for (int i = 0; i < _arrMyInteractions.Count; i++)
						{
							MonitoredInteraction mi = _arrMyInteractions[i] as MonitoredInteraction;
							intc[i] = mi.Interaction;
						}
					}
				}
				catch (Exception e)
				{
					TraceTopics.Desktop.exception(e, "MonitoredQueuesEvents.MyInteractions");
				}
				return intc;
			}
		}

		/// <summary>
		/// Returns true only when the pair was newly added. Queues other than the user's own are
		/// ignored.
		/// </summary>
		private bool CheckForMyInteractions(Interaction interaction, string scopedQueueName)
		{
			if (!IsMyInteractions(scopedQueueName))
				return false;

			using (ScopeTrace scope = TraceTopics.Desktop.scope("MonitoredQueuesEvents.CheckForMyInteractions"))
			{
				bool blnNewInteraction = false;

				try
				{
					lock (_arrMyInteractions)
					{
						// A new wrapper is enough for the lookup because Contains uses
						// MonitoredInteraction.Equals, not reference identity.
						MonitoredInteraction intcNew = new MonitoredInteraction(interaction, scopedQueueName);
						if (!_arrMyInteractions.Contains(intcNew))
						{
							blnNewInteraction = true;
							_arrMyInteractions.Add(intcNew);

							TraceTopics.Desktop.verbose("Adding new intc:{}", interaction);
						}
					}
				}
				catch (Exception e)
				{
					TraceTopics.Desktop.exception(e);
				}

				return blnNewInteraction;
			}
		}

		/// <summary>
		/// Uses ConnManager.Session here, while the other helpers are built from
		/// ConnManager.Interactions.
		/// </summary>
		private bool IsWorkItemInteraction(Interaction myInteraction)
		{
			bool isWorkItem = false;

			PELMEDEX.ThinClient.ClientLib.Session session = ConnManager.Session;
			IntcHelpers intcHelp = new IntcHelpers(session);

			if (true == intcHelp.IsWorkItem(myInteraction))
			{
				isWorkItem = true;
			}

			return isWorkItem;
		}

		public Interaction ConnectedCall
		{
			get { return _intcConnectedCall; }
		}

		/// <summary>
		/// Check for connected call events
		/// </summary>
		private void CheckForConnectedCalls(Interaction interaction, string scopedQueueName, params string[] changedAttributeNames)
		{
			// Check for/update connected calls:
			// - must be a call
			// - must be connected to me
			// - state must have changed (drop, conference, transfer, etc...)
			// - may not be conference or transfer visit
			if (!IsMyInteractions(scopedQueueName))
				return;

			// state must have changed
			if (changedAttributeNames is null)
				return;
			// Only an Eic_State change counts. A null list returns above. An empty list, as passed
			// by ConnUp's replay, returns here.
			bool found = false;
			foreach (string name in changedAttributeNames)
			{
				if (name == "Eic_State")
				{
					found = true;
					break;
				}
			}
			if (found == false)
				return;

			IntcHelpers helpers = new IntcHelpers(ConnManager.Interactions);

			// must be a call
			if (!helpers.IsCall(interaction))
				return;

			// my interaction
			// Is this interaction connected to me?
			string userState;
			if (ConnManager.Interactions.QueryWatchedAttribute(interaction, "Eic_State", out userState))
			{
				// "C" is the connected state. Example: my call moves to "C" and becomes
				// _intcConnectedCall with one OnConnectedCall. A later state change to anything
				// else clears it with a second OnConnectedCall carrying null.
				if (userState == "C")
				{
					// connected
					if (!ReferenceEquals(interaction, _intcConnectedCall))
					{
						this.NewConnectedCall(interaction);
					}
					return;
				}
			}

			// not connected
			if (ReferenceEquals(interaction, _intcConnectedCall))
			{
				// not connected, but it was
				this.NewConnectedCall(null);
			}

		}

		/// <summary>
		/// Broadcast that a new connected call has arrived.
		/// </summary>
		/// <param name="interaction"></param>
		private void NewConnectedCall(Interaction interaction)
		{
			// The field is updated before handlers run, so ConnectedCall already returns the new
			// value inside an OnConnectedCall handler.
			_intcConnectedCall = interaction;

			using (ScopeTrace scope = TraceTopics.Desktop.scope("MonitoredQueuesEvents.NewConnectedCall"))
			{
				try
				{
					// Only fire event if there are listeners
					if (!(OnConnectedCall is null))
					{
						Delegate[] dels = OnConnectedCall.GetInvocationList();
						EventArgs args = EventArgs.Empty;
						this.InvokeEventControlled("MonitoredQueuesEvents OnConnectedCall", dels, new object[] { interaction, args });
					}
				}
				catch (Exception e)
				{
					TraceTopics.Desktop.exception(e);
				}
			}
		}

		/// <summary>
		/// Checks the inbound queue
		/// </summary>
		private void CheckInboundInteraction(Interaction interaction, string scopedQueueName)
		{
			if (!ConnManager.Up)
				return;

			using (ScopeTrace scope = TraceTopics.Desktop.scope("MonitoredQueuesEvents.CheckInboundInteraction"))
			{
				try
				{
					IntcHelpers helper = new IntcHelpers(ConnManager.Interactions);
					// Every sighting of an incoming interaction raises
					// OnUpdatedInboundInteraction, whether or not it was already listed. Only the
					// list insertion is deduplicated.
					if (IntcHelpers.InteractionDirection.eIncoming == helper.Direction(interaction))
					{
						lock (_arrInboundInterations)
						{
							MonitoredInteraction intcNew = new MonitoredInteraction(interaction, scopedQueueName);
							if (!_arrInboundInterations.Contains(intcNew))
							{
								_arrInboundInterations.Add(intcNew);
							}
						}
						this.UpdatedInboundInteractionEvent(interaction);
					}
				}
				catch (Exception e)
				{
					TraceTopics.Desktop.exception(e);
				}
			}
		}

		private void UpdatedInboundInteractionEvent(Interaction interaction)
		{
			using (ScopeTrace scope = TraceTopics.Desktop.scope("MonitoredQueuesEvents.UpdatedInboundInteractionEvent"))
			{
				try
				{
					// Only fire event if there are listeners
					if (!(OnUpdatedInboundInteraction is null))
					{
						Delegate[] dels = OnUpdatedInboundInteraction.GetInvocationList();
						EventArgs args = EventArgs.Empty;
						this.InvokeEventControlled("MonitoredQueuesEvents OnUpdatedInboundInteraction", dels, new object[] { interaction, args });
					}
				}
				catch (Exception e)
				{
					TraceTopics.Desktop.exception(e);
				}
			}
		}

		/// <summary>
		/// Both properties hand out the live lists that this class also locks and changes from pool
		/// threads.
		/// </summary>
		public ArrayList AlertingInteractions
		{
			get { return _arrAlertingInterations; }
		}

		public ArrayList AlertingWorkItems
		{
			get { return _arrAlertingWorkItems; }
		}

		/// <summary>
		/// Is this interaction alerting?
		/// Fire an event
		/// </summary>
		/// <param name="interaction"></param>
		private void CheckAlertingInteraction(Interaction interaction, string scopedQueueName, params string[] changedAttributeNames)
		{
			// Non-call interactions from queues other than my own stop at the filter just below. A
			// null attribute list skips the Eic_State test, while an empty one returns.
			if (!ConnManager.Up)
				return;

			IntcHelpers helper = new IntcHelpers(ConnManager.Interactions);

			// Alerting events must be in MonitoredQueues
			if (!IsMyInteractions(scopedQueueName) && !helper.IsCall(interaction))
				return;

			// state must have changed
			if (changedAttributeNames != null)
			{
				bool found = false;
				foreach (string name in changedAttributeNames)
				{
					if (name == "Eic_State")
						found = true;
				}
				if (found == false)
					return;
			}

			lock (_arrAlertingInterations)
			{
				// An alerting interaction is handed to a pool thread. A non-alerting one is
				// removed synchronously under this same lock.
				if (helper.IsAlerting(interaction))
				{
					// Start alerting event asynchronously. If we're noop'ing (because we're already
					// alerting the interaction), we don't want to artifially inflate the worker pool
					// to do nothing - hence the async QueueUserWorkItem().
					TraceTopics.Desktop.status("Calling StartAlerting on worker pool thread: intc {}, queue {}",
						interaction, scopedQueueName);
					ThreadPool.QueueUserWorkItem(StartAlertingAsync, new StartAlertingData(interaction, scopedQueueName));
				}
				else
				{
					StopAlerting(interaction, scopedQueueName);
				}
			}
		}

		/// <summary>
		/// Runs on a pool thread. Any state that is not StartAlertingData is ignored.
		/// </summary>
		private void StartAlertingAsync(object userState)
		{
			StartAlertingData queueaudata = userState as StartAlertingData;
			if (queueaudata != null)
			{
				StartAlerting(queueaudata.Interaction, queueaudata.ScopedQueueName);
			}
		}

		private void StartAlerting(Interaction interaction, string scopedQueueName)
		{
			lock (_arrAlertingInterations)
			{
				using (ScopeTrace scope = TraceTopics.Desktop.scope("MonitoredQueuesEvents.StartAlerting"))
				{
					TraceTopics.Desktop.note("StartAlerting: intc {}, queue {}", interaction, scopedQueueName);

					IntcHelpers helper = new IntcHelpers(ConnManager.Interactions);

					// Check if we already know about the alerting item
					bool alertingornot = false;
					// alertingornot becomes true when the interaction already alerts from any
					// queue. A second queue's copy is then recorded without raising
					// OnInteractionAlerting again.
					foreach (MonitoredInteraction intcteract in _arrAlertingInterations)
					{
						if (intcteract.Interaction.Equals(interaction))
						{
							alertingornot = true;
						}
					}

					// The pair is recorded even when no event is raised below (DND, or an
					// unregistered queue), so a later StopAlerting still finds it and raises the
					// stopped event.
					MonitoredInteraction intcNew = new MonitoredInteraction(interaction, scopedQueueName);
					if (!_arrAlertingInterations.Contains(intcNew))
					{
						_arrAlertingInterations.Add(intcNew);
						if (true == helper.IsWorkItem(interaction))
						{
							lock (_arrAlertingWorkItems.SyncRoot)
							{
								_arrAlertingWorkItems.Add(intcNew);
							}
						}
					}

					// If the status lookup throws, UsersStatus stays false and alerting goes
					// ahead.
					bool UsersStatus = false;
					try
					{
                        // Watches only the current user, reads that status, and stops watching at
                        // once. This runs on each StartAlerting call.
                        _userStatusList.StartWatching(new[] { ConnManager.User });
                        UserStatus userStatus = _userStatusList[ConnManager.User];
                        _userStatusList.StopWatching();

						// Is the user's status a DND status?
						if (userStatus.StatusMessageDetails.IsDoNotDisturbStatus)
						{
							UsersStatus = true;
						}
					}
					catch (Exception e)
					{
						TraceTopics.Desktop.warning("Error received while determining if user's status is a DND status: {}", e.Message);
					}

					if (UsersStatus && !alertingornot)
					{
						TraceTopics.Desktop.note("intc:{} should alert but won't because the user is in a DND status", interaction);
					}

					// Handlers run only for the first queue to alert this interaction, and only
					// when the user is not in do-not-disturb.
					if (!alertingornot && !UsersStatus)
					{
						try
						{
							if (!(OnInteractionAlerting is null))
							{
								bool queueactive = false;
								MonitoredQueue[] monitoredQueuesarray = MonitoredQueuesData.Instance.GetMonitoredQueues();
								MonitoredQueue monitoredQueue = null;
								foreach (MonitoredQueue monitoredQueuetmp in monitoredQueuesarray)
								{
									// queueactive only selects which trace message is written
									// below. Whether the event fires depends solely on finding the
									// queue in _CurrentlyMonitoredQueues.
									if (String.Compare(scopedQueueName, monitoredQueuetmp.ScopedQueueName, true) == 0)
									{
										queueactive = true;
									}
								}

								foreach (DictionaryEntry de in _CurrentlyMonitoredQueues)
								{
									string skey = de.Key as string;
									if (String.Compare(scopedQueueName, skey, true) == 0)
									{
										MonitoredQueueData monitoredQueueData = de.Value as MonitoredQueueData;
										monitoredQueue = monitoredQueueData.MonitoredQueue;
									}
								}

								// Configured but not registered, for example while the connection
								// is down, means no event. The return leaves the lock and scope
								// normally.
								if (monitoredQueue is null)
								{
									if (queueactive)
									{
										TraceTopics.Desktop.verbose("MonitoredQueuesData.Instance.MonitoredQueue has [{}], but _CurrentlyMonitoredQueues does not have [{}]. Not alerting.",
																	scopedQueueName,
																	scopedQueueName);
									}
									else
									{
										TraceTopics.Desktop.verbose("MonitoredQueuesData.Instance.MonitoredQueue & _CurrentlyMonitoredQueues does not have [{}]. Not alerting.",
																	scopedQueueName);
									}
									return;

								}

								Delegate[] dels = OnInteractionAlerting.GetInvocationList();
								MonitoredQueueAlertingEventArgs args = new MonitoredQueueAlertingEventArgs(interaction, monitoredQueue);
								this.InvokeEventControlled("MonitoredQueuesEvents OnInteractionAlerting", dels, new object[] { this, args });
							}
						}
						catch (Exception e)
						{
							TraceTopics.Desktop.exception(e);
						}
					}
				}
			}
		}

		private void StopAlerting(Interaction interaction, string scopedQueueName)
		{
			IntcHelpers helper = new IntcHelpers(ConnManager.Interactions);

			bool intcFound = false;

			lock (_arrAlertingInterations)
			{
				// Walks backwards so RemoveAt does not shift entries still to be visited. Every
				// queue's copy of the interaction is removed, whichever queue reported it.
				for (int i = _arrAlertingInterations.Count - 1; i >= 0; i--)
				{
					MonitoredInteraction mi = _arrAlertingInterations[i] as MonitoredInteraction;
					if (mi != null)
					{
						if (mi.Interaction.Equals(interaction))
						{
							_arrAlertingInterations.RemoveAt(i);
							intcFound = true;
						}
					}
				}
			}

			// Work-item entries are matched on the interaction alone, so all of its copies go.
			if (helper.IsWorkItem(interaction))
			{
				lock (_arrAlertingWorkItems.SyncRoot)
				{
					for (int i = _arrAlertingWorkItems.Count - 1; i >= 0; i--)
					{
						MonitoredInteraction mi = _arrAlertingWorkItems[i] as MonitoredInteraction;
						if (mi != null)
						{
							if (mi.Interaction.Equals(interaction))
							{
								_arrAlertingWorkItems.RemoveAt(i);
							}
						}
					}
				}
			}

			// Only call event if the interaction was being alerted
			if (intcFound)
			{
				// interaction is no longer alerting
				InvokeStopAlertingEvent(interaction);
			}
		}

		/// <summary>
		/// Used when a queue is unregistered. It removes that queue's entries and raises the
		/// stopped event only for interactions left alerting on no other queue.
		/// </summary>
		private void StopAlerting(string scopedQueueName)
		{
			ArrayList stopintclist = new ArrayList();

			lock (_arrAlertingInterations)
			{
				for (int i = _arrAlertingInterations.Count - 1; i >= 0; i--)
				{
					MonitoredInteraction mi = _arrAlertingInterations[i] as MonitoredInteraction;
					if (mi != null)
					{
						if (String.Compare(mi.ScopedQueueName, scopedQueueName, true) == 0)
						{
							// An interaction can appear only once per queue, but the Contains
							// check keeps stopintclist unique anyway.
							if (!stopintclist.Contains(mi.Interaction))
								stopintclist.Add(mi.Interaction);
							_arrAlertingInterations.RemoveAt(i);
						}
					}
				}
			}

			lock (_arrAlertingWorkItems.SyncRoot)
			{
				for (int i = _arrAlertingWorkItems.Count - 1; i >= 0; i--)
				{
					MonitoredInteraction mi = _arrAlertingWorkItems[i] as MonitoredInteraction;
					if (mi != null)
					{
						if (String.Compare(mi.ScopedQueueName, scopedQueueName, true) == 0)
						{
							_arrAlertingWorkItems.RemoveAt(i);
						}
					}
				}
			}

			// Only call event if the interaction was being alerted
			foreach (Interaction tmpinteraction in stopintclist)
			{
				// This scan runs after the lock is released. Example: X alerts on queues A and B,
				// and A is unregistered; the B entry remains, shouldfire is true, and no stopped
				// event is raised.
				bool shouldfire = false;
				foreach (MonitoredInteraction intcteract in _arrAlertingInterations)
				{
					if (intcteract.Interaction.Equals(tmpinteraction))
					{
						shouldfire = true;
						break;
					}
				}

				if (!shouldfire)
				{
					// interaction is no longer alerting
					InvokeStopAlertingEvent(tmpinteraction);
				}
			}
		}

		private void InvokeStopAlertingEvent(Interaction interaction)
		{
			using (ScopeTrace scope = TraceTopics.Desktop.scope("MonitoredQueuesEvents.InvokeStopAlertingEvent"))
			{
				try
				{
					// Only fire event if there are listeners
					if (!(OnInteractionStoppedAlerting is null))
					{
						// GetInvocationList takes a snapshot, so handlers added or removed during
						// the loop do not affect this raise. The same holds for every event in
						// this class.
						Delegate[] dels = OnInteractionStoppedAlerting.GetInvocationList();
						EventArgs args = EventArgs.Empty;
						this.InvokeEventControlled("MonitoredQueuesEvents StopAlerting", dels, new object[] { interaction, args });
					}
				}
				catch (Exception e)
				{
					TraceTopics.Desktop.exception(e);
				}
			}
		}

		/// <summary>
		/// Detect if the THE STATE of an alerting interaction changes
		/// THIS IS ONLY FOR THE ITEMS IN THE MONITORED QUEUES, NOT THE ITEMS "ASSOCIATED" WITH MY INTERACTIONS etc...
		/// </summary>
		/// <param name="interaction"></param>
		private void CheckStateChanged(Interaction interaction, string scopedQueueName, params string[] changedAttributeNames)
		{
			if (!ConnManager.Up)
				return;

			// Check for Eic_State name in the changed attirbute name list passed in
			bool found = false;
			// The match ignores case and uses the invariant culture. An empty list, as from
			// ConnUp's replay, leaves found false.
			foreach (string name in changedAttributeNames)
			{
				if (String.Compare(name, "Eic_State", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					found = true;
					break;
				}
			}

			if (found == true)
			{
				using (ScopeTrace scope = TraceTopics.Desktop.scope("MonitoredQueuesEvents.CheckStateChanged"))
				{
					try
					{
						// Like StartAlerting, this fires only for a queue registered in
						// _CurrentlyMonitoredQueues. The same lookup is repeated here.
						if (!(OnStateChanged is null))
						{
							bool queueactive = false;
							MonitoredQueue[] monitoredQueuesarray = MonitoredQueuesData.Instance.GetMonitoredQueues();
							MonitoredQueue monitoredQueue = null;
							foreach (MonitoredQueue monitoredQueuetmp in monitoredQueuesarray)
							{
								if (String.Compare(scopedQueueName, monitoredQueuetmp.ScopedQueueName, true) == 0)
								{
									queueactive = true;
								}
							}

							foreach (DictionaryEntry de in _CurrentlyMonitoredQueues)
							{
								string skey = de.Key as string;
								if (String.Compare(scopedQueueName, skey, true) == 0)
								{
									MonitoredQueueData monitoredQueueData = de.Value as MonitoredQueueData;
									monitoredQueue = monitoredQueueData.MonitoredQueue;
								}
							}

							if (monitoredQueue is null)
							{
								if (queueactive)
								{
									TraceTopics.Desktop.verbose("MonitoredQueuesData.Instance.MonitoredQueue has [{}], but _CurrentlyMonitoredQueues does not have [{}]. Not calling OnStateChanged delegates.",
																scopedQueueName);
								}
								else
								{
									TraceTopics.Desktop.verbose("MonitoredQueuesData.Instance.MonitoredQueue & _CurrentlyMonitoredQueues does not have [{}]. Not calling OnStateChanged delegates.",
																scopedQueueName);
								}
								return;

							}

							Delegate[] dels = OnStateChanged.GetInvocationList();
							MonitoredQueueAlertingEventArgs args = new MonitoredQueueAlertingEventArgs(interaction, monitoredQueue);
							this.InvokeEventControlled("MonitoredQueuesEvents CheckStateChanged", dels, new object[] { this, args });
						}
					}
					catch (Exception e)
					{
						TraceTopics.Desktop.exception(e);
					}
				}
			}
		}

		#endregion

		#region Catastrophe control

		/// <summary>
		/// Runs each handler in turn on the calling thread. A handler's exception, wrapped by
		/// DynamicInvoke, is traced and the loop moves on, so one failing subscriber does not stop
		/// the rest or reach the queue callback.
		/// </summary>
		private void InvokeEventControlled(string strTraceID, Delegate[] delegates, params object[] objects)
		{
			foreach (Delegate d in delegates)
			{
				try
				{
					d.DynamicInvoke(objects);
				}
				catch (Exception e)
				{
					// Kabbom!
					TraceTopics.Desktop.exception(e, "{}", strTraceID);
				}
			}
		}

		#endregion

		#region Outbound Interaction Notification

		/// <summary>
		/// This code involves a similar CheckInboundInteractions
		/// Check for and process the OUTGOING interaction
		/// This typically just fires an event so anyone can deal with it as needed
		/// </summary>
		private void CheckOutboundInteraction(Interaction interaction, string scopedQueueName)
		{
			if (!ConnManager.Up)
				return;

			lock (_arrOutboundInterations)
			{
				IntcHelpers helper = new IntcHelpers(ConnManager.Interactions);
				// Incoming and work-item interactions never reach this branch. Work items leave
				// NewNotification earlier.
				if (IntcHelpers.InteractionDirection.eOutgoing == helper.Direction(interaction))
				{
					// fire new event off
					MonitoredInteraction intcNew = new MonitoredInteraction(interaction, scopedQueueName);

					// if new, add and report as NewOutboundInteractionEvent, otherwise, modify that dude and call
					// UpdatedOutboundInteractionEvent
					bool bfound = false;

					// Matching on the interaction alone finds it under any queue. Example: first
					// sighting on A adds A and raises New. First sighting on B adds B with no
					// event. Later sightings on A or B raise Updated.
					foreach (MonitoredInteraction intcTemp in _arrOutboundInterations)
					{
						if (intcTemp.Interaction.Equals(intcNew.Interaction))
						{
							bfound = true;
							break;

						}
					}

					if (!bfound)
					{
						_arrOutboundInterations.Add(intcNew);
						this.NewOutboundInteractionEvent(interaction);
					}
					else
					{
						if (!_arrOutboundInterations.Contains(intcNew))
						{
							_arrOutboundInterations.Add(intcNew);
						}
						else
						{
							this.UpdatedOutboundInteractionEvent(interaction);
						}
					}

				}

			}

		}

		private void UpdatedOutboundInteractionEvent(Interaction interaction)
		{
			using (ScopeTrace scope = TraceTopics.Desktop.scope("MonitoredQueuesEvents.UpdatedOutboundInteractionEvent"))
			{
				try
				{
					// Only fire event if there are listeners
					if (!(OnUpdatedOutboundInteraction is null))
					{
						Delegate[] dels = OnUpdatedOutboundInteraction.GetInvocationList();
						EventArgs args = EventArgs.Empty;
						this.InvokeEventControlled("MonitoredQueuesEvents OnUpdatedOutboundInteraction", dels, new object[] { interaction, args });
					}
				}
				catch (Exception e)
				{
					TraceTopics.Desktop.exception(e);
				}
			}

		}

		private void NewOutboundInteractionEvent(Interaction interaction)
		{
			using (ScopeTrace scope = TraceTopics.Desktop.scope("MonitoredQueuesEvents.NewOutboundInteractionEvent"))
			{
				try
				{
					// Only fire event if there are listeners
					if (!(OnNewOutboundInteraction is null))
					{
						Delegate[] dels = OnNewOutboundInteraction.GetInvocationList();
						EventArgs args = EventArgs.Empty;
						this.InvokeEventControlled("MonitoredQueuesEvents OnNewOutboundInteraction", dels, new object[] { interaction, args });
					}
				}
				catch (Exception e)
				{
					TraceTopics.Desktop.exception(e);
				}
			}
		}

		#endregion

		#region Interaction Removed Check

		/// <summary>
		/// Check to see if the interaction is really being REMOVED or not.
		/// </summary>
		private void InteractionRemovedCheck(Interaction interaction, string scopedQueueName, bool conferenceItem)
		{
			// Conference members never clear the connected call. Only a real removal of that call
			// does.
			if (!conferenceItem)
			{
				if (ReferenceEquals(interaction, _intcConnectedCall))
				{
					this.NewConnectedCall(null);
				}
			}
			// Removal works on the exact pair, so copies listed under other queues stay.
			MonitoredInteraction mintcToRemove = new MonitoredInteraction(interaction, scopedQueueName);
			if (IsMyInteractions(scopedQueueName))
			{
				lock (_arrMyInteractions)
				{
					_arrMyInteractions.Remove(mintcToRemove);
				}
			}

			// bAnotherCopy becomes true once the interaction is still listed under another queue
			// in the outbound list or, failing that, the inbound list. Example: inbound on A and
			// B, removed from A, so no event. Removed from B, the event fires.
			bool bAnotherCopy = false;
			lock (_arrOutboundInterations)
			{
				_arrOutboundInterations.Remove(mintcToRemove);

				foreach (MonitoredInteraction mintc in _arrOutboundInterations)
				{
					if (mintc.Interaction.Equals(mintcToRemove.Interaction))
					{
						bAnotherCopy = true;
						break;
					}
				}
			}

			if (!bAnotherCopy)
			{
				lock (_arrInboundInterations)
				{
					_arrInboundInterations.Remove(mintcToRemove);
					foreach (MonitoredInteraction mintc in _arrInboundInterations)
					{
						if (mintc.Interaction.Equals(mintcToRemove.Interaction))
						{
							bAnotherCopy = true;
							break;
						}
					}
				}
			}

			if (!bAnotherCopy)
			{
				// interaction is no longer on the queue
				InvokeInteractionRemovedEvent(interaction, scopedQueueName);
			}
		}

		private void InvokeInteractionRemovedEvent(Interaction interaction, string scopedQueueName)
		{
			using (ScopeTrace scope = TraceTopics.Desktop.scope("MonitoredQueuesEvents.InvokeInteractionRemovedEvent"))
			{
				try
				{
					MonitoredQueue monitoredQueue = null;

					// Takes the last matching registration. An unregistered queue leaves
					// monitoredQueue null, the args constructor throws, and the catch below traces
					// it, so no handler runs.
					foreach (DictionaryEntry de in _CurrentlyMonitoredQueues)
					{
						string skey = de.Key as string;
						if (String.Compare(scopedQueueName, skey, true) == 0)
						{
							MonitoredQueueData monitoredQueueData = de.Value as MonitoredQueueData;
							monitoredQueue = monitoredQueueData.MonitoredQueue;
						}
					}

					// Only fire event if there are listeners
					if (!(OnInteractionRemoved is null))
					{
						Delegate[] dels = OnInteractionRemoved.GetInvocationList();
						// The interaction is passed as the sender, not this object, even though
						// the args also carry it.
						MonitoredQueueAlertingEventArgs args = new MonitoredQueueAlertingEventArgs(interaction, monitoredQueue);
						this.InvokeEventControlled("MonitoredQueuesEvents InvokeInteractionRemovedEvent", dels, new object[] { interaction, args });
					}
				}
				catch (Exception e)
				{
					TraceTopics.Desktop.exception(e);
				}
			}
		}

		#endregion

		#region IQueueWatchCallback Implementations

		public void InteractionModified(Interaction interaction, string scopedQueueName, string[] changedAttributeNames)
		{
			if (TraceTopics.Desktop.should_trace(I3Trace.TraceLevel_VerboseNote))
			{
				TraceTopics.Desktop.verbose("MonitoredQueuesEvents InteractionModified intc:{} queue:{} attrs:{}",
					interaction, scopedQueueName, string.Join(",", changedAttributeNames));
			}

			// A null interaction is traced and dropped, so no later check has to guard against it.
			if (interaction is null)
			{
				TraceTopics.Desktop.warning("MonitoredQueuesEvents InteractionModified null interaction");
				return;
			}

			// The changed names drive every Eic_State filter downstream.
			this.NewNotification(interaction, scopedQueueName, changedAttributeNames);
		}

		public void InteractionAdded(Interaction interaction, string scopedQueueName, string[] attributeNames)
		{
			TraceTopics.Desktop.verbose("MonitoredQueuesEvents InteractionAdded intc:{} queue:{}",
				interaction, scopedQueueName);

			if (interaction is null)
			{
				TraceTopics.Desktop.warning("MonitoredQueuesEvents InteractionAdded null interaction");
				return;
			}

			this.NewNotification(interaction, scopedQueueName, attributeNames);
		}

		public void InteractionRemoved(Interaction interaction, string scopedQueueName)
		{
			// Alerting is stopped before the list check, so subscribers see the stopped-alerting
			// event before any removal event.
			TraceTopics.Desktop.verbose("MonitoredQueuesEvents InteractionRemoved intc:{} queue:{}",
				interaction, scopedQueueName);

			if (interaction is null)
			{
				TraceTopics.Desktop.warning("MonitoredQueuesEvents InteractionRemoved null interaction");
				return;
			}

			// Check for alerting interaction. If it is alerting, remove it and fire event
			this.StopAlerting(interaction, scopedQueueName);

			// Check for inbound and outbound interactions.  If they are removed, remove them and fire event
			this.InteractionRemovedCheck(interaction, scopedQueueName, false);
		}

		public void QueueLostRights(string scopedQueueName)
		{
			TraceTopics.Desktop.verbose("MonitoredQueuesEvents QueueLostRights queue:{}", scopedQueueName);

			// The queue stays in MonitoredQueuesData, so the next reconcile registers it again if
			// it is still active and the connection is up.
			this.UnregisterMonitoredQueue(scopedQueueName);
		}

		#endregion

		#region IConferenceWatchCallback Members

		public void ConferenceItemAdded(Interaction interaction,
										string scopedQueueName,
										Interaction conferenceInteraction,
										int conferenceID)
		{
			// These handlers receive the conference member interaction, not the interaction passed
			// first, and use it for routing and state checks.
			this.ConferenceItemChangedNotification(conferenceInteraction, scopedQueueName);
		}

		public void ConferenceItemModified(Interaction interaction,
											string scopedQueueName,
											Interaction conferenceInteraction,
											int conferenceID,
											string[] changedAttributeNames)
		{
			this.ConferenceItemChangedNotification(conferenceInteraction, scopedQueueName);
			// Conference members can also raise OnStateChanged, which is limited to registered
			// queues like queue interactions.
			this.CheckStateChanged(conferenceInteraction, scopedQueueName, changedAttributeNames);
		}

		public void ConferenceItemRemoved(Interaction interaction,
											string scopedQueueName,
											Interaction conferenceInteraction,
											int conferenceID)
		{
			// Passing true keeps the connected call intact when only a conference member is
			// removed.
			this.InteractionRemovedCheck(conferenceInteraction, scopedQueueName, true);
		}

		#endregion

		#region IConnManagerCallback Members

		public void NewConn()
		{
			// Reconciling first re-registers every active configured queue on the new connection.
			// The user's system queue name is set afterwards.
			TraceTopics.Desktop.verbose("MonitoredQueuesEvents NewConn");

			// Reconcile _CurrentlyMonitoredQueues with MonitoredQueuesData queue list.
			// This is done to ensure the immediate population of data on the new connection.
			this.ReconcileMonitoredQueueLists();

			// Set our monitored interaction queue name
			_strMyInteractionsQueue = "System Queue:" + ConnManager.User;
		}

		public void ConnUp()
		{
			TraceTopics.Desktop.verbose("MonitoredQueuesEvents ConnUp");

			// Raise events for new/existing queue contents.
			// Populate currently monitored queues.
			string scopedQueueName;
			// Replays each registered queue's current contents with no changed attributes. Every
			// Eic_State filter then rejects them, so the replay fills the mine, outbound and
			// inbound lists and raises outbound and inbound events, but no alerting,
			// connected-call or state events.
			lock (_CurrentlyMonitoredQueues)
			{
				foreach (DictionaryEntry de in _CurrentlyMonitoredQueues)
				{
					scopedQueueName = de.Key as string;

					Interaction[] queueContents;
					ConnManager.Queue.QueueGetContents(scopedQueueName, out queueContents);
					foreach (Interaction intc in queueContents)
					{
						this.NewNotification(intc, scopedQueueName);
					}
				}
			}
		}

		public void ConnDown()
		{
			TraceTopics.Desktop.verbose("MonitoredQueuesEvents ConnDown");

			// The registered queues are kept, so ConnUp can replay them. Only the interaction
			// lists are emptied.
			lock (_arrAlertingInterations)
			{
				_arrAlertingInterations.Clear();
			}
			lock (_arrOutboundInterations)
			{
				_arrOutboundInterations.Clear();
			}
			lock (_arrInboundInterations)
			{
				_arrInboundInterations.Clear();
			}
			lock (_arrMyInteractions)
			{
				_arrMyInteractions.Clear();
			}
		}

		public void ConnKilled()
		{
			TraceTopics.Desktop.verbose("MonitoredQueuesEvents ConnKilled");

			lock (_arrAlertingInterations)
			{
				_arrAlertingInterations.Clear();
			}
			lock (_arrOutboundInterations)
			{
				_arrOutboundInterations.Clear();
			}
			lock (_arrInboundInterations)
			{
				_arrInboundInterations.Clear();
			}
			lock (_arrMyInteractions)
			{
				_arrMyInteractions.Clear();
			}
			// Unlike ConnDown, this forgets the registrations too. The next NewConn reconcile must
			// start every watch again.
			lock (_CurrentlyMonitoredQueues)
			{
				_CurrentlyMonitoredQueues.Clear();
			}
		}

		#endregion

		#region Utility members

		private bool IsMyInteractions(string scopedQueueName)
		{
			// Case-insensitive match against the name NewConn built from the current user.
			return (String.Compare(_strMyInteractionsQueue, scopedQueueName, true) == 0);
		}

		#endregion

		#region MonitoredQueuesData & _CurrentlyMonitoredQueues Reconcile Routines

		/// <summary>
		/// Event handler for the MonitoredQueuesData's ArrayList changed event.
		/// </summary>
		private void MonitoredQueuesData_ArrayChanged(object sender, EventArgs e)
		{
			// Runs on whatever thread MonitoredQueuesData raises ArrayChanged from.
			this.ReconcileMonitoredQueueLists();
		}

		private void ReconcileMonitoredQueueLists()
		{
			// Takes one snapshot of the configured queues, used for both passes below.
			MonitoredQueue[] monitoredQueues = MonitoredQueuesData.Instance.GetMonitoredQueues();
			ArrayList stopMonitoringScopedQueueNames = null;

			// Unregister queues no longer present.
			foreach (DictionaryEntry de in _CurrentlyMonitoredQueues)
			{
				// Names are collected first because UnregisterMonitoredQueue removes entries from
				// the dictionary being enumerated, which would break the enumeration.
				string scopedQueueName = de.Key as string;

				bool found = false;
				foreach (MonitoredQueue monitoredQueue in monitoredQueues)
				{
					// An inactive configured queue counts as absent. Example: configured A
					// (active) and B (inactive), registered A, B and C. B and C are unregistered
					// and A stays.
					if (monitoredQueue.Active &&
						String.Compare(scopedQueueName, monitoredQueue.ScopedQueueName, true) == 0)
					{
						found = true;
					}
				}
				if (!found)
				{
					if (stopMonitoringScopedQueueNames is null)
					{
						stopMonitoringScopedQueueNames = new ArrayList();
					}
					stopMonitoringScopedQueueNames.Add(scopedQueueName);
				}
			}
			if (!(stopMonitoringScopedQueueNames is null))
			{
				foreach (string sqname in stopMonitoringScopedQueueNames)
				{
					this.UnregisterMonitoredQueue(sqname);
				}
			}

			// Register configured queues (if not already registered).
			foreach (MonitoredQueue monitoredQueue in monitoredQueues)
			{
				// RegisterMonitoredQueue ignores queues already registered, so this pass only adds
				// the new or reactivated ones.
				if (monitoredQueue.Active)
				{
					this.RegisterMonitoredQueue(monitoredQueue);
				}
			}
		}

		#endregion
	}
}
