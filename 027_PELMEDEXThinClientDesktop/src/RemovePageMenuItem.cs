using System;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Docking;
using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.Desktop
{
	/// <summary>
	/// Menu item for the client dock zone tab control
	/// </summary>
	public class RemovePageMenuItem : MenuItem
	{
		internal ClientDockZoneTabControl _dockzone ;
		
		/// <summary>
		/// CTOR.
		/// </summary>
		/// <param name="dockzone">The dock zone tab control.</param>
		public RemovePageMenuItem(ClientDockZoneTabControl dockzone)
		{
			if (dockzone == null)
				throw new ArgumentNullException("dockzone", "dockzone cannot be null");

			_dockzone = dockzone;
			this.Text = LABEL_NONE_SELECTED;
		}

		protected override void OnClick(EventArgs e)
		{
			using (Hourglass hg = new Hourglass(PrimeForm.Form))
			using (ScopeTrace s = TraceTopics.Desktop.scope("RemovePageMenuItem.OnClick"))
			{

				DockPage selectedPage = _dockzone.SelectedDockPage;
				if (selectedPage != null)
				{
					if (selectedPage.AllowDrag)
					{
						ClientDockAreaArrayList rgClientDockAreas = ClientDockArea.DockAreas;

                        TraceTopics.Desktop.note("Removing page from {} client dock areas.", rgClientDockAreas.Count);

						foreach (ClientDockArea da in rgClientDockAreas)
						{
							// Remove from any dock area
							da.RemoveDockZoneItemsForTag(selectedPage.PageDescription, true);
						}

						// Ensure that the page is removed by saving off the new dock area information
						if (rgClientDockAreas.Count > 0)
						{
                            TraceTopics.Desktop.note("Saving off updated dock area layout.");
							// Settings are saved through the first area only.
							((ClientDockArea)rgClientDockAreas[0]).SaveSettings();
						}
						
					}
					else
					{
                        TraceTopics.Desktop.status("Page doesn't allow drag.  Not allowing removal.");
					}
				}
				else
				{
                    TraceTopics.Desktop.status("Page was null.  Nothing to remove from client.");
				}
			}
			base.OnClick(e);
		}
		/// <summary>
		/// The Dock Zone
		/// </summary>
		public ClientDockZoneTabControl DockZone
		{
			get { return _dockzone; }
		}

		/// <summary>
		/// Loaded once per type. LABEL_SELECTED is used as a format string with the page label as
		/// argument {0}.
		/// </summary>
		static string LABEL_SELECTED = Localization.LoadString("REMOVE_PAGE_MENU_ITEM_WITH_SELECTED_PAGE");
		static string LABEL_NONE_SELECTED = Localization.LoadString("REMOVE_PAGE_MENU_ITEM_WITH_NO_SELECTED_PAGE");

		/// <summary>
		/// Update the UI element
		/// </summary>
		public void UpdateUI()
		{
			// The item is hidden entirely without the customize permission. When it is shown, it
			// is enabled only if it is connected, the page is not locked, and page support allows
			// removal.
			this.Visible = ClientDockZoneTabControl.CanDisplayConfigDialog();
			if (this.Visible)
			{
				// Determine if the selected page is workspace page
				DockPage dp = _dockzone.SelectedDockPage;

				// Determine if the page can be removed by the user.
				bool f = ConnManager.Up && dp != null && dp.AllowDrag;

				// if the page is allowed to be removed from the layout, determine if it can be removed from the client. (i.e. queue messages)
				if(f)
				{
					// Without page support, the item stays disabled.
					f = ClientDockArea.ClientPageSupport != null && ClientDockArea.ClientPageSupport.CanClientPageBeRemoved(dp.PageDescription);
				}

				this.Enabled = f;
				
				if (dp != null && dp.PageDescription != null)
				{
					this.Text = String.Format(LABEL_SELECTED, dp.PageDescription.Label);
				}
				else
				{
					this.Text = LABEL_NONE_SELECTED;
				}
			}
		}
	}
}
