using System;
using System.Configuration.Install;
using System.Reflection;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Plugins;
using PELMEDEX.Integrations.Plugin.TAPIProvider;

namespace PELMEDEX.Integrations.Plugin.TAPIProvider
{
	/// <summary>
	/// PluginIdentity implementation that Identifies the plugin to the IC Client
	/// Returns a ConfigPlugIn-implemented type
	/// </summary>
	public class TAPIPluginIdentity : PELMEDEX.ThinClient.Plugins.APluginIdentity
	{
		/// <summary>
		/// Returns a Unique Key Name for the plugin,
		/// used by the Plugin Framework for various 
		/// internal purposes.
		/// </summary>
		public override string GetKeyName()
		{
			// The key is a fixed string rather than a localized one, so the plugin framework can
			// identify the plugin the same way under every UI language.
			return "Outlook Dialing";
		}

		/// <summary>
		/// Retrieves a Brief Description for the plugin. 
		/// </summary>
		public override string GetDescription()
		{
			return Localization.LoadString("PLUGIN_DESCRIPTION");
		}

		/// <summary>
		/// Retrieves a detailed description for the plugin.
		/// </summary>
		public override string GetLongDescription()
		{
            return Localization.LoadString("PLUGIN_LONGDESCRIPTION");
		}

		/// <summary>
		/// Returns the type of class that is implemented by this plugin
		/// </summary>
		public override Type GetImplementedType( Type baseType )
		{
			// The framework asks by base type; the configuration side gets the settings-page
			// plugin and the runtime side gets the transition class that starts the TCP server.
			if( baseType == typeof( PELMEDEX.ThinClient.Config.ConfigPlugIn ) )
				return( typeof( PELMEDEX.Integrations.Plugin.TAPIProvider.TAPIPlugin ) );

			if( baseType == typeof( PELMEDEX.ThinClient.Plugins.APluginTransition ) )
				return( typeof( PELMEDEX.Integrations.Plugin.TAPIProvider.TAPIMain ) );

			// Any other base type is not implemented by this plugin, and null tells the framework
			// so.
			return null;
		}

		/// <summary>
		/// How the plugin is treated by the plugin engine determines,
		/// as to whether this plugin is Forced to load or can be 
		/// modified by an administrator such that the plugin is disabled.
		/// </summary>
		public override bool ShouldBeRequired()
		{
			// Returning true means an administrator cannot disable the plugin.
			return true;
		}

		/// <summary>
		/// Retrieves a list of the licenses that the plugin may require. 
		/// </summary>
		public override System.Collections.ObjectModel.ReadOnlyCollection<string> GetLicenses()
		{
			// No licenses are required, so null is returned instead of an empty collection.
			return null;
		}
	}

	/// <summary>
	/// Localization routines
	/// </summary>
	class Localization
	{
		private static Localization _instance;
        private System.Resources.ResourceManager _resman;

		private Localization()
		{
            this._resman = new System.Resources.ResourceManager("PELMEDEX.Integrations.Plugin.TAPIProvider.Strings", this.GetType().Assembly);
        }

        /// <summary>
        /// Loads a localized string from the plugin resources
        /// </summary>
        /// <param name="p_strResourceID"></param>
		public static string LoadString(string p_strResourceID)
		{
			// Lazy creation with no lock; two threads arriving together may each build a
			// ResourceManager, and the last one assigned wins.
			if (_instance == null)
			{
				_instance = new Localization();
			}
			
		    // Returns null when the resource ID is missing, so callers must handle a null string.
		    return _instance._resman.GetString(p_strResourceID);
		}

	}
}
