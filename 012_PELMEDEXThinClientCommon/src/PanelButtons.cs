/*
 * A strip of up, down and close buttons that acts on a docked panel (ParentReference, which
 * defaults to Parent). Up and down swap that panel with its nearest sibling that has the same Dock
 * value, animating the move. Close removes the panel and disposes it. Each move, close or Layout
 * event on the panel re-enables the buttons of every PanelButtons found under the panel's
 * container. This keeps up/down disabled at the ends of the docked group.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common
{
	[Designer(typeof(PELMEDEX.ThinClient.Common.NoSizeDesigner))]
	public class PanelButtons : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button _btUp;
		private System.Windows.Forms.Button _btDown;
		private System.Windows.Forms.Button _btClose;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PanelButtons()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.TabStop = false;
		}

		public event EventHandler PositionChanged;
		public event EventHandler PanelClosed;

		private Control _parentReference;
		/// <summary>
		/// When nothing has been set, the getter returns Parent. The setter moves the Layout
		/// subscription from the old reference to the new one before storing it, so a replaced
		/// panel stops triggering refreshes.
		/// </summary>
		public Control ParentReference
		{
			get{ if( _parentReference == null)
					return Parent;
				return _parentReference;
			}			
			set{	
				UnsubscribeParentControlEvents();	
				_parentReference = value;
				if( _parentReference != null )
					_parentReference.Layout +=new LayoutEventHandler(ParentReference_Layout);
				UpdateNavButtonsForAll();
				}
		}

		[Category("Appearance")]
		public bool ShowUpButton
		{
			get{ return _btUp.Visible; }
			set{ _btUp.Visible = value; ResizeMe();	}
		}
		[Category("Appearance")]
		public bool ShowDownButton
		{
			get{ return _btDown.Visible; }
			set{ _btDown.Visible = value; ResizeMe(); }
		}
		[Category("Appearance")]
		public bool ShowCloseButton
		{
			get{ return _btClose.Visible; }
			set{ _btClose.Visible = value; ResizeMe(); }
		}

		/// <summary>
		/// Lays out the visible buttons left to right and sizes the strip to fit. For example, with
		/// up hidden, down goes to 0, close goes to 16, and the width becomes 32.
		/// </summary>
		private void ResizeMe()
		{
			int iLeft = 0;
			iLeft = AdjustLeft( _btUp, iLeft);
			iLeft = AdjustLeft( _btDown, iLeft);
			this.Width = AdjustLeft( _btClose, iLeft);
		}
		private static int AdjustLeft( Control c, int iLeft )
		{
			if( c.Visible == true )
			{
				c.Left = iLeft;
				return iLeft += c.Width;
			}
			return iLeft;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				UnsubscribeParentControlEvents();
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void UnsubscribeParentControlEvents()
		{
			if( _parentReference != null )
			{
				_parentReference.Layout -=new LayoutEventHandler(ParentReference_Layout);
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelButtons));
			this._btUp = new System.Windows.Forms.Button();
			this._btDown = new System.Windows.Forms.Button();
			this._btClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _btUp
			// 
			this._btUp.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._btUp.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._btUp.Image = ((System.Drawing.Image)(resources.GetObject("_btUp.Image")));
			this._btUp.Location = new System.Drawing.Point(16, 0);
			this._btUp.Name = "_btUp";
			this._btUp.Size = new System.Drawing.Size(16, 16);
			this._btUp.TabIndex = 0;
			this._btUp.TabStop = false;
			this._btUp.Click += new System.EventHandler(this.OnUpButton);
			// 
			// _btDown
			// 
			this._btDown.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._btDown.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._btDown.Image = ((System.Drawing.Image)(resources.GetObject("_btDown.Image")));
			this._btDown.Location = new System.Drawing.Point(0, 0);
			this._btDown.Name = "_btDown";
			this._btDown.Size = new System.Drawing.Size(16, 16);
			this._btDown.TabIndex = 1;
			this._btDown.TabStop = false;
			this._btDown.Click += new System.EventHandler(this.OnDownButton);
			// 
			// _btClose
			// 
			this._btClose.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._btClose.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._btClose.Image = ((System.Drawing.Image)(resources.GetObject("_btClose.Image")));
			this._btClose.Location = new System.Drawing.Point(32, 0);
			this._btClose.Name = "_btClose";
			this._btClose.Size = new System.Drawing.Size(16, 16);
			this._btClose.TabIndex = 2;
			this._btClose.TabStop = false;
			this._btClose.Click += new System.EventHandler(this.OnCloseButton);
			// 
			// PanelButtons
			// 
			this.Controls.Add(this._btClose);
			this.Controls.Add(this._btDown);
			this.Controls.Add(this._btUp);
			this.Name = "PanelButtons";
			this.Size = new System.Drawing.Size(48, 16);
			this.ResumeLayout(false);

		}
		#endregion

		#region Button Click Events
		private void OnUpButton( object sender, EventArgs e)
		{
			MoveUp();
		}
		private void OnDownButton( object sender, EventArgs e)
		{
			MoveDown();
		}
		private void OnCloseButton( object sender, EventArgs e)
		{
			if(DesignMode)
				return;
			Close();
		}
		#endregion

		#region Dock/Undock navigation methods
		/// <summary>
		/// WinForms docks the highest-index control first, so in a Top-docked group the next index
		/// sits higher on screen. In a Bottom-docked group the next index sits lower, which is why
		/// the scan direction flips.
		/// </summary>
		private Control GetControlAbove()
		{
			bool bDirection = true;
			if( ParentReference.Dock == DockStyle.Bottom)
				bDirection = false;
			return GetNextDockedControl(bDirection);
		}
		private Control GetControlBelow()
		{
			bool bDirection = false;
			if( ParentReference.Dock == DockStyle.Bottom)
				bDirection = true;
			return GetNextDockedControl(bDirection);
		}
		/// <summary>
		/// Walks the container's Controls from the panel's index in one direction and skips
		/// controls with a different Dock value. It returns null at either end of the collection.
		/// </summary>
		private Control GetNextDockedControl(bool bNext)
		{
			int iOriginalPos = ParentReference.Parent.Controls.IndexOf(ParentReference);
			DockStyle dock = ParentReference.Dock;
			int pos = iOriginalPos;
			if(bNext)
				pos ++;
			else
				pos --;
			while(pos >= 0 && pos < ParentReference.Parent.Controls.Count )
			{
				System.Windows.Forms.Control c = ParentReference.Parent.Controls[pos];
				if( c != null && c.Dock == dock )
					return c;
				if(bNext)
					pos ++;
				else
					pos --;
			}
			return null;
		}
		#endregion


		#region Methods and events to support moving the panel

		private delegate void SwapControlsDel(Control cTop, Control cBottom);

		private void MoveUp()
		{
			Control c = GetControlAbove();
			if( c != null )
			{
				// BeginInvoke queues the swap to run after the click handler returns, instead of
				// animating inside it.
				SwapControlsDel s = new SwapControlsDel(SwapControls);
				this.BeginInvoke( s, new object[]{c,ParentReference});
			}
			else
				UpdateNavButtonsForAll();
		}
		private void MoveDown()
		{
			Control c = GetControlBelow();
			if( c != null )
			{
				SwapControlsDel s = new SwapControlsDel(SwapControls);
				this.BeginInvoke( s, new object[]{ParentReference,c});
			}
			else
				UpdateNavButtonsForAll();
		}
		private void SwapControls( Control cTop, Control cBottom)
		{
			ParentReference.Parent.SuspendLayout();
			int iInitialIndexBottom = ParentReference.Parent.Controls.IndexOf(cBottom);
			int iInitialIndexTop = ParentReference.Parent.Controls.IndexOf(cTop);

			// determine final locations
			int iFinalBottom = cBottom.Top + cBottom.Height - cTop.Height;
			// The two controls exchange places within the span they already cover. For example,
			// with cTop at 0 and height 50 and cBottom at 50 and height 30, cBottom ends at 0 and
			// cTop ends at 80 - 50 = 30.
			int iFinalTop = cTop.Top;

			int iWidth = ParentReference.Parent.ClientSize.Width;

			cTop.SuspendLayout();
			cBottom.SuspendLayout();

			DockStyle dockStyle = cTop.Dock;
			// Undocking lets Top be set by hand during the animation without the layout engine
			// snapping the controls back.
			cTop.Dock = DockStyle.None;
			cBottom.Dock = DockStyle.None;

			cTop.Top = iFinalTop;
			cBottom.Top = iFinalBottom;
			cTop.Width = iWidth;
			cBottom.Width = iWidth;

			// bring both windows to front
			if( cBottom.Height < cTop.Height )
			{
				// The shorter control is brought to the front last, so it is drawn over the taller
				// one while they overlap.
				cTop.BringToFront();
				cBottom.BringToFront();
			}
			else
			{
				cBottom.BringToFront();
				cTop.BringToFront();
			}
			cTop.ResumeLayout();
			cBottom.ResumeLayout();

			// animate
			while(cTop.Top < iFinalBottom || cBottom.Top > iFinalTop)
			{
				// Each pass moves both controls one pixel toward their targets, clamped so they
				// stop exactly there. DoEvents repaints between steps.
				int iTemp = Math.Min(iFinalBottom, cTop.Top + 1);
				cTop.Top = iTemp;
				iTemp = Math.Max(iFinalTop, cBottom.Top - 1);
				cBottom.Top = iTemp;
				cTop.Invalidate();
				cBottom.Invalidate();
				System.Windows.Forms.Application.DoEvents();
			}
			// restore docking style
			cTop.Dock = dockStyle;
			cBottom.Dock = dockStyle;
			
			// refresh ordering
			ParentReference.Parent.Controls.SetChildIndex(cBottom,iInitialIndexTop);
			// Swapping child indexes makes the restored docking order match the new on-screen
			// positions.
			ParentReference.Parent.Controls.SetChildIndex(cTop,iInitialIndexBottom);

			// refresh buttons 
			UpdateNavButtonsForAll();

			// restore tabstops - BUG 1402
			int iTabIndex = cBottom.TabIndex;
			cBottom.TabIndex = cTop.TabIndex;
			cTop.TabIndex = iTabIndex;

			// send a movement changed event
			if(PositionChanged != null)
				PositionChanged(ParentReference,EventArgs.Empty);

			ParentReference.Parent.Invalidate();

			ParentReference.Parent.ResumeLayout();
		}

		public void Close()
		{
			Control c = ParentReference.Parent;
			Control panel = ParentReference;
			// The container is saved first because the removed panel no longer has a Parent to
			// refresh from.
			ParentReference.Parent.Controls.Remove(ParentReference);
			ParentReference.Dispose();
			if(PanelClosed != null)
				PanelClosed(panel,EventArgs.Empty);
			UpdateNavButtonsForAll(c);
		}

		public event EventHandler ButtonsUpdated;

		private void UpdateNavButtonsForAll( Control start )
		{
			foreach( Control c in start.Controls)
			{
				UpdateNavButtonForControl(c);
			}
		}
		private void UpdateNavButtonsForAll()
		{
			if( ParentReference != null &&
				ParentReference.Parent != null )
				UpdateNavButtonsForAll(ParentReference.Parent);
		}

		private void UpdateNavButtonForControl(Control c)
		{
			// Depth-first search that stops at each PanelButtons and does not look inside it.
			foreach( Control c1 in c.Controls )
			{
				PanelButtons pb = c1 as PanelButtons;
				if( pb != null )
					pb.UpdateNavButtons();
				else
					UpdateNavButtonForControl(c1);
			}
		}
		private void UpdateNavButtons()
		{
			// With no panel to act on, all three buttons are disabled and ButtonsUpdated is not
			// raised.
			if( ParentReference == null)
			{
				_btUp.Enabled = false;
				_btDown.Enabled = false;
				_btClose.Enabled = false;
				return;
			}
			_btClose.Enabled = true;
			_btUp.Enabled = GetControlAbove() != null;
			_btDown.Enabled = GetControlBelow() != null;
			if(ButtonsUpdated != null)
				ButtonsUpdated(this, EventArgs.Empty);
		}


		private void ParentReference_Layout(object sender, LayoutEventArgs e)
		{
			UpdateNavButtonsForAll();
		}



		#endregion
	}
}
