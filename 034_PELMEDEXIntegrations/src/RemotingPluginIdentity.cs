/*
 * Describes the plugin to the thin-client plugin framework: a fixed key name, localized
 * descriptions from Localization, a required flag and no licenses. It also maps APluginTransition
 * to RemotingPlugin.
 */
using System;
using System.Collections.ObjectModel;
using PELMEDEX.ThinClient.Plugins;

namespace PELMEDEX.Integrations
{
	public class RemotingPluginIdentity : APluginIdentity
	{
        public override string GetKeyName() { return "RemotingPlugin"; }
        public override string GetDescription() { return Localization.LoadString("PLUGIN_DESCRIPTION"); }
        public override string GetLongDescription() { return Localization.LoadString("PLUGIN_LONGDESCRIPTION"); }
        public override Type GetImplementedType ( Type baseType ) 
        {
			 // Only APluginTransition is implemented; any other base type yields null.
			 if ( baseType == typeof(PELMEDEX.ThinClient.Plugins.APluginTransition) )
				return typeof(RemotingPlugin);
			return null;
		}
        public override bool ShouldBeRequired() { return true; }
        public override ReadOnlyCollection<string> GetLicenses() { return null; }
    }
}
