using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Docking
{
	public class DockSplitter : Splitter
	{
		private System.ComponentModel.Container components = null;

		private DockLayout				m_owningDockLayout = null;
		/// <summary>
		/// The lock state is static and shared by every splitter in the process, and each instance
		/// mirrors it through Enabled.
		/// </summary>
		private static bool				_bLocked = false;
		private static EventHandler		_LockedChanged = null;
		private Color					_backcolor = SystemColors.Control;

		public			DockSplitter()
		{
			InitializeComponent();

			// register to the splitter moved event so the control is resized properly.
			this.SplitterMoved += new SplitterEventHandler(this.DockSplitter_SplitterMoved);

			// Prevent the handles from being too wide or too tall
			this.Width = 6;
			this.Height = 8;

			// Take the current lock state at construction, because LockedChanged only reports
			// later changes.
			this.Enabled = !_bLocked;

			// Subscribing to a static event keeps this splitter reachable until Dispose removes
			// the handler.
			DockSplitter.LockedChanged += new EventHandler(this.DockSplitter_LockedChanged);
		}

		private void DockSplitter_LockedChanged(Object sender, EventArgs e)
		{
			this.Enabled = !_bLocked;
		}

		#region Global Properties and Events

		public static Boolean Locked
		{
			get
			{
				return _bLocked;
			}
			// LockedChanged is raised on every set, even when the value is unchanged. Handler
			// exceptions are caught here, so the new value still stands.
			set
			{
				try
				{
					_bLocked = value;

					if	(	_LockedChanged != null
						)
					{
						_LockedChanged(null, EventArgs.Empty);
					}
				}
				catch(Exception)
				{
				}
			}
		}

		private static event EventHandler LockedChanged
		{
			add
			{
				_LockedChanged += value;
			}
			remove
			{
				_LockedChanged -= value;
			}
		}
		#endregion


		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void		Dispose	(
												Boolean disposing
											)
		{
			if	(	disposing
				)
			{
				// Be sure to unregister the globacl event handler
				DockSplitter.LockedChanged -= new EventHandler(this.DockSplitter_LockedChanged);

				if	(	components != null
					)
				{
					components.Dispose();
				}
			}

			base.Dispose (disposing);
		}

		public DockLayout	OwningDockLayout
		{
			get
			{
				return m_owningDockLayout;
			}
			set
			{
				m_owningDockLayout = value;
			}
		}

		protected override void OnDockChanged(EventArgs e)
		{
			base.OnDockChanged (e);

			if	(	this.Dock == DockStyle.Top
				||	this.Dock == DockStyle.Bottom
				)
			{
				this.BorderStyle = BorderStyle.Fixed3D;
			}
			else
			{
				this.BorderStyle = BorderStyle.None;
			}
		}

		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new  System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// After a drag, the owning layout recomputes its percent allocations from the current
		/// control sizes.
		/// </summary>
		private void	DockSplitter_SplitterMoved(Object sender, SplitterEventArgs e)
		{
			if	(	m_owningDockLayout != null
				)
			{
                m_owningDockLayout.CalculatePercentAllocationsFromControls();
            }
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			// The colour is captured on each enter, so leave restores whatever was set before the
			// highlight.
			_backcolor = this.BackColor;
			this.BackColor = Color.LightBlue;

			base.OnMouseEnter (e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			this.BackColor = _backcolor;

			base.OnMouseLeave (e);
		}
	}
}
