/*
 * Extends TabControl so that each DockTabPage on it carries a Selected flag matching the control's
 * selected tab, and adds hit-testing of tab headers for drag-and-drop. The flags are refreshed
 * when a page is added or removed, when the handle is created and when the selected index changes.
 * RemoveDockTabPage raises TabPagesCleared when the last page leaves, unless the caller suppresses
 * it. The owning DockZone can be assigned only once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Docking
{
	public class DockTabControl : TabControl
	{
		public delegate void		TabPagesClearedDelegate(DockTabControl TabControlWherePagesCleared);

		private System.ComponentModel.Container components = null;

		private DockZone							m_parentDockZone = null;

		private TabPagesClearedDelegate				m_TabPagesClearedDelegate = null;

		public			DockTabControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region Public Properties

		public DockZone		ParentDockZone
		{
			get
			{
				return m_parentDockZone;
			}
			set
			{
				// Write-once: the first non-null assignment sticks, and any later set throws, even
				// one passing the same zone. Setting null while the zone is unset leaves it unset,
				// so a later set still succeeds.
				if	(	m_parentDockZone == null
					)
				{
					m_parentDockZone = value;
				}
				else
				{
					throw new Exception("Cannot set the dock zone of a DockTabControl to another zone once it has been set.");
				}
			}
		}
		#endregion

		#region Public Methods

		public DockTabPage	GetDockTabPage
								(
									DragEventArgs	e
								)
		{
			if	(	e == null
				)
			{
				return null;
			}

			// Drag events carry screen coordinates, but tab rectangles are in client coordinates,
			// so the point is converted before the hit test.
			Point	ptCurPositionInClientCoords = this.PointToClient(new Point(e.X, e.Y));
			return GetDockTabPage (ptCurPositionInClientCoords);
		}

		public DockTabPage	GetDockTabPage
								(
									Point		PointInClientCoords
								)
		{
			if	(	this.TabPages != null
				)
			{
				int	intIndex = 0;
				for	(	intIndex = 0;
						intIndex < this.TabPages.Count;
						intIndex++
					)
				{
					// Tests each tab header in order and returns the first one containing the
					// point. A hit on a plain TabPage returns null, and so does a point over the
					// page body rather than a header.
					Rectangle	rctCurTabRectangle = this.GetTabRect (intIndex);
					if	(	rctCurTabRectangle.Contains (PointInClientCoords)
						)
					{
						return this.TabPages[intIndex] as DockTabPage;
					}
				}
			}

			return null;
		}

		public	Boolean	RemoveDockTabPage
							(
								DockTabPage PageToRemove,
								Boolean		SuppressUpdates
							)
		{
			if	(	this.TabPages.Contains (PageToRemove)
				)
			{
				this.TabPages.Remove (PageToRemove);
				// The event fires only when this removal empties the control, SuppressUpdates is
				// false and a handler is subscribed. A page not on the control returns false and
				// fires nothing.
				if	(	this.TabPages.Count == 0
					&&	!SuppressUpdates
					&&	m_TabPagesClearedDelegate != null
					)
				{
					m_TabPagesClearedDelegate (this);
				}
				return true;
			}
			
			return false;
		}
		#endregion

		#region TabControl Overrides and Event Handling
		
		protected override void		OnControlAdded
										(
											ControlEventArgs e
										)
		{
			DockTabPage	dtpAdded = e.Control as DockTabPage;
			if	(	dtpAdded != null
				)
			{
				// A page is flagged selected on arrival only if it is already the SelectedTab.
				dtpAdded.Selected = (dtpAdded == this.SelectedTab);
			}

			base.OnControlAdded (e);
		}

		protected override void		OnHandleCreated
										(
											EventArgs e
										)
		{
			base.OnHandleCreated (e);
			// Runs after the base so the flags are synced to SelectedTab once the handle exists.
			UpdateSelectedTab ();
		}

		protected override void		OnControlRemoved
										(
											ControlEventArgs e
										)
		{
			DockTabPage	dtpRemoved = e.Control as DockTabPage;
			if	(	dtpRemoved != null
				)
			{
				// A removed page is always cleared so it does not keep a stale selected flag.
				dtpRemoved.Selected = false;
			}

			base.OnControlRemoved (e);
		}

		protected override void		OnSelectedIndexChanged
										(
											EventArgs e
										)
		{
			// Flags are updated before the base raises SelectedIndexChanged, so page
			// SelectedChanged handlers run first and the control's handlers see pages already
			// updated.
			UpdateSelectedTab ();

			base.OnSelectedIndexChanged (e);
		}
		#endregion

		#region Private and Protected Methods

		private void				UpdateSelectedTab()
		{
			// Sets Selected true on the page that is SelectedTab and false on every other
			// DockTabPage, skipping plain TabPages. Since the Selected setter only notifies on a
			// change, pages whose state is unchanged raise nothing.
			TabPage			tp = SelectedTab;

			foreach(TabPage tCurrent in TabPages)
			{
				DockTabPage	dtpCurrent = tCurrent as DockTabPage;
				if	(	dtpCurrent != null
					)
				{
					if	(	dtpCurrent == tp
						)
					{
						dtpCurrent.Selected = true;
					}
					else
					{
						dtpCurrent.Selected = false;
					}
				}
			}
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose
										(
											Boolean disposing
										)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}
		
		#region Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.Name = "DockTabControl";
            this.Size = new System.Drawing.Size(128, 120);

		}
		#endregion
		#endregion

		/// <summary>
		/// Stored in the single delegate field that RemoveDockTabPage invokes, passing this
		/// control.
		/// </summary>
		public event TabPagesClearedDelegate		TabPagesCleared
		{
			add
			{
				m_TabPagesClearedDelegate += value;
			}
			remove
			{
				m_TabPagesClearedDelegate -= value;
			}
		}
	}
}
