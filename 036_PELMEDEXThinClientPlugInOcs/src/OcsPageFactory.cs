using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.PlugIn.Ocs
{
	/// <summary>
	/// OcsPageFactory is used to instantiate a custom DockPage class used as the root page in the OcsContacts
	/// </summary>
	public class OcsPageFactory : ADockPageFactory
	{
		// return null if not a page you want to create
		public override DockPage Create(PELMEDEX.ThinClient.Desktop.PageDescription pd)
		{
			// The factory returns null for every page while integration is disabled, matching the
			// skipped registration.
			if(OcsPlugin.IsOCSIntegrationEnabled == false)
			{
				TraceTopics.OcsPlugin.note("OCS integration is not enabled, no attempt to create any pages will be made.");
				return null;
			}

			switch(pd.Category)
			{
				// Same constant used when the category was registered in OcsConfigPlugin.
				case OcsConfigPlugin.ExternalContactsPageCategory:
					TraceTopics.OcsPlugin.note("Creating OCS contact dock page");
					return new OcsContactDockPage();
			}

			return null;
		}
	}
}
