/*
 * Registers the Optimizer's configuration UI with the client's setting host. A license check runs
 * first, and if the user is unlicensed or the check itself throws, the method returns before
 * anything is registered. After that, two independent sections run according to the caller's
 * flags. One registers a setting page for the configuration dialog, and the other registers a
 * client page category and then one page inside it. Each section has its own try/catch, so an
 * exception while registering the setting page is traced and does not stop the client page
 * registration.
 */
using System;
using System.Drawing;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.PlugIn.Optimizer;
using PELMEDEX.ThinClient.PlugIn.Optimizer.Properties;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// Summary description for OptimizerPlugInConfig.
	/// </summary>
    public class OptimizerPlugInConfig : ConfigPlugIn2
    {
        public OptimizerPlugInConfig()
        {
        }

        /// <summary>
        /// The two flags are honoured separately, so a caller can ask for either section, both or
        /// neither. With both false, only the license check runs.
        /// </summary>
        public override void RegisterPluginConfig(ISettingConfiguration2 ClientConfig, bool RegisterSettingPages, bool RegisterClientPages)
        {
            using (ScopeTrace pluginTrace = TraceTopics.InteractionOptimizer.scope("OptimizerConfig.RegisterPluginConfig"))
            {
                // Check for licensing.
                try
                {
                    // An exception from the license check is handled like a missing license: it is
                    // traced and the method returns, so in either case no page is registered.
                    if (!OptimizerPlugIn.IsLicensed)
                    {
                        TraceTopics.InteractionOptimizer.error("OptimizerPlugInConfig.RegisterPluginConfig: User does not have an Optimizer license so the My Schedule tab and configuration page will not be loaded.");

                        // Exit the method if the user does not have an Optimizer license.
                        return;
                    }
                }
                catch (System.Exception failedException)
                {
                    TraceTopics.InteractionOptimizer.exception(failedException, "OptimizerConfig.RegisterPluginConfig: Optimizer license check failed");
                    return;
                }

                #region Register Setting Page
                if (RegisterSettingPages)
                {
                    try
                    {
                        TraceTopics.InteractionOptimizer.note("Registering Optimizer setting page.  This will be shown on the client configuration dialog.");
                        // get icons
                        Icon c32Icon = Resources.Calendar32;
                        Icon c16Icon = Resources.Calendar16;

                        // register the main setting page
                        ISettingPage mainSettings = null;
                        // A new setting page instance is created on each call and handed to the
                        // host, together with the two calendar icons and the localized label.
                        OptimizerSettingPage mainSetPage = new OptimizerSettingPage();

                        // Failure is reported through the returned SettingResult rather than an
                        // exception, so any result other than SETTING_SUCCESS is only traced and
                        // the method carries on to the client pages.
                        SettingResult res = ClientConfig.RegisterSettingPage( out mainSettings, OptimizerConfigurationConstants.OptimizerSettingPageModule, OptimizerConfigurationConstants.OptimizerSettingPageName, Localization.LoadString("OPTIMIZER_SETTINGS_LABEL"), c32Icon, c16Icon, null, mainSetPage);
                        if (res == SettingResult.SETTING_SUCCESS)
                        {
                            TraceTopics.InteractionOptimizer.note("OptimizerConfig.RegisterPluginConfig: setting page registered successfully.");
                        }
                        else
                        {
                            TraceTopics.InteractionOptimizer.error("OptimizerConfig.RegisterPluginConfig: setting page not registered successfully.  Error = {}", res.ToString());
                        }
                    }
                    catch (Exception exSetting)
                    {
                        TraceTopics.InteractionOptimizer.exception(exSetting, "OptimizerConfig.RegisterPluginConfig: exception caught while trying to register setting page.");
                    }
                }
            #endregion

                #region Register Client Pages
                if (RegisterClientPages)
                {
            try
            {

                TraceTopics.InteractionOptimizer.status("OptimizerConfig.RegisterPluginConfig: registering the optimizer category");


                // The category must be registered before the page, because the returned category
                // info is passed to RegisterClientPage. If this call throws, the page registration
                // is skipped by the same catch.
                IConfigClientPageCategoryInfo2 OptCatInfo = ClientConfig.RegisterClientPageCategory(
                    Localization.LoadString("OPTIMIZER_CATEGORY_LABEL"), 
                    OptimizerConfigurationConstants.OptimizerCategoryID,
                    Localization.LoadString("OPTIMIZER_PAGE_LABEL"), 
                    OptimizerConfigurationConstants.OptimizerPageLabelID, 
                    false,
                    null, // no management of category
                    null); // no parent needed

                TraceTopics.InteractionOptimizer.note("OptimizerConfig.RegisterPluginConfig: registering the Optimizer plugin known pages.");

                // register the known pages
                ClientConfig.RegisterClientPage(Localization.LoadString("OPTIMIZER_USER_SCHEDULE_CLIENT_PAGE_LABEL"), OptimizerConfigurationConstants.OptimizerPageID,
                    OptCatInfo, true);

            }
            catch (System.Exception exCat)
            {
                TraceTopics.InteractionOptimizer.exception(exCat, "OptimizerConfig.RegisterPluginConfig: exception caught while registering client pages.");
            }
                }
            }

            #endregion
        }

    }
}
