using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Reflection.Emit;
using System.Drawing.Imaging;

using Microsoft.Win32;

using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Common.Win32;

using PELMEDEX.Integrations.Windows.Base;
using PELMEDEX.Integrations.PlugIn.ClientBHO.Properties;

namespace PELMEDEX.Integrations.PlugIn.ClientBHO
{
	/// <summary>
	/// Summary description for PopupWindow.
	/// </summary>
	public class BrowserSelectionPopup : System.Windows.Forms.Form
	{
		/// <summary>
		/// BackColor must match TransparencyKey (both Magenta), so only the icon's non-magenta
		/// pixels stay visible.
		/// </summary>
		public BrowserSelectionPopup()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// NOTE THAT BACKCOLOR/TRANSPARENCY KEY *MUST* STAY IN SYNC with actual constructor!
			BackColor = System.Drawing.Color.Magenta;
			BackgroundImage = Misc.ClientAppIcon16.ToBitmap();
		}

		/// <summary>
		/// OnMouseDown, OnFormClosing and OnMouseMove dereference this BHO, so those handlers need
		/// the instance built through this overload.
		/// </summary>
		public BrowserSelectionPopup(ClientBHO BrowserHelperObject)
			: this()
		{
			m_clientBHO = BrowserHelperObject;
		}

		/// <summary>
		/// SetWindowPos and ShowWindow must run on the form's own thread. Calls from other threads
		/// are marshalled asynchronously, so the window may not be shown yet when this returns.
		/// </summary>
		public void ShowNoActivate( )
		{
			// we move back to the message pump thread before calling SetWindowPos 
			if (this.InvokeRequired)
			{
				TraceTopics.BHO.status("BrowserSelectionPopup.ShowNoActivate (invoke)");
				BeginInvoke(new MethodInvoker(ShowNoActivate));
				return;
			}

			using (TraceTopics.BHO.scope("BrowserSelectionPopup.ShowNoActivate"))
			{
                try
				{
					const int SWP_NOSIZE = 0x0001;
					const int SWP_NOMOVE = 0x0002;
					const int SWP_NOACTIVATE = 0x0010;

					// force us to the top, and ensure we're visible
					TraceTopics.BHO.status("Calling SetWindowPos");
					// Makes the form topmost without moving, resizing or activating it, so the
					// browser keeps focus and the current selection.
					PInvoke.SetWindowPos(this.Handle, PELMEDEX.ThinClient.Common.Win32.Constants.HWND_TOPMOST,
						0 , 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE );
					TraceTopics.BHO.status("Calling ShowWindow with SW_SHOWNOACTIVATE");
					PInvoke.ShowWindow(this.Handle, PInvoke.SW_SHOWNOACTIVATE);
				}
				catch (Exception e)
				{
					TraceTopics.BHO.exception(e, "Exception caught in BrowserSelectionPopup.ShowNoActivate");
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			using (m_clientBHO.GetClientBHOContextTracer())
			{
				using (TraceTopics.BHO.scope("BrowserSelectionPopup.OnMouseDown"))
				{
					try
					{
						ShowNoActivate();
					}
					catch (Exception exception)
					{
						TraceTopics.BHO.exception(exception, "Exception caught in BrowserSelectionPopup.OnMouseDown");
					}
				}
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			using (m_clientBHO.GetClientBHOContextTracer())
			{
				using (TraceTopics.BHO.scope("BrowserSelectionPopup.OnFormClosing"))
				{
					// Only shutdown, task manager and Application.Exit may really close the form.
					// Every other close request becomes a hide, which keeps the form reusable.
					TraceTopics.BHO.status("Processing CloseReason of {}", Enum.GetName(typeof(CloseReason), e.CloseReason));
					// we don't want to cancel close reasons of
					// task manager, windows shutdown, or application exit call
					switch (e.CloseReason)
					{
						case CloseReason.WindowsShutDown:
						case CloseReason.TaskManagerClosing:
						case CloseReason.ApplicationExitCall:
							TraceTopics.BHO.status("Not cancelling OnClosing processing.");
							e.Cancel = false;
							break;

						default:
							// don't allow anyone to close us.
							try
							{
								ClearContextMenu();

								TraceTopics.BHO.status("Hiding browser selection popup form.");
								this.Hide();
							}
							catch (Exception exception)
							{
								TraceTopics.BHO.exception(exception, "Exception caught in BrowserSelectionPopup.OnClosing");
							}
							finally
							{
								TraceTopics.BHO.status("Setting Cancel to true in FormClosingEventArgs for OnClosing");
								e.Cancel = true;
							}
							break;
					}
				}
			}

			// we have to do this always
			base.OnFormClosing(e);
		}

		/// <summary>
		/// Reports false when no menu has been built yet, rather than throwing.
		/// </summary>
		public bool ContextMenuIsVisible
		{
			get
			{
				bool cmIsVisible = false;

				if (ContextMenuStrip != null)
				{
					cmIsVisible = ContextMenuStrip.Visible;
				}

				return cmIsVisible;
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			using (TraceTopics.BHO.scope("BrowserSelectionPopup.OnVisibleChanged"))
			{
				TraceTopics.BHO.note("Calling base implementation of OnVisibleChanged");
				base.OnVisibleChanged(e);

				// clear context menu if we're not showing
				if ((ContextMenuStrip != null) && (!Visible))
				{
					ClearContextMenu();
				}
			}
		}

		/// <summary>
		/// Any mouse movement over the icon builds or refreshes the menu and opens it. Hovering
		/// alone is enough.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			using (m_clientBHO.GetClientBHOContextTracer())
			{
				base.OnMouseMove(e);
				ShowPopupMenu();
			}
		}

		/// <summary>
		/// Closes the menu by posting an Escape key sequence to it. The messages are posted, not
		/// sent, so the menu may still be visible right after this returns.
		/// </summary>
		private void ClearContextMenu()
		{
			using (TraceTopics.BHO.scope("BrowserSelectionPopup.ClearContextMenu"))
			{
				try
				{
					const UInt32 WM_KEYDOWN = 0x0100;
					const UInt32 WM_KEYUP = 0x0101;
					const UInt32 WM_CHAR = 0x0102;
					const int VK_ESCAPE = 0x1B;		// close the context menu

					// clear our context menu; close it
					if (ContextMenuStrip != null)
					{
						if (ContextMenuStrip.Visible)
						{
							PInvoke.PostMessage(ContextMenuStrip.Handle, WM_KEYDOWN, new IntPtr(VK_ESCAPE), IntPtr.Zero);
							PInvoke.PostMessage(ContextMenuStrip.Handle, WM_CHAR, new IntPtr(VK_ESCAPE), IntPtr.Zero);
							PInvoke.PostMessage(ContextMenuStrip.Handle, WM_KEYUP, new IntPtr(VK_ESCAPE), IntPtr.Zero);
						}
					}
				}
				catch (Exception e)
				{
					TraceTopics.BHO.exception(e, "Exception caught in BrowserSelectionPopup.ClearContextMenu");
				}
			}
		}

		/// <summary>
		/// Creates the strip and its single dial item only on the first call. Later calls just
		/// refresh the text and enabled state.
		/// </summary>
		private void BuildContextMenu()
		{
			using (TraceTopics.BHO.scope("BrowserSelectionPopup.BuildContextMenu"))
			{
				// if no context menu, build one.
				if (ContextMenuStrip == null)
				{
					TraceTopics.BHO.status("Building the Interaction Clinet context menu strip");

					// create the context menu
					ContextMenuStrip = new ContextMenuStrip();

					// create the dial menu first (least expensive)
					TraceTopics.BHO.status("Adding the dial menu item");
					_menuDial = new ToolStripMenuItem();
					_menuDial.Click += new EventHandler(_menuDial_Click);
					_menuDial.Image = PELMEDEX.ThinClient.Resources.ActionIcons.GetImage(PELMEDEX.Integrations.Windows.Base.Constants.ICIconPhone, eActnSize.e16);
						
					// add top-level menus and 'finish' it
					ContextMenuStrip.Items.Add(_menuDial);

					TraceTopics.BHO.status("Context menu strip built.");
				}

				// update the context menu
				UpdateContextMenu();
			}
		}

		/// <summary>
		/// Also called from non-UI threads, so it reposts itself with the point. Moving the form
		/// while it is already visible does not show it again.
		/// </summary>
		public void ShowAtLocation(Point pt)
		{
			if (this.InvokeRequired)
			{
				BeginInvoke(new ShowAtLocationDelegate(ShowAtLocation), new object[] { pt });
				return;
			}

			Location = pt;
			if (!Visible)
			{
				ShowNoActivate();
			}
		}

		private void ShowPopupMenu()
		{
			// if no context menu, build one.
			BuildContextMenu();

			// show the context menu 'inside' of the default popup, sort of
			if (ContextMenuStrip != null)
			{
				// Opens the menu one pixel past the form's bottom-right corner, just clear of the
				// icon.
				ContextMenuStrip.Show(this, new Point(Width + 1, Height + 1));
			}
		}

		/// <summary>
		/// Dials only when connected and the selection is not empty. In any other state the click
		/// does nothing, because the item is also disabled then.
		/// </summary>
		private void _menuDial_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (m_bConnectedToClient)
				{
					if (m_browserSelectedText != null)
					{
						if (m_browserSelectedText.Length > 0)
						{
							if ((ClientCommunicationManager.Instance.ClientCallControlBase) != null)
							{
								MakeCallAction mca = new MakeCallAction(ClientCommunicationManager.Instance.ClientCallControlBase);

								mca.NumberToDial = m_browserSelectedText;
								mca.PerformAction();

								// close the context menu so we 'go away'
								ClearContextMenu();
							}
							else
							{
								MessageBox.Show(Strings.CANNOT_DIAL_NOT_CONNECTED_TO_ANY_CLIENT, Strings.MESSAGE_BOX_TITLE);
							}
						}
					}
				}
			}
			catch (Exception exception)
			{
				TraceTopics.BHO.exception(exception, "Exception caught in _menuDial_Click");
			}
		}

		/// <summary>
		/// The menu is refreshed only when the value actually changes.
		/// </summary>
		public string BrowserSelectedText
		{
			get
			{
				return m_browserSelectedText;
			}
			set
			{
				if (m_browserSelectedText != value)
				{
					m_browserSelectedText = value;
					UpdateContextMenu();
				}
			}
		}

		/// <summary>
		/// Text over 64 characters is cut to its first 64 and placed into the clipped-text format
		/// string. Null or shorter text is returned unchanged.
		/// </summary>
		public string BrowserSelectedTextDisplayString
		{
			get
			{
				if (m_browserSelectedText != null)
				{
					// if the string is too long, truncate it and add a '..' at the end!
					if (m_browserSelectedText.Length > c_maxMenuStringLength)
					{
						return string.Format(PELMEDEX.Integrations.PlugIn.ClientBHO.Properties.Strings.MENU_SELECTED_TEXT_CLIPPED, m_browserSelectedText.Substring(0, c_maxMenuStringLength));
					}
				}

				// not too long.
				return m_browserSelectedText;
			}
		}

		/// <summary>
		/// Unlike BrowserSelectedText, this refreshes the menu on every set, even when the value is
		/// unchanged.
		/// </summary>
		public bool ConnectedToClient
		{
			get
			{ 
				return m_bConnectedToClient; 
			}

			set
			{ 
				m_bConnectedToClient = value; 
				UpdateContextMenu();
			}
		}

		public CallControlBase CallControl
		{
			get
			{
				return m_callControlBase;
			}
			set
			{
				m_callControlBase = value;
			}
		}

		/// <summary>
		/// Priority: no selection disables the item first, and only then is the client connection
		/// checked.
		/// </summary>
		private void UpdateDialMenu()
		{
			using (TraceTopics.BHO.scope("BrowserSelectionPopup.UpdateDialMenu"))
			{
				if (_menuDial != null)
				{
					if ((m_browserSelectedText == null) || (m_browserSelectedText.Length == 0))
					{
						TraceTopics.BHO.status("Disabling dial menu item.  No phone number in selected text.");
						_menuDial.Text = Strings.NO_PHONE_NUMBER_SELECTED;
						_menuDial.Enabled = false;
					}
					else
					{
						if (m_bConnectedToClient)
						{
							TraceTopics.BHO.status("Enabling dial menu item.  The selected text is '{}' and we're currently connected to a client.", BrowserSelectedTextDisplayString);
							_menuDial.Text = string.Format(Strings.DIAL_PHONE_NUMBER, BrowserSelectedTextDisplayString);
							_menuDial.Enabled = true;
						}
						else
						{
							TraceTopics.BHO.status("Disabling dial menu item.  We are not connected to a client.");
							_menuDial.Text = Strings.CANNOT_DIAL_WITH_NO_CLIENT;
							_menuDial.Enabled = false;
						}
					}
				}
			}
		}

		/// <param name="TopLeft">What the method thinks are global coordinates of the selection top left.  IF BottomRight == 0, then TopLeft is actually the 'point to show PopupForm at.'</param>
		/// <param name="BottomRight">The bottom right point of the selection.  The method checks to see if 'TopLeft is really just a point.'</param>
		public bool ShowPopupInBrowser(RECT BrowserWindowRect, Point TopLeft, Point BottomRight)
		{
			// Returns true whenever a fitting spot exists, even if the form was already shown at
			// that spot.
			bool userInputCanResultInPopupFormDisplayed = false;
			Point pointToShow;
			if (PickLocationToShowPopup(BrowserWindowRect, TopLeft, BottomRight, out pointToShow))
			{
				// we prefer showing the window 'at this location'
				// but we only move it once.
				if ((Location != pointToShow) ||
					(Visible == false))
				{
					ShowAtLocation(pointToShow);
				}
				userInputCanResultInPopupFormDisplayed = true;
			}
			return userInputCanResultInPopupFormDisplayed;
		}

		/// <summary>
		/// This routine attempts to find the closest 'fit' such that 
		/// what you see is what you are told by the PopupWindow.
		/// </summary>
		/// <param name="SelTopLeft">What the method thinks are global coordinates of the selection top left.  IF SelBottomRight == 0, then SelTopLeft is actually the 'point to show PopupForm at.'</param>
		/// <param name="SelBottomRight">The bottom right point of the selection top left.  The method checks to see if 'selTopLeft is really just a point.'</param>
		private bool PickLocationToShowPopup(RECT BrowserWindowRect, Point SelTopLeft, Point SelBottomRight, out Point PointToShow)
		{
			// Picks up to two candidate corners and returns the first where the whole popup fits
			// inside BrowserWindowRect.
			PointToShow = Point.Empty;

			// cache our mouse position
			Point cursorPosition = Cursor.Position;

			// where are we trying to put the popup?  (array of points in G.S. coordinates)
			Point[] ptsPref = null;

			// offset by our height, width so the trigger point is 'our top left (rather than any bottom right edge....
			SelTopLeft.Offset(-1 * Width, -1 * Height);

			// these are a (reasonable) guestimate as to how we want to position the window
			int centerx = Width / 2;
			int centery = Height / 2;

			// start with the preferred point

			// SelBottomRight is 'not set' (but this SHOULD NOT HAPPEN)
			if (SelBottomRight == Point.Empty)
			{
				ptsPref = new Point[] { SelTopLeft };
			}
			// "close" points is an arbitrary distance 'near a field'
			//   ...we tested this against Java applets, and IE Browser Fields
			//   ...if we're close to either of these two points, just use 'this point'
			// THIS CASE WILL HAPPEN: small selection w/mouse usually shows popup at 'bad' location
			else if (( Math.Abs(SelTopLeft.X - SelBottomRight.X) + Math.Abs( SelTopLeft.Y - SelBottomRight.Y)) < 50)
			{
				// Only the point itself is tested here, not the whole popup, so the loop below can
				// still reject it.
				if ((BrowserWindowRect.left <= SelTopLeft.X) && 
					(BrowserWindowRect.top <= SelTopLeft.Y) &&
					(BrowserWindowRect.bottom >= SelTopLeft.Y) &&
					(BrowserWindowRect.right >= SelTopLeft.X))
				{
					ptsPref = new Point[] { SelTopLeft };
				}
				else
				{
					ptsPref = new Point[] { SelBottomRight };
				}
			}
			// otherwise, if CursorPoint closer to TopLeft ... start with this position
			else if ( Math.Abs(cursorPosition.X - (SelTopLeft.X + centerx)) + Math.Abs(cursorPosition.Y - (SelTopLeft.Y + centery)) <
					  Math.Abs(cursorPosition.X - (SelBottomRight.X + centerx)) + Math.Abs(cursorPosition.Y - (SelBottomRight.Y + centery)))
			{
				ptsPref = new Point[] { SelTopLeft, SelBottomRight };
			}
			// otherwise, cursor is closer to Bottom, so start checking there first
			else
			{
				ptsPref = new Point[] { SelBottomRight, SelTopLeft };
			}

			RECT popupPositionRECT = new RECT();

			// will consider all points provided, until it finds a valid one
			foreach (Point pt in ptsPref)
			{
				// work out where we're hoping to show this selection
				popupPositionRECT.left = pt.X;
				popupPositionRECT.top = pt.Y;
				popupPositionRECT.right = popupPositionRECT.left + Width;
				popupPositionRECT.bottom = popupPositionRECT.top + Height;

				// if it's 'in the window'
				if ((BrowserWindowRect.left <= popupPositionRECT.left) &&
					(BrowserWindowRect.top <= popupPositionRECT.top) &&
					(BrowserWindowRect.bottom >= popupPositionRECT.bottom) &&
					(BrowserWindowRect.right >= popupPositionRECT.right))
				{
					// we found a point, then done
					PointToShow = new Point(popupPositionRECT.left, popupPositionRECT.top);
					return true;
				}
			}

			// Returns false when no candidate fits, and PointToShow is then left as Point.Empty.
			return false;
		}

		/// <summary>
		/// Does nothing until the menu has been built. After that it always runs on the UI thread.
		/// </summary>
		private void UpdateContextMenu()
		{
			if (this.ContextMenuStrip == null)
			{
				return;
			}

			if (this.InvokeRequired)
			{
				TraceTopics.BHO.status("BrowserSelectionPopup.UpdateContextMenu (invoke)");
				this.BeginInvoke(new MethodInvoker(UpdateContextMenu));
				return;
			}

			using (TraceTopics.BHO.scope("BrowserSelectionPopup.UpdateContextMenu"))
			{
				try
				{
					// update our dial menu
					TraceTopics.BHO.status("Updating the dial menu item");
					UpdateDialMenu();
				}
				catch (Exception e)
				{
					TraceTopics.BHO.exception(e, "Exception caught in BrowserSelectionPopup.UpdateContextMenu");
				}
			}
		}

		protected override void WndProc(ref Message m)
		{
			// Value 33 is 0x21, WM_MOUSEACTIVATE.
			const int WM_MOUSEACTIVATE = 33;
			const int MA_NOACTIVATE = 3;
			const int WM_LBUTTONDOWN = 0x0201;
			const int WM_LBUTTONUP = 0x0202;

			// intercept WM_MOUSEACTIVE and return MA_NOACTIVATE
			// send WM_LBUTTONDOWN AND WM_LBUTTONUP to keep context menu appearance
			if (m.Msg == WM_MOUSEACTIVATE)
			{
				// don't activate me, but don't forget to trigger the action!
				// trigger the action!
				m.Result = new IntPtr(MA_NOACTIVATE);
				PInvoke.PostMessage(Handle, WM_LBUTTONDOWN, IntPtr.Zero, IntPtr.Zero);
				PInvoke.PostMessage(Handle, WM_LBUTTONUP, IntPtr.Zero, IntPtr.Zero);
			}
			else
			{
				// call default processing
				base.WndProc(ref m);
			}
		}

		// since this method is called from ClientBHO, we want to protect our app from crashing
		// and not allow an exception to bubble up.
		public void GoAway()
		{
			using (TraceTopics.BHO.scope("BrowserSelectionPopup.GoAway"))
			{
				try
				{
					// close up her....
					Close();
				}
				catch (Exception exception)
				{
					TraceTopics.BHO.exception(exception, "Exception caught in BrowserSelectionPopup.GoAway");
				}
			}
		}

		/// <summary>
		/// The menu is closed only when the designer container exists.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					ClearContextMenu();
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Windows Form Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowserSelectionPopup));
			this.SuspendLayout();
			// 
			// BrowserSelectionPopup
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Magenta;
			this.ControlBox = false;
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BrowserSelectionPopup";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.TransparencyKey = System.Drawing.Color.Magenta;
			this.ResumeLayout(false);

		}
		#endregion

		private delegate void ShowAtLocationDelegate(Point pt);
		private ToolStripMenuItem _menuDial = null;

		private string m_browserSelectedText = null;
		private bool m_bConnectedToClient;
		private CallControlBase m_callControlBase = null;
		ClientBHO m_clientBHO = null;

		// context menu properties
		private const int c_maxMenuStringLength = 64;

		private System.ComponentModel.IContainer components;
	}

}
