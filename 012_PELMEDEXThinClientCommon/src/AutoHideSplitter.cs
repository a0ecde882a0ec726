/*
 * A splitter that follows a buddy control's visibility and highlights itself under the mouse. The
 * constructor docks and sizes it and subscribes to the buddy's VisibleChanged, so hiding the buddy
 * hides the splitter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common
{
	public class AutoHideSplitter : Splitter
	{
		private Color _BackColor = SystemColors.Control;
		private Control _BuddyControl = null;

		public AutoHideSplitter(Control buddyControl, DockStyle dockstyle)
		{
			_BuddyControl = buddyControl;

			Dock = dockstyle;
			// Top and bottom splitters get an 8-pixel height, left and right ones a 4-pixel width;
			// Fill or None keeps the default size.
			switch(Dock)
			{
				case DockStyle.Top:
				case DockStyle.Bottom:
					Height = 8;
					break;
				case DockStyle.Left:
				case DockStyle.Right:
					Width = 4;
					break;
			}

			_BuddyControl.VisibleChanged += new EventHandler(BuddyControl_VisibleChanged);
		}

		#region Overridden OnMouse-->Stuff-->Methods...

		protected override void OnMouseEnter(EventArgs e)
		{
			// Saves the current colour so OnMouseLeave can restore it after the light-blue hover
			// highlight.
			_BackColor = BackColor;
			BackColor = Color.LightBlue;
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			BackColor = _BackColor;
			base.OnMouseLeave(e);
		}

		private void BuddyControl_VisibleChanged(object sender, EventArgs e)
		{
			Visible = _BuddyControl.Visible;
		}

		#endregion

		protected override void OnSplitterMoving(SplitterEventArgs sevent)
		{
			SplitPosition = SplitPosition;
			base.OnSplitterMoving(sevent);
		}
	}
}
