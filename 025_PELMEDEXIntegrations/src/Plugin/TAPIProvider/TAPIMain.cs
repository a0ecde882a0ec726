/*
 * Starts and stops the dialing plugin. Initialize clears earlier state, starts a TCP server that
 * hands each connection to a SingleCallTCPListener, and registers the server's port in the Windows
 * Running Object Table so the TAPI provider can find it; Shutdown undoes both. The static routines
 * install or uninstall this assembly's installers in one transaction. Failures are traced and
 * swallowed, so callers never see them.
 */
using System;
using System.Reflection;
using System.Configuration.Install;
using PELMEDEX.ThinClient.Plugins;
using PELMEDEX.Integrations.TAPI;

namespace PELMEDEX.Integrations.Plugin.TAPIProvider
{
	/// <summary>
	/// This class controls the loading &amp; running of the plugin
	/// </summary>
	public class TAPIMain : PELMEDEX.ThinClient.Plugins.APluginTransition
	{
		/// <summary>
		/// Null until Initialize creates it and again after Cleanup.
		/// </summary>
		TCPServer	m_server;
		/// <summary>
		/// Registration cookie from the ROT, or null when none exists or registering failed.
		/// </summary>
		object		m_localReg;

		/// <summary>
		/// Plugin installation routine to install TSP
		/// </summary>
		public static void InstallTSP()
		{
			try
			{

				TransactedInstaller trans = new TransactedInstaller();
				Assembly thisAssemblyToInstall = Assembly.GetExecutingAssembly();
				AssemblyInstaller ai = new AssemblyInstaller(thisAssemblyToInstall, null);
				InstallContext context = new InstallContext("TAPIProvider.log", new string[0]);
				trans.Context = context;
				trans.Installers.Add(ai);
				// The empty Hashtable receives the installers' saved state; if any installer
				// fails, the transaction rolls the install back.
				trans.Install(new System.Collections.Hashtable());
			}
			catch(Exception e)
			{
				TraceTopics.TAPIPlugin.exception(e, "Exception caught in InstallTSP");
			}
		}

		/// <summary>
		/// Plugin installation routine to uninstall TSP
		/// </summary>
		public static void UninstallTSP()
		{
			try
			{

				TransactedInstaller trans = new TransactedInstaller();
				Assembly thisAssemblyToInstall = Assembly.GetExecutingAssembly();
				AssemblyInstaller ai = new AssemblyInstaller(thisAssemblyToInstall, null);
				InstallContext context = new InstallContext("TAPIProvider.log", new string[0]);
				trans.Context = context;
				trans.Installers.Add(ai);
				trans.Uninstall(null);
			}
			catch(Exception e)
			{
				TraceTopics.TAPIPlugin.exception(e, "Exception caught in UninstallTSP");
			}
		}

		/// <summary>
		/// Perform initialization from the Plugin
		/// </summary>
		public override void Initialize()
		{
			using (ScopeTrace wrapper = TraceTopics.TAPIPlugin.scope("Initialize"))
			{
                try
				{

					//
					// clear old registrations
					//
					TraceTopics.TAPIPlugin.status("Clean up any existing ROT entries.");
					// Cleanup runs first so that a repeated Initialize revokes the old ROT entry
					// and stops the old server instead of leaving them behind.
					Cleanup();

					//
					// start the server
					//
					m_server = new TCPServer(typeof(SingleCallTCPListener));
					m_server.StartServer();

					TraceTopics.TAPIPlugin.status("Creating URL to register in local ROT");
					
					// register the local ports so that the TSPI DLL can locate it
					LocalTAPIRegistration reg = new LocalTAPIRegistration(m_server.GetPort());
					// This must follow StartServer because the moniker carries the port the server
					// listens on.
					m_localReg = reg.Register();

				}
				catch(Exception e)
				{
				    TraceTopics.TAPIPlugin.exception(e, "Exception caught in Initialize");
				}
			}			
		}

		private void Cleanup()
		{
			using (ScopeTrace wrapper = TraceTopics.TAPIPlugin.scope("Cleanup"))
			{
				try
				{
					if (m_localReg != null) 
					{
				        TraceTopics.TAPIPlugin.status("Clearing local ROT registration.");
						// The entry is revoked before the server stops, and both fields are
						// cleared so that a second Cleanup, as from Shutdown, does nothing.
						ROTObject.Revoke(m_localReg);
                        m_localReg = null;
					}
					if (m_server != null) 
					{
						m_server.StopServer();
						m_server = null;
					}
				}
				catch(Exception e)
				{
							TraceTopics.TAPIPlugin.exception(e, "Exception caught in cleanup");
				}
			}			
		}

		/// <summary>
		/// Shutdown the plugin
		/// </summary>
		public override void Shutdown()
		{
			using (ScopeTrace wrapper = TraceTopics.TAPIPlugin.scope("Shutdown"))
			{
				try
				{
					Cleanup();
				}
				catch(Exception e)
				{
					TraceTopics.TAPIPlugin.exception(e, "Exception caught in Shutdown");
				}
			}
		}
	}
}
