/*
 * Registers the auto status changer's user settings page with the client's setting dialog.
 * RegisterPluginConfig does nothing unless setting pages are requested. It then registers the page
 * only when StatusChangerRuntime.Instance reports Enabled, loading the page's two icons from
 * embedded resources and its label through Localization. The result of the registration, or any
 * exception, is written to the AutoStatusChanger trace topic rather than thrown.
 */
using System;
using System.Reflection;


using PELMEDEX.ThinClient.Config;

namespace PELMEDEX.ThinClient.PlugIn.AutoStatusChanger
{
    /// <summary>
    /// Configuration plugin for Auto Status changer.  It makes sure to register a user setting page if settings
    /// should be registered and if the runtime is enabled.
    /// </summary>
    public class AutoStatusChangerConfigPlugIn : ConfigPlugIn2
    {
        /// <summary>
        /// Prefix of the embedded resource names; e.g. the large icon resolves to
        /// PELMEDEX.ThinClient.PlugIn.AutoStatusChanger.AutoStatusChanger32.ico.
        /// </summary>
        private const string RESOURCE_NAMESPACE = "PELMEDEX.ThinClient.PlugIn.AutoStatusChanger";
        #region ConfigPlugIn2 Members        
        /// <summary>
        /// Registers the user configuration page if and only if the runtime is enabled.
        /// </summary>
        /// <param name="userSettingDialog"></param>
        /// <param name="registerSettingPages"></param>
        /// <param name="registerClientPages"></param>
        public override void RegisterPluginConfig( ISettingConfiguration2 userSettingDialog, bool registerSettingPages, bool registerClientPages )
        {
            // Bag it if we were told not to touch the settings.
            if (!registerSettingPages)
            {
                // Returning before the trace scope opens means nothing is traced when
                // registerSettingPages is false; registerClientPages is not consulted at all.
                return;
            }
            using (ScopeTrace scope = TraceTopics.AutoStatusChanger.scope("AutoStatusChangerConfigPlugIn.RegisterPages"))
            {
                try
                {
                    if (StatusChangerRuntime.Instance.Enabled)
                    {

                        TraceTopics.AutoStatusChanger.status("Auto status changer runtime reports it is enabled.  Registering setting page.");

                        Assembly executingAssembly = Assembly.GetExecutingAssembly();

                        ISettingPage myUserPage = null;
                        AutoStatusConfigPage configPage = new AutoStatusConfigPage();
                        // If either icon resource is missing or its stream cannot be read, the
                        // exception lands in the catch below and no page is registered.
                        System.Drawing.Icon bigIcon = new System.Drawing.Icon(executingAssembly.GetManifestResourceStream(String.Format("{0}.AutoStatusChanger32.ico", RESOURCE_NAMESPACE)));
                        System.Drawing.Icon smallIcon = new System.Drawing.Icon(executingAssembly.GetManifestResourceStream(String.Format("{0}.AutoStatusChanger16.ico", RESOURCE_NAMESPACE)));

                        // Registers the page under the fixed identifiers I3 and AUTOSTATUSCHANGER,
                        // backed by a new AutoStatusConfigPage; the returned result is only
                        // traced, not acted on.
                        SettingResult result =
                            userSettingDialog.RegisterSettingPage(out myUserPage, "I3",
                                                                  "AUTOSTATUSCHANGER",
                                                                  Localization.LoadString( "USER_STATUS_CHANGER_PAGE_LABEL"),
                                                                  bigIcon,
                                                                  smallIcon, null,
                                                                  configPage);
                        TraceTopics.AutoStatusChanger.status("RegisterSettingPage returned {}", result);
                    }
                    else
                    {
                        TraceTopics.AutoStatusChanger.status("Auto status changer runtime reports that it is not enabled.  Not registering setting page.  This generally indicates some kind of problem initializing the plugin at client startup.");
                    }
                }
                catch(Exception e)
                {
                    // Exceptions are traced and swallowed, so the caller never sees a registration
                    // failure.
                    TraceTopics.AutoStatusChanger.exception(e, "Unable to register auto status changer setting page.");
                }
            }
        }
        #endregion
    }
}
