/*
 * A user control whose two read-only properties report how much of its width and height is left
 * for docked content once visible splitters are taken out.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Docking
{
	public class DockPanel : UserControl
	{
		private System.ComponentModel.Container components = null;
		
		public 			DockPanel ()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		
		protected override void 	Dispose (
											Boolean disposing
										)
		{
			if	(	disposing
				)
			{
				if	(	components != null
					)
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}

		#region Public Properties

		public Int32	DockableWidth
		{
			get
			{
				// Starts two pixels short, then subtracts the width of every visible Splitter
				// child, whichever side it docks to. For example, Width 200 with two visible
				// 6-pixel splitters gives 198 - 12 = 186. Hidden splitters take no space.
				Int32 intWidth = Width - 2;
				foreach(Control ctlCurrent in Controls)
				{
                    if (ctlCurrent is Splitter && ctlCurrent.Visible)
					{
						intWidth -= ctlCurrent.Width;
					}
				}

				// Clamped so that a panel narrower than its splitters reports 0, never a negative
				// size.
				if	(	intWidth > 0
					)
				{
					return intWidth;
				}
				else
				{
					return 0;
				}
			}
		}

		public Int32	DockableHeight
		{
			get
			{
				// Same calculation as DockableWidth, but it subtracts each visible splitter's
				// height.
				Int32 intHeight = Height - 2;
				foreach(Control ctlCurrent in Controls)
				{
                    if (ctlCurrent is Splitter && ctlCurrent.Visible)
					{
						intHeight -= ctlCurrent.Height;
					}
				}

				if	(	intHeight > 0
					)
				{
					return intHeight;
				}
				else
				{
					return 0;
				}
			}
		}
		#endregion
		
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DockPanel));
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.AllowDrop = true;
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "DockPanel";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
        }
		#endregion
	}
}
