using System;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.Desktop
{
	/// <summary>
	/// The pages menu item for the dock zone tab control
	/// </summary>
	public class PagesMenuItem : MenuItem
	{
		private ClientDockZoneTabControl _dz;
		
		/// <summary>
		/// CTOR.
		/// </summary>
		/// <param name="dz">The dock zone tab control</param>
		public PagesMenuItem(ClientDockZoneTabControl dz)
		{
			_dz = dz;
			this.Text = LABEL;
		}

		protected override void OnClick(EventArgs e)
		{
			using (Hourglass hg = new Hourglass(PrimeForm.Form))
			{
				// The click does nothing unless the zone belongs to a ClientDockArea and page
				// support is set.
				ClientDockArea da = _dz.GetDockArea() as ClientDockArea;
				if (da != null && ClientDockArea.ClientPageSupport != null)
				{
					// Show the page management dialog
					da.RunClientPageManagementDialog(_dz);
				}
			}
			base.OnClick(e);
		}

		static string LABEL = Localization.LoadString("PAGES_MENU_ITEM");
	}
}
