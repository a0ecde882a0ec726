/*
 * Shows the signed-in user's presence in the Windows notification area and lets them pick a new
 * status from the tray's right-click menu. When the session connection comes up, two asynchronous
 * watches start for the current user: one on the filtered list of selectable status messages,
 * which rebuilds the context menu, and one on the user's status, which sets the tray icon and
 * tooltip. Both watch callbacks and menu rebuilds are marshalled onto the main form's UI thread
 * with BeginInvoke. Do-not-disturb, invalid or disconnected states start a cycle driven by two
 * timers: the icon stays steady for ten minutes, then blinks once a second for two minutes, and
 * this repeats. Choosing a menu item sends an asynchronous status update, and if that update fails
 * the status form opens where the tray was last clicked.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Services;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.People;

namespace PELMEDEX.ThinClient.Status
{
	using ConnectionState = PELMEDEX.IceLib.Connection.ConnectionState;  // the session's state, not 039's
	/// <summary>
	/// Owns the NotifyIcon, its context menu, the two blink timers and both people-manager watches;
	/// Dispose releases them and detaches every handler attached in the constructor.
	/// </summary>
	public class TrayStatus : IDisposable, IUserSettingsCallback
	{
		/// <summary>
		/// The blink interval of the interval for the when in active blinking state.
		/// </summary>
		private const double ACTIVE_BLINK_INTERVAL = 2 * 60 * 1000; // two minutes
		/// <summary>
		/// The blink interval of the repeat interval for the do not disturb status.
		/// </summary>
		private const double BLINK_REPEAT_INTERVAL = 10 * 60 * 1000; // 10 minutes
		
		/// <summary>
		/// Screen position of the last mouse press on the tray icon; if a status update fails, the
		/// status form opens here.
		/// </summary>
		private Point _lastDetectedLocation = Point.Empty;

		protected NotifyIcon _notifyicon;
		/// <summary>
		/// Status last applied by UpdateTray; ResetIcon sets it to null, and StatusMenuItem reads
		/// it to draw the current status in bold.
		/// </summary>
		protected UserStatus _currentstatus;

		private PeopleManager _peopleManager;
		private FilteredStatusMessageList _filteredStatusMessageList;
		/// <summary>
		/// User id the filtered message list was asked to watch; it stays empty until WatchStatus
		/// runs and is used as the key into the list.
		/// </summary>
		private string _filteredStatusMessageListUserId = string.Empty;
		private UserStatusList _userStatusList;
		private string _userStatusListUserId = string.Empty;
		
		/// <summary>
		/// Fires every second while blinking to swap between the real icon and the blank one.
		/// </summary>
		private System.Timers.Timer _timerBlink;
		/// <summary>
		/// One-shot timer that flips between the steady phase (BLINK_REPEAT_INTERVAL, 600000 ms)
		/// and the blinking phase (ACTIVE_BLINK_INTERVAL, 120000 ms); its handler restarts it each
		/// time.
		/// </summary>
		private System.Timers.Timer _timerBlinkRepeat;
		/// <summary>
		/// Icon the tray should show when not blanked; the blink handlers and StopBlinking put it
		/// back after a blank frame.
		/// </summary>
		private Icon _iconCurrent;
		private Icon _iconBlank;
		private bool _bBlinkingActive = false; // If true, we are currently in blinking state
		/// <summary>
		/// Mirrors the SHOW_ICON_SYSTRAY user setting: when true, the tray shows the status
		/// message's own icon instead of the generic available or unavailable image.
		/// </summary>
		private bool _bShowActualStatusIcon;
		private string _strCurrentTooltip = String.Empty;
		private ContextMenu _contextmenu;

		/// <summary>
		/// The blink timers and blank icon are created before ResetIcon can run, because ResetIcon
		/// calls StopBlinking, which uses those timers.
		/// </summary>
		public TrayStatus()
		{
			_peopleManager = PeopleManager.GetInstance( ConnManager.IceLibSession );
			_filteredStatusMessageList = new FilteredStatusMessageList( _peopleManager );
			_userStatusList = new UserStatusList( _peopleManager );

			ConnManager.IceLibSession.ConnectionStateChanged += new EventHandler<ConnectionStateChangedEventArgs>( OnConnectionStateChanged );
			_filteredStatusMessageList.WatchedObjectsChanged += new EventHandler<FilteredStatusMessageChangedEventArgs>( _filteredStatusMessageList_WatchedObjectsChanged );
			_userStatusList.WatchedObjectsChanged += new EventHandler<WatchedObjectsEventArgs<UserStatusProperty>>( _userStatusList_WatchedObjectsChanged );

			_notifyicon = new NotifyIcon();
			_notifyicon.Visible = true;
			_notifyicon.MouseDown += new MouseEventHandler(notifyicon_MouseDown);
			_notifyicon.MouseUp += new MouseEventHandler(notifyicon_MouseUp);

			InitBlinking();

			ReadOnlyCollection<StatusMessageDetails> statViewCollection = null;
			// A null collection gives a menu with no status entries: only the Exit item, if
			// allowed, and the banner.
			CreateContextMenu( statViewCollection );

			// If the session is already up, the ConnectionStateChanged event that would start
			// watching has already fired, so watching starts here directly.
			if ( ConnManager.IceLibSession.ConnectionState == ConnectionState.Up )
			{
				Initialize();
				WatchStatus();
			}
			else if ( ConnManager.IceLibSession.ConnectionState != ConnectionState.Up )
			{
				ResetIcon();
			}
		}

		public bool Visible
		{
			get
			{
				return _notifyicon.Visible;
			}
			set
			{
				_notifyicon.Visible = value;
			}
		}

		/// <summary>
		/// The blank icon is built from a new, empty 16x16 bitmap; showing it in alternation with
		/// _iconCurrent is what makes the icon appear to blink.
		/// </summary>
		private void InitBlinking()
		{
			_timerBlink = new System.Timers.Timer();
			_timerBlink.Enabled = false;
			_timerBlink.AutoReset = true;
			_timerBlink.Interval = 1000; // Hardcode to every 1 second
			_timerBlink.Elapsed += new ElapsedEventHandler( TimerBlink_Elapsed );

			_timerBlinkRepeat = new System.Timers.Timer();
			_timerBlinkRepeat.Enabled = false;
			_timerBlinkRepeat.AutoReset = false;
			_timerBlinkRepeat.Elapsed += new ElapsedEventHandler( TimerBlinkRepeat_Elapsed );

			// Initialize the blank tray icon
			Bitmap bitmapBlank = new Bitmap( 16, 16 );
			IntPtr pBitmapBlank = bitmapBlank.GetHicon();
			_iconBlank = System.Drawing.Icon.FromHandle( pBitmapBlank );
		}

		/// <summary>
		/// Compares by reference: if the tray currently holds the blank icon, the real icon goes
		/// back, and otherwise the blank one is shown. Outside the blinking phase it always puts
		/// back _iconCurrent.
		/// </summary>
		private void TimerBlink_Elapsed(object sender, ElapsedEventArgs e)
		{
			if ( _bBlinkingActive )
			{
				if ( _notifyicon.Icon == _iconBlank )
				{
					_notifyicon.Icon = _iconCurrent;
				}
				else
				{
					_notifyicon.Icon = _iconBlank;
				}
			}
			else
			{
				_notifyicon.Icon = _iconCurrent;
			}
		}

		/// <summary>
		/// Caps tooltip text at 63 characters by cutting it and adding the localized ellipsis. For
		/// example, with a three-character ellipsis a 100-character status becomes its first 60
		/// characters plus the ellipsis, 63 in total. Null and shorter strings are returned
		/// unchanged.
		/// </summary>
		private string GetNotifyText( string desiredValue )
		{	
			if ( desiredValue != null && desiredValue.Length > 63 )
			{	
				string ellipses = Localization.LoadString( "ELLIPSES" );
				string newValue = string.Format( "{0}{1}",  		// Value + "..."
														desiredValue.Substring( 0, 63 - ellipses.Length ),
														ellipses);

				return newValue;
			}
			else
			{
				return desiredValue;
			}
		}

		/// <summary>
		/// The state machine for the blink cycle: each expiry flips between phases and then
		/// restarts this one-shot timer with the interval of the phase just entered. Starting
		/// steady, it goes blinking after 10 minutes, steady again 2 minutes later, and so on.
		/// </summary>
		private void TimerBlinkRepeat_Elapsed(object sender, ElapsedEventArgs e)
		{
			if ( _bBlinkingActive )
			{
				// We are blinking, turn it off
				_bBlinkingActive = false;
				_timerBlinkRepeat.Interval = BLINK_REPEAT_INTERVAL;
				_timerBlink.Stop();
				_notifyicon.Icon = _iconCurrent;
				_notifyicon.Text = GetNotifyText( _strCurrentTooltip );
			}
			else
			{
				// We are not blinking, turn it on
				_bBlinkingActive = true;
				if ( ConnManager.IceLibSession.ConnectionState == ConnectionState.Up )
				{
					// While connected, the tooltip wraps the current status text in the localized
					// reminder format; when disconnected the plain text is kept.
					_notifyicon.Text = GetNotifyText( string.Format(  Localization.LoadString( "STATUS_REMINDER" ), _strCurrentTooltip ) );
				}
				else
				{
					_notifyicon.Text = GetNotifyText( _strCurrentTooltip );
				}
				_timerBlinkRepeat.Interval = ACTIVE_BLINK_INTERVAL;
				_timerBlink.Start();
			}

			_timerBlinkRepeat.Start();
		}

		/// <summary>
		/// Does not blink at once: it enters the steady phase, so the first blinking starts one
		/// full BLINK_REPEAT_INTERVAL later.
		/// </summary>
		private void StartBlinking()
		{
			TraceTopics.Status.note( "TrayStatus.StartBlinking " );

			// Force us back to inactive state, and then start the timer
			_bBlinkingActive = false;
			_timerBlinkRepeat.Interval = BLINK_REPEAT_INTERVAL;
			_timerBlinkRepeat.Start();			
		}

		/// <summary>
		/// Stops both timers so no later tick can blank the icon, and puts the steady icon back in
		/// case a blank frame was showing.
		/// </summary>
		private void StopBlinking()
		{
			// Turn off blinking and set to the current icon
			_bBlinkingActive = false;
			_timerBlink.Stop();
			_timerBlinkRepeat.Stop();
			_notifyicon.Icon = _iconCurrent;
		}

		/// <summary>
		/// Disconnected look: warning icon, default tooltip, no current status. StopBlinking runs
		/// first so a pending tick cannot replace the warning icon with the old status icon.
		/// </summary>
		protected void ResetIcon()
		{
			StopBlinking();

			_iconCurrent = _notifyicon.Icon = SystemIcons.Warning;
			_strCurrentTooltip = Localization.LoadString( "DEFAULT_TRAY_TEXT" );
			_notifyicon.Text = GetNotifyText( _strCurrentTooltip );
			_currentstatus = null;
		}

		/// <summary>
		/// Initializes the User's systray with stored setting.
		/// </summary>
		protected void Initialize()
		{	
			string sSync;
			if(ConnManager.IceLibSession.ConnectionState == ConnectionState.Up)
			{												
				if( ConnManager.UserSettings.UserSettingsGetValue( UserSettings.SHOW_ICON_SYSTRAY, out sSync ) == true )
					_bShowActualStatusIcon = ( sSync == UserSettings.VALUE_TRUE );
				
				ConnManager.UserSettings.WatchUserSettingsChanges( this, true, false );
			}
		}

		private delegate void CreateContextMenuDel( ReadOnlyCollection<PELMEDEX.IceLib.People.StatusMessageDetails> p_StatusMessages );

		/// <summary>
		/// Can be called from watch callbacks on other threads; in that case it re-queues itself on
		/// the main form's thread and returns. The menu is always rebuilt from scratch and the old
		/// one disposed.
		/// </summary>
		protected void CreateContextMenu( ReadOnlyCollection<PELMEDEX.IceLib.People.StatusMessageDetails> p_StatusMessages )
		{
			if ( PrimeForm.Form != null && PrimeForm.Form.InvokeRequired )
			{
				CreateContextMenuDel dlg = new CreateContextMenuDel( CreateContextMenu );
				PrimeForm.Form.BeginInvoke( dlg, new object[]{  p_StatusMessages } );
				return;
			}
						
			if ( _contextmenu != null )
			{
				_contextmenu.Dispose();
				_contextmenu = null;
			}
			_contextmenu = new ContextMenu();
			_contextmenu.RightToLeft = Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft ? RightToLeft.Yes : RightToLeft.No ;			
			_notifyicon.ContextMenu = _contextmenu;
			// Running total of item heights; it becomes the height of the vertical banner so the
			// banner runs down the whole menu column.
			int nHeightOfMenu = 0;

			_contextmenu.MenuItems.Clear();

			if( p_StatusMessages != null )
			{
				foreach ( PELMEDEX.IceLib.People.StatusMessageDetails statusMessage in p_StatusMessages )
				{								
					// Statuses that cannot be selected are left out of the tray menu.
					if ( statusMessage.IsSelectableStatus == false )
						continue;

					StatusMenuItem tempItem = new StatusMenuItem( statusMessage, this );
					tempItem.RightToLeft = _contextmenu.RightToLeft;
					tempItem.Click += new EventHandler( StatusMenuSelect );
					_contextmenu.MenuItems.Add( tempItem );
					nHeightOfMenu += tempItem.ItemHeight;
				}				
			}
			
			if ( ShouldDisplayExit() )
			{
				// A separator is only needed when status items are above the Exit item; it counts
				// as half a menu row. For example, 4 statuses (72) plus separator and Exit with
				// MenuHeight 20 gives 72 + 10 + 20 = 102 for the banner.
				if ( nHeightOfMenu > 0 )
				{
					MenuItem baritem = new MenuItem( "-" );					
					_contextmenu.MenuItems.Add( baritem );
					nHeightOfMenu += ( SystemInformation.MenuHeight / 2 );
				}
				MenuItem exitmenu = new MenuItem( Localization.LoadString("EXIT_MENU_ITEM") );
				exitmenu.Click += new EventHandler( ExitMenuSelected );
				_contextmenu.MenuItems.Add( exitmenu );
				nHeightOfMenu += SystemInformation.MenuHeight;
			}
			// Added last; because it sets Break, it starts a new column beside the items above it.
			I3MenuItem i3banner = new I3MenuItem( nHeightOfMenu );		
			_contextmenu.MenuItems.Add( i3banner );
		}

		/// <summary>
		/// Owner-drawn menu entry for one status message: 16x16 icon, then the message text,
		/// mirrored for right-to-left cultures. The StringFormat and brush are static and shared by
		/// all instances.
		/// </summary>
		public class StatusMenuItem : MenuItem
		{
			public readonly int ItemHeight = 18;

			private PELMEDEX.IceLib.People.StatusMessageDetails _statusmessage;
			private TrayStatus _traystatus;

			private static readonly object syncRoot = new object();
			private static StringFormat _stringformat = null;
			private static SolidBrush _textBrush = new SolidBrush( SystemColors.MenuText );
			
			public StatusMenuItem( PELMEDEX.IceLib.People.StatusMessageDetails statusmessage, TrayStatus traystatus ) : base( statusmessage.MessageText )
			{
				_statusmessage = statusmessage;
				_traystatus = traystatus;
				OwnerDraw = true;
				
				// The shared StringFormat is created once under the lock; OnDrawItem copies it
				// before adding per-item flags.
				lock ( syncRoot )
				{
					if ( _stringformat == null )
					{
						_stringformat = new StringFormat();
						_stringformat.LineAlignment = StringAlignment.Center;
						_stringformat.FormatFlags |= StringFormatFlags.NoWrap;
					}
				}
			}
            			
			public PELMEDEX.IceLib.People.StatusMessageDetails StatusMessage
			{
				get
				{
					return _statusmessage;
				}
			}

			/// <summary>
			/// Width is the measured text width plus the status icon width; if measuring throws,
			/// 125 pixels is used. Height is always ItemHeight.
			/// </summary>
			protected override void OnMeasureItem(MeasureItemEventArgs e)
			{
				base.OnMeasureItem(e);

				int width = 125;

				try
				{
					width = (int)Math.Ceiling(e.Graphics.MeasureString(_statusmessage.MessageText,SystemInformation.MenuFont).Width);
				}
				catch ( Exception )
				{
					width = 125;
				}

				e.ItemWidth = width;
				e.ItemWidth += _statusmessage.Icon.Width;
				e.ItemHeight = ItemHeight;			
			}

			protected override void OnDrawItem(DrawItemEventArgs e)
			{	
				e.Graphics.FillRectangle(System.Drawing.SystemBrushes.Menu, e.Bounds);
            	
				// Determine where to draw the image/graphics
				int nXLoc = e.Bounds.X;
				// In right-to-left menus the icon sits against the right edge and the text fills
				// the remaining space to its left.
				if (RightToLeft == RightToLeft.Yes)
				{
					nXLoc = e.Bounds.Right - 16;
				}
			
				Rectangle rectImage = new Rectangle( nXLoc, e.Bounds.Y+1, 16, 16);
				
				// Some code to take into account whether we are RTL or not...
				int nRectTextXLoc = e.Bounds.X + rectImage.Width;
				int nRectTextWidth = e.Bounds.Width;
				if (RightToLeft == RightToLeft.Yes)
				{
					nRectTextXLoc = e.Bounds.X;
					nRectTextWidth = e.Bounds.Width - rectImage.Width;					
				}
				Rectangle rectTextFinal = new Rectangle(	nRectTextXLoc,
															e.Bounds.Y,
															nRectTextWidth,
															e.Bounds.Height );
								

				// Disabled or non-selectable items get grey text; a selected item gets the
				// highlight background and highlight text. The shared brush's colour is set again
				// on every draw.
				if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled ||
					 !this._statusmessage.IsSelectableStatus )
				{
					_textBrush.Color = System.Drawing.SystemColors.GrayText;
				}
				else if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
				{
					e.Graphics.FillRectangle(System.Drawing.SystemBrushes.Highlight, e.Bounds );
					_textBrush.Color = System.Drawing.SystemColors.HighlightText;
				}
				else
				{
					_textBrush.Color = System.Drawing.SystemColors.MenuText;
				}
				e.Graphics.DrawIcon(_statusmessage.Icon, rectImage);
			    // A copy is used so that adding the right-to-left flag does not change the shared
			    // format for other items.
			    StringFormat tStringFormat = new StringFormat( _stringformat );
            
				if (RightToLeft == RightToLeft.Yes)
				{
					tStringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
				}


				// The entry whose Id matches the tray's current status is drawn in bold, so the
				// menu shows which status is active.
				if ( _traystatus._currentstatus != null &&
					 string.Compare( _traystatus._currentstatus.StatusMessageDetails.Id, this._statusmessage.Id ) == 0 )
				{
					using ( Font font = new Font( e.Font, FontStyle.Bold ) )
					{
						e.Graphics.DrawString( _statusmessage.MessageText, font, _textBrush, rectTextFinal, tStringFormat);
					}
				}
				else
				{
					e.Graphics.DrawString( _statusmessage.MessageText, e.Font, _textBrush, rectTextFinal, tStringFormat);
				}

				if ( _statusmessage.IsSelectableStatus )
				{
					e.DrawFocusRectangle();
				}
			}

			/// <summary>
			/// Plain stored direction set by CreateContextMenu from the menu's RightToLeft setting;
			/// OnDrawItem reads it to choose the layout.
			/// </summary>
			RightToLeft rightToLeft;
			public RightToLeft RightToLeft
			{
				get
				{
					return rightToLeft;
				}

				set
				{
					rightToLeft = value;
				}
			}
		}

		/// <summary>
		/// Disabled, owner-drawn column showing the localized title vertically on a gradient beside
		/// the menu items. Its height is the total height of the items, passed in by
		/// CreateContextMenu.
		/// </summary>
		public class I3MenuItem : MenuItem
		{
			private static readonly object syncRoot = new object();
			private static StringFormat _stringformat = null;
			private static Font _drawFont = null;
			private int _nHeight = 0;
			
			private string _strTitle = Localization.LoadString("MENU_BAR_TITLE");
		
			private Bitmap _bitmap = null;
			
			public I3MenuItem(int nHeight) : base("")
			{
				
				try
				{
					_nHeight = nHeight;

					// The 1x1 bitmap only supplies a Graphics object for measuring the title.
					Bitmap bitmap = new Bitmap( 1, 1 );
					Graphics g = Graphics.FromImage(bitmap);
					SizeF sizef;

					lock ( syncRoot )
					{
						if ( _drawFont == null )
						{	
							try
							{
								// The banner font is the menu font's family at size 16; if that
								// fails, the plain menu font is used.
								_drawFont = new Font( SystemInformation.MenuFont.FontFamily, 16 );
							}
							catch ( Exception e )
							{
								TraceTopics.Status.exception( e, "I3MenuItem.I3MenuItem could not get MenuFont.FontFamily, will try default menu font" );
								_drawFont = SystemInformation.MenuFont;
							}
						}

						if ( _drawFont == null )
						{
							TraceTopics.Status.warning( "I3MenuItem.I3MenuItem not menu font set" );
							Visible = false;
						}
						else 
						{							
							// The title is drawn rotated, so its width must fit within the column
							// height; if it is longer, the banner is hidden. Any exception in
							// setup also hides it.
							sizef = g.MeasureString( _strTitle, _drawFont );
							if ( sizef.Width > _nHeight )	
								Visible = false;
							
							OwnerDraw = true;
							Break = true;
							Enabled = false;
						
							if ( _stringformat == null )
							{
								_stringformat = new StringFormat();
								_stringformat.LineAlignment = StringAlignment.Center;
								_stringformat.FormatFlags |= StringFormatFlags.NoWrap;
							}
						}
					}
				}
				catch ( Exception ex )
				{
					Visible = false;
					TraceTopics.Status.exception( ex, "I3MenuItem.I3MenuItem" );
				}
			}
            
			/// <summary>
			/// Fixed width of 18 pixels; height equals the summed height of the other items.
			/// </summary>
			protected override void OnMeasureItem(MeasureItemEventArgs e)
			{
				base.OnMeasureItem(e);

				e.ItemWidth = 18;
				e.ItemHeight = _nHeight;
			}

			protected override void OnDrawItem(DrawItemEventArgs e)
			{
				// Only want to draw once
				if ( _bitmap == null )
				{
					// The bitmap is made with width and height swapped, filled and written on
					// horizontally, then rotated 270 degrees so the text reads bottom to top. For
					// example, 18x102 bounds give a 102x18 bitmap that becomes 18x102. It is
					// cached and drawn again on later paints.
					_bitmap = new Bitmap( e.Bounds.Height, e.Bounds.Width );
					Rectangle rect = new Rectangle( 0, 0, e.Bounds.Height, e.Bounds.Width);
					Graphics g = Graphics.FromImage( _bitmap );
					using( LinearGradientBrush linearGradientBrush = new LinearGradientBrush( rect, 
											SystemColors.Highlight, 
											Color.Black, 
											LinearGradientMode.Horizontal ) )
					{
						g.FillRectangle( linearGradientBrush, rect ); // Fill Rect with gradient
						g.DrawString( _strTitle, _drawFont, Brushes.White, rect, _stringformat );
						_bitmap.RotateFlip( RotateFlipType.Rotate270FlipNone );
					}
				}

				e.Graphics.DrawImage( _bitmap, e.Bounds.X, e.Bounds.Y );
			}
		}
		/// <summary>
		/// Ignored while disconnected. The selected status is passed as the async user state so the
		/// completion handler can show it if the request fails.
		/// </summary>
		public void StatusMenuSelect(object obj, EventArgs es)
		{
			if ( ConnManager.IceLibSession.ConnectionState != ConnectionState.Up )
			{
				TraceTopics.Status.note( "TrayStatus.StatusMenuSelect canceling because connection is not up" );
				return;
			}
            
			PELMEDEX.ThinClient.Status.TrayStatus.StatusMenuItem statusmenuitem = obj as PELMEDEX.ThinClient.Status.TrayStatus.StatusMenuItem;

			if( statusmenuitem == null )
				return;
			UserStatusUpdate tempStatusUpdate = new UserStatusUpdate( _peopleManager, ConnManager.User );
			tempStatusUpdate.StatusMessageDetails = statusmenuitem.StatusMessage;

			TraceTopics.Status.status( "TrayStatus.StatusMenuSelect setting status to {}", tempStatusUpdate );

			tempStatusUpdate.UpdateRequestAsync( UpdateRequestAsyncCompleted, statusmenuitem.StatusMessage );
		}

		/// <summary>
		/// On success nothing happens here; the tray updates through the user-status watch. On
		/// failure the status form opens with the attempted status, at the last mouse-press
		/// position.
		/// </summary>
		private void UpdateRequestAsyncCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
			if ( e.Error != null )
			{
				StatusMessageDetails statusMessage = e.UserState as StatusMessageDetails;
				if ( statusMessage != null )
				{
					SetStatusForm.ShowCommonForm( ConnManager.User,
						ConnManager.User,
						statusMessage,
						_lastDetectedLocation );
				}
			}
		}

		public void ExitMenuSelected(object obj, EventArgs es)
		{
			PrimeForm.Form.Exit();
		}

		/// <summary>
		/// Returns true if the tray should show the "Exit" link.  
		/// </summary>
		private bool ShouldDisplayExit()
		{
			// Event-broker subscribers can set Cancel on these args to hide the Exit item.
			CancelEventArgs ea = new CancelEventArgs();
			var services = ServiceLocator.Current;
			services.GetInstance<IEventBroker>().Raise<CancelEventArgs>( "event:TrayStatus.ShouldDisplayExit", this, ea );
			// Show exit only if we are in outlook client (main client should not show this) and events weren't canceled
			return ( ProcessInfo.RunningInOutlookClient() == ProcessInfo.RIPResult.YES && ea.Cancel == false );
		}

		/// <summary>
		/// A left click brings up the main form; right clicks are left to the NotifyIcon's context
		/// menu.
		/// </summary>
		public void notifyicon_MouseUp(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				PrimeForm.Form.Pop();
			}
		}
		
		private void notifyicon_MouseDown(object sender, MouseEventArgs e)
		{
			_lastDetectedLocation = Cursor.Position;
		}

		private delegate void UpdateTrayDel( UserStatus status );
		
		/// <summary>
		/// Null statuses are ignored. Calls from other threads are re-queued on the main form's
		/// thread, so _currentstatus and the icon are only changed on that thread.
		/// </summary>
		private void UpdateTray(UserStatus status)
		{	
			if ( status == null )
				return;
			if ( PrimeForm.Form != null && PrimeForm.Form.InvokeRequired )
			{
				UpdateTrayDel dlg = new UpdateTrayDel( UpdateTray );
				PrimeForm.Form.BeginInvoke( dlg, new object[]{  status } );
				return;
			}
			
			_currentstatus = status;
			// Any earlier blink cycle is cleared first; only do-not-disturb or invalid statuses
			// start a new one below.
			StopBlinking();

			if ( ConnManager.IceLibSession.ConnectionState == ConnectionState.Up )
			{
				if ( _currentstatus.StatusMessageDetails.IsValid )
				{
					// Icon choice: the status's own icon if the user setting asks for it;
					// otherwise the generic unavailable image for do-not-disturb and the available
					// image for everything else.
					if ( this._bShowActualStatusIcon )
					{
						this._iconCurrent = _currentstatus.StatusMessageDetails.Icon;
					}
					else if ( _currentstatus.StatusMessageDetails.IsDoNotDisturbStatus )
					{
						this._iconCurrent = StatusImageCache.Instance.GetUnavailableImage();
					}
					else
					{
						this._iconCurrent = StatusImageCache.Instance.GetAvailableImage();
					}

					_notifyicon.Icon = _iconCurrent;

					_strCurrentTooltip = _currentstatus.StatusMessageDetails.MessageText;
					_notifyicon.Text = GetNotifyText( _strCurrentTooltip );
					
					if ( _currentstatus.StatusMessageDetails.IsDoNotDisturbStatus )
					{
						StartBlinking();
					}
				}
				else
				{				
					// A status that is not valid still shows its text, but with the error icon and
					// a blink cycle.
					_strCurrentTooltip = _currentstatus.StatusMessageDetails.MessageText;
					_notifyicon.Text = GetNotifyText( _strCurrentTooltip );
					_iconCurrent = _notifyicon.Icon = SystemIcons.Error;				
					StartBlinking();
				}
			}
			else
			{
				ResetIcon();
			}			
		}

		private void OnConnectionStateChanged( object sender, PELMEDEX.IceLib.Connection.ConnectionStateChangedEventArgs e )
		{
            // Other connection states are ignored; only Up and Down change the tray.
            switch ( e.State )
            {
                case PELMEDEX.IceLib.Connection.ConnectionState.Up:
                    Initialize();
                    WatchStatus();
                    break;
                case PELMEDEX.IceLib.Connection.ConnectionState.Down:
                    StopWatchingStatus();
                    ConnectionDown();
                    break;
            }
		}

		/// <summary>
		/// Once the watch is established, the menu is built from the list's current contents,
		/// because no change event arrives for data that was already there.
		/// </summary>
		private void StartWatchingFilteredStatusCompleted( object sender, System.ComponentModel.AsyncCompletedEventArgs e )
		{
			if ( e.Error == null )
			{
				if ( _filteredStatusMessageList.IsWatching( _filteredStatusMessageListUserId ) )
				{
					CreateContextMenu( _filteredStatusMessageList[_filteredStatusMessageListUserId] );
				}
			}
			else
			{
				TraceTopics.Status.warning( "Error watching filtered status message list -- non-fatal, but definitely unexpected: {}", e.Error.Message );
			}
		}

		/// <summary>
		/// Likewise applies the user's status as it was when watching began.
		/// </summary>
		private void StartWatchingUserStatusListCompleted( object sender, System.ComponentModel.AsyncCompletedEventArgs e )
		{
			if ( e.Error == null )
			{
				if ( _userStatusList.IsWatching( _userStatusListUserId ) )
				{
					UpdateTray( _userStatusList[_userStatusListUserId] );
				}
			}
			else
			{
				TraceTopics.Status.warning( "Error watching user status list -- non-fatal, but definitely unexpected: {}", e.Error.Message );
			}
		}

		private void _userStatusList_WatchedObjectsChanged( object sender, WatchedObjectsEventArgs<UserStatusProperty> e )
		{
			// A status arriving for the first time shows up in Added and later changes show up in
			// Changed, so both must be checked.
			if ( e.Changed.ContainsKey( _userStatusListUserId ) ||
				e.Added.Contains( _userStatusListUserId ) )
			{
				UpdateTray( _userStatusList[_userStatusListUserId] );
			}
		}

		private void _filteredStatusMessageList_WatchedObjectsChanged( object sender, FilteredStatusMessageChangedEventArgs e )
		{
			if ( e.Changed.ContainsKey( _filteredStatusMessageListUserId ) )
			{
				CreateContextMenu( _filteredStatusMessageList[_filteredStatusMessageListUserId] );
			}
		}

		private void WatchStatus()
		{
			try
			{
				// Both lists are keyed by the signed-in user, set here before watching starts so
				// the change handlers compare against the right id.
				_filteredStatusMessageListUserId = _userStatusListUserId = ConnManager.User;

				// The IsWatching checks stop a second Up event from starting duplicate watches.
				if ( !_filteredStatusMessageList.IsWatching( _filteredStatusMessageListUserId ) )
				{
					_filteredStatusMessageList.StartWatchingAsync( new string[]{ _filteredStatusMessageListUserId }, StartWatchingFilteredStatusCompleted, null );
				}

				if ( !_userStatusList.IsWatching( _userStatusListUserId ) )
				{
					_userStatusList.StartWatchingAsync( new string[]{ _userStatusListUserId }, StartWatchingUserStatusListCompleted, null );
				}
			}
			catch ( Exception ex )
			{
				TraceTopics.Status.exception( ex, "StatusCombo.WatchStatus" );
				return;
			}		
		}				

		/// <summary>
		/// Each list is stopped only if it exists and is watching the stored id. The null checks
		/// allow this to run after Dispose has cleared the fields.
		/// </summary>
		private void StopWatchingStatus()
		{
			try
			{
				if ( _filteredStatusMessageList != null &&
					_filteredStatusMessageList.IsWatching( _filteredStatusMessageListUserId )  )
				{
					_filteredStatusMessageList.StopWatchingAsync( null, null );
				}

				if ( _userStatusList != null &&
					_userStatusList.IsWatching( _userStatusListUserId  ) )
				{
					_userStatusList.StopWatchingAsync( null, null );
				}
			}
			catch ( Exception ex )
			{
				TraceTopics.Status.exception( ex );
				return;
			}
		}

		/// <summary>
		/// After a disconnect the tray shows the warning icon, a menu with no statuses, and a blink
		/// cycle that starts after the steady interval.
		/// </summary>
		void ConnectionDown()
		{						
			ResetIcon();
            
			ReadOnlyCollection<StatusMessageDetails> statViewCollection = null;
			CreateContextMenu( statViewCollection );

			StartBlinking();
		}
		
		#region IDisposable Members
		public void Dispose()
		{
			// The blink timers are stopped first so no tick restores the icon afterwards; the
			// NotifyIcon and its menu are then hidden and disposed.
			_bBlinkingActive = false;
			_timerBlink.Stop();
			_timerBlinkRepeat.Stop();
			_timerBlink.Dispose();
			_timerBlinkRepeat.Dispose();
			_notifyicon.Icon = null;
			_notifyicon.Visible = false;
			_notifyicon.ContextMenu = null;
			_notifyicon.Dispose();
			if ( _contextmenu != null )
			{
				_contextmenu.Dispose();
				_contextmenu = null;
			}

			// The handlers are detached with new delegate instances; this works because delegates
			// with the same target and method compare equal.
			StopWatchingStatus();

			if ( ConnManager.IceLibSession != null )
			{
				ConnManager.IceLibSession.ConnectionStateChanged -= new EventHandler<ConnectionStateChangedEventArgs>( OnConnectionStateChanged );
			}
			_filteredStatusMessageList.WatchedObjectsChanged -= new EventHandler<FilteredStatusMessageChangedEventArgs>( _filteredStatusMessageList_WatchedObjectsChanged );
			_userStatusList.WatchedObjectsChanged -= new EventHandler<WatchedObjectsEventArgs<UserStatusProperty>>( _userStatusList_WatchedObjectsChanged );

			_peopleManager = null;
			_filteredStatusMessageList = null;
			_userStatusList = null;
		}
		/// <summary>
		/// Settings file changes need no action here.
		/// </summary>
		public void UserSettingsFileChanged( string p_FileName )
		{
		}
		/// <summary>
		/// Names and values are parallel arrays; only the first value for SHOW_ICON_SYSTRAY is
		/// used, and the loop stops after that match.
		/// </summary>
		public void UserSettingsValuesChanged( string[] p_Names, string[][] p_Values )
		{
			for ( int i = 0; i < p_Names.Length; i++ )
			{
				if( p_Names[i] == UserSettings.SHOW_ICON_SYSTRAY )
				{
					TraceTopics.Status.note( "TrayStatus.UserSettingsValuesChanged new value systray icon {}", p_Values[i][0] );
					_bShowActualStatusIcon = p_Values[i][0] == UserSettings.VALUE_TRUE;

					try
					{
						// The tray is updated at once so the new icon choice shows without waiting
						// for a status change; errors here are logged and ignored.
						if ( this._userStatusList != null && this._userStatusList.IsWatching( _userStatusListUserId ) )
						{
							this.UpdateTray( this._userStatusList[_userStatusListUserId] );
						}
					}
					catch ( Exception ex )
					{
						TraceTopics.Status.exception( ex, "Unexpected error updating system tray -- non-fatal, continuing" );
					}
					break;
				}
			}
		}
		#endregion
	}
}
