/*
 * Describes the Tracker plugin to the host: its key name, localized descriptions, that it is
 * required, the license it needs, and which concrete class implements each host base type.
 * GetImplementedType is the lookup through which the host obtains the configuration, page factory,
 * transition and main menu classes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PELMEDEX.ThinClient.Plugins;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.MainForm;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    public class TrackerPluginIdentity : APluginIdentity
    {
        public override string GetKeyName()
        {
            return "Tracker";
        }

        public override string GetDescription()
        {
            // Text comes from the PLUGIN_DESCRIPTION resource through Localization; a missing
            // resource yields null from ResourceManager.
            return Localization.LoadString("PLUGIN_DESCRIPTION");
        }

        public override string GetLongDescription()
        {
            return Localization.LoadString("PLUGIN_LONGDESCRIPTION");
        }

        public override Type GetImplementedType(Type baseType)
        {
            // Plugin Configuration
            if (baseType == typeof(Config.ConfigPlugIn2))
            {
                return typeof(TrackerPlugInConfig);
            }
            if (baseType == typeof(Config.ConfigPlugIn))
            {
                // Both configuration base types map to the same TrackerPlugInConfig class.
                return typeof(TrackerPlugInConfig);
            }

            //Desktop Window Factory
            if (baseType == typeof(ADockPageFactory))
            {
                return typeof(TrackerPageFactory);
            }

            // Plugin Type
            if (baseType == typeof(APluginTransition))
            {
                return typeof(TrackerPlugIn);
            }

            // Add a Tracker custom menu to the title bar
            if (baseType == typeof(AMainMenuHandler))
            {
                return typeof(TrackerMainMenu);
            }

            // Any base type not listed above gets null.
            return null;
        }

        public override bool ShouldBeRequired()
        {
            return (true);
        }

        // this field holds the list of licenses this component requires.
        private List<string> _Licenses = new List<string> { "I3_ACCESS_TRACKER" };
        public override ReadOnlyCollection<string> GetLicenses()
        {
            // Returns a read-only wrapper over the field list, so callers cannot change the
            // required licenses through it.
            return (_Licenses.AsReadOnly());
        }
    }
}
