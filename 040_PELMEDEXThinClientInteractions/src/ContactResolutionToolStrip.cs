/*
 * Hosts a single drop-down button whose menu lists candidate contacts and hands the chosen one to
 * a ContactResolutionManager. AddContacts, AddMenuItem and AddSeparator marshal onto the UI thread
 * when needed. If the window handle does not exist yet, they park the call in a queue that
 * OnHandleCreated replays in order. After filling the contacts, AddContacts runs every extension
 * in a static list shared by all instances, passing this strip so each extension can add its own
 * items and separators. Clicks on contact entries are resolved through the manager, and button
 * mouse-downs are re-raised with screen coordinates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Common;
using System.Collections.ObjectModel;

namespace PELMEDEX.ThinClient.Interactions
{
	public class ContactResolutionToolStrip : ToolStrip, IContactResolutionToolStripMenuManager 
	{
		/// <summary>
		/// Registered menu extensions, shared by every strip instance. Reads and writes lock
		/// SyncRoot because registration can come from any thread while AddContacts iterates the
		/// list.
		/// </summary>
		static ArrayList _ContactResolutionToolStripMenuItemsList = new ArrayList();

        Size _NormalSize;
        ContactResolutionManager _ContactResolutionManager;

		#region Events

		protected override void OnHandleCreated(EventArgs e)
		{
            // Drains calls that arrived before the handle existed, first in first out. By now
            // IsHandleCreated is true, so a replayed AddContacts or AddMenuItem takes its direct
            // branch instead of queueing again.
            while (_delayLoadQueue.Count > 0)
            {
                DelayExecuteOperationWrapper operation = _delayLoadQueue.Dequeue();
                if (operation != null)
                {
                    TraceTopics.ContactResolution.note("Operation was queued for delay loading, executing now: {}",
                        operation.DelegateToExecute);
                    // Posts the replay asynchronously when this runs off the owning thread;
                    // otherwise the delegate runs inline.
                    if (this.InvokeRequired)
                    {
                        BeginInvoke(operation.DelegateToExecute, operation.Parameters);      
                    }//if
                    else
                    {
                        operation.DelegateToExecute.DynamicInvoke(operation.Parameters);
                    }//else
                }//if
            }//while
			// The base handler runs after the queue is drained, so HandleCreated subscribers see
			// the menu already filled.
			base.OnHandleCreated(e); 
		}//void
        /// <summary>
        /// Holds deferred calls with their arguments. The three public add methods fill it while
        /// IsHandleCreated is false, and OnHandleCreated empties it.
        /// </summary>
        private Queue<DelayExecuteOperationWrapper> _delayLoadQueue = new Queue<DelayExecuteOperationWrapper>();


		#region Form resize support


        /// <summary>
        /// Starting value of _NormalSize, equal to the strip size that InitializeComponent sets.
        /// </summary>
        static Size s_NormalSizeDefault = new Size(17, 13);

        public Size NormalSize
        {
            get
            {
                return _NormalSize;
            }
        }
        
		#endregion

		/// <summary>
		/// Typed delegate so AddContacts can be posted through BeginInvoke, or stored in the delay
		/// queue together with its two arguments.
		/// </summary>
		private delegate void AddContactsDel(ReadOnlyCollection<ReverseWhitepagesInfo> privateRwpInfo,
            ReadOnlyCollection<ReverseWhitepagesInfo> publicRwpInfo);
        public void AddContacts(ReadOnlyCollection<ReverseWhitepagesInfo> privateRwpInfo, 
            ReadOnlyCollection<ReverseWhitepagesInfo> publicRwpInfo)
		{
            using (TraceTopics.ContactResolution.scope())
            {
                // InvokeRequired is false when neither this control nor a parent has a handle.
                // Early calls from any thread therefore fall through to the IsHandleCreated check
                // and are deferred.
                if (this.InvokeRequired)
                {
                    TraceTopics.ContactResolution.verbose("Invoke was required in AddContacts.  Performing BeginInvoke.");
                    BeginInvoke(new AddContactsDel(AddContacts), privateRwpInfo, publicRwpInfo);
                } // if
                else if (!IsHandleCreated)
                {
                    TraceTopics.ContactResolution.note("AddContacts called without a handle being created, qeueing up for delay load");
                    _delayLoadQueue.Enqueue(new DelayExecuteOperationWrapper(new AddContactsDel(AddContacts),
                        privateRwpInfo, publicRwpInfo));
                } // else if
                else
                {
                    // Rebuilds from scratch: earlier contacts and extension items are dropped,
                    // then private entries are added before public ones, and a null collection is
                    // skipped. Each entry keeps its info object in Tag so the click handler can
                    // resolve it.
                    _ToolStripButton.DropDownItems.Clear();
                    if (privateRwpInfo != null)
                    {
                        foreach (ReverseWhitepagesInfo rwpInfo in privateRwpInfo)
                        {
                            ToolStripMenuItem item = new ToolStripMenuItem();
                            item.Text = rwpInfo.GeneralInfo.DisplayName;
                            item.Tag = rwpInfo;
                            _ToolStripButton.DropDownItems.Add(item);
                        } // foreach
                    } // if
                    if (publicRwpInfo != null)
                    {
                        foreach (ReverseWhitepagesInfo rwpInfo in publicRwpInfo)
                        {
                            ToolStripMenuItem item = new ToolStripMenuItem();
                            item.Text = rwpInfo.GeneralInfo.DisplayName;
                            item.Tag = rwpInfo;
                            _ToolStripButton.DropDownItems.Add(item);
                        } // foreach
                    } // if

                    lock (_ContactResolutionToolStripMenuItemsList.SyncRoot)
                    {
                        // needSeparator tells each extension whether something sits above it. With
                        // 2 contacts the first extension gets true; if it returns 0, the next gets
                        // false, because the flag follows only the previous extension's count.
                        int items = _ToolStripButton.DropDownItems.Count;
                        bool needSeparator = items > 0;
                        foreach (IContactResolutionToolStripMenuContent content
                            in _ContactResolutionToolStripMenuItemsList)
                        {
                            // An extension that throws is logged and skipped so the remaining
                            // extensions still load. Items it added before failing stay in the
                            // menu.
                            try
                            {
                                items = content.LoadMenuItems(this, needSeparator);
                                needSeparator = items > 0;
                            } // try
                            catch (Exception e)
                            {
                                TraceTopics.ContactResolution.warning("Error caught processing a ContactResolutionToolstrip extension - ignoring: {}",
                                    e.Message);
                            } // catch
                        } // foreach
                    } // lock
                } // else
            } // using
		} // AddContacts

		#endregion
		#region Constructor

		/// <summary>
		/// The manager may be null; Resolve and the click handler check for that and only log.
		/// </summary>
		public ContactResolutionToolStrip(ContactResolutionManager contactResolutionManager)
		{
            _NormalSize = s_NormalSizeDefault;
            _ContactResolutionManager = contactResolutionManager;
			InitializeComponent();
        } // Constructor

		// Called to destory the window on exit
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		} // Dispose

        #endregion
    
        #region Form resize support

        /// <summary>
        /// Builds the strip hidden and at a fixed size, with the custom renderer and color table.
        /// It holds one image-only drop-down button that carries every menu entry.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.AutoSize = false;
            this.Dock = DockStyle.None;
            this.GripStyle = ToolStripGripStyle.Hidden;
            this.Location = new System.Drawing.Point(386, 183);
            this.Name = "_ContactTooltrip";
            this.Padding = new System.Windows.Forms.Padding(0);
            this.Size = new System.Drawing.Size(17, 13);
            _NormalSize = this.Size;
            this.TabIndex = 4;
            this.Text = "_ContactTooltrip";
            this.Visible = false;

            this.RenderMode = ToolStripRenderMode.ManagerRenderMode;
            this.Renderer = new ContactResolutionRenderer(new ContactResolutionColorTable());

            _ToolStripButton = new System.Windows.Forms.ToolStripDropDownButton();
            _ToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _ToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            _ToolStripButton.Name = "toolStripButton1";
            _ToolStripButton.Size = new Size(16, 12);
            _ToolStripButton.Text = Localization.LoadString("CONTACT_RESOLUTION_BUTTON_TOOLTIP_TEST");
            _ToolStripButton.Alignment = ToolStripItemAlignment.Left;
            _ToolStripButton.AutoSize = false;
            // The renderer draws the arrow itself; Mono counts the default arrow in the width and
            // moves a 16-pixel button to the overflow, and paints the image only when one is set.
            _ToolStripButton.ShowDropDownArrow = false;
            _ToolStripButton.Image = new Bitmap(16, 12);
            _ToolStripButton.MouseDown += new
                MouseEventHandler(_ToolStripButton_MouseDown);
            _ToolStripButton.DropDownItemClicked += new
                ToolStripItemClickedEventHandler(_ToolStripButton_DropDownItemClicked);
            Items.Add(_ToolStripButton);

            this.ResumeLayout();
        } // InitializeComponent

        #endregion

        #region delegate registration

		/// <summary>
		/// Static, so a registration applies to every strip's next AddContacts call, not to menus
		/// already built. There is no duplicate check: registering the same object twice makes it
		/// load its items twice. A null argument throws ArgumentNullException.
		/// </summary>
		public static void RegisterContactResolutionToolStripMenuContentCallback(IContactResolutionToolStripMenuContent contactResolutionToolStripMenuContent)
		{
            using (TraceTopics.ContactResolution.scope("RegisterContactResolutionToolStripMenuContentCallback"))
            {
                if (contactResolutionToolStripMenuContent == null)
                {
                    TraceTopics.ContactResolution.error("The value for " +
                        "contactResolutionToolStripMenuContent in " +
                        "RegisterContactResolutionToolStripMenuContentCallback was " +
                        "null.  Throwing ArgumentNullException");
                    throw new ArgumentNullException("contactResolutionToolStripMenuContent");
                }//if
                TraceTopics.ContactResolution.status("Request has been received to register " +
                    "a new IContactResolutionToolStripMenuContent object");
                lock (_ContactResolutionToolStripMenuItemsList.SyncRoot)
                {
                    _ContactResolutionToolStripMenuItemsList.Add(contactResolutionToolStripMenuContent);
                }//lock
			} // using
		} // RegisterContactResolutionToolStripMenuContentCallback

#endregion
		#region Event triggers
		/// <summary>
		/// Allow control of the ripcord mouse events outside this file
		/// </summary>
		public delegate void MouseDownEventHandler(System.Object o, System.Windows.Forms.MouseEventArgs e);
		/// <summary>
		/// Hides ToolStrip.MouseDown. It is raised only for presses on the drop-down button, not
		/// elsewhere on the strip.
		/// </summary>
		public new event MouseDownEventHandler MouseDown;

		private void _ToolStripButton_MouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				// Coordinates are converted with this strip's PointToScreen before the event is
				// re-raised. Any subscriber exception is logged rather than propagated.
				if(MouseDown != null) 
				{
					// convert points to screen coordinates
					Point pt = PointToScreen(new Point(e.X,e.Y));
					MouseDown(this, new MouseEventArgs(e.Button,e.Clicks,pt.X,pt.Y,e.Delta));
				}
			}
			catch(Exception a)
			{
				TraceTopics.ContactResolution.warning("Error received from MouseDown event: {}", a.Message);
			}
		}

        private void _ToolStripButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Only contact entries carry a ReverseWhitepagesInfo tag. Clicks on extension items or
            // other entries yield null and only log a warning here.
            ReverseWhitepagesInfo info = e.ClickedItem.Tag as ReverseWhitepagesInfo;
            if (info != null && _ContactResolutionManager != null)
            {
                TraceTopics.ContactResolution.note("User selected to resolve item, resolving: {}", info);
                _ContactResolutionManager.Resolve(info);
            } // if
            else
            {
                TraceTopics.ContactResolution.warning("Unable to resolve RWPInfo: rwpInfo={}, _ContactResolutionManager={}",
                    info, _ContactResolutionManager);
            } // else

        } // _ToolStripButton_DropDownItemClicked
        #endregion

        /// <summary>
        /// Same marshal-or-defer pattern as AddContacts, but it appends without clearing. An
        /// extension calling it during AddContacts therefore adds after the contact entries.
        /// </summary>
        public void AddMenuItem(ToolStripMenuItem item)
        {
            using (TraceTopics.ContactResolution.scope())
            {
                if (this.InvokeRequired)
                {
                    TraceTopics.ContactResolution.verbose("InvokeRequired was true in ContactResolutionToolstrip.AddMenuItem().");
                    BeginInvoke(new AddMenuItemDelegate(AddMenuItem), item);
                }
                else if (!this.IsHandleCreated)
                {
                    TraceTopics.ContactResolution.note("IsHandleCreated was false in ContactResolutionToolstrip.AddMenuItem().  Queueing up for delay load");
                    _delayLoadQueue.Enqueue(new DelayExecuteOperationWrapper(
                        new AddMenuItemDelegate(AddMenuItem), item));
                }
                else
                {
                    _ToolStripButton.DropDownItems.Add(item);
                }
            }
        }//AddMenuItem

        /// <summary>
        /// Counterpart of AddMenuItem for separators, following the same thread and handle rules.
        /// </summary>
        public void AddSeparator(ToolStripSeparator separator)
        {
            using (TraceTopics.ContactResolution.scope())
            {
                if (this.InvokeRequired)
                {
                    TraceTopics.ContactResolution.verbose("InvokeRequired was true in ContactResolutionToolstrip.AddSeparator().");
                    BeginInvoke(new AddSeparatorDelegate(AddSeparator), separator);
                }
                else if (!this.IsHandleCreated)
                {
                    TraceTopics.ContactResolution.note("IsHandleCreated was false in ContactResolutionToolstrip.AddSeparator(). Queueing up delay load");
                    _delayLoadQueue.Enqueue(new DelayExecuteOperationWrapper(
                        new AddSeparatorDelegate(AddSeparator), separator));
                }
                else
                {
                    _ToolStripButton.DropDownItems.Add(separator);
                }
            }
        }//AddSeparator

        public string CurrentInteractionAddress
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Resolves an individual directly, without going through the menu. Null input throws,
        /// while a missing manager is logged and the call is ignored.
        /// </summary>
        public void Resolve(Individual individual)
        {
            using (TraceTopics.ContactResolution.scope())
            {
                if (individual == null)
                {
                    TraceTopics.ContactResolution.status("Parameter \"individual\" was " +
                        "null.  Throwing ArgumentNullException.");
                    throw new ArgumentNullException("individual");
                } // if
                if (_ContactResolutionManager == null)
                {
                    TraceTopics.ContactResolution.warning("ContactResolutionManager is " +
                        "null -- unable to resolve Individual, no action taken!");
                    return;
                } // if
                _ContactResolutionManager.Resolve(individual);
            } // using
        } // Resolve

        /// <summary>
        /// Created in InitializeComponent; every contact, extension item and separator lives in its
        /// DropDownItems.
        /// </summary>
        private ToolStripDropDownButton _ToolStripButton;

        // Private delegates
        private delegate void AddMenuItemDelegate(ToolStripMenuItem item);
        private delegate void AddSeparatorDelegate(ToolStripSeparator separator);
    } // Class ContactResolutionToolStrip
}
