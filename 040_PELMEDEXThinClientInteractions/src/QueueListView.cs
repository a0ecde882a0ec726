using System;
using System.Collections;
using System.Windows.Forms; using PELMEDEX.Interop.Windows;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

using PELMEDEX.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Services;
using PELMEDEX.ThinClient.ResponseManagement;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Displaying a queue in the InteractionsApplet.
	/// </summary>
	public class QueueListView : ListView, IQueueWatchCallback, IConnManagerCallback, IUserSettingsCallback, IClipboardMenuSupport
	{
		/// <summary>
		/// Scoped queue names are "&lt;prefix&gt;&lt;name&gt;". IsWorkgroupQueue, IsUserQueue and
		/// TearDownIfWorkgroupQueue test them with StartsWith, and QueueAcceptsWorkItems splits
		/// them on ':'.
		/// </summary>
		private const string WORKGROUP_QUEUE_PREFIX = "Workgroup Queue:";
		private const string USER_QUEUE_PREFIX = "User Queue:";

		/// <summary>
		/// Header notification codes read from WM_NOTIFY in WndProc. Only these two are acted on.
		/// </summary>
		private const int HDN_ENDDRAG = -311;
		private const int HDN_ENDTRACKW = -327;

		/// <summary>
		/// This stays empty until SetUp runs and again after ClearAndDisableQueue. ChangeToNewQueue
		/// and Dispose use the empty value to mean "nothing is watched".
		/// </summary>
		private string _strWatchedQueue = string.Empty;
		private ToolTip _toolTip;

		private IHibernator _Hibernator;
		/// <summary>
		/// Starts true so that the first paint reads the column order from the native control
		/// before anything saves it.
		/// </summary>
		private bool _bUpdateColumnOrder = true;
		private bool _IsWatching;
		private bool _whiteListFlag;

		/// <summary>
		/// Chooses the column factory in InitColumns and turns off queue-list icons when set.
		/// </summary>
		private readonly bool _isWorkItemsQueue;
		private PELMEDEX.ThinClient.Services.IEventBroker _eventBroker;
		private QueueNameService _queueNameService;

		private QueueListDragDrop _dragdrop;
		private string _strNamespace;
		private string _strStartingQueue;
		private string[] _InteractionTypes;
		private HeaderWindow _headerwindow;
		private CallSecurityMode _callSecurityMode;

		private Hashtable _hashImages;
		private Brush _BackBrush;
		private Brush _ForeBrush;
		private Brush _DisabledForeBrush;
		private int[] _iaColumns;
		private ArrayList _astrInterestingAttributes;
		private Font _fontBold;

		private bool _bSelectNewOutgoingInteractions = true;
		private bool _bSmartSelection = true;
		/// <summary>
		/// Holds per-interaction pending updates and the id-to-item map. Every add, update and
		/// remove goes through it so the view and the tracked items stay in step.
		/// </summary>
		private readonly InteractionUpdateQueueController _interactionUpdateController = new InteractionUpdateQueueController();

		private ArrayList _arrHiddenColumns = new ArrayList();
		private Point _lastKnownMouseLocation = Point.Empty;
		private Rectangle _lastToolTipBounds = Rectangle.Empty;
		private bool _showToolTip = true;

		/// <summary>
		/// Default constructor that starts the watch on queue.
		/// </summary>
		/// <param name="strQueue"> Name of the initial queue to watch.  "" to defer to queue param stored in registry</param>
		/// <param name="strNamespace">User specified namespace.</param>
		/// <param name="hibernator">An instance of IHibernator.  The reference may be null.  
		/// IHibernator's purpose is to dictate when the QueueListView should start and stop watching a queue.
		/// If the queue being watch starts with "Workgroup Queue" the queue will BeginStopWatch when the hibernator is true
		/// followed BeginStartWatch when the hibernator is false.
		/// </param>
		public QueueListView(string strQueue, string strNamespace, IHibernator hibernator) : this(strQueue, strNamespace, hibernator, false, null, false)
		{
		}

		/// <summary>
		/// Constructor that starts the watch on queue that allows for an expanded namespace.
		/// </summary>
		/// <param name="strQueue">Name of the queue being watched.</param>
		/// <param name="strNamespace">User specified namespace.</param>
		/// <param name="hibernator">An instance of IHibernator.  The reference may be null.  
		/// IHibernator's purpose is to dictate when the QueueListView should start and stop watching a queue.
		/// If the queue being watch starts with "Workgroup Queue" the queue will BeginStopWatch when the hibernator is true
		/// followed BeginStartWatch when the hibernator is false.
		/// </param>
		/// <param name="whiteListFlag">Will make the InteractionTypes param a white list if true, black list if false.</param>
		/// <param name="interactionTypes">(null OK) Defines the InteractionTypes that should or should not show up in the queue, see whiteListFlag param.</param>
		/// <param name="isWorkItemsQueue"></param>
		public QueueListView(string strQueue, string strNamespace, IHibernator hibernator, bool whiteListFlag, string[] interactionTypes, bool isWorkItemsQueue)
		{
			// Builds the view disabled. Enabled becomes true only after a queue watch starts in
			// SetUp.
			TraceTopics.Interactions.verbose("QueueListView ctor");
			_Hibernator = hibernator;

			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueueListView));
			_isWorkItemsQueue = isWorkItemsQueue;
			_toolTip = new ToolTip();
			_toolTip.Active = true;
			_toolTip.IsBalloon = true;
			_toolTip.ShowAlways = true;
			// All tooltip delays are zero because OnMouseHover decides when to show the tooltip
			// and passes its own 5000 ms duration to Show.
			_toolTip.AutomaticDelay = 0;
			_toolTip.AutoPopDelay = 0;
			_toolTip.InitialDelay = 0;
			_toolTip.UseAnimation = false;
			_toolTip.UseFading = false;

			_strStartingQueue = strQueue;
			// The profile namespace is scoped by queue name, so each queue keeps its own saved
			// columns. For example, "User Queue:abc" and "Cols" give "User Queue:abc\Cols".
			_strNamespace		= strQueue + "\\" + strNamespace;

			_whiteListFlag		= whiteListFlag;
			_InteractionTypes	= interactionTypes;

			// User painting is needed because OnPaint draws each QueueListItem itself and overlays
			// the disabled, failed and invalid states.
			SetStyle( ControlStyles.DoubleBuffer, true );
			SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			SetStyle( ControlStyles.UserPaint, true );
			if (Type.GetType("Mono.Runtime") != null) // Mono paints the rows in a child window, so OnPaint never shows them there
			{
				OwnerDraw = true;
				DrawColumnHeader += (s, e) => e.DrawDefault = true;
				DrawItem += (s, e) => { Rectangle r = e.Bounds; r.Inflate(-1, -1); ((QueueListItem)e.Item).Draw(e.Graphics, r); };
			}

			// Must run before any item is added. RowImage reads the map filled here.
			InitImages();
			View		= View.Details;
			ResizeRedraw = true;
			Enabled	= false;
			_headerwindow = new HeaderWindow(this);

			// The sorter is set before any item exists, so every Sort call in AddItem and in the
			// update path uses it.
			ListViewItemSorter = new QueueListSorter(this);

			_dragdrop = new QueueListDragDrop(this);

			MultiSelect = false;
			Name = "QueueListView";
			resources.ApplyResources(this, "$this");

			// A null filter means every item is shown, and SetUp then keeps an existing watch
			// instead of restarting it.
			IsFilteredIn = null;

			_eventBroker = ServiceLocator.Current.GetInstance<PELMEDEX.ThinClient.Services.IEventBroker>();
			_queueNameService = ServiceLocator.Current.GetInstance<QueueNameService>();
		}

		/// <summary>
		/// Gets wether or not to use the queuelistitem icon displays based on whether or not this queue
		/// is a work item queue; work items cannot be listed on the dashboard.
		/// </summary>
		internal bool UseQueueListItemIcons
		{
			get
			{
				return !_isWorkItemsQueue;
			}
		}

		/// <summary>
		/// WhiteList and BlackList are two views of the same pair of fields. At most one of them is
		/// non-null, and assigning either one switches the mode.
		/// </summary>
		private string[] WhiteList
		{
			get
			{
				if (_whiteListFlag)
					return _InteractionTypes;

				return null;
			}
			set
			{
				_whiteListFlag      = true;
				_InteractionTypes   = value;
			}
		}

		private string[] BlackList
		{
			get
			{
				if (_whiteListFlag)
					return null;

				return _InteractionTypes;
			}
			set
			{
				_whiteListFlag      = false;
				_InteractionTypes   = value;
			}
		}

		/// <summary>
		/// Subscribes itself ConnManager
		/// </summary>
		public void Start()
		{
			using (TraceTopics.Interactions.scope())
			{
				// Start only subscribes. The watch itself starts later from NewConn or ConnUp once
				// the connection reports in, since SetUp returns early while unsubscribed.
				if (!ConnManager.IsSubscribed(this))
				{
					TraceTopics.Interactions.status("Subscribing startingqueue: ({}) watchedqueue: ({}) to ConnManager", _strStartingQueue, _strWatchedQueue);
					ConnManager.Subscribe(this);
				}
				else
				{
					TraceTopics.Status.warning("Queue: startingqueue: ({}) watchedqueue: ({}) is already subscribed to ConnManager.", _strStartingQueue, _strWatchedQueue);
				}
			}
		}

		/// <summary>
		/// Perform cleanup before releasing memory.
		/// </summary>
		/// <param name="disposing">Gives a value indicating whether the object is being disposed explicitly.
		/// disposing is true if the method is being explicitly called via its Dispose signature.
		/// disposing is false if the method is called by the runtime from inside the finalizer.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				TraceTopics.Interactions.verbose("QueueListView Dispose");

				// The stop call is made only while the connection is up and a queue name is set.
				// Unsubscribing happens in either case so that no further callbacks reach a
				// disposed control.
				if (_strWatchedQueue != null && _strWatchedQueue.Length > 0 && ConnManager.Up)
					ConnManager.Queue.QueueStopWatch(this, _strWatchedQueue);

				ConnManager.Unsubscribe(this);

				if (_headerwindow != null)
				{
					_headerwindow.Dispose();
					_headerwindow=null;
				}

				if (_dragdrop != null)
				{
					_dragdrop.Dispose();
					_dragdrop=null;
				}

				// Unhook the events.
				m_OnQueueColumnClicked = null;
			}

			base.Dispose( disposing );
		}


		public string ScopedQueueName
		{
			get
			{
				return _strWatchedQueue;
			}
		}

		/// <summary>
		/// Flag used to determine the mode of sorting.
		/// </summary>
		public static bool DynamicSorting
		{
			get
			{
				return _bDynamicSorting;
			}
			set
			{
				_bDynamicSorting = value;
			}
		}
		static private bool _bDynamicSorting;


		/// <summary>
		/// Occurs when the interactions selection has been updated.
		/// </summary>
		public event EventHandler<SelectionUpdateEventArgs> SelectionUpdated;

		/// <summary>
		/// Fire the SelectionUpdated event.  Notify the containing applet of the change.
		/// </summary>
		public void InvokeSelectionUpdate()
		{
			InvokeSelectionUpdate(true);
		}

		/// <summary>
		/// Fire the SelectionUpdated event.  Notify the containing applet of the change.
		/// </summary>
		/// <param name="lastEventInQueue">A value indicating wether or not this is the last event in the queue.</param>
		public void InvokeSelectionUpdate(bool lastEventInQueue)
		{
			if (SelectedInteraction != null)
			{
				TraceTopics.Interactions.note("QueueListView InvokeSelectionUpdate currently selected intc:{}", SelectedInteraction);
			}
			else
			{
				TraceTopics.Interactions.note("QueueListView InvokeSelectionUpdate nothing selected");
			}

			// Handler exceptions are caught and traced, so a failing subscriber cannot break
			// selection handling inside the list.
			if (SelectionUpdated != null)
			{
				lock (SelectionUpdated)
				{
					try
					{
						SelectionUpdated(this, new SelectionUpdateEventArgs(lastEventInQueue));
					}
					catch (Exception exc)
					{
						TraceTopics.Interactions.exception(exc, "QueueListView.InvokeSelectionUpdate");
					}
				}
			}
		}

		/// <summary>
		/// An interaction has been removed from the queue.
		/// </summary>
		public event InteractionRemovedEventHandler InteractionRemoved;

		private void InvokeInteractionRemovedEvent(Interaction interactionRemoved)
		{
			using (TraceTopics.Interactions.scope("QueueListView.InvokeInteractionRemovedEvent"))
			{
				try
				{
					if (InteractionRemoved != null)
					{
						InteractionRemoved(this, new InteractionEventArgs(interactionRemoved));
					}
				}
				catch (Exception exc)
				{
					TraceTopics.Interactions.exception(exc);
				}
			}
		}


		/// <summary>
		/// An interaction has been added to the queue.
		/// </summary>
		public event InteractionAddedEventHandler InteractionAdded;

		private void InvokeInteractionAddedEvent(Interaction interactionAdded)
		{
			using (TraceTopics.Interactions.scope("QueueListView.InvokeInteractionAddedEvent"))
			{
				try
				{
					if (InteractionAdded != null)
					{
						InteractionAdded(this, new InteractionEventArgs(interactionAdded));
					}
				}
				catch (Exception exc)
				{
					TraceTopics.Interactions.exception(exc);
				}
			}
		}

		// the row images
		public enum RowImages {eExpanded=1, eCollapsed};

		/// <summary>
		/// Get a row image id.
		/// </summary>
		/// <param name="_rowImageEnum">Image id to retrieve.</param>
		/// <returns>The image id.</returns>
		public int RowImage(RowImages _rowImageEnum)
		{
			// Returns -1 when the image never loaded into the map. Callers get "no image" instead
			// of an exception.
			if (!_hashImages.ContainsKey(_rowImageEnum))
				return -1;

			return (int)_hashImages[_rowImageEnum];
		}

		// read in the bitmaps for the various pivot depths
		protected void InitImages()
		{
			if (SmallImageList==null)
				SmallImageList = new ImageList();

			_hashImages = new Hashtable();

			LoadIcon("PELMEDEX.ThinClient.Interactions.res.QueueListIcons.Collapsed.ico", RowImages.eCollapsed);
			LoadIcon("PELMEDEX.ThinClient.Interactions.res.QueueListIcons.Expanded.ico", RowImages.eExpanded);
		}

		// load an icon from the resources, falling back to a red square
		protected void LoadIcon(string strId, RowImages rowImageEnum)
		{
			try
			{
				Assembly assembly = this.GetType().Assembly;
				Stream stream = assembly.GetManifestResourceStream (strId);

				// A missing resource makes the stream null, and the Icon constructor throws on it.
				// The catch then adds a red 16x16 placeholder, so the image list always gains
				// exactly one entry per call.
				SmallImageList.Images.Add(new Icon(stream, 16, 16));
			}
			catch
			{
				Bitmap bmImage = new Bitmap(16, 16);
				Graphics g = Graphics.FromImage(bmImage);
				g.FillRectangle(Brushes.Red, 0, 0, 16, 16);
				SmallImageList.Images.Add(Icon.FromHandle(bmImage.GetHicon ()));
			}

			// Each LoadIcon call adds one image, so the last index is the one just added. With two
			// calls the map holds 0 and 1.
			_hashImages.Add(rowImageEnum, SmallImageList.Images.Count-1);
		}

		/// <summary>
		/// Brush used for background.
		/// </summary>
		public Brush BackBrush
		{
			get
			{
				// Brushes are built lazily. The color setters null them so the next read picks up
				// the new color.
				if (_BackBrush == null)
					_BackBrush = new SolidBrush(BackColor);

				return _BackBrush;
			}
		}

		/// <summary>
		/// Gets and sets the background color.
		/// </summary>
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				// Setting the same color again keeps the cached brush.
				if (base.BackColor != value)
				{
					_BackBrush = null;
					base.BackColor=value;
				}
			}
		}

		/// <summary>
		/// Brush used for foreground.
		/// </summary>
		public Brush ForeBrush
		{
			get
			{
				if (_ForeBrush == null)
					_ForeBrush = new SolidBrush(ForeColor);

				return _ForeBrush;
			}
		}

		/// <summary>
		/// Brush used for disabled foreground.
		/// </summary>
		public Brush DisabledForeBrush
		{
			get
			{
				if (_DisabledForeBrush == null)
					_DisabledForeBrush = new SolidBrush(ControlPaint.LightLight(ForeColor));

				return _DisabledForeBrush;
			}
		}

		/// <summary>
		/// Gets and sets the foreground color.
		/// </summary>
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				if (base.ForeColor != value)
				{
					_ForeBrush = null;
					_DisabledForeBrush = null;
					base.ForeColor=value;
				}
			}
		}

		/// <summary>
		/// Method to pull the current column order from the ListView.
		/// The colume order is stored and the _bUpdateColumnOrder flag is cleared.
		/// This updates the _iaColumns instance variable.
		/// </summary>
		public void UpdateColumnOrder()
		{
			int iColCount = Columns.Count;
			_iaColumns = new int[iColCount];
			// Fills the array with column indexes in display order. For example, if the user
			// dragged column 2 to the front, the result is [2,0,1].
			if (Win32.SendMessage(Handle, (uint)Win32.LVM.GETCOLUMNORDERARRAY, iColCount, _iaColumns) == 0)
				foreach (ColumnHeader column in Columns) _iaColumns[column.DisplayIndex] = column.Index; // no list-view messages (Mono)
			_bUpdateColumnOrder = false;

			// Nothing is written with zero columns, so an empty view never overwrites the saved
			// layout.
			if (iColCount>0)
				SaveColumns();
		}

		/// <summary>
		/// Gets the column order of the queue.  If the order is not updated (because it has not been updated yet)
		/// it is updated before returning it to the caller.
		/// </summary>
		public int[] ColumnOrder
		{
			get
			{
				// The order is read once on first use. Later refreshes come from OnPaint after a
				// header drag, or from the column add and remove paths.
				if (_iaColumns == null)
					UpdateColumnOrder();

				return _iaColumns;
			}
		}

		/// <summary>
		/// Returns a list of queue column attributes and names the current user is 
		/// permitted to add the queue list view.  The resulting list is free of non
		/// supported queue columns.
		/// </summary>
		/// <returns>ArrayList of strings. Each string in the format (AttributeName|DisplayString).</returns>
		public ArrayList QueryServerAllowedColumns()
		{
			string[] astrAllowed;
			ConnManager.UserSettings.UserSettingsGetValue(Permissions.ALLOWED_QUEUE_COLUMNS, out astrAllowed);
			ArrayList arrAllowedColumns;

			// A failed settings read leaves only the Process Automation columns, or nothing at
			// all. InitColumns then keeps only the saved columns that are still allowed.
			if (astrAllowed != null)
				arrAllowedColumns = new ArrayList(astrAllowed);
			else
			{
				TraceTopics.Interactions.warning("QueueListView.QueryServerAllowedColumns failed to get allowed queue columns");
				arrAllowedColumns = new ArrayList();
			}

			AddProcessAutomationColumns(arrAllowedColumns);

			return arrAllowedColumns;
		}

		/// <summary>
		/// Add Process Automation columns to the allowed columns, if allowed.
		/// </summary>
		/// <param name="arrAllowedColumns"></param>
		private void AddProcessAutomationColumns(ArrayList arrAllowedColumns)
		{
			// Both the server license and the user license are required.
			bool isProcessAutomationAllowed = ConnManager.IsServerLicensedForIPA && ConnManager.IsLicensedForIPA;
			if (isProcessAutomationAllowed)
			{
				// process instance display name
				arrAllowedColumns.Add(string.Format("{0}|{1}", "Eic_ProcessInstanceDisplayName", Localization.LoadString("COLUMN_PROCESS")));

				// work item columns
				if (!_queueNameService.IsMyInteractions(ScopedQueueName))
				{
					// category & description
					arrAllowedColumns.Add(string.Format("{0}|{1}", "Eic_WorkItemCategory", Localization.LoadString("COLUMN_WORK_ITEM_CATEGORY")));
					arrAllowedColumns.Add(string.Format("{0}|{1}", "Eic_WorkItemDescription", Localization.LoadString("COLUMN_WORK_ITEM_DESCRIPTION")));

					// due date
					arrAllowedColumns.Add(string.Format("{0}|{1}", "Eic_DueDate", Localization.LoadString("COLUMN_WORK_ITEM_DUE_DATE")));
				}
			}
		}

		/// <summary>
		/// Get allowed columns.
		/// </summary>
		/// <returns>The columns collection of allowed columns.</returns>
		private ArrayList GetAllowedColumns()
		{
			// A subscriber to AllowedQueueColumns replaces the server query entirely. Only the
			// first handler's result is used if several are attached.
			if (AllowedQueueColumns != null)
				return AllowedQueueColumns();
			else
				return QueryServerAllowedColumns();
		}

		public delegate ArrayList AllowedQueueColumnsDelegate();

		public event AllowedQueueColumnsDelegate AllowedQueueColumns;

		/// <summary>
		/// Event that is fired when a queue column is left clicked on.
		/// </summary>
		private event EventHandler<QueueColumnClickedEventArgs> m_OnQueueColumnClicked;
		public event EventHandler<QueueColumnClickedEventArgs> OnQueueColumnClicked
		{
			add
			{
				m_OnQueueColumnClicked += value;
			}
			remove
			{
				m_OnQueueColumnClicked -= value;
			}
		}

		/// <summary>
		/// Setup the columns in the queue.
		/// If the _astrInterestingAttributes instance variable is null we try to build the queue columns
		///   1. Build the valid column list by retrieving from the server the columns that this user is allowed to see.
		///   2. Get the saved list of columns from the profile manager.  These columns will be the ones that are shown first.
		///   3. For each column that was previously saved, see if it still exists in the valid column list from step 1.  If it
		///      does, show it.  Add that attribute to the _astrInterestingAttributes.
		///   4. If there are no saved columns (the queue is brand new) then we will initialize the queue with the default columns.
		///   5. Every column in the valid column list that is not shown is added to the hidden columns, so that it
		///      can be shown from the header menu.
		///   6. Then update the column order.
		/// </summary>
		protected void InitColumns()
		{
			// Columns are built once per control. Later SetUp calls, including those after a queue
			// change, reuse the existing column set.
			if (_astrInterestingAttributes != null)
			{
				TraceTopics.Interactions.verbose("InterestingAttributes already exist, not Initiating Columns for startingqueue: ({})  Returning.", _strStartingQueue);
				return;
			}
			
			TraceTopics.Interactions.verbose("InterestingAttributes are null, Initiating Columns for startingqueue: ({})", _strStartingQueue);
			_astrInterestingAttributes = new ArrayList();

			// Without a connection, this method leaves no columns and no hidden columns. The
			// following UpdateColumnOrder then saves nothing, because the column count is zero.
			Columns.Clear();
			_arrHiddenColumns.Clear();

			// get columns
			if (ConnManager.Up)
			{
				// get a full list of columns
				ArrayList arrAllowedColumns = GetAllowedColumns();

				// get the queue column factory
				QueueColumnFactory queueColumnFactory = _isWorkItemsQueue ? new WorkItemsQueueColumnFactory() : new QueueColumnFactory();

				// get saved columns
				string[] astrCols;
				ProfileManager.GetValues(_strNamespace, "Columns", out astrCols);
				if (astrCols!=null)
				{
					foreach (string s1 in astrCols)
					{
						// see if the column is in the full list
						bool found=false;
						foreach (string s2 in arrAllowedColumns)
						{
							// The attribute part before '|' is compared, so a saved column still
							// matches after its display text changes. An entry without '|' stops
							// the search and the column is treated as not allowed.
							int i1 = s1.IndexOf('|');
							if (i1<0) break;
							int i2 = s2.IndexOf('|');
							if (i2<0) break;
							string a1 = s1.Substring(0,i1);
							string a2 = s2.Substring(0,i2);
							if (a1==a2)
							{
								found=true;
								break;
							}
						}

						// columns be shown
						if (found)
						{
							TraceTopics.Interactions.note("QueueListView.InitColumns adding column {}", s1);
							// Saved entries look like "Attr|Text;Width", for example
							// "Eic_RemoteName|Name;120". Splitting on ';' must give exactly two
							// parts, otherwise the entry is dropped.
							string[] a = s1.Split(new char[]{';'});
							if (a.Length==2)
							{
								QueueColumn queueColumn = queueColumnFactory.Create(a[0]);
								queueColumn.OnClick += QueueColumn_OnClick;

								try
								{
									// An unparsable width keeps the width the factory gave the
									// column.
									queueColumn.Width = Int32.Parse(a[1]);
								}
								catch {}


								Columns.Add(queueColumn);
								_astrInterestingAttributes.Add(queueColumn.Attribute);
							}
						}
						else
						{
							TraceTopics.Interactions.note("QueueListView.InitColumns column no longer allowed {}", s1);
						}
					}
				}

				// if no columns yet, add all allowed
				if (Columns.Count==0)
				{
					// trace
					TraceTopics.Interactions.note("QueueListView.InitColumns No columns have been saved, adding all columns");

					// get a default columns
					ArrayList arrDefaultColumns = GetDefaultColumns(arrAllowedColumns);

					// add default columns
					foreach (string s1 in arrDefaultColumns)
					{
						TraceTopics.Interactions.note("QueueListView.InitColumns adding column {}", s1);

						QueueColumn queueColumn = queueColumnFactory.Create(s1);
						queueColumn.OnClick += QueueColumn_OnClick;

						Columns.Add(queueColumn);
						_astrInterestingAttributes.Add(queueColumn.Attribute);
					}
				}

				// find hidden columns
				foreach (string s1 in arrAllowedColumns)
				{
					bool found=false;
					foreach (QueueColumn column in Columns)
					{
						// This is a prefix match on "Attr|Text", so any column whose attribute
						// starts the allowed entry counts as shown.
						if (s1.StartsWith(column.Attribute))
						{
							found=true;
							break;
						}
					}

					// add the column
					if (!found)
					{
						QueueColumn queueColumn = queueColumnFactory.Create(s1);
						queueColumn.OnClick += QueueColumn_OnClick;
						_arrHiddenColumns.Add(queueColumn);
					}
				}
			}

			UpdateColumnOrder();
		}

		/// <summary>
		/// Returns a list of columns that a queue should use by default.
		/// </summary>
		private ArrayList GetDefaultColumns(ArrayList arrAllowedColumns)
		{
			// The user's own interactions queue shows every allowed column by default.
			if (_queueNameService.IsMyInteractions(ScopedQueueName))
				return arrAllowedColumns;

			ArrayList arrDefaultColumns = new ArrayList();

			foreach (string s1 in arrAllowedColumns)
			{
				string[] a = s1.Split(new char[]{'|'});
				// Work-item columns stay in the default set only for user or workgroup queues that
				// accept work items. All other queues drop the three work-item attributes.
				if (QueueAcceptsWorkItems)
				{
					// provide work item columns
					if (IsUserQueue || IsWorkgroupQueue)
					{
						arrDefaultColumns.Add(s1);
						continue;
					}
				}

				if (!a[0].Equals("Eic_WorkItemCategory", StringComparison.Ordinal) && 
					!a[0].Equals("Eic_WorkItemDescription", StringComparison.Ordinal) && 
					!a[0].Equals("Eic_DueDate", StringComparison.Ordinal))
				{
					arrDefaultColumns.Add(s1);
				}
			}

			return arrDefaultColumns; 
		}


		/// <summary>
		/// Whether this queue list view is watching a workgroup queue. 
		/// </summary>
		public bool IsWorkgroupQueue
		{
			get
			{
				return ScopedQueueName.StartsWith(WORKGROUP_QUEUE_PREFIX);
			}
		}

		/// <summary>
		/// Whether this queue list view is watching a user queue.
		/// </summary>
		public bool IsUserQueue
		{
			get
			{
				return ScopedQueueName.StartsWith(USER_QUEUE_PREFIX);
			}
		}

		/// <summary>
		/// Determines whether the watched queue is a work item queue based on the workgroup's 
		/// allow work item queue settings (if the watched queue is a workgroup queue).
		/// </summary>
		/// <returns>True if the watched queue is a work item queue.</returns>
		private bool QueueAcceptsWorkItems
		{
			get
			{
				bool queueAcceptsWorkItems = false;

				// This expects exactly one ':'. For example, "Workgroup Queue:Sales" gives
				// "Sales". A name containing a second ':' is not looked up and counts as not
				// accepting work items.
				string[] splitWatchedQueue = ScopedQueueName.Split(new char[]{':'});

				if (splitWatchedQueue.Length==2)
				{
					string queueName = splitWatchedQueue[1];

					// is a workgroup queue
					if (IsWorkgroupQueue)
					{
						// determine if the workgroup accepts work items
						foreach (PELMEDEX.IceLib.People.WorkgroupDetails wgDetails in WorkgroupDetailsManager.Viewable.WorkgroupDetails)
						{
							if (wgDetails.Name.Equals(queueName, StringComparison.Ordinal))
							{
								queueAcceptsWorkItems = wgDetails.CanReceiveWorkItems;
								break;
							}
						}
					}
				}

				return queueAcceptsWorkItems;
			}
		}

		private void QueueColumn_OnClick(object sender, QueueColumnClickedEventArgs e)
		{
			// A left click on the process column asks the process viewer to open that process. The
			// click is then still forwarded to OnQueueColumnClicked subscribers.
			if (e.AttributeName.Equals("Eic_ProcessInstanceDisplayName", StringComparison.Ordinal) &&
				(e.Button == MouseButtons.Left))
			{
				string processInstanceId;
				ConnManager.Interactions.QueryWatchedAttribute(e.Interaction, "Eic_ProcessInstanceId", out processInstanceId);

				_eventBroker.Raise(PELMEDEX.ThinClient.ClientHelpers.Events.ProcessAutomation.ViewProcessDetails, this, new ViewProcessDetailsEventArgs(processInstanceId));
			}

			EventsHelper.Raise(m_OnQueueColumnClicked, this, e);
		}

		/// <summary>
		/// Hides a column in the queue without changing the column order.
		/// </summary>
		/// <param name="iIndex"></param>
		protected void RemoveColumn(int iIndex)
		{
			// remove the indexed column
			QueueColumn queueColumn = Columns[iIndex] as QueueColumn;
			// The column goes to the hidden list so the header menu can offer it again. SetUp adds
			// nothing to an active watch unless a filter is set, so the watched attributes only
			// change on the next full watch.
			if (queueColumn!=null)
			{
				Columns.Remove(queueColumn);
				_arrHiddenColumns.Add(queueColumn);
				_astrInterestingAttributes.Remove(queueColumn.Attribute);

				SetUp();
				UpdateColumnOrder();
				SaveColumns();
			}
		}

		/// <summary>
		/// Adds a hidden column with the given title back to the queue.
		/// </summary>
		/// <param name="strTitle"></param>
		protected void AddColumn(string strTitle)
		{
			// find the title in hidden columns
			foreach (object o in _arrHiddenColumns)
			{
				QueueColumn queueColumn = o as QueueColumn;
				if (queueColumn!=null && queueColumn.Text == strTitle)
				{
					Columns.Add(queueColumn);
					_arrHiddenColumns.Remove(queueColumn);
					_astrInterestingAttributes.Add(queueColumn.Attribute);

					SetUp();
					UpdateColumnOrder();
					SaveColumns();
					break;
				}
			}
		}

		/// <summary>
		/// Method to save column widths and order.  The Columns are saved into the profile manager namespace
		/// in the form <Attribute Name>|<Display Name>;<Width> where width is written out in decimal.
		/// </summary>
		protected void SaveColumns()
		{
			try
			{
				ArrayList arrCols = new ArrayList();
				// Columns are saved in display order, not in the collection order, so the saved
				// order is the one the user sees.
				foreach (int i in ColumnOrder)
				{
					QueueColumn queueColumn = Columns[i] as QueueColumn;
					if (queueColumn!=null)
						arrCols.Add(queueColumn.Attribute+"|"+queueColumn.Text+";"+queueColumn.Width);
				}

				ProfileManager.SetValues(_strNamespace, "Columns", arrCols);
			}
			catch(Exception exc)
			{
				TraceTopics.Interactions.exception(exc, "QueueListView.SaveColumns");
			}
		}

		/// <summary>
		/// Returns the bold font version of the current font.
		/// </summary>
		public Font BoldFont
		{
			get
			{
				if (_fontBold == null)
					_fontBold = new Font(Font, FontStyle.Bold);

				return _fontBold;
			}
		}

		/// <summary>
		/// Overridden to handle resetting the bold font appropriately.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnFontChanged(EventArgs e)
		{
			// Cleared so that BoldFont rebuilds from the new font on next use.
			_fontBold = null;
			Invalidate();
			base.OnFontChanged (e);
		}

		/// <summary>
		/// Overridden to handle resetting the colors appropriately.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			Invalidate();
			base.OnSystemColorsChanged (e);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible && View == View.Details) { BeginUpdate(); EndUpdate(); } // lays out the header of columns added while the page was hidden
		}

		#region ListView Event handling
		// catches left/right click
		protected override void OnMouseDown(MouseEventArgs e) 
		{
			// basic hit test
			ListViewItem qli = GetItemAt(e.X, e.Y);
			if (qli!=null)
			{
				// if they didn't click on an item, there's nothing to do
				if (e.X>16)
				{
					// dispatch to the queue list item
					QueueListItem item = qli as QueueListItem;
					if (item != null)
						item.MouseDown(e);
				}
				else
				{
					ConferenceParent _parentItem = qli as ConferenceParent;
					if (_parentItem != null && _interactionUpdateController.GetCount(_parentItem.ID.ID) >= 0)
					{
						TraceTopics.Interactions.verbose("QueueListView OnMouseDown ToggleExpansion intc:{}", _parentItem.ID);
						_parentItem.ToggleExpansion();
					}
				}
			}
			
			base.OnMouseDown (e);
		}

		QueueListItem m_LastKnownItemUnderMouse = null;

		// catches left/right click
		protected override void OnMouseUp(MouseEventArgs e) 
		{
			// basic hit test
			ListViewItem qli = GetItemAt(e.X, e.Y);
			QueueListItem item = qli as QueueListItem;

			// dispatch to the queue list item
			if (qli!=null && e.X>16 && item != null)
				item.MouseUp(e);
			
			base.OnMouseUp (e);
		}

		protected override void OnMouseClick(MouseEventArgs e) 
		{
			// basic hit test
			ListViewItem qli = GetItemAt(e.X, e.Y);
			QueueListItem item = qli as QueueListItem;

			// dispatch to the queue list item
			if (qli!=null && e.X>16 && item != null)
				item.MouseClick(e);
			
			base.OnMouseClick (e);
		}

		protected override void OnMouseMove(MouseEventArgs e) 
		{
			// basic hit test
			ListViewItem qli = GetItemAt(e.X, e.Y);
			QueueListItem item = qli as QueueListItem;

			// handle entering or leaving the queue list item
			if (qli != null && item != null)
			{
				// Enter and leave are synthesized from mouse moves. The last item under the mouse
				// is tracked so each item gets exactly one leave when the pointer moves to another
				// item or to empty space.
				if (m_LastKnownItemUnderMouse == null)
					item.MouseEnter(e);
				else if (qli != m_LastKnownItemUnderMouse)
				{
					m_LastKnownItemUnderMouse.MouseLeave(e);
					item.MouseEnter(e);
				}
			}
			else if (m_LastKnownItemUnderMouse != null)
			{
				m_LastKnownItemUnderMouse.MouseLeave(e);
			}
			m_LastKnownItemUnderMouse = item;

			// A tooltip shows once per hover area. Moving outside its bounds re-arms it for the
			// next hover.
			if (_lastToolTipBounds != Rectangle.Empty && !_lastToolTipBounds.Contains(e.Location))
				_showToolTip = true;

			// dispatch to the queue list item
			if (qli!=null && e.X>16 && item != null)
				item.MouseMove(e);

			_lastKnownMouseLocation = e.Location;

			base.OnMouseMove (e);
		}

		protected override void OnMouseHover(EventArgs e)
		{
			if (_showToolTip)
			{
				bool fTooltipHidden = false;
				string strTooltip, strHeading;
				System.Windows.Forms.ToolTipIcon icon;
				Rectangle bounds;

				// basic hit test
				ListViewItem qli = GetItemAt(_lastKnownMouseLocation.X, _lastKnownMouseLocation.Y);
				QueueListItem item = qli as QueueListItem;

				// dispatch to the queue list item
				if (item != null)
				{
					if (item.GetTooltipInfoForLocation(_lastKnownMouseLocation, out strTooltip, out strHeading, out icon, out bounds))
					{
						_lastToolTipBounds = bounds;
						_showToolTip = false;
						_toolTip.ToolTipTitle = strHeading;
						_toolTip.ToolTipIcon = icon;
						// The tooltip closes after 5000 ms, because the control's own delays are
						// all zero.
						_toolTip.Show(strTooltip, this, _lastKnownMouseLocation, 5000);
						fTooltipHidden = true;
					}
				}

				if (!fTooltipHidden)
					_toolTip.Hide(this);
			}

			base.OnMouseHover (e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			QueueListItem qli = SelectedItem;
			if (qli != null)
			{
				// Allow the user to expand conference items by hitting the Left or Right keys.
				ConferenceParent conferenceParent = qli as ConferenceParent;
				if (conferenceParent != null)
				{
					if (e.KeyCode == Keys.Right)
					{
						TraceTopics.Interactions.verbose("QueueListView OnKeyDown Expand Conf");
						conferenceParent.Expand(true);
						e.Handled = true;
					}
					else if (e.KeyCode == Keys.Left)
					{
						TraceTopics.Interactions.verbose("QueueListView OnKeyDown Unexpand Conf");
						conferenceParent.Expand(false);
						e.Handled = true;
					}
				}
				
				// Ctrl+C copies only when an item is selected.
				if (e.KeyCode == Keys.C && e.Control)
				{
					CopyToClipboard();
					e.Handled = true;
				}
			}

			base.OnKeyDown (e);
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			// this is a bit of a hack to fix the "disable" appearance of not having the control
			// focused.  This problem occurs when the top most item is selected.  In that case,
			// the client must invalidate the item rectangle to force the gray color.
			if (Items.Count > 0)
				Invalidate(Items[0].Bounds);
			InvokeSelectionUpdate();
			base.OnSelectedIndexChanged (e);
		}

		protected override void WndProc(ref Message m)
		{
			// The base handler runs first so that the header has applied its change before it is
			// saved or flagged.
			base.WndProc (ref m);

			try
			{
				if (m.Msg==Win32.WM_NOTIFY)
				{
					Win32.NMHDR nmhdr = (Win32.NMHDR)m.GetLParam(typeof(Win32.NMHDR));
					switch((int)nmhdr.code)
					{
						// At the end of a column resize the new widths are saved at once.
						case HDN_ENDTRACKW:
							SaveColumns();
							break;
						case HDN_ENDDRAG:
							// At the end of a drag the new order is not yet readable. It is
							// flagged and read on the next paint.
							_bUpdateColumnOrder=true;
							break;
					}
				}
			}
			catch(Exception exc)
			{
				TraceTopics.Interactions.exception(exc, "QueueListView.WndProc");
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (_bUpdateColumnOrder)
				UpdateColumnOrder();

			base.OnPaint (e);

			if (!Enabled)
			{
				e.Graphics.FillRectangle(SystemBrushes.ControlDark, e.ClipRectangle);
			}
			else if (_bWatchFailed && _strWatchFailedError.Length>0)
			{
				StringFormat format = StringFormat.GenericDefault;
				format.LineAlignment = StringAlignment.Center;
				format.Alignment = StringAlignment.Center;
				TextRenderer.DrawText(e.Graphics, _strWatchFailedError, this.Font, this.ClientRectangle, SystemColors.WindowText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			}
			else if (DesignMode)
			{
				// Don't do anything for queue list items at design time.
			}
			else
			{
                if (!this._isValidQueue)
                {
                    StringFormat tSF = StringFormat.GenericDefault;
                    tSF.LineAlignment = StringAlignment.Center;
                    tSF.Alignment = StringAlignment.Center;
                    TextRenderer.DrawText(e.Graphics, this._invalidQueueText, this.Font, this.ClientRectangle, SystemColors.WindowText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
                else
                {
                    QueueListItem[] aQLI;
                    // A snapshot is taken so that drawing works on a fixed array while the
                    // collection may change.
                    lock (Items)
                    {
                        aQLI = new QueueListItem[Items.Count];
                        Items.CopyTo(aQLI, 0);
                    }
                    try
                    {
                        if (aQLI.Length > 0)
                        {
                            int itemCount = aQLI.Length;

                            // Rows are assumed to be of equal height. For example, a 300 px client
                            // with 20 px rows gives 15 + 1 = 16 rows, and the extra row covers a
                            // partly visible last one.
                            int iVisibleCount = (ClientSize.Height / (aQLI[0].Bounds.Height > 0 ? aQLI[0].Bounds.Height : 1)) + 1;
                            int iFirstVisible = 0;

                            if (TopItem != null)
                                iFirstVisible = TopItem.Index;

                            // Drawing starts one row above the top item so that a row partly
                            // scrolled off the top is also drawn.
                            if (iFirstVisible > 0)
                                iFirstVisible--;

                            for (int i = iFirstVisible; i < iFirstVisible + iVisibleCount && i < itemCount; i++)
                            {
                                QueueListItem qli = null;


                                if (aQLI.Length > i)
                                    qli = aQLI[i];

                                if (qli == null) // we somehow ended up with Nulls between some good items
                                {
                                    e.Graphics.FillRectangle(Brushes.Red, aQLI[i].Bounds);
                                }
                                else
                                {
                                    Rectangle rectItem = qli.Bounds;
                                    // Items are drawn 1 px inside their bounds on every side.
                                    rectItem.Inflate(-1, -1);
                                    qli.Draw(e.Graphics, rectItem);
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        TraceTopics.Interactions.exception(exc, "QueueListView OnPaint");
                        // A drawing failure while connected paints red. While signed out it paints
                        // the window color.
                        if (ConnManager.Up)
                            e.Graphics.FillRectangle(Brushes.Red, e.ClipRectangle); // show red to indicate a problem
                        else
                            e.Graphics.FillRectangle(SystemBrushes.Window, e.ClipRectangle); // show normal to indicate signed out
                    }
                }
			}
		}

		// catches double click
		protected override void OnDoubleClick(EventArgs e) 
		{
			ConferenceParent itemsParent = FocusedItem as ConferenceParent;

			// No double-clicking on conference parent items
			if (itemsParent == null && ConnManager.Up)
			{
				QueueListItem qli = FocusedItem as QueueListItem;
				if (qli != null)
				{
					PELMEDEX.ThinClient.ClientHelpers.IntcHelpers intcHelpers = new PELMEDEX.ThinClient.ClientHelpers.IntcHelpers(ConnManager.Interactions);

					if (intcHelpers.IsValidCapability(qli.ID, InteractionCapability.CAPABILITY_PICKUP))
					{
						// valid pickup
						TraceTopics.Interactions.note("QueueListView OnDoubleClick Pickup intc:{}", qli.ID);
						// The interaction is passed as async state so that a failure trace can
						// name it in PickupCompleted.
						ConnManager.Interactions.BeginPickup(qli.ID, new AsyncCallback(PickupCompleted), qli.ID);						
					}
					else
					{					
						string strNumber;
						if (intcHelpers.IsCall(qli.ID)
							&& intcHelpers.IsDisconnected(qli.ID)
							&& ConnManager.Interactions.QueryWatchedAttribute(qli.ID, "Eic_RemoteAddress", out strNumber)
							&& strNumber.Length>0)
						{
							// valid callback
							TraceTopics.Interactions.note("QueueListView OnDoubleClick Callback intc:{} number:{}", qli.ID, strNumber);
							AdvancedDialOptionsHelper.Instance.BeginDial(strNumber, null, FindForm());
						}
					}
				}
			}

			base.OnDoubleClick (e);
		}

		private void PickupCompleted(IAsyncResult result)
		{
			if (!ConnManager.Session.EndPickup(result))
			{
				string strError = ConnManager.Session.GetLastErrorText();
				TraceTopics.Interactions.warning("QueueListView.EndPickup failed for intc:{} error:{}", result.AsyncState, strError);
			}
		}


		/// <summary>
		/// To be registered with an instance of a column header, it shows the header menu.
		/// </summary>
		protected void DisplayHeaderMenu(Point point)
		{
			// create the context menu
			if (_contextMenuColumns == null)
			{
				_contextMenuColumns = new ContextMenu();
				_contextMenuColumns.Popup+=new EventHandler(menu_Popup);

				foreach (ColumnHeader col in Columns)
				{
					MenuItem mi = new MenuItem(col.Text);
					mi.Click+=new EventHandler(menu_Click);
					_contextMenuColumns.MenuItems.Add(mi);
				}

				foreach (ColumnHeader col in  _arrHiddenColumns)
				{
					MenuItem mi2 = new MenuItem(col.Text);
					mi2.Click+=new EventHandler(menu_Click);
					_contextMenuColumns.MenuItems.Add(mi2);
				}
			}

			_contextMenuColumns.Show(this, point);		
		}

		protected ContextMenu _contextMenuColumns;

		private void menu_Popup(object sender, EventArgs e)
		{
			foreach (MenuItem mi in _contextMenuColumns.MenuItems)
			{
				mi.Checked=false;
				foreach (ColumnHeader col in Columns)
				{
					if (col.Text==mi.Text)
					{
						mi.Checked=true;
						break;
					}
				}
			}
		}
		
		private void menu_Click(object sender, EventArgs e)
		{
			MenuItem mi = (MenuItem)sender;
			// Columns are matched by display text. A shown column is hidden, and any other entry
			// is re-added from the hidden list.
			for (int i=0; i<Columns.Count; i++)
			{
				ColumnHeader col = Columns[i];
				if (col.Text == mi.Text)
				{
					RemoveColumn(i);
					return;
				}
			}

			AddColumn(mi.Text);
		}




		#endregion

		/// <summary>
		/// Gets or sets whether the watched queue is valid.  An invalid queue shows an explanatory text.
		/// </summary>
		public bool IsValidQueue
		{
			get
			{
				return _isValidQueue;
			}
			set
			{
				if (value != _isValidQueue)
				{
					_isValidQueue = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// The currently selected interaction.
		/// </summary>
		public Interaction SelectedInteraction
		{
			get
			{
				if (SelectedItems.Count == 0)
					return null;

				QueueListItem item = SelectedItems[0] as QueueListItem;
				return item == null ? null : item.ID;
			}
		}

		/// <summary>
		/// The currently selected queue list item.  Null if no selection is made.
		/// </summary>
		internal QueueListItem SelectedItem
		{
			get 
			{
				if (SelectedItems.Count == 0)
					return null;

				return SelectedItems[0] as QueueListItem;
			}
		}

		/// <summary>
		/// Sets the currently selected interaction
		/// </summary>
		/// <param name="intc">The interaction to select.</param>
		/// <returns>true if the interaction was selected; otherwise, false.</returns>
		public bool SetSelectedItem(Interaction intc)
		{
			Interaction selectedInteraction = SelectedInteraction;
			// Selecting the already selected interaction returns true without raising
			// SelectionUpdated.
			if (selectedInteraction != null && selectedInteraction.Equals(intc))
				return true;

			try
			{
							
				QueueListItem qli = _interactionUpdateController.GetQueueListItem(intc.ID);
				if (qli != null)
				{
					TraceTopics.Interactions.note("QueueListView.SetSelectedItem intc:{}", qli.ID);
					qli.Selected=true;
					InvokeSelectionUpdate();
					return true;
				}
			}
			catch (Exception exc)
			{
				TraceTopics.Interactions.exception(exc);
				return false;
			}

			return false;
		}

		private bool _bWatchFailed=false;
		private string _strWatchFailedError=string.Empty;
		public IsFilteredInDelegate IsFilteredIn;
        private bool _isValidQueue = true;
        private string _invalidQueueText = Localization.LoadString("QUEUE_LIST_VIEW_INVALID_TEXT");

		private void SetWatchedQueue()
		{
			// An empty starting queue falls back to "System Queue:" plus the user id.
			if (_strStartingQueue.Length == 0) //no given queue try default
			{
				TraceTopics.Interactions.note("startingqueue length is zero, Setting watchedqueue to 'System Queue:{}'", ConnManager.Connection.UserId);
				_strWatchedQueue = "System Queue:" + ConnManager.Connection.UserId;
			}
			else
			{
				TraceTopics.Interactions.note("A startingqueue exists, setting watchedqueue: to ({})", _strStartingQueue);
				_strWatchedQueue = _strStartingQueue;
			}
		}

		/// <summary>
		/// Method that begins watching the queue if it not watching and the configuration is valid
		/// </summary>
		public void SetUp()
		{
			using (TraceTopics.Interactions.scope())
			{
				// This only traces a wrong-thread call. The method still goes on.
				if (this.InvokeRequired)
					TraceTopics.Interactions.error("SetUp() should only be called from the UI thread.");

				TraceTopics.Interactions.status("Initiating SetUp() for startingqueue: ({}) watchedqueue: ({})", _strStartingQueue, _strWatchedQueue);

				if (!ConnManager.Up)
				{
					this.Enabled=false;
					TraceTopics.Interactions.error("QueueListView connection down, can't start watch for startingqueue: ({}) watchedqueue: ({})", _strStartingQueue, _strWatchedQueue);
					return;
				}
				else if (this.IsWorkgroupQueue && _Hibernator != null && _Hibernator.IsHibernating)
				{
					TraceTopics.Interactions.status("Not starting a watch for a hibernating workgroup queue.  startingqueue: ({})", _strStartingQueue);
					return;
				}
				else if (!ConnManager.IsSubscribed(this))
				{
					TraceTopics.Interactions.status("We are not subscribed to ConnManager yet.  Returning.  startingqueue: ({}) watchedqueue: ({})", _strStartingQueue, _strWatchedQueue);
					return;
				}
				else if (_IsWatching)
				{
					// With a filter, an active watch is torn down and restarted so that items are
					// re-filtered through AddItem.
					if (this.IsFilteredIn == null)
					{
						// if no server filtering is being used, just stay watching
						TraceTopics.Interactions.status("We are already watching and there are no item filters.  Returning.  startingqueue: ({}) watchedqueue: ({})", _strStartingQueue, _strWatchedQueue);
						return;
					}
					else
					{
						TraceTopics.Interactions.status("We are already watching but there are no item filters.  Calling TearDown.  startingqueue: ({}) watchedqueue: ({})", _strStartingQueue, _strWatchedQueue);
						// unfilter the items and restart the watch
						TearDown();
					}
				}

				_strWatchFailedError = string.Empty;
				try
				{
					// do the actual start watch
					SetWatchedQueue();
					InitColumns();
					TraceTopics.Interactions.note("start watching queue: {}", _strWatchedQueue);
					// The visible column attributes, plus those the helpers always require, are
					// what the server sends for each interaction.
					string[] astrAttribs = PELMEDEX.ThinClient.ClientHelpers.IntcHelpers.AddNecessaryAttributes((string[])_astrInterestingAttributes.ToArray(typeof(string)));

					// On failure the control is disabled, and OnPaint shows the server's error
					// text in place of the list.
					_bWatchFailed = !ConnManager.Queue.QueueStartWatch(this, _strWatchedQueue, astrAttribs);
					if (_bWatchFailed)
					{
						Enabled=false;
						_strWatchFailedError = ConnManager.ErrorState.GetLastErrorText();
						TraceTopics.Interactions.error("QueueStartWatch failed queue:{} error:{}", _strWatchedQueue, _strWatchFailedError);
					}
					else
					{
						TraceTopics.Interactions.status("QueueStartWatch succeeded for watchedqueue: ({})", _strWatchedQueue);
						_IsWatching = true;
						Enabled=true;
					}
				}
				catch(Exception exc)
				{
					Enabled=false;
					TraceTopics.Interactions.exception(exc);
				}
			}
		}

		/// <summary>
		/// Method to stop watching the queue if allowed (e.g. is not configured for a hibernating connection)
		/// </summary>
		public void TearDownIfWorkgroupQueue()
		{
			// This tests the raw watched name, so an empty name (nothing watched) is treated as
			// not a workgroup queue.
			if (!_strWatchedQueue.StartsWith(WORKGROUP_QUEUE_PREFIX))
			{
				TraceTopics.Interactions.status("Not stopping the watch.  This QueueListView is not a workgroup queue.  startingqueue: ({}) watchedqueue: ({})", _strStartingQueue, _strWatchedQueue);
			}
			else
			{
				TraceTopics.Interactions.status("This QueueListView is a workgroup queue.  startingqueue: ({}) watchedqueue: ({})", _strStartingQueue, _strWatchedQueue);
				TearDown();
			}
		}

		public void TearDown()
		{
			using (TraceTopics.Interactions.scope())
			{
				if (this.InvokeRequired)
					TraceTopics.Interactions.error("TearDown() should only be called from the UI thread.");

				TraceTopics.Interactions.status("Initiating TearDown() for startingqueue: ({}) watchedqueue: ({})", _strStartingQueue, _strWatchedQueue);

				_strWatchFailedError = string.Empty;

				// When the connection is down the server watch cannot be stopped, so only the
				// local state is cleared.
				if (!ConnManager.Up)
				{
					TraceTopics.Interactions.status("Connection is down; can't stop watching.  Clearing and Disabling the queue. startingqueue: ({}) watchedqueue: ({})", _strStartingQueue, _strWatchedQueue);
					ClearAndDisableQueue();
				}
				else if (this.IsWorkgroupQueue && _Hibernator != null && _Hibernator.IsHibernating)
				{
					TraceTopics.Interactions.status("Not stopping a watch for a watched workgroup queue that is already hibernating.  startingqueue: ({}) watchedqueue: ({})", _strStartingQueue, _strWatchedQueue);
				}
				else if (!ConnManager.IsSubscribed(this))
				{
					TraceTopics.Interactions.status("We are not subscribed to ConnManager yet.  Returning.  startingqueue: ({}) watchedqueue: ({})", _strStartingQueue, _strWatchedQueue);
				}
				else if (!_IsWatching)
				{
					TraceTopics.Interactions.status("We are not watching.  Returning.  startingqueue: ({}) watchedqueue: ({})", _strStartingQueue, _strWatchedQueue);
				}
				else
				{
					try
					{
						TraceTopics.Interactions.note("Stop watching queue: ({})", _strWatchedQueue);
						// A failed stop keeps the items and _IsWatching as they are, so a later
						// TearDown can try again.
						_bWatchFailed = !ConnManager.Queue.QueueStopWatch(this, _strWatchedQueue);
						if (_bWatchFailed)
						{
							// failed to stop watching
							_strWatchFailedError = ConnManager.ErrorState.GetLastErrorText();
							TraceTopics.Interactions.error("QueueStopWatch failed. watchedqueue: ({}) error: {}", _strWatchedQueue, _strWatchFailedError);
						}
						else
						{
							// cannot set _IsWatching false till
							// after sucessful teardown so that items
							// other than the top item get properly removed.
							TraceTopics.Interactions.status("watchedqueue: ({}) QueueStopWatch succeeded.  Clearing and Disabling the queue.", _strWatchedQueue);
							ClearAndDisableQueue();
						}
					}
					catch(Exception exc)
					{
						Enabled=false;
						TraceTopics.Interactions.exception(exc);
					}
				}
			}
		}

		private void CopyToClipboard()
		{
			QueueListItem qli = SelectedItem;
			if (qli != null)
			{
				ArrayList arrNamesAndValues = new ArrayList();

				// add the intc
				arrNamesAndValues.Add(qli.ID.ToString());

				int [] iaColOrder = ColumnOrder;
				foreach (int col in iaColOrder)
				{
					QueueColumn queueColumn = Columns[col] as QueueColumn;
					if (queueColumn!=null)
					{
						// The call id column is skipped. The initiation time is copied as a
						// duration, not as the raw attribute.
						if (queueColumn.Attribute == "Eic_CallId")
							continue;
						else if (queueColumn.Attribute == "Eic_InitiationTime")
							arrNamesAndValues.Add(queueColumn.Text + ": " + qli.GetDurationValue());
						else
							arrNamesAndValues.Add(queueColumn.Text + ": " + qli.GetSubitemValue(queueColumn));
					}
				}

				try
				{
					// The server, user and time lines are optional. A failure here still copies
					// the interaction lines.
					arrNamesAndValues.Add("IC Server: " + ConnManager.LastKnownICServer);
					arrNamesAndValues.Add("IC User: " + ConnManager.LastKnownUserID);
					arrNamesAndValues.Add("Local Date/Time: " + DateTime.Now.ToString());
				}
				catch(Exception exc)
				{
					TraceTopics.Interactions.exception(exc, "Error while retrieving last ic server, user, and date - don't let them prevent the user from copying the data");
				}


				// Lines are joined with "\n": the interaction first, then "Column: value" in
				// display order, then the trailing server lines.
				string string_result = String.Join("\n", (string[])arrNamesAndValues.ToArray(typeof(string)));

				Clipboard.SetDataObject(string_result);													
				TraceTopics.Interactions.note("QueueListView OnKeyDown Copy to Clipboard {}", string_result);
			}
		}

		/// <summary>
		/// Finds all of the setings we care about in the user settings object and updates the queue list for them.
		/// </summary>
		private void UpdateUserSettings()
		{
			if (!ConnManager.Up)
			{
				// since we don't "care" anymore it is safe to just return
				// rather than trying to remove our callback.
				TraceTopics.Interactions.status("Connection is down, not Updating User Settings. watchedqueue: ({})", _strWatchedQueue);
				return;
			}

			TraceTopics.Interactions.status("Updating User Settings. startingqueue: ({}) watchedqueue: ({})", _strStartingQueue, _strWatchedQueue);
			string[] astrSmartSelection;
			// A missing or empty setting keeps the previous value. The initial value is true for
			// both settings.
			if (ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERTING_SMART_SELECTION, out astrSmartSelection)
				&& astrSmartSelection.Length > 0)
			{
				_bSmartSelection = string.Equals(astrSmartSelection[0], UserSettings.VALUE_TRUE, StringComparison.Ordinal);
			}
			else
			{
				TraceTopics.Interactions.warning("QueueListView.UpdateUserSettings failed to get smart selection value");
			}

			string[] astrSelectNewInteractions;
			if (ConnManager.UserSettings.UserSettingsGetValue(UserSettings.ALERTING_SELECT_NEW, out astrSelectNewInteractions) 
				&& astrSelectNewInteractions.Length > 0)
			{
				_bSelectNewOutgoingInteractions = string.Equals(astrSelectNewInteractions[0], UserSettings.VALUE_TRUE, StringComparison.Ordinal);
			}
			else
			{
				TraceTopics.Interactions.warning("QueueListView.UpdateUserSettings failed to get select new value");
			}
		}

		internal void AddItem(QueueListItem item, int iInsertIndex, string[] attributeNames)
		{
			using (TraceTopics.Interactions.scope("QueueListView item added intc:{}", item.ID))
			{
				BeginUpdate();
				try
				{
					// An item rejected by the filter is still updated and sorted but not added. It
					// is not tracked by the controller either, so later updates find no item for
					// it.
					if (IsFilteredIn == null || IsFilteredIn(item))
					{
						if (iInsertIndex >= 0)
							Items.Insert(iInsertIndex, item);
						else
							Items.Add(item);

						_interactionUpdateController.SetQueueListItem(item.ID.ID, item);
					}

					item.UpdateValues(attributeNames);

					//put it in its place.
					Sort();
					// The sort data is cleared after Sort so the sorter treats the item's values
					// as already placed.
					item.NewSortData = false;
				}
				finally
				{
					EndUpdate();
				}
			}

			// The added event is raised for filtered-out items too.
			Interaction interactionAdded = item.ID;
			InvokeInteractionAddedEvent(interactionAdded);
		}

		internal void RemoveItem(QueueListItem item)
		{
			TraceTopics.Interactions.status("Removing item from the view and controller {}", item.ID.ID);
			// RemoveItem also forgets the interaction in the controller. RemoveItemFromListView
			// keeps the mapping so that a later event can reuse or replace it.
			_interactionUpdateController.RemoveQueue(item.ID.ID);

			RemoveItemFromListView(item);
		}

		internal void RemoveItemFromListView(QueueListItem item)
		{
			TraceTopics.Interactions.status("Removing item from the view only {}", item.ID.ID);
			Interaction interactionRemoved = item.ID;

			// The stale reference is cleared so that OnMouseMove does not send MouseLeave to a
			// removed item.
			if (item == m_LastKnownItemUnderMouse)
				m_LastKnownItemUnderMouse = null;

			item.RemovingListItem();
			item.Remove();
			InvokeInteractionRemovedEvent(interactionRemoved);
		}

		private void AddUpdateInteraction(Interaction p_ID, string[] p_attributeNames)
		{
			using (TraceTopics.Interactions.scope("AddUpdateInteraction {}", p_ID))
			{
				try
				{
					// The controller stores pending attribute names per interaction and the
					// request is handled on the UI thread. When several events are queued for one
					// id, the UI call is made once per event. A request whose entry is already
					// consumed returns in DoInteractionUpdateRequest.
					_interactionUpdateController.Enqueue(p_ID.ID, p_attributeNames);

					MethodInvoker interactionUpdateRequest = () => DoInteractionUpdateRequest(p_ID.ID);
					BeginInvoke(interactionUpdateRequest);
				}
				catch (Exception exc)
				{
					TraceTopics.Interactions.exception(exc, "QueueListView.AddUpdateInteraction exception intc:{}", p_ID);
				}
			}
		}

		private void DoInteractionUpdateRequest(long id)
		{
			bool isEnqueuedEventAdd;
			string[] enqueuedAttributeNames;
			QueueListItem queueListItem;
			int queuedPosition;
			if (!_interactionUpdateController.Dequeue(id, true, out isEnqueuedEventAdd, out enqueuedAttributeNames, 
				out queueListItem, out queuedPosition))
			{
				return;
			}

			Interaction intc = new Interaction(id);
			// An "add" entry always replaces any existing item for the interaction with a fresh
			// one.
			if (isEnqueuedEventAdd)
			{
				QueueListItem oldItem = _interactionUpdateController.GetQueueListItem(id);
				if (oldItem != null)
					RemoveItemFromListView(oldItem);

				QueueListItem newItem = new QueueListItem(intc, this._callSecurityMode);
				AddInteractionToQueueListView(newItem, intc, enqueuedAttributeNames, 1);
			}
			else if (queueListItem != null)
			{
				// A queued position of 0 means no further event for this interaction is pending.
				// Listeners use it to tell the final update in a burst.
				bool lastEventInQueue = queuedPosition == 0;
				UpdateInteractionInQueueListView(queueListItem, intc, enqueuedAttributeNames, lastEventInQueue);
			}
		}

		/// <summary>
		/// Called from from OnQueueItemAdded
		/// Determines if the QueueListItem should be in the QueueListView and add it if so,
		/// updates some of the interaction data prior to insert.
		/// </summary>
		/// <param name="item">The queue list item that should be added to the queue.</param>
		/// <param name="p_ID">Id of interaction to add.</param>
		/// <param name="p_attributeNames">Gets or sets the attribute names.</param>
		/// <param name="queuedPosition">The position in the queue that the interaction was enqueued as.</param>
		private void AddInteractionToQueueListView(QueueListItem item, Interaction p_ID, string[] p_attributeNames, int queuedPosition)
		{
			try
			{			
				try
				{
					BeginUpdate();
					AddItem(item, -1, p_attributeNames);
				}
				finally
				{
					EndUpdate();
				}

				SelectNewInteraction(item);
			}
			catch (Exception exc)
			{
				TraceTopics.Interactions.exception(exc, "QueueListView.AddInteractionToQueueListView exception intc:{}", p_ID);
			}
		}

		/// <summary>
		/// Update the values of the interaction and re-sort the queue.
		/// </summary>
		/// <param name="item">The queue list item to update.</param>
		/// <param name="p_ID">ID of queue list item to update.</param>
		/// <param name="p_attributeNames">Attribute names updated.</param>
		/// <param name="lastEventInQueue">A value indicating wether or not this was the last event in the queue that was fired.</param>
		private void UpdateInteractionInQueueListView(QueueListItem item, Interaction p_ID, string[] p_attributeNames, bool lastEventInQueue)
		{
			try
			{			
				try
				{
					BeginUpdate();
					item.UpdateValues(p_attributeNames);

					// With dynamic sorting off, updated items keep their position until the next
					// add sorts the list.
					if (DynamicSorting)
					{
						this.Sort();
					}
					item.NewSortData = false;
				}
				finally
				{
					EndUpdate();
				}

				// When smart selection moved the selection, the list's own selection change has
				// already notified listeners. Otherwise a still-selected item reports its update
				// here.
				if (!SelectNextInteraction(item) && item.Selected)
				{
					InvokeSelectionUpdate(lastEventInQueue);
				}

				string[] removeDisconnected;
				ConnManager.UserSettings.UserSettingsGetValue(UserSettings.REMOVE_DISCONNECTED_INTERACTIONS, out removeDisconnected);
				// With the remove-disconnected setting on, a disconnected item leaves the view but
				// stays mapped in the controller.
				if (item.Disconnected && UserSettings.IsValueTrue(removeDisconnected, false))
					RemoveInteraction(p_ID, false);
			}
			catch (Exception exc)
			{
				TraceTopics.Interactions.exception(exc, "QueueListView.UpdateInteractionInQueueListView exception intc:{}", p_ID);
			}
		}

		/// <summary>
		/// If the item being updated is the currently selected item and it's disconnected, select the next non-disconnected item.
		/// If there isn't a non-disconnected item to select, don't change it
		/// </summary>
		/// <param name="itemOld">The queue list item being updated</param>
		/// <returns>true, if a different item was selected; otherwise, false</returns>
		private bool SelectNextInteraction(QueueListItem itemOld)
		{
			// A null old item means "the selected item was just removed". Smart selection then
			// picks the first connected item that is neither a recorder nor a monitor. If there is
			// none, the selection is left as it is.
			if (this._bSmartSelection && (itemOld == null
				|| (itemOld.Selected && itemOld.Disconnected)))
			{
				// the old selected item has since disconnected so find the first non-recorder or non-monitored
				// connected interaction to select

				IntcHelpers intcHelpers = new IntcHelpers(ConnManager.Interactions);
				foreach (QueueListItem item in this.Items)
				{
					if (!item.Disconnected && !intcHelpers.IsRecorder(item.ID) && !intcHelpers.IsMonitor(item.ID))
					{
						if (itemOld != null)
							itemOld.Selected = false;

						item.Selected = true;
						this.EnsureVisible(item.Index);
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Selects the new interaction in the queue if the selection logic matches the user settings.
		/// </summary>
		/// <param name="p_item"></param>
		private void SelectNewInteraction(QueueListItem p_item)
		{
			// New items that are disconnected, monitored or recorded never take the selection.
			if (p_item.Disconnected)
				return;

			// don't select the interaction if it is a monitored or recorded interaction
			IntcHelpers intcHelpers = new IntcHelpers(ConnManager.Interactions);
			if (intcHelpers.IsMonitor(p_item.ID))
				return;
			if (intcHelpers.IsRecorder(p_item.ID))
				return;

			QueueListItem itemSelected = SelectedItem;
			if (itemSelected == null)
			{
				// no current selection, select the new interaction
				p_item.Selected = true;
				this.EnsureVisible(p_item.Index);
				TraceTopics.Interactions.note("QueueListView.SelectNewInteraction selecting because no item is currently selectd intc:{}", p_item.ID);
			}
			else if (itemSelected.Disconnected && _bSmartSelection)
			{
				// current selection is disconnected and we want to smart select, select the new interaction
				p_item.Selected = true;
				this.EnsureVisible(p_item.Index);
				TraceTopics.Interactions.note("QueueListView.SelectNewInteraction current selected item is disconnected newintc:{} old:{}", p_item.ID, itemSelected.ID);
			}
			else if (_bSelectNewOutgoingInteractions)
			{
				// Alert on new outbound interactions
				if (intcHelpers.Direction(p_item.ID) == IntcHelpers.InteractionDirection.eOutgoing)
				{
					itemSelected.Selected = false;
					p_item.Selected = true;
					this.EnsureVisible(p_item.Index);
					TraceTopics.Interactions.note("QueueListView.SelectNewInteraction selecting new outgoing interaction newintc:{} old:{}", p_item.ID, itemSelected.ID);
				}
			}
		}

		/// <summary>
		/// Remove the interaction from the queue.
		/// </summary>
		/// <param name="p_ID">ID of interaction to remove.</param>
		/// <param name="removeItemFromController">Tells whether to remove the item from the controller or not.</param>
		private void RemoveInteraction(Interaction p_ID, bool removeItemFromController)
		{
			// Queue callbacks may arrive off the UI thread, so the call re-posts itself to the UI
			// thread.
			if (this.InvokeRequired)
			{
				// invoke
				InteractionRemovedDelegate invoker = new InteractionRemovedDelegate(RemoveInteraction);
				object[] args = new object[] { p_ID, removeItemFromController };
				this.BeginInvoke(invoker, args);
				return;
			}
			
			using (TraceTopics.Interactions.scope("QueueListView.RemoveInteraction {}", p_ID))
			{
				try
				{
					QueueListItem item = _interactionUpdateController.GetQueueListItem(p_ID.ID);
					if (item == null)
						return;

					ConferenceParent itemParent = item as ConferenceParent;
					if (itemParent != null)
						itemParent.Clear(); // Tell the parent to clear his children so the children don't have to be updated when we remove them

					bool bWasSelected = item.Selected;

					if (removeItemFromController)
						RemoveItem(item);
					else
						RemoveItemFromListView(item);

					// The selection is moved on only if the removed item held it.
					if (bWasSelected)
						SelectNextInteraction(null);
				}
				catch (Exception exc)
				{
					TraceTopics.Interactions.exception(exc, "QueueListView.RemoveInteraction exception intc:{}", p_ID);
				}
			}
		}

		/// <summary>
		/// Remove a conference interaction or call a delegate to do so.
		/// </summary>
		/// <param name="p_Interaction">Interaction being updated.</param>
		/// <param name="p_ConferenceInteraction">Conference interaction being updated.</param>
		/// <param name="p_attributeNames">Attribute names to update.</param>
		private void RemoveConferenceInteraction(Interaction p_Interaction, Interaction p_ConferenceInteraction, string[] p_attributeNames)
		{
			if (this.InvokeRequired)
			{
				// invoke
				ConferenceDelegate invoker = new ConferenceDelegate(RemoveConferenceInteraction);
				object[] args = new object[] { p_Interaction, p_ConferenceInteraction, p_attributeNames };
				this.BeginInvoke(invoker, args);
				return;
			}

			using (TraceTopics.Interactions.scope("QueueListView.RemoveConferenceInteraction intc:{} confIntc:{}", p_Interaction, p_ConferenceInteraction))
			{
				try
				{				
					ConferenceParent conferenceParent = _interactionUpdateController.GetQueueListItem(p_Interaction.ID) as ConferenceParent;
					if (conferenceParent != null)
						conferenceParent.RemoveChild(p_ConferenceInteraction);
				}
				catch (Exception exc)
				{
					TraceTopics.Interactions.exception(exc, "QueueListView.RemoveConferenceInteraction exception intc:{} confintc:{}", p_Interaction, p_ConferenceInteraction);
				}
			}
		}

		/// <summary>
		/// Add or update a conference interaction or call a delegate to do so.
		/// </summary>
		/// <param name="parentInteraction">Interaction being updated.</param>
		/// <param name="conferenceSubInteraction">Conference interaction being updated.</param>
		/// <param name="attributeNames">Attribute names to update.</param>
		private void AddUpdateConferenceInteraction(Interaction parentInteraction, Interaction conferenceSubInteraction, string[] attributeNames)
		{
			using (TraceTopics.Interactions.scope("QueueListView.AddUpdateConferenceInteraction()"))
			{
				TraceTopics.Interactions.note("ParentInteraction = {}, ConferenceSubInteraction = {}", parentInteraction, conferenceSubInteraction);

				try
				{
					MethodInvoker conferenceItemUpdateRequestRequest = () => DoConferenceInteractionUpdateRequest(parentInteraction.ID, conferenceSubInteraction.ID, attributeNames);
					BeginInvoke(conferenceItemUpdateRequestRequest);
				}
				catch (Exception exc)
				{
					TraceTopics.Interactions.exception(exc, "QueueListView.AddUpdateInteraction exception intc:{}", parentInteraction);
				}
			}
		}

		private void DoConferenceInteractionUpdateRequest(long parentInteractionId, long conferenceSubInteractionId, string[] attributeNames)
		{
			Interaction intc = new Interaction(parentInteractionId);
			Interaction conferenceItem = new Interaction(conferenceSubInteractionId);

			QueueListItem queueListItem = _interactionUpdateController.GetQueueListItem(parentInteractionId);
			ConferenceParent newParentListItem = queueListItem as ConferenceParent;
			// The first conference event for an interaction replaces its plain item with a
			// conference parent at the same index. Without an existing item, -1 appends it.
			if (newParentListItem == null)
			{ // Create a new ConferenceParent to hold all of the conference's suballs
				TraceTopics.Interactions.verbose("Creating new conference parent.");

				int iInsertIndex = -1;
				if (queueListItem != null)
				{
					TraceTopics.Interactions.verbose("Removing old QueueListItem from list view that isn't a parent");
					iInsertIndex = queueListItem.Index;
					RemoveItemFromListView(queueListItem);
				}

				newParentListItem = new ConferenceParent(intc, this._callSecurityMode);
				AddItem(newParentListItem, iInsertIndex, null);
			}

			// an item for the same interaction outside of the conference is a duplicate and is removed
			QueueListItem duplicateInteractionItem = GetDuplicateInteractionItem(conferenceItem, newParentListItem);
			if (duplicateInteractionItem != null)
			{
				TraceTopics.Interactions.verbose("Removing a duplicate interaction that belongs in the conference.");
				RemoveItem(duplicateInteractionItem);
			}

			newParentListItem.AddUpdateChild(conferenceItem);

			// the conference item must be removed before processing the conference attributes 
			// so ID wise conferenceListItem has changed on iceqs side, but not on the clients side yet
			if (ShouldRemoveConferenceSubInteraction(conferenceItem, intc))
			{
				TraceTopics.Interactions.verbose("Removing queue from controller {}", conferenceItem.ID);
				_interactionUpdateController.RemoveQueue(conferenceItem.ID);
			}
		}

		private QueueListItem GetDuplicateInteractionItem(Interaction newInteraction, ConferenceParent conferenceParent)
		{
			QueueListItem duplicateInteractionItem = _interactionUpdateController.GetQueueListItem(newInteraction.ID);
			// A tracked item for the sub-interaction counts as a duplicate only if it is neither
			// the parent itself nor already one of its children.
			if (duplicateInteractionItem != null && !conferenceParent.ID.Equals(newInteraction) && !conferenceParent.ContainsChild(newInteraction))
				return duplicateInteractionItem;

			return null;
		}

		private bool ShouldRemoveConferenceSubInteraction(Interaction conferenceSubInteraction, Interaction parentInteraction)
		{
			// A sub-interaction with the parent's id is the parent and stays tracked.
			if (conferenceSubInteraction.ID == parentInteraction.ID)
				return false;

			QueueListItem trackedQueueListItem = _interactionUpdateController.GetQueueListItem(conferenceSubInteraction.ID);
			ConferenceParent parentItem = trackedQueueListItem as ConferenceParent;

			// A sub-interaction is dropped from the controller unless it is itself tracked as a
			// conference parent. This stops later plain events from creating a separate row for
			// it.
			return parentItem == null;
		}

		/// <summary>
		/// Returns whether the interactions queue should track this interaction.
		/// </summary>
		/// <param name="p_ID"></param>
		/// <returns></returns>
		private bool IncludeInteraction(Interaction p_ID)
		{
			bool bInclude = false;
			string strType;
			// Interactions whose type cannot be read are never shown.
			if (ConnManager.Interactions.QueryWatchedAttribute(p_ID, "Eic_ObjectType", out strType) && strType.Length>0)
			{
				// if there is a whitelist, assume false, otherwise, assume true
				if (_InteractionTypes!=null)
				{
					// In whitelist mode the default is to exclude, and in blacklist mode the
					// default is to include. A case-insensitive match flips it. For example, the
					// blacklist ["Work Item"] hides type "work item".
					bInclude=!_whiteListFlag;

					foreach (string s in _InteractionTypes)
					{
						if (string.Compare(s,strType, true)==0)
						{
							bInclude=_whiteListFlag;
							break;
						}
					}
				}
				else
					bInclude=true;
				
			}
			else
			{
				TraceTopics.Interactions.note("QueueListView IncludeInteraction intc:{} Unable to query InteractionType.", p_ID);
			}

			return bInclude;
		}


		#region IQueueWatchCallback Members
		void IQueueWatchCallback.InteractionModified(Interaction p_ID, string p_ScopedQueueName, string[] p_ChangedAttributeNames)
		{
			// The join is built only when note tracing is on.
			if (TraceTopics.Interactions.should_trace(I3Trace.TraceLevel_Note))
				TraceTopics.Interactions.note("QueueListView InteractionModified intc:{} queue:{} attrs:{}", p_ID, p_ScopedQueueName, String.Join(",", p_ChangedAttributeNames));

			if (p_ID == null)
			{
				TraceTopics.Interactions.error("QueueListView.InteractionModified incomplete event");
				return;
			}

			if (IncludeInteraction(p_ID))
				AddUpdateInteraction(p_ID, p_ChangedAttributeNames);
		}

		void IQueueWatchCallback.InteractionAdded(Interaction p_ID, string p_ScopedQueueName, string[] p_AttributeNames)
		{
			TraceTopics.Interactions.note("QueueListView InteractionAdded intc:{} queue:{}", p_ID, p_ScopedQueueName);

			if (p_ID == null)
			{
				TraceTopics.Interactions.error("QueueListView.InteractionAdded incomplete event");
				return;
			}

			if (IncludeInteraction(p_ID))
				AddUpdateInteraction(p_ID, p_AttributeNames);
		}


		void IQueueWatchCallback.InteractionRemoved(Interaction p_ID, string p_ScopedQueueName)
		{
			TraceTopics.Interactions.note("QueueListView InteractionRemoved intc:{} queue:{}", p_ID, p_ScopedQueueName);

			if (p_ID == null)
			{
				TraceTopics.Interactions.error("QueueListView.InteractionRemoved incomplete event");
				return;
			}

			// Removal events are not type-filtered, so any tracked interaction can be removed.
			RemoveInteraction(p_ID, true);			
		}

		public void ConferenceItemAdded(Interaction p_Interaction, string p_ScopedQueueName, Interaction p_ConferenceInteraction, int p_ConferenceID)
		{
			TraceTopics.Interactions.note("QueueListView ConferenceItemAdded intc:{} queue:{} confintc:{} confId:{}", p_Interaction, p_ScopedQueueName, p_ConferenceInteraction, DataConverters.ToUInt(p_ConferenceID));

			if (p_ConferenceInteraction == null || p_Interaction == null)
			{
				TraceTopics.Interactions.error("QueueListView.ConferenceItemAdded incomplete event");
				return;
			}

			if (IncludeInteraction(p_Interaction))
			{
				AddUpdateConferenceInteraction(p_Interaction, p_ConferenceInteraction, null);
			}
		}

		public void ConferenceItemRemoved(Interaction p_Interaction, string p_ScopedQueueName, Interaction p_ConferenceInteraction, int p_ConferenceID)
		{
			TraceTopics.Interactions.note("QueueListView ConferenceItemRemoved intc:{} queue:{} confintc:{} confId:{}", p_Interaction, p_ScopedQueueName, p_ConferenceInteraction, DataConverters.ToUInt(p_ConferenceID));

			if (p_ConferenceInteraction == null || p_Interaction == null)
			{
				TraceTopics.Interactions.error("QueueListView.ConferenceItemRemoved incomplete event");
				return;
			}

			RemoveConferenceInteraction(p_Interaction, p_ConferenceInteraction, null);
		}

		public void ConferenceItemModified(Interaction p_Interaction, string p_ScopedQueueName, Interaction p_ConferenceInteraction, int p_ConferenceID, string[] p_ChangedAttributeNames)
		{
			if (TraceTopics.Interactions.should_trace(I3Trace.TraceLevel_Note))
				TraceTopics.Interactions.note("QueueListView ConferenceItemModified intc:{} queue:{} attrs:{} confintc:{} confId:{}", p_Interaction, p_ScopedQueueName, String.Join(",", p_ChangedAttributeNames), p_ConferenceInteraction, DataConverters.ToUInt(p_ConferenceID));

			if (p_ConferenceInteraction == null || p_Interaction == null)
			{
				TraceTopics.Interactions.error("QueueListView.ConferenceItemModified incomplete event");
				return;
			}

			if (IncludeInteraction(p_Interaction))
			{
				AddUpdateConferenceInteraction(p_Interaction, p_ConferenceInteraction, p_ChangedAttributeNames);
			}
		}

		/// <summary>
		/// Notifies that the client has lost rights to watch the queue.
		/// </summary>
		public void QueueLostRights(string p_ScopedQueueName)
		{
		}
		#endregion


		/// <summary>
		/// Method that sets up the watch on the new queue
		/// </summary>
		/// <param name="strQueue">Name of the queue to watch</param>
		public void ChangeToNewQueue(string strQueue, string strNamespace)
		{
			ChangeToNewQueue(strQueue, strNamespace, null);
		}

		/// <summary>
		/// Method that sets up the watch on the new queue
		/// </summary>
		/// <param name="strQueue">Name of the queue to watch</param>
		/// <param name="interactionTypes">Interaction types used as a white or black list.</param>
		public void ChangeToNewQueue(string strQueue, string strNamespace, string[] interactionTypes)
		{
			TraceTopics.Interactions.verbose("QueueListView::ChangeToNewQueue");
			if (IsDisposed) return;

			// A queue that changes or a list that changes triggers teardown. Blacklist mode always
			// does, because BlackList is non-null there. Pending updates for the old watch are
			// dropped in both cases.
			if (_strWatchedQueue != strQueue || WhiteList != interactionTypes || BlackList != null)
			{
				if (_strWatchedQueue != string.Empty)
				{
					TraceTopics.Interactions.status("Calling TearDown() for  startingqueue: ({}) watchedqueue: ({})", _strStartingQueue, _strWatchedQueue);
					TearDown();
				}
				_interactionUpdateController.ClearAllUpdateQueues();
			}

			_strStartingQueue = strQueue;
			_strNamespace = strQueue + "\\" + strNamespace;
			// A null type list means a blacklist that hides work items, plus email when mail
			// client integration is configured.
			if (interactionTypes != null)
			{
				WhiteList = interactionTypes;
			}
			else
			{
				List<string> hiddenInteractions = new List<string>();
				hiddenInteractions.Add("Work Item");
				if (ConnManager.IsConfiguredForOutlookIntegration)
				{
					TraceTopics.Interactions.note("User is configured for outlook integration, hideing email interactions from queue");
					hiddenInteractions.Add("Email");
				}
				BlackList = hiddenInteractions.ToArray();
			}

			TraceTopics.Interactions.status("Set startingqueue: to '{}' and namespace to '{}'.  Now calling SetUp()", _strStartingQueue, _strNamespace);
			SetUp();

			// The security mode is set after SetUp, so items added before this line use the
			// previous queue's mode.
			_callSecurityMode = this.GetCallSecurityModeForQueue(this._strWatchedQueue);
		}

		/// <summary>
		/// Clears the update queues and the items, notifies the selection change,
		/// disables the queue and clears the watched queue string.
		/// </summary>
		private void ClearAndDisableQueue()
		{
			using (TraceTopics.Interactions.scope("QueueListView.ClearAndDisableQueue queue:{}", _strWatchedQueue))
			{
				_interactionUpdateController.ClearAllUpdateQueues();

				foreach (ListViewItem lvi in Items)
				{
					// Each row's contact-resolution toolstrip is a child of this list, so it goes with the row.
					QueueListItem qli = lvi as QueueListItem;
					if (qli != null) qli.RemovingListItem();
				}
				// The selection is notified only after the items are gone, so listeners see an
				// empty selection.
				Items.Clear(); // The ListItemCollection must handle removing the QueueListItems from their parents
				this.InvokeSelectionUpdate();

				this.Enabled = false;
				// The name is cleared last so that Dispose and ChangeToNewQueue see nothing
				// watched.
				_strWatchedQueue = string.Empty;
				_IsWatching = false;
			}
		}

		/// <summary>
		/// Called when a new connection is made.  Reads the user settings, watches them for changes
		/// and starts watching the queue.
		/// </summary>
		public void NewConn()
		{
			if (IsDisposed)
				return;

			using (TraceTopics.Interactions.scope("QueueListView.NewConn"))
			{
				try
				{
					if (ConnManager.UserSettings != null)
					{
						UpdateUserSettings();
						ConnManager.UserSettings.WatchUserSettingsChanges(this, true, false);
					}

					TraceTopics.Interactions.status("Calling SetUp() for startingqueue: ({}) watchedqueue: ({})", _strStartingQueue, _strWatchedQueue);
					SetUp();
				}
				catch(Exception exc)
				{
					TraceTopics.Interactions.exception(exc);
				}
			}
		}

		public void ConnUp()
		{
			TraceTopics.Interactions.status("Calling SetUp() for startingqueue: ({}) watchedqueue: ({})", _strStartingQueue, _strWatchedQueue);
			SetUp();
		}

		public void ConnDown()
		{
			TraceTopics.Interactions.status("Calling TearDown() for startingqueue: ({}) watchedqueue: ({})", _strStartingQueue, _strWatchedQueue);
			TearDown();
		}

		public void ConnKilled()
		{
			if (IsDisposed) return;

			TraceTopics.Interactions.status("Calling TearDown() for  startingqueue: ({}) watchedqueue: ({})", _strStartingQueue, _strWatchedQueue);
			TearDown();
		}

		#region IUserSettingsCallback Members

		/// <summary>
		/// IUserSettingsCallback Definination
		/// </summary>
		/// <param name="p_Names"></param>
		/// <param name="p_Values"></param>
		public void UserSettingsValuesChanged(string[] p_Names, string[][] p_Values)
		{
			for (int i = 0; i < p_Names.Length; i++)
			{
				// Any relevant change reloads both settings, so one notification is enough.
				if (p_Names[i] == UserSettings.ALERTING_SMART_SELECTION || p_Names[i] == UserSettings.ALERTING_SELECT_NEW)
				{
					// if we find one we want, update everything and return
					UpdateUserSettings();
					return;
				}
			}
		}

		/// <summary>
		/// IUserSettingsCallback Definition
		/// </summary>
		/// <param name="p_FileName"></param>
		public void UserSettingsFileChanged(string p_FileName)
		{
		}
		#endregion

		#region IClipBoardMenuSupport Members

		/// <summary>
		/// IClipboardmenusupport defn
		/// </summary>
		public void PerformCut()
		{
		}

		/// <summary>
		/// IClipboardmenusupport defn
		/// </summary>
		public void PerformCopy()
		{
			CopyToClipboard();
		}

		/// <summary>
		/// IClipboardmenusupport defn
		/// </summary>
		public void PerformPaste()
		{
		}

		/// <summary>
		/// IClipboardmenusupport defn
		/// </summary>
		public void PerformUndo()
		{
		}

		/// <summary>
		/// IClipboardmenusupport defn
		/// </summary>
		public void PerformDelete()
		{
		}

		/// <summary>
		/// IClipboardmenusupport defn
		/// </summary>
		public void PerformSelectAll()
		{
		}

		/// <summary>
		/// IClipboardmenusupport defn
		/// </summary>
		public bool CanCut
		{
			get { return false; }
		}

		/// <summary>
		/// IClipboardmenusupport defn
		/// </summary>
		public bool CanCopy
		{
			get { return (SelectedItem != null); }
		}

		/// <summary>
		/// IClipboardmenusupport defn
		/// </summary>
		public bool CanPaste
		{
			get { return false; }
		}

		/// <summary>
		/// IClipboardmenusupport defn
		/// </summary>
		public bool CanUndo
		{
			get { return false; }
		}

		/// <summary>
		/// IClipboardmenusupport defn
		/// </summary>
		public bool CanDelete
		{
			get { return false; }
		}

		/// <summary>
		/// IClipboardmenusupport defn
		/// </summary>
		public bool CanSelectAll
		{
			get { return false; }
		}
		#endregion

		private CallSecurityMode GetCallSecurityModeForQueue(string scopedQueueName)
		{
			CallSecurityMode callSecurityMode = CallSecurityMode.IconOnly;    
			// Full call details are shown only on the user's own interactions queue. Every other
			// queue shows the icon only.
			if (this._queueNameService.IsMyInteractions(scopedQueueName, StringComparison.OrdinalIgnoreCase))
				callSecurityMode = CallSecurityMode.Full;

			return callSecurityMode;
		}

		public override string ToString()
		{
			return "QueueListView:" + this._strNamespace;
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueueListView));
			this.SuspendLayout();
			// 
			// QueueListView
			// 
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

		}

		#region HeaderWindow Class

		/// <summary>
		/// Class to handle the context menu for the column headers of the QueueListView.
		/// This would not be needed at all if the window's proc was exposed.
		/// </summary>
		protected class HeaderWindow : NativeWindow, IDisposable
		{
			private QueueListView _listview;

			public HeaderWindow(QueueListView listview)
				: base()
			{
				_listview = listview;
				_listview.HandleCreated += new EventHandler(listview_HandleCreated);
				_listview.HandleDestroyed += new EventHandler(listview_HandleDestroyed);
			}

			public void Dispose()
			{
				// unhook the window
				ReleaseHandle();

				// unhook the events
				_listview.HandleCreated -= new EventHandler(listview_HandleCreated);
				_listview.HandleDestroyed -= new EventHandler(listview_HandleDestroyed);

				// destroy this object
				_listview=null;
			}

			private void listview_HandleCreated(object sender, EventArgs e)
			{
				// The header is a separate native window. It is attached each time the list's
				// handle is created, because handle re-creation makes a new header.
				IntPtr hWnd = (IntPtr)Win32.SendMessage(_listview.Handle, (uint)Win32.LVM.GETHEADER, 0, 0);
				AssignHandle(hWnd);
			}

			private void listview_HandleDestroyed(object sender, EventArgs e)
			{
				ReleaseHandle();
			}

			protected override void WndProc(ref Message m)
			{
				base.WndProc (ref m);

				try
				{
					switch(m.Msg)
					{
						case Win32.WM_RBUTTONDOWN:
							// The low 16 bits of LParam are x and the high 16 bits are y, in
							// header client coordinates. These are used as list coordinates for
							// the menu, which matches because the header sits at the list's
							// top-left.
							Point point = new Point(m.LParam.ToInt32());
							_listview.DisplayHeaderMenu(point);
							break;
					}

				}
				catch(Exception exc)
				{
					TraceTopics.Interactions.exception(exc, "HeaderWindow.WndProc");
				}
			}
		}
		#endregion

		#region SelectionUpdateEventArgs BaseClass
		public class SelectionUpdateEventArgs : EventArgs
		{
			private bool _lastEventInQueue;
			public SelectionUpdateEventArgs(bool lastEventInQueue)
			{
				_lastEventInQueue = lastEventInQueue;
			}

			public bool LastEventInQueue
			{
				get
				{
					return this._lastEventInQueue;
				}
			}
		}
		#endregion

		#region InteractionEventArgs BaseClass
		public class InteractionEventArgs : EventArgs
		{
			private Interaction _Interaction;
			public InteractionEventArgs(Interaction interactionArg)
			{
				_Interaction = interactionArg;
			}
			public Interaction Interaction
			{
				get{return _Interaction;}
			}
		}
		#endregion

		#region InteractionEventHandler Definations

		private delegate void InteractionDelegate(Interaction p_ID, string[] p_attributeNames, bool p_bAddIfNotFound);
		public delegate void InteractionRemovedEventHandler(object sender, InteractionEventArgs args);
		private delegate void InteractionRemovedDelegate(Interaction p_ID, bool removeItemFromController);
		private delegate void ConferenceDelegate(Interaction p_Interaction, Interaction p_ConferenceInteraction, string[] p_attributeNames);
		public delegate void InteractionAddedEventHandler(object sender, InteractionEventArgs args);
		public delegate bool IsFilteredInDelegate(QueueListItem item);
		#endregion
	}
}
