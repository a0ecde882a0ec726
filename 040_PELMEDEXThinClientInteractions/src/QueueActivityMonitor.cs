/*
 * Tracks the interactions on one watched queue and turns their state into four flags (Activity,
 * Held, Parked, Alerting) and one status image for a host control. Queue callbacks arrive through
 * InteractionAdded, InteractionModified and InteractionRemoved. Each one is filtered by
 * IncludeInteraction, passed to the SynchronizingObject's thread when one is set, and then matched
 * against four ArrayLists whose counts drive the Set* methods. Each Set* call that changes a flag
 * raises its own Changed event and recomputes the image through UpdateImage, which raises
 * ImageChanged. The Held, Parked and Alerting states blink by sharing one static timer across all
 * instances, with _TimerCount counting the instances that use it. Connection callbacks start, stop
 * and clear the watch, and Dispose releases the watch, the timer share and the ConnManager
 * subscription.
 */
namespace PELMEDEX.ThinClient.Interactions
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Timers;
    using PELMEDEX.IceLib.Interactions; using Interaction = PELMEDEX.ThinClient.Interaction;
    using PELMEDEX.ThinClient.Desktop;
    using PELMEDEX.ThinClient.ClientHelpers;    

    /// <summary>
    /// The constructor registers instances with ConnManager and Dispose unregisters them, so
    /// connection and queue callbacks keep arriving until Dispose runs.
    /// </summary>
    public class QueueActivityMonitor : IDisposable, IQueueWatchCallback, IConnManagerCallback
    {
        // Class members
        private static int _TimerCount = 0;

        /// <summary>
        /// True means _InteractionTypes lists the types to include; false means it lists the types
        /// to exclude. IncludeInteraction reads both.
        /// </summary>
        private bool _whiteListFlag = false;

        // Control Members
        private ISynchronizeInvoke _SynchronizingObject = null;

        private bool _Activity = false;
        public event EventHandler ActivityChanged = null;

        private bool _Held = false;
        public event EventHandler HeldChanged = null;

        private bool _Parked = false;
        public event EventHandler ParkedChanged = null;

        private bool _Alerting = false;
        public event EventHandler AlertingChanged = null;

        /// <summary>
        /// _StartingQueue holds the name the host asked for. _WatchedQueue holds the name of the
        /// watch actually requested and is emptied when that watch is stopped, so StopWatchingQueue
        /// does nothing when no queue is recorded.
        /// </summary>
        private string _StartingQueue = String.Empty;
        private string _WatchedQueue = String.Empty;
        private string[] _InteractionTypes = null;
        /// <summary>
        /// MonitorQueue sets this from the QueueStartWatch result and keeps the connection's error
        /// text alongside it. The error text is reset on every attempt.
        /// </summary>
        private bool _WatchFailed = false;
        private string _WatchFailedError = String.Empty;

        // Image
        private Image _InactiveImage = DefaultInactiveImage;
        private Image _ActiveImage = DefaultActiveImage;
        private Image _HeldOffImage = DefaultHeldOffImage;
        private Image _HeldOnImage = DefaultHeldOnImage;
        private Image _ParkedOffImage = DefaultParkedOffImage;
        private Image _ParkedOnImage = DefaultParkedOnImage;
        private Image _AlertingOffImage = DefaultAlertingOffImage;
        private Image _AlertingOnImage = DefaultAlertingOnImage;

        /// <summary>
        /// Holds the image last chosen by UpdateImage. It is null until the constructor's first
        /// UpdateImage call.
        /// </summary>
        private Image _Image = null;
        public event EventHandler ImageChanged = null;
        /// <summary>
        /// True while this instance's handler is attached to the shared timer and counted in
        /// _TimerCount.
        /// </summary>
        private bool _IconBlinking = false;
        /// <summary>
        /// All instances share this timer. It is created stopped, and only UpdateIconBlink starts
        /// it. Static fields initialise in textual order, so the timer exists before the default
        /// images are loaded.
        /// </summary>
        private static System.Timers.Timer _IconBlinkTimer = InitAlertingTimer();
        /// <summary>
        /// Gives the phase of the blink cycle: true picks the On image and false the Off image.
        /// alertingTimer_Elapsed flips it for all instances at once.
        /// </summary>
        private static bool _IconBlinkState = true;

        // Interactoin List support
        private ArrayList _ActiveInteractions = new ArrayList();
        private ArrayList _HeldInteractions = new ArrayList();
        private ArrayList _ParkedInteractions = new ArrayList();
        private ArrayList _AlertingInteractions = new ArrayList();

        // The default icons
        private static Image _DefaultInactiveImage = LoadIcon("PELMEDEX.ThinClient.Interactions.Res.QueueActivityMonitor.inactive.ico");
        private static Image _DefaultActiveImage = LoadIcon("PELMEDEX.ThinClient.Interactions.Res.QueueActivityMonitor.active.ico");
        private static Image _DefaultHeldOffImage = LoadIcon("PELMEDEX.ThinClient.Interactions.Res.QueueActivityMonitor.held_off.ico");
        private static Image _DefaultHeldOnImage = LoadIcon("PELMEDEX.ThinClient.Interactions.Res.QueueActivityMonitor.held_on.ico");
    	private static Image _DefaultParkedOffImage = LoadIcon("PELMEDEX.ThinClient.Interactions.Res.QueueActivityMonitor.parked_off.ico");
        private static Image _DefaultParkedOnImage = LoadIcon("PELMEDEX.ThinClient.Interactions.Res.QueueActivityMonitor.parked_on.ico");
        private static Image _DefaultAlertingOffImage = LoadIcon("PELMEDEX.ThinClient.Interactions.Res.QueueActivityMonitor.alerting_off.ico");
        private static Image _DefaultAlertingOnImage = LoadIcon("PELMEDEX.ThinClient.Interactions.Res.QueueActivityMonitor.alerting_on.ico");

        /// <summary>
        /// WhiteList and BlackList share _InteractionTypes. Each getter returns the list only when
        /// _whiteListFlag matches its mode and returns null otherwise, and each setter switches the
        /// mode as it stores the list.
        /// </summary>
        private string[] WhiteList { get { return _whiteListFlag ? _InteractionTypes : null; } set { _whiteListFlag = true; _InteractionTypes = value; } }

        private string[] BlackList { get { return _whiteListFlag ? null : _InteractionTypes ; } set { _whiteListFlag = false; _InteractionTypes = value; } }

        /// <summary>
        /// Builds the shared blink timer with a 375 ms interval, so a full On/Off cycle takes 750
        /// ms. The static toggle handler is attached here, before any instance handler, so on each
        /// tick it runs first and the instance handlers read the new phase.
        /// </summary>
        private static Timer InitAlertingTimer()
        {
            Timer t = new Timer();
            t.Elapsed += new ElapsedEventHandler(alertingTimer_Elapsed);
            t.Interval = 375;
            return t;
        }
        
        // Constructors
        public QueueActivityMonitor() : this(null, false) { }

        /// <summary>
        /// interactionTypes may be null. whiteListFlag chooses whether the list includes or
        /// excludes the types it names.
        /// </summary>
        public QueueActivityMonitor(string[] interactionTypes, bool whiteListFlag)
        {
            // Initialize the interaction types and whiteListFlag state
            _InteractionTypes = interactionTypes;
            _whiteListFlag = whiteListFlag;

            // Set our Image based on current settings
            UpdateImage();
            
            // UpdateImage has just set Image to the inactive image. A failed Subscribe is only
            // traced, which leaves the instance constructed but without connection callbacks from
            // ConnManager.
            try
            {
                ConnManager.Subscribe(this);
            } 
            catch (Exception ex)
            {
                TraceTopics.Interactions.note("QueueActivityMonitor ConnManager.Subscribe error: {}", ex.Message);
            }
        }

        // Control implementation
        [Description("The object used to marshal the event handler calls issued when an interval has elapsed.")]
        public ISynchronizeInvoke SynchronizingObject { set { _SynchronizingObject = value; } get { return _SynchronizingObject; } }
        
        // Properties
        [Browsable(false)]
        public bool Activity { get { return _Activity; } }

        [Browsable(false)]
        public bool Held { get { return _Held; } }

        [Browsable(false)]
        public bool Parked { get { return _Parked; } }

        [Browsable(false)]
        public bool Alerting { get { return _Alerting; } }


        /// <summary>
        /// Each setter acts only on a real change, so a repeated call with the same value raises no
        /// event. For example, two held interactions arriving one after another raise HeldChanged
        /// only once.
        /// </summary>
        private void SetActivity(bool activity)
        {
            if (_Activity != activity)
            {
                _Activity = activity;
                if (ActivityChanged != null)
                    ActivityChanged(this, EventArgs.Empty);

                UpdateImage();
            }
        }

        /// <summary>
        /// Updates the blink timer share first, then raises HeldChanged, then recomputes the image.
        /// SetParked and SetAlerting follow the same order.
        /// </summary>
        private void SetHeld(bool held)
        {
            if (_Held != held)
            {
                _Held = held;
                UpdateIconBlink();
                if (HeldChanged != null)
                    HeldChanged(this, EventArgs.Empty);

                UpdateImage();
            }
        }

        private void SetParked(bool parked)
        {
            if (_Parked != parked)
            {
                _Parked = parked;
                UpdateIconBlink();

                if (ParkedChanged != null)
                    ParkedChanged(this, EventArgs.Empty);

                UpdateImage();
            }
        }

        private void SetAlerting(bool alerting)
        {
            if (_Alerting != alerting)
            {
                _Alerting = alerting;
                UpdateIconBlink();

                if (AlertingChanged != null)
                    AlertingChanged(this, EventArgs.Empty);

                UpdateImage();
            }
        }

        // Interaction Queue
        [Description("The Queue to monitor.")]
        public string Queue
        {
            get { return _StartingQueue; }
            // Setting a name restarts the watch. Changing from A to B stops the watch on A, clears
            // all lists and flags, then starts watching B; setting an empty string only stops the
            // old watch.
            set { _StartingQueue = value; NewQueue(); }
        }

        private void NewQueue()
        {
            TraceTopics.Interactions.verbose("QueueActivityMonitor.NewQueue");

            // Stop the current watch
            StopWatchingQueue();

            // If we have a queue name then monitor it
            if (_StartingQueue.Length > 0)
            {
                // The watched name is recorded before MonitorQueue runs, so StopWatchingQueue can
                // stop it later even if the start failed or the connection was down.
                _WatchedQueue = _StartingQueue;
                MonitorQueue();
            }
        }

        /// <summary>
        /// When the connection is down, nothing is requested and _WatchedQueue stays set, so a
        /// later NewConn starts the watch again through NewQueue.
        /// </summary>
        private void MonitorQueue()
        {
            _WatchFailedError = string.Empty;
            if (ConnManager.Up)
            {
                TraceTopics.Interactions.note("QueueActivityMonitor.MonitorQueue queue {}", _WatchedQueue);
                // QueueStartWatch reports failure by returning false, and the error text is then
                // read from ConnManager.ErrorState.
                _WatchFailed = !ConnManager.Queue.QueueStartWatch(this, _WatchedQueue, IntcHelpers.NecessaryAttributes);

                if (_WatchFailed)
                {
                    _WatchFailedError = ConnManager.ErrorState.GetLastErrorText();
                    TraceTopics.Interactions.error("QueueActivityMonitor QueueStartWatch failed queue:{} error:{}", _WatchedQueue, _WatchFailedError);
                }
            }
            else
            {
                TraceTopics.Interactions.error("QueueActivityMonitor Connection down, can't start watch");
            }
        }

        private void StopWatchingQueue()
        {
            TraceTopics.Interactions.verbose("QueueActivityMonitor.StopWatchingQueue");

            // Only a recorded queue is stopped. The stop request to ConnManager is skipped while
            // the connection is down, but the local name and all tracked state are cleared either
            // way.
            if (_WatchedQueue.Length > 0)
            {
                if (ConnManager.Up)
                    ConnManager.Queue.QueueStopWatch(this, _WatchedQueue);

                _WatchedQueue = String.Empty;

                // Clearing lowers every flag, which also gives up this instance's share of the
                // blink timer.
                ClearAndDisableQueue();
            }
        }

        // Images
        private static Image LoadIcon(string resourceId)
        {
            // Any failure here falls through to the red 16x16 square, so the caller always gets an
            // image. This covers a type lookup that returns null, a missing resource and an
            // unreadable icon.
            Image image = null;

            // Try to load the icon
            try
            {
                // find the manifest assembly
                Assembly assembly = Type.GetType("PELMEDEX.ThinClient.Interactions.QueueActivityMonitor").Assembly;

                // Open the resource stream
                Stream stream = assembly.GetManifestResourceStream(resourceId);
                // GetManifestResourceStream returns null for an unknown resource name, which also
                // leads to the red square.
                if (stream != null)
                {
                    // Create the icon
                    Icon icon = new Icon(stream, 16, 16);

                    // Convert it to a bitmap
                    image = icon.ToBitmap();
                }
            }
            catch 
            {
            }

            // If the image wasn't loaded then create a red square
            if (image == null)
            {
                // The fallback is a plain red 16x16 bitmap, the same size the icons are loaded at.
                Bitmap bitmap = new Bitmap(16, 16);
                Graphics gr = Graphics.FromImage(bitmap);
                gr.FillRectangle(System.Drawing.Brushes.Red, 0, 0, 16, 16);
                image = bitmap;
            }

            // Return the icon
            return image;
        }

        // Images
        public static Image DefaultInactiveImage { get { return _DefaultInactiveImage; } }
        public static Image DefaultActiveImage { get { return _DefaultActiveImage; } }
        public static Image DefaultHeldOffImage {  get { return _DefaultHeldOffImage; } }
        public static Image DefaultHeldOnImage { get { return _DefaultHeldOnImage; } }
		public static Image DefaultParkedOffImage { get { return _DefaultParkedOffImage; } }
        public static Image DefaultParkedOnImage { get { return _DefaultParkedOnImage; } }
        public static Image DefaultAlertingOffImage { get { return _DefaultAlertingOffImage; } }
        public static Image DefaultAlertingOnImage { get { return _DefaultAlertingOnImage; } }

        /// <summary>
        /// Replacing an image does not call UpdateImage, so the new picture appears only on the
        /// next state change or blink tick.
        /// </summary>
        [Browsable(false)]
        public Image InactiveImage { get { return _InactiveImage; }  set { _InactiveImage = value; } }

        [Browsable(false)]
        public Image ActiveImage {  get { return _ActiveImage; } set { _ActiveImage = value; } }

        [Browsable(false)]
        public Image HeldOffImage
        {
            get { return _HeldOffImage; }
            set { _HeldOffImage = value; }
        }

        [Browsable(false)]
        public Image HeldOnImage
        {
            get { return _HeldOnImage; }
            set { _HeldOnImage = value; }
        }

        [Browsable(false)]
        public Image ParkedOffImage
        {
            get { return _ParkedOffImage; }
            set { _ParkedOffImage = value; }
        }

        [Browsable(false)]
        public Image ParkedOnImage
        {
            get { return _ParkedOnImage; }
            set { _ParkedOnImage = value; }
        }
        [Browsable(false)]
        public Image AlertingOffImage
        {
            get { return _AlertingOffImage; }
            set { _AlertingOffImage = value; }
        }

        [Browsable(false)]
        public Image AlertingOnImage
        {
            get { return _AlertingOnImage; }
            set { _AlertingOnImage = value; }
        }

        [Browsable(false)]
        public Image Image { get { return _Image; } }

        /// <summary>
        /// Picks one image in priority order: Alerting, Parked, Held, Activity, then inactive. With
        /// an alerting and a held interaction both present, the alerting image wins. The three
        /// blinking states choose On or Off from the shared _IconBlinkState.
        /// </summary>
        private void UpdateImage()
        {
            Image newImage = _Image;

            if (Alerting)
            {
                if (_IconBlinkState)
                    newImage = _AlertingOnImage;
                else
                    newImage = _AlertingOffImage;
            }
            else if (Parked)
            {
                if (_IconBlinkState)
                    newImage = _ParkedOnImage;
                else
                    newImage = _ParkedOffImage;
            }
            else if (Held)
            {
                if (_IconBlinkState)
                    newImage = _HeldOnImage;
                else
                    newImage = _HeldOffImage;
            }
            else if (Activity)
            {
                newImage = _ActiveImage;
            }
            else
            {
                newImage = _InactiveImage;
            }

            // ImageChanged is raised only when the chosen reference differs. A tick while only
            // Activity is set picks the same image and raises nothing.
            if (newImage != this._Image)
            {
                _Image = newImage;
                if (ImageChanged != null)
                    ImageChanged(this, EventArgs.Empty);
            }
        }

        private void UpdateIconBlink()
        {
            UpdateIconBlink(false);
        }

        /// <summary>
        /// An instance joins the timer once when any of the three blinking flags turns on and
        /// leaves once when none is left. disposing forces it to leave even while flags are still
        /// set.
        /// </summary>
        private void UpdateIconBlink(bool disposing)
        {
            lock (_IconBlinkTimer)
            {
                if (!disposing && (_Alerting || _Parked || _Held))
                {
                    // We should trigger the icon timer
                    if (!_IconBlinking)
                    {
                        // The first blinking instance starts the shared timer and resets the phase
                        // to On, so blinking begins with the On image.
                        if (_TimerCount++ == 0)
                        {
                            _IconBlinkTimer.Start();
                            _IconBlinkState = true;
                        }
                        _IconBlinking = true;
                        _IconBlinkTimer.Elapsed += new ElapsedEventHandler(StaticIconBlinkTimer_Elapsed);
                    }
                }
                else if (_IconBlinking)
                {
                    if (--_TimerCount == 0)
                        _IconBlinkTimer.Stop();
                    _IconBlinking = false;
                    // Removing a newly created delegate detaches the earlier one, because
                    // delegates compare equal when their target and method match.
                    _IconBlinkTimer.Elapsed -= new ElapsedEventHandler(StaticIconBlinkTimer_Elapsed);
                }
            }
        }

        /// <summary>
        /// Runs on the timer's thread. When the SynchronizingObject requires it, the same handler
        /// is posted to that thread and takes the UpdateImage branch there.
        /// </summary>
        private void StaticIconBlinkTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // If necessary marshal the call to the correct thread
            if ((_SynchronizingObject != null) && _SynchronizingObject.InvokeRequired)
            {
                var elapsedHandler = new ElapsedEventHandler(StaticIconBlinkTimer_Elapsed);
                var args = new object[] { sender, e };
                _SynchronizingObject.BeginInvoke(elapsedHandler, args);
            }
            else
            {
                UpdateImage();
            }
        }

        /// <summary>
        /// Flips the shared phase once per tick for all instances. The lock keeps the flip apart
        /// from UpdateIconBlink's reset of the phase.
        /// </summary>
        private static void alertingTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (_IconBlinkTimer)
            {
                // Toggle the alerting icon
                _IconBlinkState = !_IconBlinkState;
            }
        }

        // Interaction List support
        private void AddActiveItem(Interaction interaction)
        {
            TraceTopics.Interactions.note("QueueActivityMonitor.AddActiveItem intc:{}", interaction.ID);

            // There is no duplicate check here. AddUpdateInteraction calls this only when the
            // interaction is not yet in the list.
            _ActiveInteractions.Add(interaction);
            SetActivity(true);
        }

        /// <summary>
        /// Removing an interaction from the active list also removes it from the held, parked and
        /// alerting lists, so it cannot stay in any of them. The loop breaks right after Remove, so
        /// the foreach never steps over the changed list.
        /// </summary>
        private void RemoveActiveItem(Interaction interaction)
        {
            foreach (Interaction itemInt in _ActiveInteractions)
            {
                if (interaction.Equals(itemInt))
                {
                    TraceTopics.Interactions.note("QueueActivityMonitor.RemoveActiveItem intc:{}", interaction.ID);
                    _ActiveInteractions.Remove(interaction);

                    // Activity is lowered only when the last active interaction goes.
                    if (_ActiveInteractions.Count == 0)
                        SetActivity(false);

                    // Whenever an interaction is removed from the active list remove it from the 
                    // other lists (we don't know from here what events have been provided so we let
                    // the state of the interaction determine it.) Notable, OnHold will be lowered 
                    // when this interaction is removed from the attached connection.
                    RemoveHeldItem(interaction);
                    RemoveParkedItem(interaction);
                    RemoveAlertingItem(interaction);

                    // For performance reasons we return as soon as we can
                    break;
                }
            }
        }

        private void AddHeldItem(Interaction interaction)
        {
            // Contains keeps each interaction in the list at most once. A count of zero in
            // RemoveHeldItem therefore means no held interaction is left. The parked and alerting
            // adds follow the same rule.
            if (!_HeldInteractions.Contains(interaction))
            {
                TraceTopics.Interactions.note("QueueActivityMonitor.AddHeldItem intc:{}", interaction.ID);

                _HeldInteractions.Add(interaction);
                SetHeld(true);
            }
        }

        private void RemoveHeldItem(Interaction interaction)
        {
            foreach (Interaction itemInt in _HeldInteractions)
            {
                if (interaction.Equals(itemInt))
                {
                    TraceTopics.Interactions.note("QueueActivityMonitor.RemoveHeldItem intc:{}", interaction.ID);

                    _HeldInteractions.Remove(interaction);
                    if (_HeldInteractions.Count == 0)
                        SetHeld(false);

                    // For performance reasons we return as soon as we can
                    break;
                }
            }
        }

        private void AddParkedItem(Interaction interaction)
        {
            if (!_ParkedInteractions.Contains(interaction))
            {
                TraceTopics.Interactions.note("QueueActivityMonitor.AddParkedItem intc:{}", interaction.ID);

                _ParkedInteractions.Add(interaction);
                SetParked(true);
            }
        }

        private void RemoveParkedItem(Interaction interaction)
        {
            foreach (Interaction itemInt in _ParkedInteractions)
            {
                if (interaction.Equals(itemInt))
                {
                    TraceTopics.Interactions.note("QueueActivityMonitor.RemoveParkedItem intc:{}", interaction.ID);

                    _ParkedInteractions.Remove(interaction);
                    if (_ParkedInteractions.Count == 0)
                        SetParked(false);

                    // For performance reasons we return as soon as we can
                    break;
                }
            }
        }

        private void AddAlertingItem(Interaction interaction)
        {
            if (!_AlertingInteractions.Contains(interaction))
            {
                TraceTopics.Interactions.note("QueueActivityMonitor.AddAlertingItem intc:{}", interaction.ID);

                _AlertingInteractions.Add(interaction);
                SetAlerting(true);
            }
        }

        private void RemoveAlertingItem(Interaction interaction)
        {
            foreach (Interaction itemInt in _AlertingInteractions)
            {
                if (interaction.Equals(itemInt))
                {
                    TraceTopics.Interactions.note("QueueActivityMonitor.RemoveAlertingItem intc:{}", interaction.ID);

                    _AlertingInteractions.Remove(interaction);
                    if (_AlertingInteractions.Count == 0)
                        SetAlerting(false);

                    // For performance reasons we return as soon as we can
                    break;
                }
            }
        }

        // Event subscription implementation
        private delegate void InteractionDelegate(Interaction interaction, bool p_bAddIfNotFound);

        /// <summary>
        /// Matches one interaction's current state against the lists. p_bAddIfNotFound is true for
        /// added interactions and false for modified ones, so a modification only updates
        /// interactions already tracked. A new held interaction that is not disconnected is added
        /// to the active and held lists and raises ActivityChanged and HeldChanged once each.
        /// </summary>
        private void AddUpdateInteraction(Interaction interaction, bool p_bAddIfNotFound)
        {
            using (global::ScopeTrace func = TraceTopics.Interactions.scope("AddUpdateInteraction"))
            {
                TraceTopics.Interactions.note("ID: {}", interaction.ToString());
                // Off the SynchronizingObject's thread, the call is posted again with its
                // arguments and returns at once. The work runs when the same method is invoked on
                // that thread.
                if (SynchronizingObject != null && SynchronizingObject.InvokeRequired)
                {
                    InteractionDelegate handler = new InteractionDelegate(AddUpdateInteraction);
                    var args = new object[] { interaction, p_bAddIfNotFound };
                    SynchronizingObject.BeginInvoke(handler, args);
                }
                else
                {
                    try
                    {
                        bool exists = _ActiveInteractions.Contains(interaction);
                        if (exists || p_bAddIfNotFound)
                        {
                            bool bAlerting = false;
                            bool bOnHold = false;
                            bool bParked = false;
                            bool bDisconnected = true;

                            IntcHelpers interactionHelper = new IntcHelpers(ConnManager.Interactions);
                            if (interactionHelper != null)
                            {
                                bDisconnected = interactionHelper.IsDisconnected(interaction);
                                bOnHold = interactionHelper.IsHeld(interaction);
                                bParked = interactionHelper.IsParked(interaction);
                                bAlerting = interactionHelper.IsAlerting(interaction);
                            }

                            // A disconnected interaction that is tracked is removed, which also
                            // clears it from the three sub-lists. An untracked disconnected
                            // interaction is ignored.
                            if (bDisconnected)
                            {
                                if (exists)
                                {
                                    RemoveActiveItem(interaction);
                                }
                            }
                            else
                            {
                                if (!exists)
                                    AddActiveItem(interaction);

                                // Each sub-list is set to match the current state rather than
                                // toggled, so a repeated modification with the same state changes
                                // nothing.
                                if (bOnHold)
                                    AddHeldItem(interaction);
                                else
                                    RemoveHeldItem(interaction);

                                if (bParked)
                                    AddParkedItem(interaction);
                                else
                                    RemoveParkedItem(interaction);

                                if (bAlerting)
                                    AddAlertingItem(interaction);
                                else
                                    RemoveAlertingItem(interaction);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Exceptions are traced and kept inside this method, so they do not reach
                        // the caller of the queue callback.
                        TraceTopics.Interactions.exception(e, "QueueActivityMonitor.AddUpdateInteraction exception intc:{}", interaction);
                    }
                }
            }
        }

        private delegate void InteractionRemovedDelegate(Interaction interaction);

        /// <summary>
        /// Passes the call to the SynchronizingObject's thread in the same way as
        /// AddUpdateInteraction, then drops the interaction from all four lists through
        /// RemoveActiveItem.
        /// </summary>
        private void RemoveInteraction(Interaction interaction)
        {
            if (_SynchronizingObject != null && _SynchronizingObject.InvokeRequired)
            {
                InteractionRemovedDelegate handler = new InteractionRemovedDelegate(RemoveInteraction);
                var args = new object[] { interaction };
                _SynchronizingObject.BeginInvoke(handler, args);
            }
            else
            {
                try
                {
                    RemoveActiveItem(interaction);
                }
                catch (Exception e)
                {
                    TraceTopics.Interactions.exception(e, "QueueActivityMonitor.RemoveInteraction exception intc:{}", interaction);
                }
            }
        }

        /// <summary>
        /// Called when a new connection appears and restarts the watch on the configured queue.
        /// After Dispose it does nothing.
        /// </summary>
        public void NewConn()
        {
            TraceTopics.Interactions.verbose("QueueActivityMonitor.NewConn");

            if (disposed)
                return;

            // Begin monitoring our queue
            NewQueue();
        }

        public void ConnUp()
        {
            TraceTopics.Interactions.verbose("QueueActivityMonitor.ConnUp");
        }

        private delegate void ClearQueueDelegate();

        /// <summary>
        /// Lists are cleared before the flags are lowered, so Changed handlers see empty,
        /// consistent state. Calls from other threads are queued to the SynchronizingObject's
        /// thread, like the other list changes.
        /// </summary>
        private void ClearAndDisableQueue()
        {
            if (_SynchronizingObject != null && _SynchronizingObject.InvokeRequired)
            {
                // The argument array is null because the delegate takes no parameters. The return
                // makes the clearing run only on the target thread.
                _SynchronizingObject.BeginInvoke(new ClearQueueDelegate(ClearAndDisableQueue), null);
                return;
            }

            _ActiveInteractions.Clear();
            _HeldInteractions.Clear();
            _ParkedInteractions.Clear();
            _AlertingInteractions.Clear();

            SetActivity(false);
            SetHeld(false);
            SetParked(false);
            SetAlerting(false);
        }

        /// <summary>
        /// Clears only the local state and keeps _WatchedQueue, so the next NewConn stops that name
        /// if needed and starts the watch again.
        /// </summary>
        public void ConnDown()
        {
            TraceTopics.Interactions.verbose("QueueActivityMonitor.ConnDown");
            ClearAndDisableQueue();
        }

        /// <summary>
        /// Unlike ConnDown, this also forgets the watched queue, through StopWatchingQueue.
        /// </summary>
        public void ConnKilled()
        {
            TraceTopics.Interactions.verbose("QueueActivityMonitor.ConnKilled");

            if (disposed)
                return;

            // Stop watching the current queue
            StopWatchingQueue();
        }

        // IQueueWatchCallback interface
        private bool IncludeInteraction(Interaction p_ID)
        {
            // Decides from the watched Eic_ObjectType attribute, compared without regard to case.
            // With the whitelist {"Call"}, type "call" gives true and "Email" gives false; the
            // same list used as a blacklist gives the reverse. With no list, every readable type
            // is included, and a missing or empty type always excludes the interaction.
            bool bInclude = false;

            string strObjectType;
            if (ConnManager.Interactions.QueryWatchedAttribute(p_ID, "Eic_ObjectType", out strObjectType) && strObjectType.Length > 0)
            {
                if (_InteractionTypes != null)
                {
                    // If there is a list then check it
                    bInclude = !_whiteListFlag;
                    // The starting value is the answer when nothing matches: false for a whitelist
                    // and true for a blacklist. A match flips it and ends the loop.
                    foreach (string strInteractionType in _InteractionTypes)
                    {
                        if (String.Compare(strInteractionType, strObjectType, true) == 0)
                        {
                            bInclude = _whiteListFlag;
                            break;
                        }
                    }
                }
                else
                {
                    // Otherwhise include the interaction
                    bInclude = true;
                }
            }
            else
            {
                TraceTopics.Interactions.warning("QueueActivityMonitor IncludeInteraction intc:{} Unable to query InteractionType.", p_ID);
            }
            return bInclude;
        }

        /// <summary>
        /// Only included interactions are tracked. One that is skipped here is never added later,
        /// because InteractionModified never adds.
        /// </summary>
        public void InteractionAdded(Interaction interaction, string p_ScopedQueueName, string[] p_AttributeNames)
        {
            TraceTopics.Interactions.note("QueueActivityMonitor.InteractionAdded intc:{} queue:{}", interaction, p_ScopedQueueName);

            if (interaction == null)
            {
                TraceTopics.Interactions.error("QueueActivityMonitor.InteractionAdded incomplete event");
                return;
            }

            if (IncludeInteraction(interaction))
            {
                AddUpdateInteraction(interaction, true);
            }
        }

        public void InteractionModified(
            Interaction interaction,
            string p_ScopedQueueName,
            string[] p_ChangedAttributeNames)
        {
            // The attribute names are joined only when note tracing is on, so the join is skipped
            // otherwise.
            if (TraceTopics.Interactions.should_trace(I3Trace.TraceLevel_Note))
            {
                TraceTopics.Interactions.note("QueueActivityMonitor.InteractionModified intc:{} queue:{} attrs:{}",
                    interaction, p_ScopedQueueName,
                    string.Join(",", p_ChangedAttributeNames ?? new string[0]));
            }

            if (interaction == null)
            {
                TraceTopics.Interactions.error("QueueActivityMonitor.InteractionModified incomplete event");
                return;
            }

            // A null change list is treated as a possible state change. Otherwise the interaction
            // is processed only when Eic_State is among the changes, matched exactly and with
            // case.
            if (p_ChangedAttributeNames != null)
            {
                // Did a state attribute change?
                bool hasChange = false;
                foreach (string attr in p_ChangedAttributeNames)
                {
                    if (attr == "Eic_State")
                    {
                        hasChange = true;
                        break;
                    }
                }
                // If none of the changes are for the state, then skip it.
                if (!hasChange)
                {
                    return;
                }
            }

            if (IncludeInteraction(interaction))
            {
                AddUpdateInteraction(interaction, false);
            }
        }

        /// <summary>
        /// No type filter applies here. Removing an interaction that was never tracked finds
        /// nothing and changes nothing.
        /// </summary>
        public void InteractionRemoved(Interaction interaction, string p_ScopedQueueName)
        {
            TraceTopics.Interactions.note("QueueActivityMonitor.InteractionRemoved intc:{} queue:{}", interaction, p_ScopedQueueName);

            if (interaction == null)
            {
                TraceTopics.Interactions.error("QueueActivityMonitor.InteractionRemoved incomplete event");
                return;
            }

            RemoveInteraction(interaction);
        }

        /// <summary>
        /// Conference events are accepted and ignored, so they change no list or flag.
        /// </summary>
        public void ConferenceItemAdded(Interaction interaction, string p_ScopedQueueName, Interaction p_ConferenceInteraction, int p_ConferenceID)
        {
        }

        public void ConferenceItemRemoved(Interaction interaction, string p_ScopedQueueName, Interaction p_ConferenceInteraction, int p_ConferenceID)
        {
        }

        public void ConferenceItemModified(Interaction interaction, string p_ScopedQueueName, Interaction p_ConferenceInteraction, int p_ConferenceID, string[] p_ChangedAttributeNames)
        {
        }

        /// <summary>
        /// Losing rights clears the lists and flags but keeps _WatchedQueue.
        /// </summary>
        public void QueueLostRights(string p_ScopedQueueName)
        {
            ClearAndDisableQueue();
        }

        // desktop lib dispose
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool disposed = false;

        /// <summary>
        /// Runs only once. It stops the watch, gives up this instance's blink timer share even if
        /// flags are still set, then unsubscribes. NewConn and ConnKilled check disposed, so
        /// callbacks that arrive later do not start a watch again.
        /// </summary>
        private void Dispose(bool disposing)
        {
            TraceTopics.Interactions.verbose("QueueActivityMonitor.Dispose");

            if (!disposed)
            {
                StopWatchingQueue();
                UpdateIconBlink(true);
                ConnManager.Unsubscribe(this);

                // Indicate that the instance has been disposed.
                disposed = true;
            }
        }
    }
}
