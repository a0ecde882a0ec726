/*
 * Shows one monitored queue as a button-style radio button that paints a queue activity image, an
 * optional user status image and the queue's name. Interactions dropped on it become an immediate
 * blind transfer or open a transfer menu. The constructor wires data bindings so the monitors push
 * Image and StatusImage into the control, and the text follows the queue's friendly name. For user
 * queues it also watches that user's status and the user entries of both the monitored user and
 * the logged-in user; each change recomputes IsValidMonitor. OnPaint records where the status
 * image landed, and mouse moves over that area open a hover form with the user's status.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using PELMEDEX.IceLib.People; using PELMEDEX.IceLib.Connection;

// using PELMEDEX.ThinClient.Chats;  // binds nothing in the tree
using PELMEDEX.ThinClient.Common; using Action = PELMEDEX.ThinClient.Common.Action;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;
using PELMEDEX.Client.Common;
using PELMEDEX.Client.Common.UI;
using PELMEDEX.Interop.Windows;
using PELMEDEX.ThinClient.Status;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// A RadioButton that monitors a queue and displays the numeber of
	/// waiting calls in the activity monitor. Also monitors the user and
	/// displays our status as well.
	/// </summary>
	public class QueueActivityRadioButton : RadioButton
	{
		/// <summary>
		/// The queue this button stands for. It is set once in the constructor and read by
		/// painting, dragging, the menus and the validity check.
		/// </summary>
		ThinClient.Desktop.MonitoredQueue _MonitoredQueue;
		QueueActivityMonitor _QueueActivityMonitor;
		UserStatusMonitor _UserStatusMonitor;
		UserEntryList _UserEntryList;
        /// <summary>
        /// Right-click menu built for this queue; it is assigned as ContextMenuStrip and disposed
        /// with the control.
        /// </summary>
        FullQueueActivityMenu _QueueActivityMenu;        
        /// <summary>
        /// Filled through the StatusImage binding. Only user queues create that binding, so for
        /// other queues it stays null and no status image is painted.
        /// </summary>
        private Image _StatusImage = null;
        /// <summary>
        /// Created on the first hover and then reused; its owner is the form that contains this
        /// control.
        /// </summary>
        private StatusHoverForm _hoverform;
        /// <summary>
        /// Written by VerifyDrag during DragEnter and read by the drop handler. False means a plain
        /// left-button drag of a transferable interaction, so the drop transfers at once. True
        /// means the drop opens a transfer menu instead.
        /// </summary>
        private bool _ShowMenu;
        /// <summary>
        /// Starts true. Only user queues ever recompute it, so every other queue keeps this value.
        /// </summary>
        private bool _IsValidMonitor = true;
        /// <summary>
        /// Latest mouse position in client coordinates, used for the hit test against _hoverRect.
        /// </summary>
        Point _hoverPoint = new Point(0, 0);
        /// <summary>
        /// Where OnPaint last drew the status image. It is empty before the first paint or when
        /// there is no status image, and an empty rectangle contains no point, so no hover form
        /// opens then.
        /// </summary>
        Rectangle _hoverRect = new Rectangle(0, 0, 0, 0);
        
        /// <summary>
        /// Builds the control around monitoredQueue. The queue type picks the activity monitor's
        /// media types, and only a User queue gets the status monitor and the user entry watch.
        /// </summary>
        public QueueActivityRadioButton(PELMEDEX.ThinClient.Desktop.MonitoredQueue monitoredQueue)
		{
            _MonitoredQueue = monitoredQueue;

            InitializeComponent();

            // Layout stays suspended while bindings and properties are set, and resumes at the end
            // of the constructor.
            SuspendLayout();

            // Track the Text
            DataBindings.Add("Text", MonitoredQueue, "FriendlyName");

            // Make it a button
            Appearance = System.Windows.Forms.Appearance.Button;
            
            // Grab the name
			Name = "QueueActivityRadioButton";

            // Align
            ImageAlign = ContentAlignment.MiddleRight;

            // Track checked changes
            CheckedChanged += new EventHandler(QueueActivityRadioButton_CheckedChanged);

			// Control DragDrop
            AllowDrop = true;
            // DragEnter only decides the drag effect and sets _ShowMenu; DragDrop acts on that
            // choice.
            DragEnter += new DragEventHandler(QueueActivityRadioButton_DragEnter);
            DragDrop += new DragEventHandler(QueueActivityRadioButton_DragDrop);

            // Queue Activity Menu
            _QueueActivityMenu = new FullQueueActivityMenu(MonitoredQueue);
            // Marks the transfer action as the menu's default item.
            _QueueActivityMenu.SetDefaultItem(MonitoredQueueTransferDefaultAction.id);
            ContextMenuStrip = _QueueActivityMenu;

            // Example: a Workgroup queue gets "Work Item", any other typed queue gets "Call", and
            // both are visible. A queue of type None gets "Work Item" with visible false.
            string[] mediaTypes = null;
            bool visible = false;
            if (monitoredQueue != null && monitoredQueue.QueueType != ThinClient.Desktop.MonitoredQueueType.None)
            {
                if (monitoredQueue.QueueType == ThinClient.Desktop.MonitoredQueueType.Workgroup)
                    mediaTypes = new string[] { "Work Item" };
                else
                    mediaTypes = new string[] { "Call" };
                visible = true;
            }
            else
            {
                mediaTypes = new string[] { "Work Item" };
                visible = false;
            }
            // Queue Activity Monitor
            _QueueActivityMonitor = new QueueActivityMonitor(mediaTypes, visible);
			// The monitor is given the scoped queue name and this control as its synchronizing
			// object, so its updates can be marshalled through this control's thread.
			_QueueActivityMonitor.Queue = MonitoredQueue.ScopedQueueName;
			_QueueActivityMonitor.SynchronizingObject = this;
			// Keeps Image equal to the monitor's current activity image, which OnPaint draws on
			// the trailing side.
			DataBindings.Add("Image", _QueueActivityMonitor, "Image");

            // if this queue has a name that is our UserId, monitor our statusMonitor
            // as a queue can also represent a skill and other stuff...
            if(_MonitoredQueue.QueueType == MonitoredQueueType.User)
            {
                // User Status Monitor
                _UserStatusMonitor = new UserStatusMonitor();
                // Every status change reruns the validity check.
                _UserStatusMonitor.StatusInfoChanged += OnUserStatusInfoChanged;
                _UserStatusMonitor.User = MonitoredQueue.QueueName;
                _UserStatusMonitor.SynchronizingObject = this;
                // The bound value goes through the StatusImage setter, which repaints.
                DataBindings.Add("StatusImage", _UserStatusMonitor, "StatusImage");

                // Assigns the field, not the property, so no IsValidMonitorChanged event is raised
                // during construction.
                _IsValidMonitor = CheckIfValidMonitor();

                // setup UserEntry watch here to see if user is the same as the queue
                _UserEntryList = new UserEntryList(PeopleManager.GetInstance(ConnManager.IceLibSession));
                _UserEntryList.WatchedObjectsChanged +=
                    new EventHandler<WatchedObjectsEventArgs<UserEntryProperty>>(OnUserEntryListChanged);
                // The completion callback recomputes validity once the watch has started or
                // failed.
                _UserEntryList.StartWatchingAsync(new string[] { MonitoredQueue.QueueName, ConnManager.User },
                    OnStartWatchingUserEntryListCompleted, null);
            }
            
            // Passing false resumes layout without forcing an immediate layout pass.
            ResumeLayout(false);
		}

        /// <summary>
        /// Runs when the user entry watch finishes starting. An error is only traced, and validity
        /// is recomputed either way. If the watch failed, an offline user cannot be validated by
        /// home site. Exceptions are traced and not rethrown.
        /// </summary>
        void OnStartWatchingUserEntryListCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                // check to see if we got a notification error back from the watch command
                if (e.Error != null)
                {
                    TraceTopics.Interactions.status("Error received from UserEntryList.StartWatchingAsync, this monitor will" +
                        " not be marked valid if the monitored user isn't logged in");
                }

                // update our valid state, if we were able to satisfy things, we should be OK as
                // we are probably logged in to an IC server.
                UpdateValidMonitor();
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "Error processing UserEntry after watch completed");
            }
        }

        private void InitializeComponent()
        {

        }

        /// <summary>
        /// Releases the activity monitor, the menu, the status monitor, the user entry watch and
        /// the hover form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed members are released only on an explicit dispose; base.Dispose runs in both
            // cases.
            if (disposing)
            {
                if (_UserStatusMonitor != null)
                {
                    // Handlers are detached before each source is released, so a late notification
                    // cannot call back into a disposed control.
                    _UserStatusMonitor.StatusInfoChanged -= OnUserStatusInfoChanged;
                    _UserStatusMonitor.Dispose();
                }
                if (_UserEntryList != null)
                {
                    _UserEntryList.WatchedObjectsChanged -= OnUserEntryListChanged;
                    // StopWatching is called only while a watch is still active.
                    if (_UserEntryList.IsWatching())
                        _UserEntryList.StopWatching();
                }
                if (_hoverform != null)
                    _hoverform.Dispose();
                if (_QueueActivityMonitor != null)
                    _QueueActivityMonitor.Dispose();
                if (_QueueActivityMenu != null)
                    _QueueActivityMenu.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hidden from the designer's property grid; the queue is fixed at construction.
        /// </summary>
        [Browsable(false)]
        public ThinClient.Desktop.MonitoredQueue MonitoredQueue
        {
            get { return _MonitoredQueue; }
        }

        /// <summary>
        /// The setter raises IsValidMonitorChanged only when the value actually changes.
        /// </summary>
        public bool IsValidMonitor
        {
            get { return _IsValidMonitor; }
            set
            {
                if (_IsValidMonitor != value)
                {
                    // Update our value
                    _IsValidMonitor = value;
                    // Notify those who want to know
                    OnIsValidMonitorChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler IsValidMonitorChanged;
        private delegate void OnIsValidMonitorChangedDel(EventArgs e);
        /// <summary>
        /// When called off the UI thread, it reposts itself with BeginInvoke and returns, so
        /// subscribers run on the UI thread. Exceptions thrown by subscribers are swallowed, so a
        /// failing handler cannot break the property setter.
        /// </summary>
        private void OnIsValidMonitorChanged(EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new OnIsValidMonitorChangedDel(OnIsValidMonitorChanged), new object[] { e });
                return;
            }
            try
            {
                if (IsValidMonitorChanged != null)
                    IsValidMonitorChanged(this, e);
            }
            catch { }
        }

        /// <summary>
        /// Setting it invalidates the control. The next paint draws the new image and recomputes
        /// _hoverRect from its size.
        /// </summary>
        public Image StatusImage
        {
            get { return _StatusImage; }
            set 
            { 
                _StatusImage = value;
                this.Invalidate();
            }
        }

		/// <summary>
		/// Marshals to the UI thread first. A checked button gets a lighter back colour, and
		/// OnPaint also switches its border from raised to flat.
		/// </summary>
		private void QueueActivityRadioButton_CheckedChanged(object sender, EventArgs e)
		{
            // Make sure we are on the right thread
            if (InvokeRequired)
            {
                EventHandler eh = new EventHandler(QueueActivityRadioButton_CheckedChanged);
                object[] args = new object[] { sender, e };
                BeginInvoke(eh, args);
                return;
            }

			// Hack to force the color to change
            if (Checked)
                BackColor = SystemColors.ControlLightLight;
            else
                BackColor = SystemColors.Control;
            this.Invalidate();
		}

        /// <summary>
        /// A change in either watched user entry can change the home-site comparison, so validity
        /// is rechecked.
        /// </summary>
        private void OnUserEntryListChanged(object sender,
                    WatchedObjectsEventArgs<UserEntryProperty> e)
        {
            UpdateValidMonitor();
        }

        /// <summary>
        /// Stations and server lists come from the status monitor, so each change reruns the check.
        /// </summary>
        private void OnUserStatusInfoChanged(object sender, EventArgs e)
        {
            UpdateValidMonitor();
        }

        /// <summary>
        /// Once the handle exists, posts the check to the UI thread, even when already on it, so
        /// the check runs later and not inside the caller. Before that, the check runs at once.
        /// </summary>
        private void UpdateValidMonitor()
        {
            if (!IsHandleCreated)
            {
                UpdateValidMonitorImpl();
                return;
            }
            BeginInvoke(new MethodInvoker(UpdateValidMonitorImpl));
        }

        /// <summary>
        /// Goes through the IsValidMonitor property so subscribers hear of a change.
        /// </summary>
        private void UpdateValidMonitorImpl()
        {
            IsValidMonitor = CheckIfValidMonitor();
        }

        /// <summary>
        /// Decides validity in order. First, the status watch is not done yet: valid for the time
        /// being. Second, the user has no servers listed but has stations: valid. Third, the user
        /// has neither servers nor stations, the entry watch is running and the home sites match:
        /// valid. Anything else, including an exception, gives false. Examples: 0 servers and 2
        /// stations gives true; 1 server gives false; 0 and 0 with home sites "A" and "a" gives
        /// true.
        /// </summary>
        private bool CheckIfValidMonitor()
        {
            try
            {
                if (_UserStatusMonitor != null)
                {
                    // if our user status monitor has not finished watching yet
                    // we should assume validity till then. 
                    if (!_UserStatusMonitor.IsStatusWatched)
                    {
                        TraceTopics.Interactions.note("CheckIfValidMonitor: User status watch hasn't" +
                            " completed yet - return true in the interim");
                        return true;
                    }

                    // If UserStatus or its server list is null, neither rule applies and the
                    // result is false.
                    if (_UserStatusMonitor.UserStatus != null &&
                        _UserStatusMonitor.UserStatus.ICServers != null)
                    {
                        // if this user has no ICServers and has stations associated then
                        // we know we are logged in to the same server as the user
                        if (_UserStatusMonitor.UserStatus.ICServers.Count == 0 &&
                            _UserStatusMonitor.UserStatus.Stations.Count != 0)
                        {
                            TraceTopics.Interactions.note("CheckIfValidMonitor: User " +
                                "is logged into the same server, Monitor is valid");
                            return true;
                        }
                        // if this user isn't logged in at all, then we will check for a matching
                        // home site with our user if it matches, we will want to keep showing
                        // the monitor as valid.
                        else if (_UserEntryList != null && _UserEntryList.IsWatching() &&
                            _UserStatusMonitor.UserStatus.ICServers.Count == 0 &&
                            _UserStatusMonitor.UserStatus.Stations.Count == 0)
                        {
                            // The indexer looks entries up by the same names that were passed to
                            // StartWatchingAsync.
                            UserEntry monitoredEntry = _UserEntryList[MonitoredQueue.QueueName];
                            UserEntry currentEntry = _UserEntryList[ConnManager.User];

                            string currentHomeSite = currentEntry.HomeSite;
                            string monitoredHomeSite = monitoredEntry.HomeSite;

                            // A null or empty monitored home site never matches. The comparison
                            // ignores case, and a null current home site does not equal a
                            // non-empty one.
                            if (monitoredHomeSite != null && monitoredHomeSite.Length > 0 &&
                                String.Compare(currentHomeSite, monitoredHomeSite, true) == 0)
                            {
                                TraceTopics.Interactions.note("CheckIfValidMonitor: User is not logged" +
                                    " in, but the home site ({}) matches the current logged in" +
                                    " user's home site ({}). Monitor is valid",
                                    monitoredHomeSite, currentHomeSite);
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is traced with the queue name, and control falls through to the
                // false result.
                TraceTopics.Interactions.exception(ex, "Error checking if valid monitor for: {}",
                    MonitoredQueue.QueueName);
            }
            TraceTopics.Interactions.verbose("CheckIfValidMonitor: Nothing validated this" +
                " Monitor, it is considered invalid");
            return false;
        }


        /// <summary>
        /// Only user queues show a hover form. It opens only while the pointer is inside the status
        /// image area and the form is not already showing, so moves inside that area do not
        /// reposition an open form.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            
            if (_MonitoredQueue.QueueType == MonitoredQueueType.User)
            {
                _hoverPoint.X = e.X;
                _hoverPoint.Y = e.Y;
                if (_hoverRect.Contains(_hoverPoint))
                {
                    if (_hoverform == null || !_hoverform.Visible)
                    {
                        if (_hoverform == null)
                        {
                            _hoverform = new StatusHoverForm();
                            _hoverform.Owner = this.FindForm();
                        }
                        // Without a user status there is nothing to show, so the form is hidden
                        // and not positioned.
                        if (_UserStatusMonitor.UserStatus == null)
                        {
                            _hoverform.Hide();
                            return;
                        }
                        _hoverform.SetStatus(_UserStatusMonitor.UserStatus);
                        // Fills the form from the current status and places it relative to this
                        // control.
                        _hoverform.UpdatePositionForControl(this, true);
                    }
                }
                
            }
        }

        /// <summary>
        /// Leaving the control hides any hover form that was created, for user queues.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            
            if (_MonitoredQueue.QueueType == MonitoredQueueType.User && _hoverform != null)
            {
                _hoverform.Hide();
            }
            
        }

        /// <summary>
        /// Returns true only when the connection is up, the drag carries an interaction under the
        /// named data format, and the button has a queue. It also sets the effect and _ShowMenu.
        /// </summary>
        private bool VerifyDrag(DragEventArgs e)
        {
            if (!ConnManager.Up)
                return false;

            Interaction intc = e.Data.GetData("PELMEDEX.ThinClient.Interaction") as Interaction;
            
            if (intc != null && MonitoredQueue != null)
            {
                // KeyState 1 means only the left mouse button is down, with no modifier keys.
                // That, together with a transferable interaction, selects a direct transfer.
                if (e.KeyState == 1 && VerifyIntcTransfer(intc))
                {
                    _ShowMenu = false;
                    e.Effect = DragDropEffects.Move;
                    return true;
                }
                else
                {
                    // Any other case selects copy and the menu path: a modifier key, another
                    // button, or an interaction that cannot be transferred.
                    _ShowMenu = true;
                    e.Effect = DragDropEffects.Copy;
                    return true;
                }
            }

            return false;
        }

        // determine if this drag/drop is even valid
        // valid means it is not Disconnected and it can be a transfer target
        private static bool VerifyIntcTransfer(Interaction intc)
        {
            if (!ConnManager.Up)
                return false;

            // An interaction counts as transferable only if it is not disconnected and
            // IsValidCapability accepts it for the flag value passed here.
            IntcHelpers intcHelpers = new IntcHelpers(ConnManager.Interactions);
            if (!intcHelpers.IsDisconnected(intc) && intcHelpers.IsValidCapability(intc, 4096))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

		private void QueueActivityRadioButton_DragEnter(object sender, DragEventArgs e)
		{
            // The result is discarded; only the effect and _ShowMenu that VerifyDrag sets matter
            // here.
            VerifyDrag(e);
		}

		private void QueueActivityRadioButton_DragDrop(object sender, DragEventArgs e)
		{
            // The connection is checked again, since it can drop between DragEnter and the drop.
            if (!ConnManager.Up)
                return;

			// Get the call
			Interaction intc = e.Data.GetData("PELMEDEX.ThinClient.Interaction") as Interaction;
			if (intc != null)
			{
				// An empty target string means the drop does nothing at all.
				string usercode = MonitoredQueue.ScopedQueueNameTarget;
	            string alertMsg = MonitoredQueue.FriendlyName;
                if (usercode.Length > 0)
                {
                    // Transferability is checked again at drop time; if it fails, the menu is
                    // shown instead.
                    if (!_ShowMenu && VerifyIntcTransfer(intc))
                    {
                        bool doTransfer = true;
                        // show a confirm alert if needed
                        string valString;
                        // Confirmation is asked only when the user setting exists and reads as
                        // true. Otherwise the transfer goes ahead unconfirmed and the choice is
                        // traced.
                        if (ConnManager.UserSettings.UserSettingsGetValue(
                            UserSettings.CONFIRM_DRAG_DROP, out valString) &&
                            UserSettings.IsValueTrue(valString, false))
                        {
                            string winTitle = Localization.LoadString("TRANSFER_CONFIRM_TITLE");
                            IntcHelpers intcHelper = new IntcHelpers(ConnManager.Interactions);
                            string callString = intcHelper.GetIdentifier(intc);
                            string parmString = MonitoredQueue.FriendlyName;
                            // The format arguments are the interaction's identifier, then the
                            // queue's friendly name twice.
                            string messageString = string.Format(Application.CurrentCulture,
                                Localization.LoadString("TRANSFER_MESSAGE"),
                                    callString, parmString, alertMsg);

                            // Answering No cancels the transfer; the outcome is traced in either
                            // case.
                            if (DialogResult.No == LocalizedMessageBox.Show(this.FindForm(),
                                messageString, winTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                            {
                                doTransfer = false;
                            }
                            TraceTopics.Interactions.note("QueueActivityRadioButton_DragDrop " +
                                "confirming action user intc:{} value:{}", intc, doTransfer);
                        }
                        else
                        {
                            TraceTopics.Interactions.warning("QueueActivityRadioButton_DragDrop " +
                                "confirming action user intc:{} value:{}", intc, doTransfer);
                        }
                        if (doTransfer)
                        {
                            TraceTopics.Interactions.note("QueueActivityRadioButton_DragDrop " +
                                "blind transfer intc:{} to {}", intc, usercode);
                            // Starts an asynchronous blind transfer to the scoped target with no
                            // completion callback.
                            ConnManager.Interactions.BeginBlindTransfer(intc, usercode, null, null);
                            e.Effect = DragDropEffects.Move;
                        }
                    }
                    else
                    {
                        e.Effect = DragDropEffects.Copy;

                        // Make a point
                        Point pt = new Point(e.X, e.Y);
                        // The drop coordinates are in screen space; converting them places the
                        // menu where the item was dropped.
                        pt = PointToClient(pt);

                        // Show ye olde menu
                        TransferMenu tm = new TransferMenu(MonitoredQueue, intc);
                        // The menu acts on the dragged interaction, not the connected call used by
                        // the right-click menu.
                        tm.Show(this, pt);
                    }
                }
			}
		}

		/// <summary>
		/// Paints the whole button itself: the border, then the activity image, the status image
		/// and finally the text in whatever width remains.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pevent)
		{
            Rectangle client = ClientRectangle;

            // client is the area inside the 3D border, used as the clip for the images and text.
            Size border = SystemInformation.Border3DSize;
            client.Inflate(-border.Width, -SystemInformation.Border3DSize.Height);

            // erase & paint our border
            pevent.Graphics.Clear(BackColor);
			Border3DStyle border3DStyle = Border3DStyle.Raised;
			if(Checked)
				border3DStyle = Border3DStyle.Flat;

			// The border is drawn on the full rectangle before the clip narrows.
			ControlPaint.DrawBorder3D(pevent.Graphics, this.ClientRectangle, border3DStyle, Border3DSide.Left | Border3DSide.Top | Border3DSide.Right | Border3DSide.Bottom);

            // The clip is saved here and restored at the end, so later painting on this Graphics
            // is not limited to the inner area.
            Region cliprgn = pevent.Graphics.Clip;
            pevent.Graphics.Clip = new Region(client);

            // Example: at Width 100 the rectangle r starts at X 3 with Width 94. A 16-pixel
            // activity image at MiddleRight lands at X 78 and leaves Width 78. A 12-pixel status
            // image at MiddleLeft then lands at X 3 and moves r to X 15, Width 66. The text goes
            // there.
            Rectangle r = ClientRectangle;
            // these extra pixels are needed for the display of the check mark
            r.X += 3;
            r.Width -= 6;

            // Mirrors the layout for right-to-left: the activity image goes on the leading side
            // and the status image on the other.
            ImageAlign = (RightToLeft == System.Windows.Forms.RightToLeft.Yes ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleRight);

            // Figure out where our image is and paint it
            RenderImage(Image, ImageAlign, pevent, ref r);

            ContentAlignment statusAlignment = (RightToLeft == System.Windows.Forms.RightToLeft.Yes ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft);
            // Stores the status image's rectangle for the hover test in OnMouseMove.
            _hoverRect = RenderImage(StatusImage, statusAlignment, pevent, ref r);
            // now render the text of our button (maybe image is here also)
            if (r.Width > 0 && pevent.ClipRectangle.IntersectsWith(r))
            {
                // A single line, cut with an ellipsis when it is too long.
                StringFormat stringFormat = new StringFormat(StringFormatFlags.NoWrap);
                stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                // Maps TextAlign to the vertical (LineAlignment) and horizontal (Alignment)
                // placement of the string.
                switch (TextAlign)
                {
                    case ContentAlignment.TopLeft:
                        stringFormat.LineAlignment = StringAlignment.Near;
                        stringFormat.Alignment = StringAlignment.Near;
                        break;
                    case ContentAlignment.TopCenter:
                        stringFormat.LineAlignment = StringAlignment.Near;
                        stringFormat.Alignment = StringAlignment.Center;
                        break;
                    case ContentAlignment.TopRight:
                        stringFormat.LineAlignment = StringAlignment.Near;
                        stringFormat.Alignment = StringAlignment.Far;
                        break;
                    case ContentAlignment.MiddleLeft:
                        stringFormat.LineAlignment = StringAlignment.Center;
                        stringFormat.Alignment = StringAlignment.Near;
                        break;
                    case ContentAlignment.MiddleCenter:
                        stringFormat.LineAlignment = StringAlignment.Center;
                        stringFormat.Alignment = StringAlignment.Center;
                        break;
                    case ContentAlignment.MiddleRight:
                        stringFormat.LineAlignment = StringAlignment.Center;
                        stringFormat.Alignment = StringAlignment.Far;
                        break;
                    case ContentAlignment.BottomLeft:
                        stringFormat.LineAlignment = StringAlignment.Far;
                        stringFormat.Alignment = StringAlignment.Near;
                        break;
                    case ContentAlignment.BottomCenter:
                        stringFormat.LineAlignment = StringAlignment.Far;
                        stringFormat.Alignment = StringAlignment.Center;
                        break;
                    case ContentAlignment.BottomRight:
                        stringFormat.LineAlignment = StringAlignment.Far;
                        stringFormat.Alignment = StringAlignment.Far;
                        break;
                }
                if (RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                    stringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                pevent.Graphics.DrawString(Text, Font, new SolidBrush(ForeColor), r, stringFormat);
            }

            pevent.Graphics.Clip = cliprgn;
		}

        /// <summary>
        /// Works out where image goes for imageAlign and draws it if it meets the repaint area.
        /// Left and right alignments shrink remainingRect by the image width. It returns the
        /// image's rectangle, or an empty rectangle when image is null.
        /// </summary>
        private Rectangle RenderImage(Image image, ContentAlignment imageAlign, PaintEventArgs pevent, ref Rectangle remainingRect)
        {
            if (image != null)
            {
                // Determine where the image goes
                Rectangle imageRect = new Rectangle(0, 0, image.Width, image.Height);
                switch (imageAlign)
                {
                    case ContentAlignment.TopLeft:
                        imageRect.X = remainingRect.Left;
                        imageRect.Y = remainingRect.Top;
                        remainingRect.X += image.Width;
                        remainingRect.Width -= image.Width;
                        break;
                    case ContentAlignment.TopCenter:
                        // Centered alignments measure from the whole control size and leave
                        // remainingRect unchanged, so the text can overlap the image.
                        imageRect.X = (Width - image.Width) / 2;
                        imageRect.Y = remainingRect.Top;
                        break;
                    case ContentAlignment.TopRight:
                        // Right alignments measure from remainingRect.Width rather than its right
                        // edge.
                        imageRect.X = remainingRect.Width - image.Width;
                        imageRect.Y = remainingRect.Top;
                        remainingRect.Width -= image.Width;
                        break;
                    case ContentAlignment.MiddleLeft:
                        imageRect.X = remainingRect.Left;
                        imageRect.Y = (Height - image.Height) / 2;
                        remainingRect.X += image.Width;
                        remainingRect.Width -= image.Width;
                        break;
                    case ContentAlignment.MiddleCenter:
                        imageRect.X = (Width - image.Width) / 2;
                        imageRect.Y = (Height - image.Height) / 2;
                        break;
                    case ContentAlignment.MiddleRight:
                        imageRect.X = remainingRect.Width - image.Width;
                        // Example for right-to-left: with remaining Width 94 and a 12-pixel image,
                        // X becomes 82 + 12 = 94 and the remaining Width becomes 94 - 7 - 12 = 75.
                        if(RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                        {
                            imageRect.X += image.Width;
                            remainingRect.Width -= 7;
                        }
                        imageRect.Y = (Height - image.Height) / 2;
                        remainingRect.Width -= image.Width;
                        break;
                    case ContentAlignment.BottomLeft:
                        imageRect.X = remainingRect.Left;
                        // Bottom alignments measure from remainingRect.Height.
                        imageRect.Y = remainingRect.Height - image.Height;
                        remainingRect.X += image.Width;
                        remainingRect.Width -= image.Width;
                        break;
                    case ContentAlignment.BottomCenter:
                        imageRect.X = (Width - image.Width) / 2;
                        imageRect.Y = remainingRect.Height - image.Height;
                        break;
                    case ContentAlignment.BottomRight:
                        imageRect.X = remainingRect.Width - image.Width;
                        imageRect.Y = remainingRect.Height - image.Height;
                        remainingRect.Width -= image.Width;
                        break;
                }

                // The rectangle is returned even when drawing is skipped, so the hover area stays
                // current.
                if (pevent.ClipRectangle.IntersectsWith(imageRect))
                    pevent.Graphics.DrawImage(image, imageRect);
                return imageRect;
            }
            return new Rectangle(0,0,0,0);
        }
        
    } // end class QueueActivityRadioButton (GUTS)

    /// <summary>
    /// Common base for both queue menus; it holds the queue and installs CustomRenderer, which
    /// styles the status banner.
    /// </summary>
    class QueueActivityMenuBase : ActionsContextMenuStrip
    {
        // the queue this context menu represents, null
        // in design mode. the menu code will enable/disable
        // certain actions based on this value being null
        // or not.
        private ThinClient.Desktop.MonitoredQueue _MonitoredQueue;

        public QueueActivityMenuBase()
        {
            // This forces our menu styles to have the non-raised menu, this makes it look
            // different than our windows forms app and that is what we want.
            this.Renderer = new CustomRenderer();
        }

        public ThinClient.Desktop.MonitoredQueue MonitoredQueue
        {
            get { return _MonitoredQueue; }
            set { _MonitoredQueue = value; }
        }
    }

    /// <summary>
    /// The right-click menu. It has the full action set when there is a queue, and only
    /// configuration and activation without one.
    /// </summary>
    class FullQueueActivityMenu : QueueActivityMenuBase
    {
        private StatusBannerToolStripMenuItem _statusitem;

        public FullQueueActivityMenu(ThinClient.Desktop.MonitoredQueue monitoredQueue)
        {
            MonitoredQueue = monitoredQueue;
            
            // Create our Actions
            Action activateAction = new MonitoredQueueActivationAction();
            Action configAction = new MonitoredQueueConfigurationAction();

            if (monitoredQueue != null)
            {
                Action transferAction = new MonitoredQueueTransferDefaultAction();
                Action consultAction = new MonitoredQueueConsultDefaultAction();
                Action parkAction = new MonitoredQueueParkAction();
                Action voicemailAction = new MonitoredQueueSendToVoicemailAction();

                Action statusSeparator = new SeparatorAction();
                Action setStatusAction = new MonitoredQueueSetStatusAction();
                // Each separator's SubActions name the actions that follow it in the Actions list.
                statusSeparator.SubActions.Add(setStatusAction);
                Action startchatAction = new MonitoredQueueCreateChatAction();
                statusSeparator.SubActions.Add(startchatAction);

                Action mgmtSeparator = new SeparatorAction();
                mgmtSeparator.SubActions.Add(configAction);
                mgmtSeparator.SubActions.Add(activateAction);

                Actions.Add(transferAction, consultAction, parkAction, voicemailAction,
                    statusSeparator, setStatusAction, startchatAction,
                    mgmtSeparator, configAction, activateAction);
            }
            else
                Actions.Add(configAction, activateAction);

            // Binds every action to this menu's queue.
            MonitoredQueueAction.SetMonitoredQueue(Actions, MonitoredQueue, true);
            // Interaction actions get the call that is connected when the menu is built.
            MonitoredQueueValidInteractionAction.SetInteraction(Actions, MonitoredQueuesEvents.Instance.ConnectedCall);
        }

        /// <summary>
        /// Each opening removes the previous status banner and inserts a new one at the top, so its
        /// text is read from the queue at the time of opening.
        /// </summary>
        protected override void OnOpened(EventArgs e)
        {
            if (Items.Contains(_statusitem))
                Items.Remove(_statusitem);
            if (MonitoredQueue != null)
            {
                _statusitem = new PELMEDEX.ThinClient.Interactions.StatusBannerToolStripMenuItem(MonitoredQueue);
                Items.Insert(0, _statusitem);
            }

            base.OnOpened(e);
        }

    }

    /// <summary>
    /// The menu shown after a drop, offering the transfer-style actions for the dropped
    /// interaction.
    /// </summary>
    class TransferMenu : QueueActivityMenuBase
    {
        public TransferMenu(ThinClient.Desktop.MonitoredQueue monitoredQueue, Interaction intc)
        {
            MonitoredQueue = monitoredQueue;
            // The banner goes in first, so it sits above the actions.
            Items.Insert(0, (new StatusBannerToolStripMenuItem(MonitoredQueue)));
            Action transferAction = new MonitoredQueueTransferDefaultAction();
            Action consultAction = new MonitoredQueueConsultDefaultAction();
            Action parkAction = new MonitoredQueueParkAction();
            Action voicemailAction = new MonitoredQueueSendToVoicemailAction();

            Actions.Add(transferAction, consultAction, parkAction, voicemailAction);

            MonitoredQueueAction.SetMonitoredQueue(Actions, MonitoredQueue, true);
            MonitoredQueueValidInteractionAction.SetInteraction(Actions, intc);
        }
    }

    /// <summary>
    /// Draws status banners as a filled panel with a flat 3D border, with their text shifted by
    /// their left padding. Other items are drawn by the base renderer.
    /// </summary>
    class CustomRenderer : ToolStripProfessionalRenderer
    {
        public CustomRenderer()
        {
            
        }

        protected override void OnRenderLabelBackground(ToolStripItemRenderEventArgs e)
        {
            if (e.Item is StatusBannerToolStripMenuItem)
            {
                Rectangle rect = new Rectangle(Point.Empty, e.Item.Size);
                using (Brush b = new SolidBrush(e.Item.BackColor))
                {
                    e.Graphics.FillRectangle(b, rect);
                    ControlPaint.DrawBorder3D(e.Graphics, rect, Border3DStyle.Flat, Border3DSide.All);
                }
            }
            else
                base.OnRenderLabelBackground(e);
        }

		protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e) 
		{
            if (e.Item is StatusBannerToolStripMenuItem)
            {
                // Moving the text rectangle right by the left padding keeps the text off the
                // banner border.
                Rectangle newTextRect = e.TextRectangle;
                newTextRect.Offset(e.Item.Padding.Left, 0);
                e.TextRectangle = newTextRect;
            }
            base.OnRenderItemText(e);

		}
    }

    /// <summary>
    /// A label at the top of a queue menu that shows the queue's friendly name, sized to the menu
    /// when added to it.
    /// </summary>
    class StatusBannerToolStripMenuItem : ToolStripLabel
    {
        private ThinClient.Desktop.MonitoredQueue _MonitoredQueue;
        private string _strDisplay = string.Empty;

        public StatusBannerToolStripMenuItem(ThinClient.Desktop.MonitoredQueue monitoredQueue)
            : base()
        {
            BackColor = SystemColors.Control;
            TextAlign = ContentAlignment.MiddleLeft;
            // AutoSize is off, so the size set in OnOwnerChanged is kept.
            AutoSize = false;
            Padding = new Padding(5);
            _MonitoredQueue = monitoredQueue;
            Text = _MonitoredQueue.FriendlyName;
            TraceTopics.Interactions.note("StatusBannerToolStripItem display string for userid:{}, {}",
                                          _MonitoredQueue.FriendlyName, Text);
        }

        protected override void OnOwnerChanged(EventArgs e)
        {
            if (Owner != null)
            {
                if (Owner.IsHandleCreated)
                {
                    // Text is measured only when the new owner already has a window handle.
                    // Example: with an owner client width of 150, text 120 by 14 and Padding 5,
                    // the size becomes 150 by 24.
                    Graphics g = Graphics.FromHwnd(Owner.Handle);
                    Size textSize = g.MeasureString(Text, Font).ToSize();
                    Width = Math.Max(Owner.ClientSize.Width, textSize.Width);
                    Height = textSize.Height + Padding.Vertical;
                }
            }

            base.OnOwnerChanged(e);
        }
    }

} // end namespace PELMEDEX.ThinClient.Interactions
