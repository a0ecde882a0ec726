using System;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Docking;
using PELMEDEX.ThinClient.Services;

namespace PELMEDEX.ThinClient.Desktop
{
	/// <summary>
	/// Summary description for DockPage.
	/// </summary>
	public class DockPage : System.Windows.Forms.UserControl, PELMEDEX.ThinClient.Docking.IDelayedInitializationControl
	{
		private IHibernationService _hibernationService = null;
		private DockTabPage _parent = null;
		private PageDescription _PageDescription = null;
		/// <summary>
		/// Starts out true, so the first time the page is selected SetUp runs.
		/// </summary>
		private bool _isHibernating = true;
		/// <summary>
		/// IHibernationService property.
		/// </summary>
		/// <value>The hibernation service to use.</value>
		public IHibernationService HibernationService
		{
			set
			{
				if (_hibernationService != null)
				{
					_hibernationService.Hibernate -= new EventHandler(OnHibernate);
				}
				_hibernationService = value;
				if (_hibernationService != null)
				{
					_hibernationService.Hibernate += new EventHandler(OnHibernate);
				}
			}
			get
			{
				return _hibernationService;
			}
		}

		/// <summary>
		/// Determines if we are selected or not.
		/// </summary>
		/// <remarks>Depends on the DockZone type.</remarks>
		/// <value>True if selected, false if not.</value>
		public bool Selected
		{
			get
			{
				if (_parent == null)
				{
					// Outside a DockTabPage, the page counts as selected whenever it is visible.
					return Visible;
				}
				return _parent.Selected;
			}
		}

		/// <summary>
		/// Parent property changed notification.
		/// </summary>
		protected override void OnParentChanged(System.EventArgs e)
		{
			using( ScopeTrace s = TraceTopics.Desktop.scope())
			{
				// Unhooks the old parent before hooking the new one, so a page moved between tabs
				// reacts only to its current tab.
				if (_parent != null)
				{
					//Unhook
					_parent.SelectedChanged -= new EventHandler(OnDockTabPageSelectedChanged);
				}
				_parent = this.Parent as DockTabPage;
				if (_parent != null)
				{
					//Hook up
					_parent.SelectedChanged += new EventHandler(OnDockTabPageSelectedChanged);
				}
				base.OnParentChanged(e);
			}
		}

        /// <summary>
        /// The parent controls text as string.
        /// </summary>
		private string ParentText
		{
			get
			{
				if (_parent == null)
				{
					return "";
				}
				return _parent.Text;
			}
		}

		private void OnDockTabPageSelectedChanged(object sender, EventArgs e)
		{
			using( ScopeTrace s = TraceTopics.Desktop.scope())
			{
				TraceTopics.Desktop.verbose("Selected = {}, IsHibernating = {}, Tab Text = '{}'", Selected, IsHibernating, ParentText);
				if (Selected && IsHibernating)
				{
					TraceTopics.Desktop.note("Activating hibernation service and stopping hibernating.  Calling SetUp() for Tab text = '{}'", ParentText);
					// The flag is cleared before SetUp, so a nested selection change during SetUp
					// does not run it a second time. This path needs a non-null hibernation
					// service.
					_isHibernating = false;
					_hibernationService.Activate();
					SetUp();
				}

			}
		}

		/// <summary>
		/// Dispose of the page.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && _hibernationService != null) 
			{
				_hibernationService.Hibernate -= new EventHandler(OnHibernate);
			}
			base.Dispose (disposing);
		}

		private void OnHibernate(object sender, EventArgs e)
		{		
			// Hibernate can be raised off the UI thread. BeginInvoke queues the call without
			// blocking the raiser.
			if (InvokeRequired)
			{
				TraceTopics.Desktop.note("Invoke required, begininvoke-ing onto UI thread");
				BeginInvoke(new EventHandler(OnHibernate), new object[] {sender, e});
				return;
			}
			// A selected page is never torn down. It only hibernates once it is no longer showing.
			if (!Selected)
			{
				TraceTopics.Desktop.note("DockPage is not selected, starting hibernating.  Calling TearDown() for Tab text = '{}'", ParentText);
				TearDown();
				_isHibernating = true;
			}
		}

		/// <summary>
		/// Flag indicating whether hibernating or not.
		/// </summary>
		public bool IsHibernating
		{
			get
			{
				return _isHibernating;
			}
		}

		/// <summary>
		/// Virtual method for Tear down.
		/// </summary>
		protected virtual void TearDown()
		{
			TraceTopics.Desktop.verbose("virtual method called for Tab text = '{}', no hibernation action taken", ParentText);
		}
		/// <summary>
		/// Virtual method for set up.
		/// </summary>
		protected virtual void SetUp()
		{
			TraceTopics.Desktop.verbose("virtual method called for Tab text = '{}', no hibernation action taken", ParentText);
		}

		#region IDelayedInitializationControl members
		/// <summary>
		/// Gets the initialization type.
		/// </summary>
		protected virtual PELMEDEX.ThinClient.Docking.ControlInitializer.InitializationType InitializationType
		{
			get
			{
				return PELMEDEX.ThinClient.Docking.ControlInitializer.InitializationType.OnIdle;
			}
		}

		/// <summary>
		/// Virtual method for initialize control.
		/// </summary>
		public virtual void InitializeControl()
		{
		}

		/// <summary>
		/// Get flag indicating whether auto set up should be done.
		/// </summary>
		public virtual bool AutoPromoteToOnIdle
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region IDelayedInitializationControl Interface
		System.IAsyncResult IDelayedInitializationControl.BeginInvoke(System.Delegate c)
		{
			return this.BeginInvoke(c);
		}
		System.Windows.Forms.Form  IDelayedInitializationControl.FindForm()
		{
			return this.FindForm();
		}
		bool IDelayedInitializationControl.IsHandleCreated
		{
			get
			{
				return this.IsHandleCreated;
			}
		}

		event System.EventHandler IDelayedInitializationControl.Load
		{
			add
			{
				this.Load += value;
			}
			remove
			{
				this.Load -= value;
			}
		}
		event System.EventHandler IDelayedInitializationControl.HandleDestroyed
		{
			add
			{
				this.HandleDestroyed += value;
			}
			remove
			{
				this.HandleDestroyed -= value;
			}
		}
		#endregion

		/// <summary>
		/// Constructor for DockPage.
		/// </summary>
		public DockPage() : base()
		{
			// InitializationType is virtual and is read here, so an override runs before the
			// derived constructor body and must not rely on derived fields.
			PELMEDEX.ThinClient.Docking.ControlInitializer.Instance.Register(this, InitializationType);
		}

        /// <summary>
        /// Key down handler for DockPage.
        /// </summary>
        /// <param name="e">KeyEventArgs.</param>
        public void AcceptKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            this.OnKeyDown(e);
        }

		#region Client Only Elements

        /// <summary>
        /// Supported dockzone types
        /// </summary>
		public enum DefaultDockZone
		{
            /// <summary>
            /// Top dock area.
            /// </summary>
			DockZoneTop,
            /// <summary>
            /// Left dock area.
            /// </summary>
			DockZoneLeft,
            /// <summary>
            /// Right dock area.
            /// </summary>
			DockZoneRight,
            /// <summary>
            /// Bottom dock area.
            /// </summary>
			DockZoneBottom,
			/// <summary>
			/// No specific dock zone.
			/// </summary>
			DockZoneNone
		}
		private DefaultDockZone m_DefaultDockZone = DefaultDockZone.DockZoneNone;
		/// <summary>
		/// Gets/Sets the preferred dock zone.
		/// </summary>
		public DefaultDockZone PreferredDockZone
		{
			get
			{
				return m_DefaultDockZone;
			}
			set
			{
				m_DefaultDockZone = value;
			}
		}

		/// <summary>
		/// Gets the prefederred dock zone in the given client dock area.
		/// </summary>
		/// <param name="da">The ClientDockArea.</param>
		/// <returns>The preferred dock zone.</returns>
		public ClientDockZoneTabControl GetPreferredDockZoneInClientDockArea(ClientDockArea da)
		{
			try
			{
				if (da == null)
					return null;

				switch (m_DefaultDockZone)
				{
					case (DefaultDockZone.DockZoneTop):
						return da.ClientDockZoneTop;
					case (DefaultDockZone.DockZoneBottom):
						return da.ClientDockZoneBottom;
					case (DefaultDockZone.DockZoneLeft):
						return da.ClientDockZoneLeft;
					case (DefaultDockZone.DockZoneRight):
						return da.ClientDockZoneRight;
					case (DefaultDockZone.DockZoneNone):
						// With no explicit zone, directory pages go to the bottom and queue pages
						// to the top. Anything else returns null.
						if (_PageDescription != null)
						{
							if (_PageDescription.IsDirectory)
							{
								return da.ClientDockZoneBottom;
							}
							else if (_PageDescription.IsQueue)
							{
								return da.ClientDockZoneTop;
							}
						}
						break;
					default:
						break;
				}
			}
			catch (Exception e)
			{
				TraceTopics.Desktop.exception(e, "Exception caught in GetPreferredDockZoneInClientDockArea");
			}
			return null;

		}

		/// <summary>
		/// Gets/sets the PageDescription.
		/// </summary>
		public virtual PageDescription PageDescription
		{
			set
			{
				_PageDescription = value;
			}
			get
			{
				return _PageDescription;
			}
		}

		/// <summary>
		/// Gets the tooltip text for this page.
		/// </summary>
		public virtual string ToolTipText
		{
			get
			{
				return String.Empty;
			}
		}

		#region Drag and drop event handlers
		/// <summary>
		/// Method called when this page's containing tab is drag-entered
		/// </summary>
		public virtual void ItemDragEnter(object sender, DragEventArgs e)
		{
		}

		/// <summary>
		/// Method called when this page's containing tab is drag-overed
		/// </summary>
		public virtual void ItemDragOver(object sender, DragEventArgs e)
		{
		}

		/// <summary>
		/// Method called when this page's containing tab is drag-hovered
		/// </summary>
		public virtual void ItemDragHover(object sender, DragEventArgs e)
		{
		}
		/// <summary>
		/// Method called when this page's containing tab is drop
		/// </summary>
		public virtual void ItemDragDrop(object sender, DragEventArgs e)
		{
		}
		#endregion
		/// <summary>
		/// The dock page can override this to provide activation behavior.
		/// </summary>
		public virtual void Activate()
		{
			this.SelectNextControl(this, true, false, true, false);
		}

		/// <summary>
		/// Gets whether drag is allowed for the page.
		/// </summary>
		public bool AllowDrag
		{
			get
			{
				// Pages with no description, or an unlocked one, can be dragged. Locked pages
				// cannot, and this flag also gates removal from the menu.
				return _PageDescription == null || !_PageDescription.Locked;
			}
		}

		/// <summary>
		/// Remove the page from the client. 
		/// </summary>
		public void RemoveMe()
		{
			IUserInterfaceContext context = ServiceLocator.Current.GetInstance<IUserInterfaceContext>();
			// The removal runs through the UI context rather than directly on the calling thread.
			context.Execute(
				delegate(object s)
				{
					TraceTopics.Docking.note("DockPage.RemoveMe()");
					DockTabPage tabPage = this.Parent as DockTabPage;
					if(tabPage != null)
					{
						DockTabControl dtc = tabPage.Parent as DockTabControl;
						if(dtc != null)
						{
							dtc.RemoveDockTabPage(tabPage, false);
						}
					}
				}, null);
		}
		#endregion
	}

}
