/*
 * Identifies the ContactPop plugin to the host. It gives the fixed key name "ContactPop" and
 * localized short and long descriptions, and it maps the APluginTransition base type to
 * PlugInSupport as the implementing class. It marks the plugin as required and reports no optional
 * licenses.
 */
using System;
using PELMEDEX.ThinClient.Plugins;
using System.Collections.ObjectModel;

namespace PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop
{	
	/// <summary>
	/// This class regisers the plugin
	/// </summary>
	public class ContactPopPluginIdentity : APluginIdentity
	{
		/// <summary>
		/// Gets the key name of the plugin
		/// </summary>
		/// <returns></returns>
		public override string GetKeyName() 
		{
			return "ContactPop";
		}
		/// <summary>
		/// Gets the description of the plugin
		/// </summary>
		/// <returns></returns>
		public override string GetDescription()
		{
			return Localization.LoadString("PLUGIN_DESCRIPTION");
		}

		/// <summary>
		/// Gets the long description of the plugin
		/// </summary>
		/// <returns></returns>
		public override string GetLongDescription()
		{
			return Localization.LoadString("PLUGIN_LONGDESCRIPTION");
		}

		/// <summary>
		/// Gets the implemented plugin type
		/// </summary>
		/// <param name="baseType"></param>
		/// <returns></returns>
		public override Type GetImplementedType(Type baseType)
		{
            // Only APluginTransition is served; any other requested base type yields null.
            if (baseType == typeof(APluginTransition))
                return typeof(PlugInSupport);
            else
                return null;
		}

        public override bool ShouldBeRequired()
		{
			// Always true, so the host is told this plugin is required.
			return true;
		}

        /// <summary>
        /// This class returns a list of licenses that are deemed 'almost optional' in the agent.  These typically are
        /// licenses that allow the plugin to be fully operational for a given interface, although the plugin can still
        /// load regardless of whether the license is present.
        /// </summary>
        /// <returns>Null!  This plugin does not have any *almost optional* licenses.</returns>
        public override ReadOnlyCollection<string> GetLicenses()
        {
            // Returns null rather than an empty collection to mean there are no such licenses.
            return null;
        }
	}
}
