using System;
using System.Configuration.Install;

using PELMEDEX.Integrations.PluginHelpers;
using PELMEDEX.ThinClient.Plugins;

namespace PELMEDEX.Integrations.PlugIn.Windows.CallControl
{
    /// <summary>
    /// Plugin class for managing install and uninstall of the call control toolbar plugin.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The bulk of the plugin installation and management is performed by the ABasicManagedInstallerPlugin base class.</para>
    /// </remarks>
    public class CallControlPluginRuntime : ABasicManagedInstallerPlugin
    {
        #region Overrides from Base Classes
        /// <summary>
        /// Overridden TracingTopic
        /// </summary>
        public override TopicTracer GetTracingTopic()
        {
            return TraceTopics.WindowsCallControlPlugin;
        }

        /// <summary>
        /// Overridden Install that calls ABasicManagedInstallerPlugin.Install.
        /// </summary>
        public override void Install(PluginSocket socket)
        {
            // Any failure from the base install, such as InstallHelper throwing, is traced and
            // swallowed, so the client never sees it.
            using (TraceTopics.WindowsCallControlPlugin.scope("CallBandPlugin.Install"))
            {
                try
                {
                    TraceTopics.WindowsCallControlPlugin.note("Calling ABasicManagedInstallerPlugin.Install implementation.");
                    base.Install(socket);
                }
                catch (Exception installException)
                {
                    TraceTopics.WindowsCallControlPlugin.exception(installException, "Exception caught trying to install plugin.");
                }
            }
        }

        /// <summary>
        /// Overridden Uninstall that calls ABasicManagedInstallerPlugin.Uninstall.
        /// </summary>
        public override void Uninstall()
        {
            using (TraceTopics.WindowsCallControlPlugin.scope("CallBandPlugin.Uninstall"))
            {
                try
                {
                    TraceTopics.WindowsCallControlPlugin.note("Calling ABasicManagedInstallerPlugin.Uninstall implementation.");
                    // Failures are swallowed the same way on uninstall, so a failed unregister
                    // leaves registry entries with no error raised.
                    base.Uninstall();
                }
                catch (Exception uninstallException)
                {
                    TraceTopics.WindowsCallControlPlugin.exception(uninstallException, "Exception caught trying to uninstall the Windows Call Control Toolbar plugin.");
                }
            }
        }     
        #endregion
    }

}
