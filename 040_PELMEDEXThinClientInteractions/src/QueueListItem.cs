using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
// using IS3.Resources;  // binds nothing in the tree
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Desktop;
using System.Collections.Generic;
using PELMEDEX.ThinClient.Alerting;
// using PELMEDEX.Common;  // binds nothing in the tree

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// A list row for one interaction that owns its contact-resolution toolstrip and caches
	/// per-column values for sorting, drawing and mouse routing.
	/// </summary>
	public class QueueListItem : System.Windows.Forms.ListViewItem
	{
		/// <summary>
		/// The interaction ID this row represents.
		/// </summary>
		private Interaction _id;

		/// <summary>
		/// The manager for resolving this interaction to contacts in the database.
		/// </summary>
		private ContactResolutionManager _ContactResolutionManager;

		private ContactResolutionToolStrip _ContactResolutionToolStrip;

		/// <summary>
		/// Optional object to manage secure call status.
		/// </summary>
		private CallSecurityManager _CallSecurityManager;

		/// <summary>
		/// Optional setting to show/hide secure call status.
		/// </summary>
		private CallSecurityMode _CallSecurityMode;

		/// <summary>
        /// The icon. If null a blank icon is used.
		/// </summary>
		private Image _imageIcon;

		/// <summary>
		/// Note this really isn't set here at all - its set by ConferenceParent to indicate when the 
		/// parent is collapsed and it should have its rect drawn so you know you have a conference in a
		/// queue where its children are hidden.
		/// </summary>
		private bool _bHighlightRect;

		/// <summary>
		/// Whether we are currently disconnected or not.
		/// </summary>
		private bool _bDisconnected;

		/// <summary>
		/// Whether we are currently alerting or not.
		/// </summary>
		private bool _bAlerting;

		/// <summary>
		/// Highlight color when the parent listview has lost focus.
		/// </summary>
		private static Brush _brushUnfocusedHighlight = null;

		/// <summary>
		/// Null until first read, then cached; the row may be created before it joins a
		/// QueueListView.
		/// </summary>
		private bool? _useIcon = null;

		/// <summary>
		/// Starts true so the first sort reads this row's values; UpdateValues sets it true again
		/// after each refresh.
		/// </summary>
		private bool _bNewSortData = true;

		/// <summary>
		/// Time interaction was init'd.
		/// </summary>
		private DateTime _timeInitiationTime; 

		/// <summary>
		/// Bool to indicate if we got the remote call init time.
		/// </summary>
		private bool _bGotInitTime; 

		/// <summary>
		/// When we got disconnected we should stop incrementing on duration.
		/// </summary>
		private bool _bStoppedIncrementing; 

		/// <summary>
		/// Local cache of values, returned during ListView sort operations
		/// </summary>
		private Hashtable _hashSubitemValues = new Hashtable();

		/// <summary>
		/// The icon offset after it is checked to be visible.
		/// </summary>
		protected int _iColumnZeroOffset = 16;

		/// <summary>
		/// The security icon's bounds.
		/// </summary>
		private Rectangle _securityIconBounds = new Rectangle(0, 0, 16, 16);

        /// <summary>
        /// Last formatted duration, frozen once the call is disconnected.
        /// </summary>
        private string _strDuration = string.Empty;

        /// <summary>
        /// Location from the last MouseMove, used by MouseLeave to tell a real leave from a scroll
        /// under a still mouse.
        /// </summary>
        private Point m_LastKnownMouseLocation;

        /// <summary>
        /// Column under the mouse at the last move, so enter and leave are raised only when the
        /// column changes.
        /// </summary>
        private QueueColumn m_LastKnownColumnUnderMouse;

		/// <summary>
		/// Construct the ListViewItem to nest in the ListView, including the
		/// call security manager if detailed in the build string.
		/// </summary>
		/// <param name="id">The interaction this item represents.</param>
        /// <param name="callSecurityMode">The mode that defines display for secure calls.</param>
		public QueueListItem( Interaction id, CallSecurityMode callSecurityMode )
		{
			_id = id;

			_ContactResolutionManager = new ContactResolutionManager( _id );
			_ContactResolutionManager.IsResolvedChanged += new EventHandler( _ContactResolutionManager_IsResolvedChanged );
			_ContactResolutionManager.ContactsAdded += new EventHandler( _ContactResolutionManager_ContactsAdded );

			_CallSecurityMode = callSecurityMode;
			// AlertOnly and Full pass true to the manager and IconOnly passes false; any other
			// mode leaves the manager null, and every use checks for that.
			if ( callSecurityMode == CallSecurityMode.AlertOnly
				|| callSecurityMode == CallSecurityMode.Full )
			{
				_CallSecurityManager = new CallSecurityManager( this, _id, true );
			}
			else if ( callSecurityMode == CallSecurityMode.IconOnly )
			{
				_CallSecurityManager = new CallSecurityManager( this, _id, false );
			}
		}

		/// <summary>
		/// Determines whether or not the icon column should be added. For example, 
		/// the q/b objects created to track send consults and such shouldn't draw
		/// and icons.
		/// </summary>
		private bool UseIcon
		{
			get
			{
				// A row not yet in a list caches true, and that value is kept after it joins a
				// list that hides icons.
				if ( !_useIcon.HasValue )
				{
					QueueListView listView = ListView;
					_useIcon = (listView == null) || listView.UseQueueListItemIcons;
				}
				return _useIcon.HasValue && _useIcon.Value;
			}
		}

		private void _ContactResolutionToolStrip_MouseDown( object o, MouseEventArgs e )
		{
			// Event coordinates are converted with the list's PointToClient so GetItemAt can find
			// the row.
			Point clientPoint = base.ListView.PointToClient( new Point( e.X, e.Y ) );

			//Select the queue list item we are in
			ListViewItem item = base.ListView.GetItemAt( clientPoint.X, clientPoint.Y );
			if ( item != null )
			{
				item.Selected = true;
			}
		}

		public QueueListView ListView
		{
			get
			{
				return (QueueListView)base.ListView;
			}
		}

		/// <summary>
		/// ID of interaction this queue item represents.
		/// </summary>
		public Interaction ID
		{
			get
			{
				return _id;
			}
		}

		/// <summary>
		/// Gets the manager in charge of resolving the calling party.
		/// </summary>
		public ContactResolutionManager ContactResolutionManager
		{
			get
			{
				return _ContactResolutionManager;
			}
		}

		public ContactResolutionToolStrip ContactToolstrip
		{
			get
			{
				// A disposed toolstrip reads as null so callers never touch it after
				// HideContactResolution.
				return (_ContactResolutionToolStrip != null && !_ContactResolutionToolStrip.IsDisposed)
						? _ContactResolutionToolStrip
						: null;
			}
		}

        /// <summary>
        /// Gets the secure call manager.
        /// </summary>
        public CallSecurityManager CallSecurityManager
        {
            get
            {
                return _CallSecurityManager;
            }
        }

        /// <summary>
        /// Gets the secure call display mode.
        /// </summary>
        public CallSecurityMode CallSecurityDisplay
        {
            get
            {
                return _CallSecurityMode;
            }
        }

		//-------------------------------------------------------------------------
		/// <summary> New sort data is available. </summary>
		public bool NewSortData
		{
			get
			{
				return _bNewSortData;
			}
			set
			{
				_bNewSortData = value;
			}
		}

		private void _ContactResolutionManager_IsResolvedChanged( object sender, EventArgs e )
		{
			if ( _ContactResolutionManager.IsResolved )
			{
				HideContactResolution();
			}
			else
			{
				ShowContactResolution();
			}
		}

		private void _ContactResolutionManager_ContactsAdded( object sender, EventArgs e )
		{
			UpdateToolStrip();
		}

		//-------------------------------------------------------------------------
		/// <summary>
        /// Show contact manager UI elements.
		/// </summary>
		/// <remarks>
		/// Can be called on a UI thread or otherwise.
		/// </remarks>
		private void ShowContactResolution()
		{
			if ( base.ListView != null )
			{
				if ( base.ListView.InvokeRequired )
				{
					// The call goes back to the UI thread and returns, so the toolstrip is created
					// and added only on the thread that owns the list.
					base.ListView.BeginInvoke( new MethodInvoker( ShowContactResolution ) );
					return;
				}

				// Without a window handle the toolstrip is not created, so a later show does the
				// work again.
				if ( !base.ListView.IsHandleCreated )
				{
					TraceTopics.ContactResolution.warning( "ListView.IsHandleCreated is false - no action taken, not showing contact resolution toolstrip" );
					return;
				}

				// The toolstrip is reused if it exists, so repeated shows do not stack duplicate
				// handlers.
				CreateToolStripIfNecessary();

				//Add the toolstrip to the ListView
				base.ListView.Controls.Add( _ContactResolutionToolStrip );
			}
			else
			{
				TraceTopics.ContactResolution.warning( "QueueListItem's base.ListView is null - unable to add contact resolution UI elements" );
			}
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// Hide contact manager UI elements.
		/// </summary>
		/// <remarks>
		/// Can be called on a UI thread or otherwise.
		/// </remarks>
		private void HideContactResolution()
		{
			if ( base.ListView != null )
			{
				if ( base.ListView.InvokeRequired )
				{
					// Removal and disposal happen on the UI thread, like the add.
					base.ListView.BeginInvoke( new MethodInvoker( HideContactResolution ) );
					return;
				}

				if ( !base.ListView.IsHandleCreated )
				{
					TraceTopics.ContactResolution.warning( "ListView.IsHandleCreated is false - no action taken, not hiding contact resolution toolstrip" );
					return;
				}

				try
				{
					//Remove the toolstrip to the ListView
					if ( _ContactResolutionToolStrip != null )
					{
						base.ListView.Controls.Remove( _ContactResolutionToolStrip );
						// The handler is taken off before Dispose so the disposed strip keeps no
						// reference to this row.
						_ContactResolutionToolStrip.MouseDown -= new ContactResolutionToolStrip.MouseDownEventHandler( _ContactResolutionToolStrip_MouseDown );
						_ContactResolutionToolStrip.Dispose();
						// Cleared so CreateToolStripIfNecessary builds a new one on the next show.
						_ContactResolutionToolStrip = null;
					}
				}
				catch ( Exception e )
				{
					TraceTopics.ContactResolution.warning( "Error while removing contact resolution toolstrip from the queue list view: {}", e.Message );
				}
			}
			else
			{
				TraceTopics.ContactResolution.status( "QueueListItem's base.ListView is null - unable to remove contact resolution UI elements, if they exist" );
			}
		}

		private void CreateToolStripIfNecessary()
		{
			if ( _ContactResolutionToolStrip == null
			     || _ContactResolutionToolStrip.IsDisposed )
			{
				_ContactResolutionToolStrip  = new ContactResolutionToolStrip( _ContactResolutionManager );
				_ContactResolutionToolStrip.MouseDown += new ContactResolutionToolStrip.MouseDownEventHandler( _ContactResolutionToolStrip_MouseDown );
			}
		}

		private void UpdateToolStrip()
		{
			if ( _ContactResolutionToolStrip != null
			     && !_ContactResolutionToolStrip.IsDisposed )
			{
				_ContactResolutionToolStrip.AddContacts(
					_ContactResolutionManager.PrivateRwpInfo,
					_ContactResolutionManager.PublicRwpInfo );
			}
		}

		/// <summary>
		/// Get an attribute value by its name.
		/// </summary>
		/// <param name="attributeName"></param>
		/// <returns></returns>
		public string GetAttributeValueForTesting(string attributeName)
		{
			if (ConnManager.Up)
			{
				// Gives an empty string, not a failed query, when the name is null or empty or the
				// connection is down.
				if (string.IsNullOrEmpty(attributeName)) { return ""; }

				string result;

				if (ConnManager.Interactions.QueryWatchedAttribute(ID, attributeName, out result))
				{
					return result;
				}
			}

			return "";
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// Removing interaction.
		/// </summary>
		public void RemovingListItem()
		{
			// The toolstrip is a child control of the list view itself, so it has to be removed or
			// it stays on screen after the row goes.
			HideContactResolution();
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// Getter for sort data based on col passed in.
		/// </summary>
		public string GetSubitemValue( QueueColumn col )
		{
			// Columns not filled by the last UpdateValues give an empty string, so sorting never
			// sees null.
			if ( _hashSubitemValues.Contains( col ) )
			{
				return (string)_hashSubitemValues[ col ];
			}
		
			return string.Empty;
		}

		/// <summary>
		/// Subitems initialized in SubitemUpdate based on attribute/value per column.
		/// </summary>
		/// <param name="attributeNames"></param>
        public virtual void UpdateValues(string[] attributeNames)
		{
			using ( TraceTopics.Interactions.scope( "QueueListItem::UpdateValues intc:{}", _id ) )
			{
				try
				{
                    if (_CallSecurityManager != null)
                    {
                        // Security state is refreshed before the values are cleared, so columns
                        // read during this pass see the current status.
                        _CallSecurityManager.Update();
                    }

					// Cleared before the ListView check, so a row with no list ends up with no
					// cached values.
					_hashSubitemValues.Clear();

			        PELMEDEX.ThinClient.ClientHelpers.IntcHelpers helper;
			        QueueColumn column;
			        string val;

					if ( ListView == null )
					{
						TraceTopics.Interactions.warning( "QueueListItem.UpdateValues not ListView set intc:{}", _id );
						return;
					}

					_ContactResolutionManager.UpdateInteraction( attributeNames );

					foreach ( ColumnHeader c in ListView.Columns )
					{
						// Filters out the icons, which move separately from the columns
                        column = c as QueueColumn;
                        if (column != null)
						{
							val = column.UpdateSubitemValue( this );
							if ( val == null )
							{
								val = string.Empty;
							}
                            // Add throws on a duplicate key; the cache is cleared above, so each
                            // column is added once per pass.
                            _hashSubitemValues.Add( column, val );
						}
					}

					// A constructor never returns null, so the else branch below does not run.
					helper = new IntcHelpers( ConnManager.Interactions );
					if ( helper != null )
					{
						_bDisconnected = helper.IsDisconnected( _id );
						_bAlerting = helper.IsAlerting( _id );
					}
					else
					{
						_bDisconnected = true;
						_bAlerting = false;
					}

					_imageIcon = GetRowImage();

					DateTime now;
					// Only fetches and caches the initiation time; the value it returns is not
					// used here.
					GetInitationTime( out now );

					// Tells the list to re-sort with the new values.
					_bNewSortData = true;
				}
				catch ( ClientLibException e )
				{
					TraceTopics.Interactions.exception( e );
				}
				catch ( Exception e )
				{
					TraceTopics.Interactions.exception( e, "QueueListItem.UpdateValues" );
				}
			}
		}

		/// <summary>
		/// Get the 16x16 icon to be drawn representing the interaction media type.
		/// </summary>
		/// <returns></returns>
		public virtual Image GetRowImage()
		{
			return InteractionIcons.GetImage( this.ID, eIntcSize.e16 );
		}

		#region TOOLTIP

		public bool HighlightRect
		{
			set
			{
				if ( ListView != null )
				{
					_bHighlightRect = value;

					// Repaints just this row so the conference outline appears or goes away at
					// once.
					ListView.Invalidate( Bounds );
				}
			}
			get
			{
				return _bHighlightRect;
			}
		}

		/// <summary>
		/// Whether we are currently disconnected or not.
		/// </summary>
		public bool Disconnected
		{
			get
			{
				return _bDisconnected;
			}
		}

		/// <summary>
		/// Whether we are currently alerting or not.
		/// </summary>
		public bool Alerting
		{
			get
			{
				return _bAlerting;
			}
		}

		/// <summary>
		/// Query objects that provide tooltips info.
		/// </summary>
		/// <param name="p">Point where the mouse is at.</param>
		/// <param name="caption">Tooltip caption.</param>
		/// <param name="title">Tooltip title.</param>
		/// <param name="toolTipIcon">Tooltip icon.</param>
		/// <param name="validBounds">Rectangle in which the tooltip has valid information.</param>
		/// <returns>True if an object provides tooltip. False otherwise.</returns>
		public bool GetTooltipInfoForLocation( Point p, out string caption, out string title, out ToolTipIcon toolTipIcon, out Rectangle validBounds )
		{
			caption = string.Empty;
			title = string.Empty;
			toolTipIcon = ToolTipIcon.None;
			validBounds = Rectangle.Empty;

			// if the mouse current over/near the icon
			if ( _CallSecurityMode != CallSecurityMode.None
				&& _CallSecurityManager != null
				&& _CallSecurityManager.IsSecurityIconVisible
				&& _securityIconBounds.Contains( p ) )
			{
				// if there is a security violation, populate our tooltip with info about it
				if ( _CallSecurityManager.IsSecurityViolation )
				{
					caption = _CallSecurityManager.SecurityViolationReasonWrapped;
					title = CallSecurityManager.ToolTipTitleUnsecure;
					toolTipIcon = ToolTipIcon.Warning;
				}
				else // the call is secure, state that in the tooltip
				{
					caption = CallSecurityManager.ToolTipMessageSecure;
					title = CallSecurityManager.ToolTipTitleSecure;
					toolTipIcon = ToolTipIcon.Info;
				}
				// _securityIconBounds is placed by Draw, so hit-testing matches the last painted
				// position.
				validBounds = _securityIconBounds;

				return true;
			}

			return false;
		}
		#endregion

		/// <summary>
		/// Draws rect around entire row presently.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="rect"></param>
		protected void DrawBackground( Graphics g, Rectangle rect )
		{
			// The unfocused brush is static and made once, shared by every row, and never
			// disposed.
			if ( Selected )
			{
				Rectangle selectionRect;
                if (UseIcon)
                {
                    // Clear this so there isn't a border around the top icon column.
                    Rectangle iconRect = new Rectangle(rect.X, rect.Y, 17, rect.Height);
                    g.FillRectangle(ListView.BackBrush, iconRect);

                    selectionRect = new Rectangle(rect.X + 17, rect.Y, rect.Width - 17, rect.Height);
                }
                else
                {
                    selectionRect = new Rectangle(rect.X + 1, rect.Y, rect.Width - 1, rect.Height);
                }

				if ( ListView.Focused )
				{
					g.FillRectangle( SystemBrushes.Highlight, selectionRect );
					ControlPaint.DrawFocusRectangle( g, selectionRect );
				}
				else
				{
					if ( _brushUnfocusedHighlight == null )
					{
						_brushUnfocusedHighlight = new SolidBrush( ControlPaint.LightLight( SystemColors.Highlight ) );
					}

					g.FillRectangle( _brushUnfocusedHighlight, selectionRect );
				}
			}
			else
			{
				g.FillRectangle( ListView.BackBrush, rect );

				if ( _bHighlightRect )
				{
					g.DrawRectangle( Pens.Black, rect );
				}
			}
		}

		/// <summary>
		/// This offset is added to the drawing rect for the first column
		/// only. This is useful for the ConferenceParent to allow 
		/// the collapse/expand image to be shown.
		/// </summary>
		public int ColumnZeroOffset
		{
			set
			{
				_iColumnZeroOffset = value;
			}
			get
			{
				return _iColumnZeroOffset;
			}
		}

		/// <summary>
		/// Draws this QueueListItem in the given Rectangle, inset by a pixel. (So an
		/// item in row one of listview, rect = {x:1, y:1, width:width, height:height}).
		/// </summary>
		/// <param name="g"></param>
		/// <param name="rect"></param>
		public virtual void Draw( Graphics g, Rectangle rect )
		{
			// For each new build string or lack thereof, determine if we can use icons
			if ( !UseIcon )
			{
				// This resets the offset a ConferenceChild added, so its indent is lost when icons
				// are off.
				ColumnZeroOffset = 0;
			}

			// Before we resize the Rectangle, draw the background over the entire width of the column - kind of a 
			// hacky work around for conferenceparents on queue to draw them differently, we simply check the
			// ColumnZeroOffset to see if we should clear the background of the entire item first.
			if ( ColumnZeroOffset > 0 )
			{
				// Moving by half and shrinking by half on each side keeps the right edge and
				// leaves a gap on the left. Example: offset 32 moves X by 16 and cuts width by 32.
				rect.Offset( ColumnZeroOffset / 2, 0 );
				rect.Inflate( -( ColumnZeroOffset / 2 ), 0 );
			}
			this.DrawBackground( g, rect );

			// With no columns only the background is drawn.
			if ( this.ListView.Columns.Count <= 0 )
			{
				// Build string is empty, add nothing.
				return;
			}

			// Display whether this is a secure call or not
			bool bSecure = false;
			if ( _CallSecurityMode != CallSecurityMode.None
				&& _CallSecurityManager != null )
			{
				bSecure = _CallSecurityManager.IsSecurityIconVisible;
			}

			// Draw the row icon (state, media type, recorded, etc)
			int iColumnIconOffset;
			if ( !UseIcon )
			{
				iColumnIconOffset = 0;
			}
			else
			{
				// A missing icon still takes 16 px, as a dark square, so the columns stay lined
				// up.
				if ( _imageIcon == null )
				{
					iColumnIconOffset = 16;
					g.FillRectangle( SystemBrushes.ControlDarkDark, rect.X, rect.Y, 16, 16 );
				}
				else
				{
					iColumnIconOffset = 16;
					g.DrawImage( _imageIcon, rect.X, rect.Y );
				}
			}

			if ( bSecure )
			{
				// The security icon sits right after the row icon, and its bounds are kept for
				// tooltip hit-tests.
				_securityIconBounds.X = rect.X + iColumnIconOffset;
				_securityIconBounds.Y = rect.Y;

				g.DrawImage( _CallSecurityManager.CurrentSecurityImage, _securityIconBounds );

				iColumnIconOffset += 16;
			}


			// Cast a copy of the args (the first is a subclass of queuelistitem, a conference child).
			// Call subitem draw for each ColumnHeader in this QueueListView.
			SubitemDrawArgs args = new SubitemDrawArgs( this, g, rect );

			// The first column loses the offset and icon space. Example: width 120, offset 16,
			// icons 32 leaves 120-16-32-1 = 71 px.
			Rectangle subitemRectangle = new Rectangle(
				rect.X + iColumnIconOffset,
				rect.Y,
				ListView.Columns[ ListView.ColumnOrder[ 0 ] ].Width - ColumnZeroOffset - iColumnIconOffset - 1,
				rect.Height );

            QueueColumn column = ListView.Columns[ListView.ColumnOrder[0]] as QueueColumn;
            if (column != null)
			{
				args.SubItemRect = subitemRectangle;
				column.DrawSubitem( args );
			}

			if ( ListView.Columns.Count > 1 )
			{
				// Get rectangle of all columns drawing in which is inset a bit from the entire ListViewItem drawing rect.
				Rectangle rectListViewItem = ListView.GetItemRect( Index, ItemBoundsPortion.Entire );
				// Later columns start from the item's full left edge, not the inset rect, so they
				// line up with the headers.
				int iLeft = rectListViewItem.Left;
				iLeft += ListView.Columns[ ListView.ColumnOrder[ 0 ] ].Width;

				for ( int i = 1; i < ListView.Columns.Count; i++ )
				{
					Rectangle subitemRect;

	                // ColumnOrder maps display position to column index, so reordered headers draw
	                // in view order.
	                ColumnHeader temp = ListView.Columns[ListView.ColumnOrder[i]];
					subitemRect = new Rectangle( iLeft, rect.Y, temp.Width, rect.Height );

					args.SubItemRect = subitemRect;

	                column = temp as QueueColumn;

                    if (column != null)
					{
						column.DrawSubitem( args );
					}

                    iLeft += temp.Width;
				}
			}
		}

		/// <summary>
		/// Gets duration in a hh:mm:ss format. Keeps track
		/// of if/when duration stops incrementing because the call is disconnected.
		/// </summary>
		/// <returns></returns>
		public string GetDurationValue()
		{
			if ( !ConnManager.Up )
			{
				return string.Empty;
			}

			// Once stopped the duration is fixed; later calls return the cached text without
			// querying.
			if ( _bStoppedIncrementing )
			{
				return _strDuration;
			}

			try
			{
				DateTime now;
				TimeSpan span;

				if ( _bDisconnected ) // Clear the timer
				{
					// Set before the queries, so a failed termination-time lookup is not tried
					// again and the duration keeps its last value.
					_bStoppedIncrementing = true;

					if ( GetInitationTime( out now ) )
					{
						DateTime terminationTime;
						if ( ConnManager.Interactions.QueryWatchedAttribute( ID, "Eic_TerminationTime", out terminationTime ) )
						{
							// The final duration runs from initiation to termination, not to now.
							span = terminationTime.Subtract( _timeInitiationTime );
							_strDuration = DateTimeHelpers.FormatDuration( span );
						}
						else
						{
							TraceTopics.Interactions.warning( "QueueListItem.GetDurationValue failed to get disconnect timestamp {}", ID );
						}
					}

					TraceTopics.Interactions.note( "QueueListItem.GetDurationValue stopping duration ticking because intc:{} is disconnected. Ending Duration:{}", ID, _strDuration );

					return _strDuration;
				}

				_bStoppedIncrementing = false;

				if ( GetInitationTime( out now ) )
				{
					// The formatter is given the start time, so the live duration keeps growing
					// while connected.
					_strDuration = DateTimeHelpers.FormatDuration( now );
				}
			}
			catch ( Exception e )
			{
				TraceTopics.Interactions.exception( e, "QueueListItem.GetDurationValue intc:{}", ID );
			}

			return _strDuration;
		}

		/// <summary>
		/// Determine the time interaction was initiated.
		/// </summary>
		/// <returns>true if we could determine</returns>
		public bool GetInitationTime( out DateTime time )
		{
			// The initiation time is fetched once and cached; a failed lookup is tried again on
			// later calls.
			if ( !_bGotInitTime )
			{
				try
				{
					_bGotInitTime = ConnManager.Interactions.QueryWatchedAttribute( ID, "Eic_InitiationTime", out _timeInitiationTime );

					if ( _bGotInitTime )
					{
						TimeSpan diff = DateTime.Now.Subtract( _timeInitiationTime );
						// A start time in the future would give a negative duration, so it is
						// clamped to now and counts from zero.
						if ( diff.Ticks < 0 )
						{
							TraceTopics.Interactions.verbose( "QueueListItem.GetInitationTime negative duration detected id:{} time:{}", ID, _timeInitiationTime );
							_timeInitiationTime = DateTime.Now;
						}
						else
						{
							TraceTopics.Interactions.verbose( "QueueListItem.GetInitationTime intc:{} init time:{}", ID, _timeInitiationTime );
						}
					}
				}
				catch
				{
					_bGotInitTime = false;
				}
			}

			// Returns the cached time even when it is not known, so callers must check the result.
			time = _timeInitiationTime;
			return _bGotInitTime;
		}

		/// <summary>
		/// Mouse down.
		/// </summary>
		/// <param name="e"></param>
		public virtual void MouseDown( MouseEventArgs e )
		{
            QueueColumn column = GetColumnAtPoint( e.X, e.Y );
            if ( column != null )
			{
				column.MouseDown( e );
			}
		}

		/// <summary>
		/// Mouse up.
		/// </summary>
		/// <param name="e"></param>
		public virtual void MouseUp( MouseEventArgs e )
		{
            QueueColumn column = GetColumnAtPoint( e.X, e.Y );
            if ( column != null )
			{
				column.MouseUp( e );
			}
		}

		/// <summary>
		/// Mouse click.
		/// </summary>
		/// <param name="e"></param>
		public virtual void MouseClick( MouseEventArgs e )
		{
            QueueColumn column = GetColumnAtPoint( e.X, e.Y );
            if ( column != null )
			{
				column.MouseClick( this, e );
			}
		}

		public virtual void MouseMove( MouseEventArgs e )
		{
            QueueColumn currentMouseColumn = GetColumnAtPoint( e.X, e.Y );
            if ( currentMouseColumn != null )
			{
				// Entering a column from outside raises only MouseEnter; moving between columns
				// raises leave then enter.
				if ( m_LastKnownColumnUnderMouse == null )
				{
                    currentMouseColumn.MouseEnter( e );
				}
                else if ( currentMouseColumn != m_LastKnownColumnUnderMouse )
				{
					m_LastKnownColumnUnderMouse.MouseLeave( e );
					currentMouseColumn.MouseEnter( e );
				}

                currentMouseColumn.MouseMove( e );
			}

			// Reset to null when the mouse is over no column, so the next column hit raises
			// MouseEnter.
			m_LastKnownColumnUnderMouse = currentMouseColumn;
			m_LastKnownMouseLocation = e.Location;
		}

		public virtual void MouseEnter( MouseEventArgs e )
		{
            QueueColumn currentMouseColumn = GetColumnAtPoint( e.X, e.Y );
            if ( currentMouseColumn != null )
			{
                // An enter is raised only for a column other than the last one, so an enter after
                // a move is not sent twice.
                if ( GetColumnRectangle( e.X, e.Y ).Contains( e.Location )
                    && currentMouseColumn != m_LastKnownColumnUnderMouse )
				{
                    currentMouseColumn.MouseEnter( e );
                    m_LastKnownColumnUnderMouse = currentMouseColumn;
				}
			}
		}

        // We have left the list item
		public virtual void MouseLeave( MouseEventArgs e )
		{
            QueueColumn column = GetColumnAtPoint( e.X, e.Y );
            if ( column != null )
			{
                Rectangle rect = GetColumnRectangle( e.X, e.Y );

                // If we are still in the rect of this columnheader then don't do anything.
                // Else it was an EnsureVisible or some other sort of scroll
                if (rect.Contains(m_LastKnownMouseLocation))
                {
                    column.MouseLeave(e);
                }
			}
			else if ( m_LastKnownColumnUnderMouse != null )
			{
				m_LastKnownColumnUnderMouse.MouseLeave( e );
			}
		}


		/// <summary>
		/// Get the rectangle belonging to the column we are hovering over.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public Rectangle GetColumnRectangle( int x, int y )
		{
			Rectangle rect = new Rectangle();
			// One column gives an empty rectangle, the same as no column.
			if ( this.ListView != null && this.ListView.Columns.Count > 1 )
			{
				// Get rectangle of all columns drawing in which is inset a bit from the entire ListViewItem drawing rect.
				Rectangle rectListViewItem = ListView.GetItemRect( Index, ItemBoundsPortion.Entire );
				int iLeft = rectListViewItem.Left;

				for ( int i = 0; i < ListView.Columns.Count; i++ )
				{
                    ColumnHeader subitem = ListView.Columns[ListView.ColumnOrder[i]];

					Rectangle subitemRect = new Rectangle( iLeft, rectListViewItem.Y, subitem.Width, rectListViewItem.Height );

					if ( subitemRect.Contains( x, y ) )
					{
						rect = subitemRect;
					}

					iLeft += subitem.Width;
				}
			}
			return rect;
		}

		/// <summary>
		/// Find the column we are currently above.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns>QueueColumn, or null if one cannot be found</returns>
		public QueueColumn GetColumnAtPoint( int x, int y )
		{
            QueueColumn column = null;
			if ( this.ListView != null && this.ListView.Columns.Count > 1 )
			{
				// Get rectangle of all columns drawing in which is inset a bit from the entire ListViewItem drawing rect.
				Rectangle rectListViewItem = ListView.GetItemRect( Index, ItemBoundsPortion.Entire );
				int iLeft = rectListViewItem.Left;

				for ( int i = 0; i < ListView.Columns.Count; i++ )
				{
                    ColumnHeader subitem = ListView.Columns[ListView.ColumnOrder[i]];

					Rectangle subitemRect = new Rectangle( iLeft, rectListViewItem.Y, subitem.Width, rectListViewItem.Height );

					// Non-QueueColumn headers (icon columns) are skipped, so the search goes on to
					// the next column.
					if ( subitemRect.Contains( x, y ) )
					{
						// find the QueueColumn with intimate knowledge of the column that is 
						// now at this horizontal position in the queue
                        QueueColumn temp = subitem as QueueColumn;

						if ( temp != null )
						{
							column = temp;
							break;
						}
					}

					iLeft += subitem.Width;
				}
			}
			return column;
		}
	}
}
