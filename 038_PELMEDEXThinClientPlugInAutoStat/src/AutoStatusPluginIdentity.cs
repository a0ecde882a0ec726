using System;
using System.Collections.ObjectModel;

using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Plugins;

namespace PELMEDEX.ThinClient.PlugIn.AutoStatusChanger
{
    // This class defines the plug-in.  CIC uses it to provide the plug-in version and
    // other info in the IC Manager.  It also defines which other pieces (config, desktop, 
    // transition) are to be loaded.
    public class AutoStatusPluginIdentity : APluginIdentity
    {
        #region APluginIdentity Members

        /// <summary>
        /// The key name is the plug-in's identity to the client; changing it makes the host treat
        /// this as a different plug-in.
        /// </summary>
        public override string GetKeyName()
        {
            return "AutoStatusChanger";
        }

        public override string GetDescription()
        {
            return Localization.LoadString( "PLUGIN_DESCRIPTION" );
        }

        public override string GetLongDescription()
        {
            return Localization.LoadString( "PLUGIN_LONGDESCRIPTION" );
        }

        /// <summary>
        /// Maps each host extension point to the type that implements it here; any base type not
        /// listed gets null, meaning that piece is not provided.
        /// </summary>
        public override Type GetImplementedType( Type baseType )
        {
            if ( baseType == typeof( Desktop.ADockPageFactory ) )
            {
                return null; // We don't want a dock page.
            }
            
            if ( baseType == typeof( ConfigPlugIn ) )
            {
                // Yes, we want a config plugin
                return typeof( AutoStatusChangerConfigPlugIn );
            }
            
            // Both config interfaces resolve to the same class, so the page registers the same way
            // whichever one the host asks for.
            if ( baseType == typeof( ConfigPlugIn2 ) )
            {
                // Same, only using ConfigPlugIn2.  ConfigPlugIn2 allows for the creation of
                // multiple config pages.
                return typeof( AutoStatusChangerConfigPlugIn );
            }

            if ( baseType == typeof( Plugins.APluginTransition ) )
            {
                // Yes, we want a transition plugin.
                return typeof( TCStatusChanger );
            }

            return null;
        }

        public override bool ShouldBeRequired()
        {
            // We definitely want to load ourselves.
            return true;
        }

        public override ReadOnlyCollection<string> GetLicenses()
        {
            // Null rather than an empty collection signals that no license is needed.
            return null; // we aren't copy-protected. The null indicates this.
        }
        #endregion
    }
}
