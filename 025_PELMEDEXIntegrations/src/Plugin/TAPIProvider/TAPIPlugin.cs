using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using PELMEDEX.ThinClient.Config;

[assembly: AssemblyTitle("PELMEDEX.Integrations.Plugin.TAPIProvider")]
[assembly: AssemblyDescription("PELMEDEX.Integrations.Plugin.TAPIProvider")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("PELMEDEX.Integrations")]
[assembly: AssemblyProduct("PELMEDEX.Integrations.Plugin.TAPIProvider")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

namespace PELMEDEX.Integrations.Plugin.TAPIProvider
{
        /// <summary>
        /// Configuration plugin file that identifies settings pages that
        /// should be available for this plugin
        /// </summary>
	public class TAPIPlugin : PELMEDEX.ThinClient.Config.ConfigPlugIn
	{
			/// <summary>
			/// Required public constructor
			/// </summary>
			public TAPIPlugin()
			{
			}

			/// <summary>
			/// Register pages
			///  Called by Client Management to determine which pages are
			///  to be displayed given this plugin
			/// </summary>
			public override void RegisterPages(ThinClient.Config.ISettingConfiguration Sheet)
			{
				// settingpage is passed by ref and is filled in by RegisterSettingPage.
				System.Drawing.Icon largeicon = null;
				System.Drawing.Icon smallicon = null;
				ThinClient.Config.ISettingPage settingpage = null;

				Assembly thisExe;
				thisExe = System.Reflection.Assembly.GetExecutingAssembly();

				TAPIPage page = new TAPIPage();
				// Resource names must match the embedded file names exactly; if one is missing,
				// the stream is null and the Icon constructor throws.
				largeicon = new Icon(thisExe.GetManifestResourceStream("PELMEDEX.Integrations.Plugin.TAPIProvider.TAPIPage32.ico"));
				smallicon = new Icon(thisExe.GetManifestResourceStream("PELMEDEX.Integrations.Plugin.TAPIProvider.TAPIPage16.ico"));

                // Define this configuration page under the Integrations.TAPIPlugin hierarchy
                Sheet.RegisterSettingPage(out settingpage, "TAPIPlugin", "Install", Localization.LoadString("PAGE_LABEL"), largeicon, smallicon, null, page);
			}
	}
}
