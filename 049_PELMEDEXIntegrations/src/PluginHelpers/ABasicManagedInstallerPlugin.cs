using System.Reflection;
using System.Configuration.Install;

using PELMEDEX.ThinClient.Plugins;

namespace PELMEDEX.Integrations.PluginHelpers
{
    /// <summary>
    /// This class provides the InstallHelper code necessary to "install" the main
    /// managed plugin class into the Windows Registry so that it is addressable for
    /// things like SCRIPTING.
    /// </summary>
    public abstract class ABasicManagedInstallerPlugin : ABasicPlugin
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ABasicManagedInstallerPlugin() : base()
        {
            using( this.GetTracingTopic().scope( "ABasicManagedInstallerPlugin (ctor)" ) )
            {
            }
        }

        #region Overrides From APluginTransition and APluginSocket

        //-----------------------------------------------------------------------

        #region Install
        /// <summary>
        /// Method called by the I3 client service as the plugin is POSTED to the client via
        /// its plugin POST URI.
        /// </summary>
        /// <param name="socket">I3 assigned socket object</param>
        public override void Install(PluginSocket socket)
        {
            using( GetTracingTopic().scope( "ABasicManagedInstallerPlugin.Install" ) )
            {
                GetTracingTopic().status( "Calling base ABasicPlugin.Install implementation." );
                // The base install runs first; if it throws, the registry install is skipped.
                base.Install(socket);

                // Location is the file path of the assembly holding the concrete plugin class, and that file
                // is what InstallHelper scans for RunInstaller classes.
                string s_assemblyPathAndName = GetType().Assembly.Location;

                GetTracingTopic().note( "Calling ManagedInstallerClass.InstallHelper with assembly '{}'", s_assemblyPathAndName );

                string[] saInstallHelperParams = new string[] { s_assemblyPathAndName };
                // InstallHelper throws on failure, so the "completed successfully" trace is
                // reached only when it succeeds.
                ManagedInstallerClass.InstallHelper( saInstallHelperParams );

                GetTracingTopic().note( "ManagedInstallerClass.InstallHelper installation completed successfully." );
            }
        }
        #endregion

        #region Uninstall
        /// <summary>
        /// Method called by the I3 client service when UnInstall request is sent to the
        /// client service.
        /// </summary>
        public override void Uninstall()
        {
            using( GetTracingTopic().scope( "ABasicManagedInstallerPlugin.Uninstall" ) )
            {
                GetTracingTopic().note( "Calling base ABasicPlugin.Uninstall implementation." );
                base.Uninstall();

                string s_assemblyPathAndName = GetType().Assembly.Location;

                GetTracingTopic().note( "Calling ManagedInstallerClass.InstallHelper with assembly '{}'", s_assemblyPathAndName );

                // For uninstall helpers, the params required to make a /u call should actually be
                // /u followed by inputFile.
                string[] saInstallHelperParams = new string[] { "/u", s_assemblyPathAndName };
                ManagedInstallerClass.InstallHelper( saInstallHelperParams );

                GetTracingTopic().note( "ManagedInstallerClass.InstallHelper uninstall completed successfully." );
            }
        }
        #endregion

        //-----------------------------------------------------------------------
        #endregion
    }
}
