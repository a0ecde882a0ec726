using System;
using System.Collections.ObjectModel;

using PELMEDEX.ThinClient.Plugins;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.PlugIn.FaxViewer
{
    /// <summary>
    /// Tells the plug-in host which of this plug-in's types implements each host base type.
    /// </summary>
    public class FaxViewerPluginIdentity : APluginIdentity
    {
        public override string GetKeyName()
        {
            return "FaxViewer";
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
        /// Returns null for any base type this plug-in does not implement, so the host gets no type
        /// for it.
        /// </summary>
        public override Type GetImplementedType(Type baseType)
        {
            // A settings registrar, a page factory and a transition handler are the only three
            // types supplied.
            if (baseType == typeof(ConfigPlugIn))
            {
                return typeof(FaxViewerPlugInRegistrar);
            }
            else if (baseType == typeof(ADockPageFactory))
            {
                return typeof(FaxViewerPageFactory);
            }
            else if (baseType == typeof(APluginTransition))
            {
                return typeof(FaxViewerTransitioner);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returning true makes the plug-in mandatory, so an administrator cannot choose to leave
        /// it out.
        /// </summary>
        public override bool ShouldBeRequired()
        {
            return true; //False if you want the admin to be able to choose to not install the plugin
        }

        public override ReadOnlyCollection<string> GetLicenses()
        {
            return null; //If you need licenses and you want them to be automatically sent down and back up, return them
        }
    }
}
