using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Docking;
using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.Desktop
{
	/// <summary>
	/// ClientSpecific implementation of DockZoneTabControl
	/// PageDescription.GetTag() can be used to get the PageDescription that corresponds to the tab page.
	/// </summary>
	public class ClientDockZoneTabControl : PELMEDEX.ThinClient.Docking.DockZoneTabControl
	{
		#region Events
		/// <summary>
		/// Delegate for ClientDockTabPageAdded and ClientDockTabPageRemoved events.
		/// </summary>
		/// <param name="NewDockTabPage">The ClientDockTabPage that was added or removed.</param>
		public delegate void ClientDockTabPageEventDelegate(ClientDockTabPage NewDockTabPage);
	
		/// <summary>
		/// Called when a new ClientDockTabPage has been added to a dock zone tab control.
		/// </summary>
		public static event ClientDockTabPageEventDelegate ClientDockTabPageAdded;

		/// <summary>
		/// Called when a new ClientDockTabPage is about to be removed from a dock zone tab control.
		/// </summary>
		public static event ClientDockTabPageEventDelegate ClientDockTabPageRemoved;
		#endregion

		#region ClientDockZone Specific

		#region Class Variables

		/// <summary>
		/// One context menu per zone, built once and handed out by ContextMenuForTabControl every
		/// time it is asked for.
		/// </summary>
		private ContextMenu _tabControlContextMenu = new ContextMenu();
	
		#endregion

		/// <summary>
		/// ClientSpecific constructor.
		/// </summary>
		public ClientDockZoneTabControl()
		{
			// Hook up the menu items
			SetUpMenus();
		
			// Listen for changes
			LocalSettings.Events.ValueChanged += new LocalSettings.ValueChangedDelegate(Events_ValueChanged);

			// Hook up client dock tab page added and removed events
			if (DockingTabControl != null)
			{
				// These handlers forward to the static ClientDockTabPageAdded/Removed events, so
				// listeners hear about pages in every zone, not just this one.
				DockingTabControl.ControlAdded += new ControlEventHandler(TabControl_ControlAdded);
				DockingTabControl.ControlRemoved += new ControlEventHandler(TabControl_ControlRemoved);

				// Set the docking tab control to show a tool-tip when it has tabs
				DockingTabControl.ShowToolTips = true;

			}
		}

		/// <summary>
		/// Clean up.
		/// </summary>
		public override void Dispose()
		{
			// No longer listening for changes
			LocalSettings.Events.ValueChanged -= new LocalSettings.ValueChangedDelegate(Events_ValueChanged);
		
			// UnHook client dock tab page added and removed events
			if (DockingTabControl != null)
			{
				DockingTabControl.ControlAdded -= TabControl_ControlAdded;
				DockingTabControl.ControlRemoved -= new ControlEventHandler(TabControl_ControlRemoved);
			}

			// Base class handles the rest of the cleanup
			base.Dispose();
		}
		
		/// <summary>
		/// Adds tab control menu items
		/// </summary>
		public virtual void SetUpMenus()
		{
			// Clearing first lets a derived override call this again without getting duplicate
			// menu items.
			_tabControlContextMenu.MenuItems.Clear();
			_tabControlContextMenu.MenuItems.Add(new PagesMenuItem(this));
			_tabControlContextMenu.MenuItems.Add(new RemovePageMenuItem(this));

			_tabControlContextMenu.Popup += new EventHandler(_tabControlContextMenu_Popup);
		}

		/// <summary>
		/// Gets the context menu for the tab control.
		/// </summary>
		public override ContextMenu ContextMenuForTabControl
		{
			get
			{
				return _tabControlContextMenu;
			}
		}
		/// <summary>
		/// Gets the page descriptions for the client.
		/// </summary>
		/// <param name="Pages">The page description array list to fill with pages.</param>
		/// <returns>The number of pages.</returns>
		public int GetPageDescriptions(ref PageDescriptionArrayList Pages)
		{
			// Pages is always replaced with a new list, so callers never get null back and get a
			// count of 0 when the zone holds no pages.
			Pages = new PageDescriptionArrayList();
			PageDescription pd = new PageDescription();
			ArrayList rgDockZoneItems = new ArrayList();

			// The PageDescription instance is only used for its type; items are matched by the
			// type of their tag.
			if (GetDockZoneItemsForTagType(pd.GetType(), ref rgDockZoneItems, false) > 0)
			{
				Pages.PopulateFromArrayList(rgDockZoneItems);
			}

			return Pages.Count;
		}

		/// <summary>
		/// Gets a new dock tab page.
		/// </summary>
		/// <returns>New dock tab page to be used in the docking area.</returns>
		protected override DockTabPage GetNewDockTabPage()
		{
			return new ClientDockTabPage();
		}
			
		/// <summary>
		/// Adds a "page" to the dockable area based on the PageDescription passed in.
		/// </summary>
		/// <param name="PageDescriptionToAdd">The PageDescription to add.</param>
		/// <param name="ClientPageHelper">The IClientPageSupport.</param>
		public void AddPageFromPageDescription(PageDescription PageDescriptionToAdd, IClientPageSupport ClientPageHelper)
		{
			if (ClientPageHelper == null)
				throw new ArgumentNullException("ClientPageHelper", "Must have a page factory specified to create the client page from the page description.");

			if (PageDescriptionToAdd == null)
				throw new ArgumentNullException("PageDescriptionToAdd", "Page description cannot be null.");

			DockPage dp = null;
			ClientPageHelper.CreateDockPage(PageDescriptionToAdd, out dp);
			AddPage(dp);
		}

		/// <summary>
        /// Gets a flag indicating if this dock zone should show the tab decoration icon. 
		/// </summary>
		public override bool ShowIconForTabWithInput
		{
			get
			{
				// The tab icon is hidden when hosted inside Outlook. The setter ignores its value,
				// so this is always computed from the host process.
				ProcessInfo.RIPResult state = ProcessInfo.RunningInOutlookClient();
				if(state == ProcessInfo.RIPResult.YES)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			set
			{
			
			}
		}

		/// <summary>
		/// Remove dockzone items for the specified tag.
		/// </summary>
		/// <param name="ItemTag">The tag object.</param>
		/// <param name="AttemptToDeleteRemovedObjects">True to delete objects removed, false to only empty them out.</param>
		/// <returns>The number of items removed.</returns>
		public override int RemoveDockZoneItemsForTag(object ItemTag, bool AttemptToDeleteRemovedObjects)
		{
			int nRemoved = 0;

			if (ItemTag is PELMEDEX.ThinClient.Desktop.PageDescription)
			{
				// Remove all tab pages that have a tag that is an equivalent PageDescription
				DockTabControl dtc = DockingTabControl;
				if (dtc != null && dtc.TabPages != null)
				{
					// Walks backwards because RemoveDockTabPage shifts later indices down. Every
					// page whose tag equals ItemTag is removed, not just the first.
					for (int i=dtc.TabPages.Count-1;i>=0;i--)
					{
						ClientDockTabPage cdtp = dtc.TabPages[i] as ClientDockTabPage;
						if (cdtp != null && (cdtp.Tag is PELMEDEX.ThinClient.Desktop.PageDescription) && (cdtp.Tag as PELMEDEX.ThinClient.Desktop.PageDescription).Equals(ItemTag))
						{
							RemoveDockTabPage(cdtp, AttemptToDeleteRemovedObjects, false);
							nRemoved++;
						}
					}
				}
			}

			return nRemoved;
		}

		/// <summary>
		/// Gets whether to error out when unable to create tab pages.
		/// </summary>
		/// <remarks>ClientSpecific.</remarks>
		public override bool ErrorOutIfUnableToCreateTabPages
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets a new dock zone item, which is a DockTabPage.
		/// </summary>
		/// <returns>Control - DockTabPage.</returns>
		public override Control GetNewDockZoneItem()
		{
			return new ClientDockTabPage();
		}

		/// <summary>
		/// Event fired when [the pages are removed].
		/// </summary>
		public event EventHandler PagesChanged;

		private void InvokePagesChanged()
		{
			EventHandler ep = PagesChanged;
			if(ep != null)
				ep(this, EventArgs.Empty);
		}

		/// <summary>
		/// Get the selected dock page.
		/// </summary>
		public DockPage SelectedDockPage
		{
			get
			{
				ClientDockTabPage tp = this.SelectedDockZoneItem as ClientDockTabPage;
				if (tp != null)
				{
					foreach (Control ctrl in tp.Controls)
					{
						if (ctrl is DockPage)
							return ctrl as DockPage;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Dockzone activate method for a dock page, calls Activate on the parent page passed in if it is currently selected.
		/// </summary>
		public override bool ActivateDockZoneItemForTag(object ItemTag)
		{
			if (ItemTag is PELMEDEX.ThinClient.Desktop.PageDescription)
			{
				DockTabControl dtc = DockingTabControl;
				if (dtc != null && dtc.TabPages != null)
				{
					// Walks backwards, so if two tabs carry equal descriptions, the one with the
					// highest index is activated.
					for (int i=dtc.TabPages.Count-1;i>=0;i--)
					{
						ClientDockTabPage cdtp = dtc.TabPages[i] as ClientDockTabPage;
						if (cdtp != null && (cdtp.Tag is PELMEDEX.ThinClient.Desktop.PageDescription) && (cdtp.Tag as PELMEDEX.ThinClient.Desktop.PageDescription).Equals(ItemTag))
						{
							return ActivateTabPage(i);
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Dockzone activate method for a dock page, calls Activate on the parent page passed in if it is currently selected.
		/// </summary>
		public override bool ActivateDockZoneItem( int index )
		{	
			return ActivateTabPage(index);
		}

		private bool ActivateTabPage( int index )
		{
			// Set the selected tab
			DockTabControl dtc = DockingTabControl;
			if (dtc != null && dtc.TabPages != null && index >= 0 && index < dtc.TabPages.Count)
			{
				// Selection is changed before the page's Activate is called, so Activate runs
				// against the tab that is now showing.
				dtc.SelectedIndex = index;
				dtc.Focus();

				// Failures inside the page's Activate are swallowed. The method still returns true
				// once the index was valid.
				try
				{
					if ( dtc.SelectedTab.Controls.Count > 0)
					{
						ClientDockTabPage cdtp = dtc.SelectedTab as ClientDockTabPage;
						if (cdtp != null)
							cdtp.ContainedDockPage.Activate();
					}
				}
				catch
				{
				}
				return true;
			}
			return false;
		}

		private delegate void AddPageDel(DockPage dockpage);
		/// <summary>
		/// Add a page to the docking area.
		/// </summary>
		/// <param name="dockpage">The dockpage to add.</param>
		public void AddPage(DockPage dockpage)
		{
			// Tab pages must be changed on the UI thread. Invoke blocks, so the page has been
			// added by the time a caller on another thread gets control back.
			if (DockingPanel.InvokeRequired)
			{
				AddPageDel d = new AddPageDel(AddPage);
				DockingPanel.Invoke(d, new object[]{dockpage});
			}
			else
			{
				// Create a new dock tab page
				DockTabPage thePage = GetNewDockZoneItem() as DockTabPage;

				TraceTopics.Desktop.note("DockZone.AddPage desc:{} pagename:{} pagetype:{}", dockpage.PageDescription, dockpage.Name, dockpage.GetType().Name);

				// Set the hibernation service
				dockpage.HibernationService = HibernationServiceProvider.HibernationService;

				// Add the control
				thePage.Controls.Add(dockpage);

				// Setup some of the properties of the page
				dockpage.Dock = DockStyle.Fill;
				dockpage.Visible = true;
				thePage.Text = dockpage.PageDescription.Label;
				// The tag is what RemoveDockZoneItemsForTag, ActivateDockZoneItemForTag and
				// DockPageDescriptions match on, so it must be the same PageDescription.
				thePage.Tag = dockpage.PageDescription;

				// Get the tab control
				DockingTabControl.TabPages.Add(thePage);
			}
		}

		private delegate void RemovePageDel(DockPage dockpage);
		/// <summary>
		/// Remove a page from the user interface.
		/// </summary>
		/// <param name="dockpage">The DockPage to remove.</param>
		public void RemovePage(DockPage dockpage)
		{
			if (DockingPanel.InvokeRequired)
			{
				RemovePageDel d = new RemovePageDel(RemovePage);
				DockingPanel.Invoke(d, new object[]{dockpage});
			}
			else
			{
				// Iterate through the pages looking for the one that has DockPage as a child
				for (int i = 0; i < DockingTabControl.TabPages.Count; i++)
				{
					ClientDockTabPage tp = DockingTabControl.TabPages[i] as ClientDockTabPage;
					if (tp != null)
					{
						foreach (Control c in tp.Controls)
						{
							if(c == dockpage)
							{
								DockingTabControl.RemoveDockTabPage(tp, false);
								break;
							}
						}
					}
				}
			}
		}

		private delegate void MovePageDel(DockPage dockpage, int indexToMoveTo, MovePageResult result);
		/// <summary>
		/// A reference type, so the result set inside the marshalled call is still visible to
		/// MovePage after Invoke returns.
		/// </summary>
		private class MovePageResult
		{
			private bool _Result;
			public bool Result
			{
				get
				{
					return _Result;
				}
				set
				{
					_Result = value;
				}
			}
		}
		/// <summary>
		/// Moves a page to a new index
		/// </summary>
		/// <param name="dockpage">They dockpage to move</param>
		/// <param name="indexToMoveTo">The index to move to</param>
		/// <remarks>This method will insert an empty tab page at the index specified, then move the page to the spot that is available.
		/// The TabPages collection handles the index management</remarks>
		public bool MovePage(DockPage dockpage, int indexToMoveTo)
		{
			MovePageResult result = new MovePageResult();
			MovePageImpl(dockpage, indexToMoveTo, result);
			return result.Result;
		}

		private void MovePageImpl(DockPage dockpage, int indexToMoveTo, MovePageResult result)
		{
			if (DockingPanel.InvokeRequired)
			{
				TraceTopics.Desktop.verbose("Calling Invoke on MovePage");
				MovePageDel d = new MovePageDel(MovePageImpl);
				DockingPanel.Invoke(d, new object[]{dockpage, indexToMoveTo, result});
			}
			else
			{
				try
				{
					// The target must be an existing index. The page is moved within the current
					// tabs, so Count itself is out of range.
					if (indexToMoveTo < 0 || indexToMoveTo >= DockingTabControl.TabPages.Count)
					{
						TraceTopics.Desktop.warning("Cannot move page {} to {}, it is an out of range index", dockpage, indexToMoveTo);
						result.Result = false;
						return;
					}

					int indexOfPage = 0;
					TabPage pageToMove = null;
					//Find the page to move, and remove it
					for(int i = 0; i < DockingTabControl.TabPages.Count; i++)
					{
						if(DockingTabControl.TabPages[i].Controls.Contains(dockpage))
						{
							indexOfPage = i;
							pageToMove = DockingTabControl.TabPages[i];
							TraceTopics.Desktop.verbose("Found the page to move at index {}", indexOfPage);
							break;
						}
					}

					if(pageToMove == null)
					{
						TraceTopics.Desktop.warning("Unable to find the page to move");
						result.Result = false;
						return;
					}

					// Remove and insert: shifting pages through the TabPages indexer lost pages on Mono.
					// Mono reads a stale SelectedIndex while it removes the selected last page, so the first page is selected meanwhile.
					TabPage selected = DockingTabControl.SelectedTab;
					DockingTabControl.SelectedIndex = 0;
					DockingTabControl.TabPages.Remove(pageToMove);
					DockingTabControl.TabPages.Insert(indexToMoveTo, pageToMove);
					DockingTabControl.SelectedTab = selected;

					TraceTopics.Desktop.verbose("Succesfully moved page {} to spot {}", dockpage.PageDescription.PageID, indexToMoveTo);

					result.Result = true;
				}
				catch (Exception e)
				{
					// Any exception leaves Result at its default of false.
					TraceTopics.Desktop.exception(e);
				}
			}		
		}

		/// <summary>
		/// Gets the DockPageDescriptions.
		/// </summary>
		public PageDescription[] DockPageDescriptions
		{
			get
			{
				ArrayList rvl = new ArrayList();
				if (DockingTabControl != null)
				{					
					PageDescription pd;
					foreach (ClientDockTabPage dtp in DockingTabControl.TabPages)
					{
						pd = dtp.Tag as PageDescription;
						if (pd != null)
						{
							rvl.Add(pd);
						}
					}					
				}

				return (PageDescription[]) rvl.ToArray(typeof(PageDescription));
			}
		}
		
		/// <summary>
		/// Gets the DockPageDescriptions as string collection.
		/// </summary>
		public string[] DockPageStringDescriptions
		{
			get
			{
				ArrayList rvl = new ArrayList();
				if (DockingTabControl != null)
				{					
					PageDescription pd;
					foreach (ClientDockTabPage dtp in DockingTabControl.TabPages)
					{
						pd = dtp.Tag as PageDescription;
						if (pd != null && pd.Valid)
						{
							rvl.Add(pd.Description);
						}
					}					
				}
				return (string[]) rvl.ToArray(typeof(string));
			}
		}
		
		/// <summary>
		/// Gets the DockPages.
		/// </summary>
		public DockPage[] DockPages
		{
			get
			{
				ArrayList rvl = new ArrayList();
				if (DockingTabControl != null)
				{					
					ClientDockTabPage dtp;
					foreach (ClientDockTabPage d in this.DockingTabControl.TabPages)
					{
						dtp = d;
						foreach (Control c in dtp.Controls)
						{
							if (c is DockPage)
							{
								rvl.Add(c);
								break;
							}
						}
					}
				}
				return (DockPage[])rvl.ToArray(typeof(DockPage));
			}
		}
		#endregion

		#region Private Methods
		
		/// <summary>
		/// Right-click config dialog coordination
		/// </summary>
		private void _tabControlContextMenu_Popup(object sender, EventArgs e)
		{
			ContextMenu cm = sender as ContextMenu;
			if (cm == null)
				return;
	
			foreach (MenuItem mi in cm.MenuItems)
			{
				if (mi is PagesMenuItem)
				{
					mi.Visible = CanDisplayConfigDialog();
					mi.Enabled = ConnManager.Up; // Dialog doesn't work unless connected
				}
				else if (mi is RemovePageMenuItem)
				{
					RemovePageMenuItem rmi = mi as RemovePageMenuItem;
					rmi.UpdateUI();
				}
			}
		}

		/// <summary>
		/// Static, so it is shared by all zones. It keeps the last permission seen while connected
		/// and is answered from there while disconnected.
		/// </summary>
		private static bool _sbCanDisplayDialog = false;
		/// <summary>
		/// Gets whether the config dialog can be displayed.
		/// </summary>
		/// <returns>True if it can be displayed, false if not.</returns>
		public static bool CanDisplayConfigDialog()
		{
			// If the connmanager is up, then just get the latest updated settings
			if (ConnManager.Up)
			{
				string sMenuEnabledValue;

				// If the setting is missing, the dialog is treated as not allowed and the cached
				// value is reset to false.
				if (ConnManager.UserSettings.UserSettingsGetValue(Permissions.CUSTOMIZE_CLIENT, out sMenuEnabledValue))
				{
					if(Permissions.IsValueTrue(sMenuEnabledValue, false))
					{
						_sbCanDisplayDialog = true;
						return true;
					}
					else
					{
						_sbCanDisplayDialog = false;
						return false;
					}
				}
				else
				{
					_sbCanDisplayDialog = false;
					return false;
				}
			}
			else // When we are disconnected we need to check the value we "locked in" when we were connected.
			{
				return _sbCanDisplayDialog;
			}
		}
		#endregion

		#region Private Event Handlers
		private void Events_ValueChanged(string p_strName, EventArgs e)
		{
			// When the display setting has changed update the DockZoneUI with the new value
			if (p_strName != null && p_strName.ToUpperInvariant() == "SHOW_TAB_WITH_INPUT_ICON")
			{
				UpdateTabDockZoneUI();
			}
		}

		private void TabControl_ControlAdded(object sender, ControlEventArgs e)
		{
			if (e.Control is ClientDockTabPage)
			{
				// Copying to a local first keeps a handler removed on another thread from leaving
				// a null between the check and the call.
				ClientDockTabPageEventDelegate d = ClientDockTabPageAdded;
				if (d != null)
				{
					// A failing listener is logged and does not stop the tab control from adding
					// the page.
					try
					{
						d(e.Control as ClientDockTabPage);
					}
					catch (Exception ex)
					{
						TraceTopics.Desktop.exception(ex, "Exception caught in TabControl_ControlAdded when firing ClientDockTabPageAdded event.");
					}
				}
			}
		}

		private void TabControl_ControlRemoved(object sender, ControlEventArgs e)
		{
			if (e.Control is ClientDockTabPage)
			{
				ClientDockTabPageEventDelegate d = ClientDockTabPageRemoved;
				if (d != null)
				{
					try
					{
						d(e.Control as ClientDockTabPage);
					}
					catch (Exception ex)
					{
						TraceTopics.Desktop.exception(ex, "Exception caught in TabControl_ControlAdded when firing ClientDockTabPageRemoved event.");
					}
				}
			}
		}
		#endregion
	}
}
