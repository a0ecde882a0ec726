using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
namespace PELMEDEX.ThinClient.MainForm
{
    /// <summary>
    /// Status-bar label that cycles through the server's client memos: each shows for five seconds,
    /// then scrolls up into the next one. The memo queue is shared with connection event handlers,
    /// so every read or change of it locks _queue.SyncRoot.
    /// </summary>
    internal sealed class MemoStripItem : ToolStripStatusLabel, IConnManagerCallback
    {
        private System.Windows.Forms.Timer _timer;
        private string _strURL;
        private Icon _icon;
        private System.Collections.Queue _queue = new System.Collections.Queue();

        // these next variables help us do the transition between text messages to the user

        //{ The timer for animating the transition.
        private System.Windows.Forms.Timer _transitionTimer;
        //{ How far we have we transitioned this message (count of calls to the tick handler)
        private volatile int _transitionOffset;
        //{ The nextToDisplay text, so we can do the transition.
        private string _transitionText;
        //{ The icon of the nextToDisplay text, so we can do the transition.
        private Icon _transitionIcon;
        //{ The url of the next string to display.
        private string _transitionURL;
        //{ The rectangle of the next string to display.
        private Rectangle _transitionBounds;
        private bool _initialDraw = true;

        private string _sound = String.Empty;

        private Icon _memoListImage;
        private Rectangle _memoListImageRect;

        public MemoStripItem()
            : base()
        {
            this.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.Spring = true;
            this.AutoToolTip = false;
            this.AutoSize = true;
            this.TextAlign = ContentAlignment.MiddleLeft;
            this.RightToLeftChanged += new EventHandler(MemoStripItemRightToLeftChanged);

            _timer = new System.Windows.Forms.Timer();
            _timer.Tick += new EventHandler(Timer_Tick);
            _timer.Interval = 5000;  // display each message for this amount of milliseconds 
            _timer.Enabled = false;

            _transitionTimer = new System.Windows.Forms.Timer();
            _transitionTimer.Tick += new EventHandler(Transition_Tick);
            // Transition_Tick advances one pixel per tick and ends after ContentRectangle.Height
            // pixels, so a 16 pixel label takes about 17 ticks, roughly four seconds.
            _transitionTimer.Interval = 250;  // how fast the tranisition is (the whole tranistion is at the system font height (in pixels) * this timer interval, so 16px * 250ms = 4 seconds
            _transitionTimer.Enabled = false;

            // Null when the resource is missing; painting and clicking then skip the memo list
            // icon.
            _memoListImage = LoadIconFromRes("data_scroll.ico", 16);

            // The memo event handlers are hooked in NewConn, not here, so memos only arrive once a
            // connection exists.
            ConnManager.Subscribe(this);
        }

        private void MemoStripItemRightToLeftChanged(object sender, EventArgs e)
        {
            this.BorderSides = (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes) ? System.Windows.Forms.ToolStripStatusLabelBorderSides.Left : System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
        }

        /// <summary>
        /// Timer_Tick runs on the thread that started the WinForms timer, so the start goes through
        /// the parent's BeginInvoke when called from another thread. With no parent yet the start
        /// is dropped, and only the first paint or a later memo event restarts cycling.
        /// </summary>
        private void StartRefreshTimer() // calls the _timer.Start inside the correct thread
        {
            if (this.Parent == null)
            {
                TraceTopics.ThinClient.note("MemoPanel: StartRefreshTimer reports Parent is null");
                return;
            }

            if (this.Parent.InvokeRequired)
            {
                TraceTopics.ThinClient.note("MemoPanel: Calling BeginInvoke to start refresh timer inside StartRefreshTimer");
                MethodInvoker startTimerDelegate = new MethodInvoker(_timer.Start);
                this.Parent.BeginInvoke(startTimerDelegate);
            }
            else
            {
                TraceTopics.ThinClient.note("MemoPanel: Starting refresh timer inside StartRefreshTimer");
                _timer.Start();  // we are in correct thread, do it now.
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Stopped here and restarted only when the transition ends, so display time and scroll
            // time never overlap.
            _timer.Stop();

            NextMemo();
        }

        private void Transition_Tick(object sender, EventArgs e)
        {
            // Each tick scrolls the text one pixel, so the offset counts pixels as well as ticks.
            _transitionOffset++;

            // The transition ends once the old text has moved a full label height, or at once if
            // the item has no parent to repaint.
            if ((null == this.Parent) || (_transitionOffset > _transitionBounds.Height))
            {
                // stop the transition timer
                _transitionTimer.Stop();

                _transitionOffset = 0;

                // The sound plays only after the new memo has scrolled fully into view.
                if (_sound != string.Empty)
                {
                    WinMM.PlaySound(_sound, IntPtr.Zero, WinMM.SoundFlags.SND_ASYNC | WinMM.SoundFlags.SND_FILENAME);
                }

                // Starts the display period for the memo now fully shown.
                _timer.Start();
            }
            else
            {
                this.Parent.Invalidate(_transitionBounds);
            }
        }

        /// <summary>
        /// Takes the next memo that is not marked deleted, shows it and puts it back at the tail so
        /// memos cycle forever. Deleted memos are dequeued and never re-enqueued, so this is where
        /// they actually leave the queue.
        /// </summary>
        private void NextMemo()
        {
            using (ScopeTrace scope = TraceTopics.ThinClient.scope("MemoPanel: NextMemo"))
            {
                InternalMemo queueMemo;

                try
                {
                    lock (_queue.SyncRoot)
                    {
                        // get next memo
                        while (true)
                        {
                            // Empty queue: the display is cleared and no timer is started, so
                            // cycling stays stopped until a new memo or a delete restarts it.
                            if (_queue.Count == 0)
                            {
                                // no more memos to show
                                ClearDisplay();
                                return;
                            }

                            queueMemo = _queue.Dequeue() as InternalMemo;

                            // A non-memo item is dropped from the queue and the timer stays
                            // stopped.
                            if (null == queueMemo)
                            {
                                // should not happen
                                return;
                            }

                            if (!queueMemo.Deleted)
                            {
                                break;
                            }

                            TraceTopics.ThinClient.note("MemoPanel: NextMemo ignoring deleted memo:{}", queueMemo.Memo.MessageName);
                        }

                        // need to displaye this memo if its a new one or there are other memos to show
                        if ((_queue.Count > 0) || queueMemo.Changed)
                        {
                            // A lone unchanged memo is already on screen, so it is not redrawn and
                            // no transition starts. The timer is not restarted either, so cycling
                            // pauses until an event restarts it.
                            SetDisplay(queueMemo);
                        }

                        // put memo back in the queue, it needs to cycle
                        _queue.Enqueue(queueMemo);
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.ThinClient.exception(e, "MemoPanel: NextMemo");
                }
            }
        }

        /// <summary>
        /// Saves the old text, icon and URL before overwriting them, because OnPaint scrolls the
        /// old values out while the new ones scroll in.
        /// </summary>
        private void SetDisplay(InternalMemo memo)
        {
            using (ScopeTrace scope = TraceTopics.ThinClient.scope("MemoPanel: SetDisplay"))
            {
                // save current display values for transition
                _transitionText = this.Text;
                _transitionIcon = _icon;
                _transitionURL = _strURL;

                // set the new values in the display
                this.Text = memo.Memo.MessageText;
                // The sound is set up only once per memo version; GeneralEvents_NewClientMemo
                // resets SoundPlayed when the memo changes.
                if ((memo.SoundPlayed != true) && (memo.Sound != String.Empty))
                {
                    _sound = String.Format("{0}\\Resources\\{1}", ProcessInfo.GetInteractionClientDirectory(), memo.Sound);
                    memo.SoundPlayed = true;
                }
                else
                {
                    _sound = String.Empty;
                }

                // Scales the memo icon to 16x16 to match the fixed icon rectangles in OnPaint.
                _icon = (memo.Memo.Icon != null) ? new Icon(memo.Memo.Icon, 16, 16) : null;

                if (!String.IsNullOrEmpty(memo.Memo.URL))
                {
                    _strURL = memo.Memo.URL;
                    // OnMouseDown launches the link only while _strURL is not null.
                    this.IsLink = true;
                }
                else
                {
                    _strURL = null;
                    this.IsLink = false;
                }

                TraceTopics.ThinClient.verbose("MemoPanel: setting panel to {} icon:{} url:{}", this.Text, _icon != null, _strURL);

                // update the tooltip
                SetTooltip(memo);

                // set transition values
                memo.Changed = false;
                _transitionTimer.Start();  // Transition_Tick stops it once the transition has finished.
            }
        }

        /// <summary>
        /// Called with the memo already dequeued, so the active memo comes first and the rest
        /// follow in queue order. The caller holds the queue lock.
        /// </summary>
        private void SetTooltip(InternalMemo memoActive)
        {
            using (ScopeTrace scope = TraceTopics.ThinClient.scope("MemoPanel: SetTooltip"))
            {
                StringBuilder sb = new StringBuilder();

                AddToTooltip(memoActive, sb);

                foreach (InternalMemo queueMemo in _queue)
                {
                    if (queueMemo.Deleted)
                    {
                        // skip this queue memo
                        continue;
                    }

                    sb.Append(Environment.NewLine);

                    AddToTooltip(queueMemo, sb);
                }

                this.ToolTipText = sb.ToString();
            }
        }

        private static void AddToTooltip(InternalMemo memo, StringBuilder stringBuilder)
        {
            using (ScopeTrace scope = TraceTopics.ThinClient.scope("MemoPanel: AddToTooltip"))
            {
                stringBuilder.Append(memo.Memo.MessageText);

                if (!String.IsNullOrEmpty(memo.Memo.URL))
                {
                    stringBuilder.Append(" (");
                    stringBuilder.Append(memo.Memo.URL);
                    stringBuilder.Append(")");
                }
            }
        }

        /// <summary>
        /// Called from NextMemo while the queue lock is held. It assumes Parent is not null.
        /// </summary>
        private void ClearDisplay()
        {
            using (ScopeTrace scope = TraceTopics.ThinClient.scope("MemoPanel: ClearDisplay"))
            {
                // set the new values in the display
                this.Text = String.Empty;
                this.ToolTipText = String.Empty;
                _icon = null;
                _strURL = null;
                this.IsLink = false;

                // repaint the cleared display
                this.Parent.Invalidate(_transitionBounds);
            }
        }

        /// <summary>
        /// Draws the text itself so the old and new memos can scroll past each other during a
        /// transition. It also starts the first display period on the first paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            bool moreMemos = false;

            lock (_queue.SyncRoot)
            {
                if (_queue.Count > 0)
                {
                    moreMemos = true;
                }
            }

            // Transition_Tick uses this rectangle both as the scroll distance and as the area to
            // invalidate.
            _transitionBounds = this.ContentRectangle;

            // NOTE: only stop the transition timer when it is running, and restart it after painting
            bool isTransition = _transitionTimer.Enabled;
            if (isTransition) _transitionTimer.Stop();  // need to hold off on new transition until we are finished with this one

            Rectangle rectTransitionFrom = this.ContentRectangle;
            // Text sits 2 pixels below the content top.
            int i = rectTransitionFrom.Top + 2;
            Rectangle rectDst = new Rectangle(this.ContentRectangle.Left,
                                                i,
                                                this.ContentRectangle.Width,
                                                this.ContentRectangle.Height);
            Rectangle rectTransitionTo = new Rectangle(rectTransitionFrom.Left,
                                                        i,
                                                        this.ContentRectangle.Width,
                                                        this.ContentRectangle.Height);

            if (isTransition)
            {
                // We're transitioning!
                // Old text scrolls up and out, new text scrolls up from below.
                rectDst.Offset(0, -_transitionOffset);
                // The new text starts one full height lower and rises as the offset grows. When
                // the offset reaches the height, it sits where the old text started.
                rectTransitionTo.Offset(0, rectTransitionTo.Height - _transitionOffset);
            }

            // Draw the memo list icon when there are memos and a connection.
            if (_memoListImage != null)
            {
                // The list icon is only shown while memos are queued and the connection is up.
                // Clearing the rectangle otherwise stops OnMouseDown from opening the viewer on a
                // click in that spot.
                if (moreMemos && ConnManager.Up)
                {
                    // make room for the icon
                    int imageWidth = _memoListImage.Width / 2;

                    // Draw the icon
                    _memoListImageRect = this.ContentRectangle;
                    if (this.RightToLeft == RightToLeft.Yes)
                    {
                        _memoListImageRect.X = _memoListImageRect.Left + 2;
                        _memoListImageRect.Y = i;
                    }
                    else
                    {
                        _memoListImageRect.X = _memoListImageRect.Right - _memoListImage.Width;
                    }
                    e.Graphics.DrawIconUnstretched(_memoListImage, _memoListImageRect);

                    // Narrows the text area by half the icon width and moves it the same amount
                    // left, so its right edge leaves room for the icon.
                    rectDst.Inflate(-imageWidth, 0);
                    rectDst.Offset(-imageWidth, 0);

                    rectTransitionTo.Inflate(-imageWidth, 0);
                    rectTransitionTo.Offset(-imageWidth, 0);
                }
                else
                {
                    _memoListImageRect = Rectangle.Empty;
                }
            }

            if (isTransition && _transitionIcon != null)
            {
                Rectangle rectTransitionIconTo = new Rectangle(rectDst.X + 2, rectDst.Y + 1, 16, 16);
                e.Graphics.DrawIcon(_transitionIcon, rectTransitionIconTo);
                rectDst.Inflate(-10, 0);
                rectDst.Offset(10, 0);
            }

            if (_icon != null)
            {
                Rectangle rectIconTo = new Rectangle(rectTransitionTo.X + 2, rectTransitionTo.Y - 1, 16, 16);
                if (this.RightToLeft == RightToLeft.Yes)
                {
                    // In right-to-left layout the memo icon sits on the right and the text area
                    // shrinks to keep clear of it.
                    rectIconTo.X = rectTransitionTo.Right - 14;
                    rectTransitionTo.Inflate(-15, 0);
                }
                e.Graphics.DrawIcon(_icon, rectIconTo);
                rectTransitionTo.Inflate(-10, 0);
                rectTransitionTo.Offset(10, 0);
            }

            Brush brushDraw;
            System.Drawing.Font fontDraw;
            bool isUnderlined = false;
            // GenericDefault is a shared instance, so the right-to-left flag set here stays on it
            // for later uses.
            StringFormat fmt = StringFormat.GenericDefault;
            if (this.RightToLeft == RightToLeft.Yes)
            {
                fmt.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            }

            if (isTransition)
            {
                if (_transitionURL != null)
                {
                    brushDraw = System.Drawing.Brushes.Blue;
                    // The underlined font is a new object, so it is disposed after drawing. The
                    // base font is owned by the item and is not.
                    fontDraw = new Font(this.Font, FontStyle.Underline);
                    isUnderlined = true;
                }
                else
                {
                    brushDraw = System.Drawing.SystemBrushes.WindowText;
                    fontDraw = this.Font;
                }

                e.Graphics.DrawString(_transitionText, fontDraw, brushDraw, rectDst, fmt);

                if (isUnderlined)
                {
                    fontDraw.Dispose();
                    isUnderlined = false;
                }
            }

            if (_strURL != null)
            {
                brushDraw = System.Drawing.Brushes.Blue;
                fontDraw = new Font(this.Font, FontStyle.Underline);
                isUnderlined = true;
                // Keeps IsLink in step with the URL drawn in this paint. Set only on a change: Mono's
                // setter always invalidates, which would repaint the status strip without end.
                if (!this.IsLink) this.IsLink = true;
            }
            else
            {
                brushDraw = System.Drawing.SystemBrushes.WindowText;
                fontDraw = this.Font;
                if (this.IsLink) this.IsLink = false;
            }

            e.Graphics.DrawString(this.Text, fontDraw, brushDraw, rectTransitionTo, fmt);
            if (isUnderlined)
            {
                fontDraw.Dispose();
            }

            // need to start our timer if its a transition
            if (isTransition)
            {
                // Restarts the transition timer that was paused for this paint.
                _transitionTimer.Start();  // will cut this baby off when its finished
            }
            else if (_initialDraw && moreMemos)
            {
                _timer.Start();
            }
            _initialDraw = false;
        }

        //{ IConnManagerCallback methods.
        public void NewConn()
        {
            int msgCount;

            // critical section for the queue, don't allow other threads to use the queue
            lock (_queue.SyncRoot)
            {
                msgCount = _queue.Count;

                // Bug#32768 clear out any old memos
                if ((msgCount > 0) && !_timer.Enabled && !_transitionTimer.Enabled)
                {
                    // there are memos waiting in the list, and we are not timing or transitioning
                    _queue.Clear();

                    StartRefreshTimer();  // this is to get _timer.Start inside the correct thread, so we get messages as they are displayed
                }
            }
            // end critical section


            ClientMemoEvent cb = new ClientMemoEvent(GeneralEvents_NewClientMemo);
            // Grab existing memos from the server. If we subscribe to General Events prior to 
            // this, it is possible to get duplicate Client Memos.
            ConnManager.Session.RetrieveGeneralMessages(cb);

            // Adds handlers on every new connection, while Dispose removes only one of each. A
            // second connection therefore leaves duplicate handlers.
            ConnManager.GeneralEvents.NewClientMemo += cb;
            ConnManager.GeneralEvents.ClientMemoDeleted += new ClientMemoDeletedEvent(GeneralEvents_ClientMemoDeleted);
        }

        public void ConnKilled()
        {
        }

        public void ConnDown()
        {
        }

        public void ConnUp()
        {
        }

        /// <summary>
        /// Only marks the memo deleted; NextMemo drops it when it comes up. Matching ignores case,
        /// and only the first match is marked.
        /// </summary>
        internal void GeneralEvents_ClientMemoDeleted(string msgName)
        {
            using (ScopeTrace scope = TraceTopics.ThinClient.scope("MemoPanel:  GeneralEvents_ClientMemoDeleted"))
            {
                if (String.IsNullOrEmpty(msgName))
                {
                    TraceTopics.ThinClient.note("MemoPanel: GeneralEvents_ClientMemoDeleted can't delete memo with no name");
                    return;
                }

                bool found = false;
                lock (_queue.SyncRoot)
                {
                    // MOA DOTNET-909 need .Net client to support memo's being "deleted"
                    TraceTopics.ThinClient.note("MemoPanel: GeneralEvents_ClientMemoDeleted looking for memo:{}",msgName);
                    foreach(InternalMemo memo in _queue)
                    {
                        if (memo.IsMatch(msgName))
                        {
                            TraceTopics.ThinClient.note("MemoPanel: GeneralEvents_ClientMemoDeleted found it");
                            // this memo is a match, mark it as deleted, don't show it again
                            memo.Deleted = true;
                            found = true;
                            break;
                        }
                    }
                }

                if (!found)
                {
                    TraceTopics.ThinClient.warning("MemoPanel: GeneralEvents_ClientMemoDeleted can't find memo to delete {}", msgName);
                    return;
                }

                if (!_timer.Enabled && !_transitionTimer.Enabled)
                {
                    // Before the first paint, OnPaint starts the timer itself, so starting it here
                    // would run two display cycles.
                    if (!_initialDraw)  // the first paint starts the timer itself
                    {
                        // MOA-20212 (IC1.1) it sometimes happens that we are "behind" on memos to show and the UI is pretty much idle
                        // this insures that we will continue showing memos to the end of the queued memos.
                        StartRefreshTimer();
                    }
                }
            }
        }

        //{ Events we eat.  Queue memos to show in the label.
        internal void GeneralEvents_NewClientMemo(ClientMemoStruct memo)
        {
            using (ScopeTrace scope = TraceTopics.ThinClient.scope("MemoPanel: GeneralEvents_NewClientMemo"))
            {
                // Popup memos are left for other handlers and never enter this strip.
                if (memo.PopupType)
                {
                    TraceTopics.ThinClient.note("MemoPanel: GeneralEvents_NewClientMemo popup type, ignoring memo:{}", memo.MessageName);
                    return;
                }
                TraceTopics.ThinClient.note("MemoPanel: GeneralEvents_NewClientMemo memo:{}", memo.MessageName);

                lock (_queue.SyncRoot)
                {
                    // A memo with no name cannot be matched for update or delete, so every arrival
                    // is queued as a new entry.
                    if (String.IsNullOrEmpty(memo.MessageName))
                    {
                        // memo fromm old server?
                        TraceTopics.ThinClient.note("MemoPanel: GeneralEvents_NewClientMemo adding new no name memo msg:{}", memo.MessageText);
                        _queue.Enqueue(new InternalMemo(memo));
                    }
                    else
                    {
                        // Keep memos named the same thing from appearing more than once.

                        bool matchFound = false;
                        // Updates the matching memo in place, so its queue position and cycling
                        // order stay the same. Changed makes NextMemo redraw it even when it is
                        // the only memo.
                        foreach (InternalMemo queueMemo in _queue)
                        {
                            // Update memo contents
                            if (queueMemo.IsMatch(memo.MessageName))
                            {
                                TraceTopics.ThinClient.note("MemoPanel: GeneralEvents_NewClientMemo updating memo:{}", memo.MessageName);
                                TraceTopics.ThinClient.verbose("MemoPanel: GeneralEvents_NewClientMemo {}old message:{} {}new message:{}", Environment.NewLine, queueMemo.Memo.MessageText, Environment.NewLine, memo.MessageText);
                                queueMemo.Memo = memo;
                                queueMemo.Changed = true;
                                queueMemo.Deleted = false;  // This is an update from the server, so make sure it is NOT marked as deleted.
                                queueMemo.SoundPlayed = false;  // Make sure sound is played since we had a change.
                                matchFound = true;
                            }
                        }

                        if (!matchFound)
                        {
                            TraceTopics.ThinClient.note("MemoPanel: GeneralEvents_NewClientMemo memo:{}", memo.MessageName);
                            TraceTopics.ThinClient.verbose("MemoPanel: GeneralEvents_NewClientMemo memotext:{}", memo.MessageText);

                            // put memo in queue after replace for in queue is decided
                            _queue.Enqueue(new InternalMemo(memo));
                        }
                    }
                }

                // When cycling has stopped, restart it, but only after the first paint; before
                // that, OnPaint starts the timer itself.
                if (!_timer.Enabled && !_transitionTimer.Enabled && !_initialDraw)
                {
                    // We're starved for memos, so kick the refresh timer into action.
                    // IC1.1 MOA-20212 we kick the timer loose after we have "initially" painted the memo panel
                    StartRefreshTimer();
                }
            }
        }

        //{ Mouse event to open the memo viewer or launch the URL.
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only a single left click acts; the memo list icon takes priority over the link.
            if ((e.Button == MouseButtons.Left) && (e.Clicks == 1))
            {
                if (_memoListImageRect.Contains(e.X, e.Y))
                {
                    TraceTopics.ThinClient.note("MemoPanel: MemoViewer icon clicked");
                    MemoViewer dlg = MemoViewer.GetInstance();
                    dlg.Activate();
                    dlg.Show();
                }
                else if (_strURL != null)
                {
                    try
                    {
                        TraceTopics.ThinClient.note("MemoPanel: MemoPanel launch url {}", _strURL);

                        Uri uri;
                        if (TryGetWebUri(_strURL, out uri))
                        {
                            // Only absolute http or https addresses are launched, so
                            // server-supplied URLs cannot start local files or other handlers.
                            System.Diagnostics.Process.Start(uri.AbsoluteUri);
                        }
                        else
                        {
                            TraceTopics.ThinClient.warning("MemoPanel: MemoPanel url is not a web address {}", _strURL);
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.ThinClient.exception(ex, "MemoPanel: Click url:{}", _strURL);
                    }
                }
            }
            base.OnMouseDown(e);
        }

        private static bool TryGetWebUri(string url, out Uri uri)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        //{ Unhook and unregister, then defer to the base implementation.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A new delegate for the same instance method compares equal, so this removes one
                // registration made in NewConn.
                ConnManager.GeneralEvents.NewClientMemo -= new ClientMemoEvent(GeneralEvents_NewClientMemo);
                ConnManager.GeneralEvents.ClientMemoDeleted -= new ClientMemoDeletedEvent(GeneralEvents_ClientMemoDeleted);
                ConnManager.Unsubscribe(this);
            }
            base.Dispose(disposing);
        }

        //{ Get a resource stream from our current assembly by its string resource name.
        internal static Stream ResourceStream(string strResource)
        {
            // The resource name is the prefix plus the file name exactly, so a rename must match
            // the embedded resource name.
            return Assembly.GetExecutingAssembly().GetManifestResourceStream("PELMEDEX.ThinClient.MainForm.Res." + strResource);
        }

        private static Icon LoadIconFromRes(string strResource, int iSize)
        {
            Icon icon = null;
            Stream iconStream = ResourceStream(strResource);

            if (iconStream != null)
            {
                // Loads the size closest to iSize from a multi-size icon.
                icon = new Icon(iconStream, iSize, iSize);
            }

            return icon;
        }
    }

    internal class InternalMemo
    {
        public ClientMemoStruct Memo;

        private bool _deleted = false;
        private bool _soundPlayed = false;
        /// <summary>
        /// New memos start as changed so they are displayed the first time NextMemo reaches them.
        /// </summary>
        private bool _changed = true;

        public InternalMemo(ClientMemoStruct memo)
        {
            Memo = memo;
        }

        public bool IsMatch(string strName)
        {
            // Case-insensitive comparison, so names differing only in case count as the same memo.
            if (0 == string.Compare(Memo.MessageName, strName, true))
            {
                return true;
            }

            return false;
        }

        public bool Deleted
        {
            get { return _deleted; }
            set { _deleted = value; }
        }

        public bool Changed
        {
            get { return _changed; }
            set { _changed = value; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(base.ToString());
            sb.Append(" deleted:");
            sb.Append(this.Deleted.ToString());

            return sb.ToString();
        }

        public bool SoundPlayed
        {
            get { return _soundPlayed; }
            set { _soundPlayed = value; }
        }
        public string Sound
        {
            // Never null, so callers can compare with String.Empty directly.
            get { return (Memo.Sound == null) ? string.Empty : Memo.Sound; }
        }
    }
}
