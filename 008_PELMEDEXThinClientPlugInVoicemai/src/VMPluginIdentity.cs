using System;
using System.Collections.ObjectModel;

using PELMEDEX.ThinClient.Plugins;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.PlugIn.Voicemail
{
    /// <summary>
    /// Identity the host queries to name, describe and build this plug-in; the three types returned
    /// below are the plug-in's only entry points.
    /// </summary>
    public class VMPluginIdentity : PELMEDEX.ThinClient.Plugins.APluginIdentity
    {
        #region APluginIdentity implementation

        /// <summary>
        /// Gets the key name.
        /// </summary>
        /// <returns></returns>
        public override string GetKeyName()
        {
            // Fixed, not localized, so the key stays the same across UI languages.
            return "Voicemail";
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <returns></returns>
        public override string GetDescription()
        {
            return Localization.LoadString("PLUGIN_DESCRIPTION");
        }

        /// <summary>
        /// Gets the long description.
        /// </summary>
        /// <returns></returns>
        public override string GetLongDescription()
        {
            return Localization.LoadString("PLUGIN_LONGDESCRIPTION");
        }

        /// <summary>
        /// Gets the type of implemented plugin.
        /// </summary>
        /// <param name="baseType">The base type of plugin requested.</param>
        /// <returns></returns>
        public override Type GetImplementedType(Type baseType)
        {
            // Maps each host base type to this plug-in's implementation; any other base type gets
            // null, meaning the plug-in does not provide it.
            if (baseType == typeof(ConfigPlugIn))
                return typeof(VMPlugInRegistrar);

            if (baseType == typeof(ADockPageFactory))
                return typeof(VoicemailPageFactory);

            if (baseType == typeof(APluginTransition))
                return typeof(VMTransitioner);

            return null;
        }

        /// <summary>
        /// Should we even show this plug-in as a "toggle-able" option? This is rarely used. Intended for plug-in experimenting and/or bug fixing.
        /// </summary>
        /// <returns></returns>
        public override bool ShouldBeRequired()
        {
            // Returning true means the plug-in is required rather than offered as a toggle.
            return true;
        }

        /// <summary>
        /// Any licenses the plug-in needs. 
        /// </summary>
        /// <returns></returns>
        public override ReadOnlyCollection<string> GetLicenses()
        {
            // Null means no licenses are declared.
            return null;
        }
        #endregion
    }
}
