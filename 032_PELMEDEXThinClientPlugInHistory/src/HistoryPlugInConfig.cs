using System;
using System.Windows.Forms;

using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Rules;
using PELMEDEX.ThinClient.Plugins;

namespace PELMEDEX.ThinClient.PlugIn.History
{
    #region HistoryPlugInConfig
    /// <summary>
    /// Classes used to register a plugin with the Interaction Client or Interaction Client
    /// Configruation Application.  Usually these methods are only used to register
    /// the plugin UI.
    /// </summary>
    public class HistoryPlugInConfig : ConfigPlugIn2
    {
        #region Private Constants

        /// <summary>
        /// This ID ties the registered category to the page description's Category in
        /// InteractionHistoryDirectory; both must change together.
        /// </summary>
        internal static string HistoryCategoryID = "HISTORY";  //Constant that will identify the History category in the I3_ConfigClient.exe (Interaction Desktop Configuation)
        /// <summary>
        /// Must equal the PageID used by InteractionHistoryDirectory.Description so the registered
        /// settings page and the docked page match.
        /// </summary>
        internal static string CallHistoryPageID = "I3HistoryMain"; //Constant that will identify the Call History page in the I3_ConfigClient.exe (Interaction  Desktop Configuation)

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public HistoryPlugInConfig()
        {
        }
        
        /// <summary>
        /// Interaction Client calls this function to allow plug-in to register it's configuration
        /// settings with the Interaction ClientInteraction Desktop Configuration Application.
        /// This method is called from within the I3_ConfigClient.exe.
        /// </summary>
        /// <param name="ClientConfig">The Interaction Desktop Configuration Application (I3_ConfigClient.exe) Configuration object</param>
        /// <param name="RegisterSettingPages">A Boolean value determining if the caller wants the plug-in to register its setting/admin pages.  (Interaction Desktop Configuration Application should always send true) </param>
        /// <param name="RegisterClientPages">A Boolean value determining if the caller wants the plug-in to register its client pages.  (Interaction Desktop Configuration Application should always send true) </param>
        public override void RegisterPluginConfig(ISettingConfiguration2 ClientConfig, bool RegisterSettingPages, bool RegisterClientPages)
        {
            using (TraceTopics.InteractionHistory.scope("HistoryPlugInConfig.RegisterPluginConfig"))
            {
                try
                {
                    TraceTopics.InteractionHistory.status("RegisterSettingPages={}, RegisterClientPages={}",
                                                          RegisterSettingPages, RegisterClientPages);
                    // Call the base implementation first
                    TraceTopics.InteractionHistory.status("Calling base implementation of RegisterPluginConfig");
                    // The base registration runs before the history category and page are added.
                    base.RegisterPluginConfig(ClientConfig, RegisterSettingPages, RegisterClientPages);

                    TraceTopics.InteractionHistory.status("The call history plugin has no setting pages to register.");

                    // Register client pages
                    if (RegisterClientPages)
                    {
                        TraceTopics.InteractionHistory.status("Registering the history client page category");

                        // The category is registered first because the page registration below
                        // needs the returned category object as its parent.
                        IConfigClientPageCategoryInfo historyCategory =
                            ClientConfig.RegisterClientPageCategory(Localization.LoadString("HISTORY_CATEGORY_LABEL"),
                                                                    HistoryCategoryID,
                                                                    Localization.LoadString("HISTORY_PAGE_LABEL"),
                                                                    "HISTORYPAGE", false);
                        // A null category means registration failed; the page is then skipped
                        // instead of being registered with no parent.
                        if (historyCategory != null)
                        {
                            // History page registration
                            TraceTopics.InteractionHistory.status(
                                "History client page category registered successfully.  Now registering Call History client page.");
                            ClientConfig.RegisterClientPage(Localization.LoadString("CALL_HISTORY_CLIENT_PAGE_LABEL"),
                                                            CallHistoryPageID, historyCategory, true);
                        }

                        else
                        {
                            TraceTopics.InteractionHistory.error(
                                "Unable to register the History client page category.  As such, not attempting to register the Call History client page " +
                                "since we don't have a History category to register it in.  :-(");
                        }
                    }

                        // Don't register anything
                    else
                        TraceTopics.InteractionHistory.status(
                            "Not registering the history category or history client page since the client didn't ask us to register client pages.");
                } catch (Exception ex)
                {
                    // Any exception is logged and swallowed, so a registration failure never
                    // propagates out of this callout to the configuration application.
                    TraceTopics.InteractionHistory.exception(ex,
                                                             "Exception caught in configuration registration callout.");
                }
            }
        }
    
        /// <summary>
        /// Registers the history category and the call history client page.
        /// </summary>
        /// <param name="UserSettingDialog"></param>
        public override void RegisterPages(ISettingConfiguration UserSettingDialog)
        {
            // Same category and page as RegisterPluginConfig but without its null check, logging
            // or exception handling, so the two paths must stay in step when labels or IDs change.
            IConfigClientPageCategoryInfo historyCategory = UserSettingDialog.RegisterClientPageCategory(Localization.LoadString("HISTORY_CATEGORY_LABEL"), HistoryCategoryID, Localization.LoadString("HISTORY_PAGE_LABEL"), "HISTORYPAGE", false);
                
            // historyCategory is passed through unchecked here, even if the category registration
            // returned null.
            UserSettingDialog.RegisterClientPage(Localization.LoadString("CALL_HISTORY_CLIENT_PAGE_LABEL"), CallHistoryPageID, historyCategory, true);
        }
    }
    #endregion
}
