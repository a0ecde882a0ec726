/*
 * Identifies the optimizer plugin to the thin client with a fixed key and localized short and long
 * descriptions. It maps framework base types to this plugin's config, dock-page factory and
 * transition classes. It reports the plugin as not required and lists no licenses.
 */
using System;
using System.Collections.ObjectModel;

using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Plugins;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	public class OptimizerPluginIdentity : APluginIdentity
	{
		#region APluginIdentity members
		public override string GetKeyName()
		{
			return "OptimizerSchedule";
		}

		public override string GetDescription()
		{
			// Loaded under the thread's current UI culture first. This text is returned when no
			// document language is set or when the culture switch throws.
			String s = Localization.LoadString("PLUGIN_DESCRIPTION");
			try
			{
				if (ConnManager.DocSettings != null && ConnManager.DocSettings.Language != null && ConnManager.DocSettings.Language != String.Empty)
				{
					System.Globalization.CultureInfo originalUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
					// The reload runs under the document's UI culture, and the saved culture is
					// put back right after it.
					System.Threading.Thread.CurrentThread.CurrentUICulture = ConnManager.DocSettings.UICulture;
					s = Localization.LoadString("PLUGIN_DESCRIPTION");
					System.Threading.Thread.CurrentThread.CurrentUICulture = originalUICulture;
				}
			}
			catch(Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex,"Failed to get the language settings");
			}

			return s;
		}

		public override string GetLongDescription()
		{
			// Same fallback and temporary culture switch as GetDescription, keyed by the
			// long-description resource.
			string s = Localization.LoadString("PLUGIN_LONGDESCRIPTION");
			try
			{
				if (ConnManager.DocSettings != null && ConnManager.DocSettings.Language != null && ConnManager.DocSettings.Language != String.Empty)
				{
					System.Globalization.CultureInfo originalUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
					System.Threading.Thread.CurrentThread.CurrentUICulture = ConnManager.DocSettings.UICulture;
					s = Localization.LoadString("PLUGIN_LONGDESCRIPTION");
					System.Threading.Thread.CurrentThread.CurrentUICulture = originalUICulture;
				}
			}
			catch(Exception ex)
			{
				TraceTopics.InteractionOptimizer.exception(ex,"Failed to get the language settings");
			}
			return s;
		}

		public override Type GetImplementedType(Type baseType)
		{
			// Compares exact types, so a subclass of a listed base type gets null, as does any
			// unlisted type.
			if (baseType == typeof (PELMEDEX.ThinClient.Config.ConfigPlugIn))
				return typeof (OptimizerPlugInConfig);
			else if (baseType == typeof(PELMEDEX.ThinClient.Desktop.ADockPageFactory))
				return typeof (OptimizerPageFactory);
			else if (baseType == typeof(PELMEDEX.ThinClient.Plugins.APluginTransition))
				return typeof (OptimizerPlugIn);
			else
				return null;
		}

		public override bool ShouldBeRequired()
		{
			return false;
		}

		public override ReadOnlyCollection<string> GetLicenses()
		{
			// Returns null, not an empty collection.
			return null;
		}
		#endregion
	}
}
