/*
 * Concrete installer that the install tools pick up through RunInstaller(true). It inherits every
 * register and unregister step and only supplies the two failure messages from the plug-in's
 * string resources.
 */
using IWin32 = System.Windows.Forms.IWin32Window;
using System.ComponentModel;

using PELMEDEX.Integrations.InstallHelpers;

using System.Configuration.Install;





namespace PELMEDEX.Integrations.PlugIn.ClientBHO {
	/// <summary>
	/// Installer/Registration class for the MMClientBrowserHelperObject
	/// </summary>

	[RunInstaller(true)]
	public sealed class ClientBrowserHelperInstaller : SimpleAssemblyInstaller {

		protected override string InstallFailureExceptionString {
			get {
				return Integrations.PlugIn.ClientBHO.Properties.Strings.INSTALL_FAILURE;
			}
		}

		protected override string UninstallFailureExceptionString {
			get {
				return Integrations.PlugIn.ClientBHO.Properties.Strings.UNINSTALL_FAILURE;
			}
		}

	}
}
