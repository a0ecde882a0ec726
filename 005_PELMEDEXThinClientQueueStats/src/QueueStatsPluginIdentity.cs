using System;
using System.Collections.ObjectModel;

using PELMEDEX.ThinClient.Plugins;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Common;


namespace PELMEDEX.ThinClient.QueueStats
{

    /// <summary>
    /// This is the plugin.  You must implement the APluginIdentity interface. Interface Plugin Identity.
    /// 
    /// The PluginIdentity is used to identify the plugin type and to construct instances of the plugin.
    /// When a page is added to the configuration then the plugin will be constructed.
    /// 
    /// Create a class that inherits from APluginIdentity
    /// Then in PluginManifest.xml
    /// Add <PluginTypeID>PELMEDEX.ThinClient.QueueStats.QueueStatsPluginIdentity,PELMEDEX.ThinClient.QueueStats</PluginTypeID>
    /// Remember to change the PluginID to an unique value.
    /// </summary>
    public class QueueStatsPluginIdentity : APluginIdentity
    {
        /// <summary>
        /// Returns the key name of the plugin
        /// </summary>
        /// <returns></returns>
        public override string GetKeyName()
        {
            // The key name identifies this plugin type, so changing it makes existing
            // configuration refer to a different plugin.
            return "QueueStatsPlugin";
        }



        public override string GetDescription()
        {
            return Localization.LoadString("PLUGIN_DESCRIPTION");
        }



        public override string GetLongDescription()
        {
            return Localization.LoadString("PLUGIN_LONGDESCRIPTION");
        }



        /// <summary>
        /// Maps each host base type to the class that implements it here; only the config plugin
        /// and the page factory are supplied.
        /// </summary>
        public override Type GetImplementedType(Type baseType)
        {
            if (baseType == typeof(ConfigPlugIn))
                return typeof(QueueStatsConfigPlugin);

            // Returning the factory type here is what lets the desktop build the queue statistics
            // page.
            if (baseType == typeof(PELMEDEX.ThinClient.Desktop.ADockPageFactory))
                return typeof(QueueStatsPageFactory);

            //No Type was found for specified BaseType
            return null;
        }



        /// <summary>
        /// The interactions desktop will load this plugin based on implemented base types.
        /// </summary>
        /// <returns></returns>
        public override bool ShouldBeRequired()
        {
            // Returning true makes the desktop always load this plugin rather than leaving it
            // optional.
            return true;
        }



        /// <summary>
        /// If there are important licenses then return them here.
        /// </summary>
        /// <returns></returns>
        public override ReadOnlyCollection<string> GetLicenses()
        {
            // Null means no licenses are needed; callers receive null rather than an empty
            // collection.
            return null;
        }
    }
}
