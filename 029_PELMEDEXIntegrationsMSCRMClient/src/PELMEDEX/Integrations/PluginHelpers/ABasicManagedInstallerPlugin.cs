using System.Reflection;
using System.Configuration.Install;

using PELMEDEX.ThinClient.Plugins;

namespace PELMEDEX.Integrations.PluginHelpers
{
	/// <summary>
	/// Runs the Installer classes in the concrete plugin's assembly as part of the plugin install and
	/// uninstall transitions.
	/// </summary>
	public abstract class ABasicManagedInstallerPlugin : ABasicPlugin
	{

		#region Public Constructors

		public ABasicManagedInstallerPlugin()
		{
			using (GetTracingTopic().scope("ABasicManagedInstallerPlugin (ctor)")) { }
		}

		#endregion

		#region AconPluginTransition methods

		/// <summary>
		/// The Install method is called when the plugin is being installed.  It gives the plugin
		/// a chance to do all the steps necessary to be functional, such as providing reference to
		/// the PluginSocket that is used to interface between this plugin and the client.  In this
		/// instance, we're going to call the managed installer so that the installers contained in
		/// this assembly are run.
		/// </summary>
		/// <param name="socket">A reference to the PluginSocket that can be used to communicate between
		/// the plugin and the client.</param>
		public override void Install(PluginSocket socket)
		{
			using (
				GetTracingTopic().scope("ABasicManagedInstallerPlugin.Install")
				)
			{
				GetTracingTopic().status("Calling base ABasicPlugin.Install implementation.");
				base.Install(socket);
				// Location of the assembly that holds the concrete plugin class. The installers
				// run are therefore the ones in that file.
				string strAssembly = GetType().Assembly.Location;
				GetTracingTopic().note("Calling ManagedInstallerClass.InstallHelper with assembly '{}'", strAssembly);
				// InstallHelper throws when an installer fails. The exception passes out of this
				// method, and the success note after it is skipped.
				ManagedInstallerClass.InstallHelper(new string[] {strAssembly});
				GetTracingTopic().note("ManagedInstallerClass.InstallHelper installation completed successfully.");
			}
		}

		/// <summary>
		/// The Uninstall method is called when the plugin is being uninstalled from the client.  It gives
		/// the plugin an opportunity to clean up the references that it obtained on the Install method, as well
		/// as undoing anything that the plugin might have done on the client, such as inserting code blocks into
		/// the UserInterfaceMenu system.  In this instance, we're going to call the managed installer in
		/// uninstall mode so that the installers contained in this assembly are reverted.
		/// </summary>
		public override void Uninstall()
		{
			using (
				GetTracingTopic().scope("ABasicManagedInstallerPlugin.Uninstall")
				)
			{
				GetTracingTopic().note("Calling base ABasicPlugin.Uninstall implementation.");
				// The base uninstall runs before the installers are reverted, which is the reverse
				// of Install's order only for the installer step.
				base.Uninstall();
				string strAssembly = GetType().Assembly.Location;
				GetTracingTopic().note("Calling ManagedInstallerClass.InstallHelper with assembly '{}'", strAssembly);
				// "/u" puts the managed installer into uninstall mode for the same assembly.
				ManagedInstallerClass.InstallHelper(new string[] {"/u", strAssembly});
				GetTracingTopic().note("ManagedInstallerClass.InstallHelper uninstall completed successfully.");
			}
		}
		#endregion

	}
}
