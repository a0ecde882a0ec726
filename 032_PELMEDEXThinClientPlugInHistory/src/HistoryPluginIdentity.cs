using System;
using System.Collections.ObjectModel;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Plugins;

using PELMEDEX.ThinClient.PlugIn.History;

namespace PELMEDEX.ThinClient.PlugIn.History
{
    #region HistoryPluginIdentity
    /// <summary>
    /// Identity classes are used to advertise a plugin to the client.
    /// Any code that is to be called by the Interaction Client or Interaction Supervisor
    /// must be returned in a type that the client is aware of.  This is done by examining
    /// he basetype and returning the requested implemented type to the client.
    /// </summary>
    public class HistoryPluginIdentity : APluginIdentity
    {
        /// <summary>
        /// Returns the plugin registered name.  For most plugins this will be ID-Name.
        /// This is particularly important for administrator plugins and client plugins.
        /// This ID and name will be used by the client to load custom attributes to
        /// display the icons and translate the name into the experessize language.
        /// </summary>
        /// <returns>ID-Name</returns>
        public override string GetKeyName()
        {
            // This key is a fixed string rather than a localized one, so it must stay the same
            // across languages and releases for lookups keyed on it to keep matching.
            return "Call History";
        }

        /// <summary>
        /// Gets the short description to be displayed in the Plug-In Application category list box.
        /// </summary>
        /// <returns>Description</returns>
        public override string GetDescription()
        {
            return Localization.LoadString("PLUGIN_DESCRIPTION");
        }

        /// <summary>
        /// Gets the longer description to be displayed in the Plug-In Application category package view.
        /// </summary>
        /// <returns>LongDescription</returns>
        public override string GetLongDescription()
        {
            return Localization.LoadString("PLUGIN_LONGDESCRIPTION");
        }

        /// <summary>
        /// Returns an implementation of the base callout type
        /// </summary>
        /// <param name="baseType">Base type of the callout object</param>
        /// <returns>Implementation class which has extended the baseType</returns>
        public override Type GetImplementedType(Type baseType)
        {
            // Config PlugIn is used to register this PlugIn with the appropriate
            // sections of the Interaction Client Configruation Application
            if (baseType == typeof(PELMEDEX.ThinClient.Config.ConfigPlugIn2))
            {
                // ConfigPlugIn2 and the older ConfigPlugIn both map to HistoryPlugInConfig, so the
                // same class serves whichever config base type the client asks for.
                return typeof(HistoryPlugInConfig);
            }

            // Both checks must return the same type; dropping this one leaves a client that asks
            // for the older ConfigPlugIn base with no config class for this plugin.
            if (baseType == typeof(PELMEDEX.ThinClient.Config.ConfigPlugIn))
            {
                return typeof(HistoryPlugInConfig);
            }
            
            // The dock page factory creates the call history page.
            if (baseType == typeof(PELMEDEX.ThinClient.Desktop.ADockPageFactory))
            {
                // The factory is what creates the docked call history page; without this mapping
                // the page cannot be opened.
                return typeof(HistoryPageFactory);
            }

            // PlugInTransition implements our Main function.  The main function is
            // called when this plugin is started by the Interaction Client.
            if (baseType == typeof(APluginTransition))
            {
                // HistoryPlugIn supplies the startup entry point; returning null here means
                // nothing runs when the client starts the plugin.
                return typeof(HistoryPlugIn);
            }

            // Not Supported
            return null;
        }

        /// <summary>
        /// Specifys whether or not this plugin should be required by the installer, if not installed
        /// The plugin will be unable to function on the client.
        /// </summary>
        /// <returns>false if optional, true if required.</returns>
        public override bool ShouldBeRequired()
        {
            // Returning true marks the plugin as required by the installer rather than optional.
            return true;
        }

        /// <summary>
        /// Specifies a list of licences that the plugin requires to function.  If los licences are
        /// set, it can be required to check the client for a particular license to verify that it
        /// may load, otherwise the plugin should fail to start.  Plugins do not neccessarily have
        /// to use license, they can return a blank collection.  If no license is required, return null.
        /// </summary>
        /// <returns></returns>
        public override System.Collections.ObjectModel.ReadOnlyCollection<string> GetLicenses()
        {
            // Null means no licence is needed; an empty collection is also allowed when no
            // licences are listed.
            return null;
        }
    }
    #endregion
}
