using PELMEDEX.ThinClient.Config;

//A PlugIn is a class that will be used to create a base set of pages that will be populated in the 
//Config Setting Configuration Client Page

//A PlugIn class must inherit from [ConfigPlugIn] and be placed in an assembly with a [!PlugInIdentity] implementation
namespace PELMEDEX.ThinClient.PlugIn.Ocs
{
	public class OcsConfigPlugin : ConfigPlugIn2
	{
		internal const string ExternalContactsPageCategory = "OcsExternalContacts";

		public override void RegisterPluginConfig(ISettingConfiguration2 clientConfig, bool registerSettingPages, bool registerClientPages)
		{
			Guard.ArgumentNotNull(clientConfig, "clientConfig");

			if(registerClientPages)
			{
				// Pages are registered only while integration is enabled, so the settings page and
				// its category stay hidden otherwise.
				if(OcsPlugin.IsOCSIntegrationEnabled == true)
				{
					TraceTopics.OcsPlugin.status("OCS Integration is enabled, registering pages");

					// The category key must match ExternalContactsPageCategory, which
					// OcsPageFactory switches on to build the dock page.
					IConfigClientPageCategoryInfo externalContactPageCategory = clientConfig.RegisterClientPageCategory(
						Strings.ClientPageCategoryLabel, ExternalContactsPageCategory, Strings.ExternalContactPage,
						"ExternalContactPage", false);
						
					clientConfig.RegisterClientPage(Strings.OcsExternalContactsPageLabel, "OcsExternalContactsPage", 
						externalContactPageCategory, true);
				}
				else
				{
					TraceTopics.OcsPlugin.status("OCS Integration is not enabled, skipping page registration");
				}
			}
		}
	}
}
