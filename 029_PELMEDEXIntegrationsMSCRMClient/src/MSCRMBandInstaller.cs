namespace PELMEDEX.Integrations.MSCRMClient
{
	#region Using Directives

	using System;
	using System.ComponentModel;
	using System.Configuration.Install;
    using PELMEDEX.Integrations.InstallHelpers;
	#endregion // Using Directives

	/// <summary>
	/// Installation class.
	/// </summary>
	/// <remarks>
	/// This class is responsible for installing the MSCrm integration.
	/// Install	 - Registers this assembly.
	/// Uninstall - Removes assembly registration.
	/// </remarks>
	[
	RunInstallerAttribute(true)
	]
	public sealed class MSCRMBandInstaller : SimpleAssemblyInstaller
	{
		#region Class Implementation

		/// <summary>
		/// This is used in the building of the exception string.
		/// </summary>
        protected override string InstallFailureExceptionString
        {
            // Failure text comes from the application's string resources, so it depends on the app
            // context being available during install.
            get { return CAppContext.AppContext.GetString("IDS_INSTALL_FAILED"); }
        }
        protected override string UninstallFailureExceptionString
        {
            get { return CAppContext.AppContext.GetString("IDS_UNINSTALL_FAILED"); }
        }
		#endregion

	}
}
