/*
 * Plugin transition class for the CRM integration that wraps each inherited install, uninstall,
 * initialize and shutdown step in a trace scope and logs any exception instead of letting it reach
 * the plugin host. Initialize runs the base transition, subscribes this object for
 * connection-manager callbacks, and then has the Wallet singleton choose a CRM adapter. Shutdown
 * removes that subscription before running the base transition. Each of the four connection
 * callbacks re-reads the CRM configuration from the session, so the stored CRM information follows
 * every connection change.
 */
using System;
using PELMEDEX.ThinClient.Plugins;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Integrations.PluginHelpers;

namespace PELMEDEX.Integrations.MSCRMClient
{
	/// <summary>
	/// Contains all plugin-specific initialization steps.  In particular, this class contains
	/// all Install/Uninstall, as well as Initialize/Shutdown plugin transition processing.
	/// </summary>
	public class CRMCallbarStartup :
		ABasicManagedInstallerPlugin, IConnManagerCallback
	{
        /// <summary>
        /// The base call runs the managed installers found in this plugin's assembly; a failure
        /// there is only traced, so the host sees Install as having returned normally.
        /// </summary>
        public override void Install(PluginSocket socket)
        {
            using (TraceTopics.CRM_Main.scope("CRMCallbarStartup.Install"))
            {
                try
                {
                    TraceTopics.CRM_Main.note("Calling ABasicManagedInstallerPlugin.Install implementation.");
					base.Install(socket);
                }
                catch (Exception ex)
                {
                    TraceTopics.CRM_Main.exception(ex, "Exception caught trying to install plugin.");
                }
            }
        }

        /// <summary>
        /// The base call runs the same installers in uninstall mode ("/u"); as with Install, a
        /// failure is traced and not rethrown.
        /// </summary>
        public override void Uninstall()
        {
            using (TraceTopics.CRM_Main.scope("CRMCallbarStartup.Uninstall"))
            {
                try
                {
                    TraceTopics.CRM_Main.note("Calling ABasicManagedInstallerPlugin.Uninstall implementation.");
					base.Uninstall();
                }
                catch (Exception ex)
                {
                    TraceTopics.CRM_Main.exception(ex, "Exception caught trying to uninstall the Windows Call Control Toolbar plugin.");
                }
            }
        }

        #region Plugin Methods

		public override void Initialize()
        {
            using (TraceTopics.CRM_Main.scope("CRMCallbarStartup.Initialize"))
			{
				try
				{
					TraceTopics.CRM_Main.status("Calling base implementation for Initialize plugin transition.");
					// The base transition adds this plugin type to the enabled list and notifies
					// EnabledStateChanged handlers; if it throws, the subscription and adapter
					// setup below are skipped.
					base.Initialize();

					TraceTopics.CRM_Main.status("Subscribing for connection manager callbacks.");
					// Registers this object as the IConnManagerCallback whose four methods below
					// handle connection changes; Shutdown undoes this.
					ConnManager.Subscribe(this);
					TraceTopics.CRM_Main.status("Determining Microsoft CRM version, and setting up appropriate adapter.");

					// SetupAdapter installs an adapter even when it returns false (the 3.0 adapter
					// by default), so false is only logged and startup continues.
					if (!Wallet.Instance.SetupAdapter())
						TraceTopics.CRM_Main.error(
							"Could not determine the CRM version. Didn't default either. We shouldn't see this. Please contact support."
							);
				}
				catch (Exception e)
				{
					TraceTopics.CRM_Main.exception(e, "Exception caught CRMCallbarStartup.Initialize");
				}
			}
        }

        public override void Shutdown()
        {
            using (TraceTopics.CRM_Main.scope("CRMCallbarStartup.Shutdown"))
            {
                try
                {
                    TraceTopics.CRM_Main.status("Unsubscribing for connection manager callbacks.");
                    // Unsubscribing first keeps connection callbacks from arriving while the base
                    // Shutdown marks this plugin disabled.
                    ConnManager.Unsubscribe(this);

                    TraceTopics.CRM_Main.status("Calling base implementation for Shutdown plugin transition.");
					base.Shutdown();
                }
                catch (Exception ex)
                {
                    TraceTopics.CRM_Main.exception(ex, "Exception caught CRMCallbarStartup.Shutdown");
                }
            }
        }

        #endregion

        #region IConnManagerCallback Members

        public void ConnDown()
        {
            using (TraceTopics.CRM_Main.scope("CRMCallbarStartup.ConnDown"))
            {
                try
                {
                    // All four callbacks make this same call, so the CRM information is refreshed
                    // from the session whatever kind of connection change occurred; an exception
                    // is traced and swallowed.
                    CAppContext.AppContext.CRMConfig.SetCRMInfoFromSession();
                }
                catch (Exception ex)
                {
                    TraceTopics.CRM_Main.exception(ex, "Exception caught in CRMCallbarStartup.ConnDown");
                }
            }
        }

        public void ConnKilled()
        {
            using (TraceTopics.CRM_Main.scope("CRMCallbarStartup.ConnKilled"))
            {
                try
                {
                    CAppContext.AppContext.CRMConfig.SetCRMInfoFromSession();
                }
                catch (Exception ex)
                {
                    TraceTopics.CRM_Main.exception(ex, "Exception caught in CRMCallbarStartup.ConnKilled");
                }
            }
        }

        public void ConnUp()
        {
            using (TraceTopics.CRM_Main.scope("CRMCallbarStartup.ConnUp"))
            {
                try
                {
                    CAppContext.AppContext.CRMConfig.SetCRMInfoFromSession();
                }
                catch (Exception ex)
                {
                    TraceTopics.CRM_Main.exception(ex, "Exception caught in CRMCallbarStartup.ConnUp");
                }
            }
        }

        public void NewConn()
        {
            using (TraceTopics.CRM_Main.scope("CRMCallbarStartup.NewConn"))
            {
                try
                {
                    CAppContext.AppContext.CRMConfig.SetCRMInfoFromSession();
                }
                catch (Exception ex)
                {
                    TraceTopics.CRM_Main.exception(ex, "Exception caught in CRMCallbarStartup.NewConn");
                }
            }
        }

        #endregion
	}
}
