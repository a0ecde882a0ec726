/*
 * Hooks the tracker plug-in into the client's configuration when the user holds a tracker license.
 * The caller's flags choose which page kinds to register. Settings pages are never registered,
 * only noted in the trace. For client pages, a page manager supplies the page list. A tracker
 * category is registered under the group directory category, and each page from the manager is
 * then registered inside it. Any failure during client page registration is logged and rethrown to
 * the caller.
 */
using System;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Client.Common.UI;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker 
{ 
    /// <summary> 
    /// Description of TrackerPlugInConfig. 
    /// </summary> 
    public class TrackerPlugInConfig : ConfigPlugIn2 
    {
        #region Construstors
        public TrackerPlugInConfig() : base()
        {
        }
        #endregion


        /************************************************************* 
        * ROUTINE: RegisterPluginConfig()                          
        **************************************************************/
        override public void RegisterPluginConfig(ISettingConfiguration2 ClientConfig,
                                                  bool RegisterSettingPages,
                                                  bool RegisterClientPages)
        {
            // The scope object is disposed by the using block, which closes the trace scope on
            // every exit path, including the early return and the rethrow.
            ScopeTrace scope = TraceTopics.TrackerPlugin.scope("RegisterPluginConfig");
            using (scope)
            {
                // Without a license the method returns before registering anything, whatever the
                // flags ask for; the outcome is only visible in the trace.
                if (TrackerPlugIn.HasTrackerLicense() == false)
                {
                    TraceTopics.TrackerPlugin.warning("User does not have Tracker Access license.  Tracker plug-in features will not be available.");
                    return;
                }
                else
                {
                    TraceTopics.TrackerPlugin.status("User is licensed for Tracker.  Tracker features will be available.");
                }


                //************************************************
                // Register Client Pages (Control Panel and Directory)
                //************************************************
                if (RegisterSettingPages)
                {
                    // The flag is accepted but has no effect beyond this warning.
                    TraceTopics.TrackerPlugin.warning("RegisterSettingPages was true, but the Tracker plug-in does not have any settings pages.  Ignoring.");
                }

                if (RegisterClientPages == true)
                {
                    try
                    {
                        TraceTopics.TrackerPlugin.status("Caller has asked us to register client pages.");

                        //********************************
                        // Register Client Side Pages 
                        //      Control Panel, Details, Directory
                        //********************************
                        TrackerPageManager TrackerClientPageMgr = new TrackerPageManager("TRACKER_PLUGIN_PAGES");

                        //Get the Group Directory client category
                        IConfigClientPageCategoryInfo2 GroupDirectoryCategory = ClientConfig.GetClientPageCategory("Category_Group_Directory", null);

                        //Register our the Tracker client page category before our specific pages
                        TraceTopics.TrackerPlugin.status("Registering the TrackerDirectoryPage category");

                        // The category must be registered first because the pages are registered
                        // through the category object it returns. The label shown to users is
                        // localized, and the category is nested under the group directory category
                        // looked up just above.
                        IConfigClientPageCategoryInfo2 TrackerPageCategory = ClientConfig.RegisterClientPageCategory(Localization.LoadString("TRACKER_DIRECTORY_CATEGORY_LABEL"),
                                                                                                                     "Directory",  // Group Name
                                                                                                                     "eDirectoryCategoryTracker",  // Category Name for registery permanence
                                                                                                                     "Tracker Directory Page", //User visible name
                                                                                                                     "I3TrackerDirectoryPage",  // Assembly to load the user control from
                                                                                                                     false, //enforce unique pages within this category flag  
                                                                                                                     TrackerClientPageMgr, //Default Page manager for this category 
                                                                                                                     GroupDirectoryCategory); //PArent category this category is nested within 
                        //
                        //Get the TrackerDirectoryPages
                        //
                        PageDescriptionArrayList TrackerClientPages = TrackerClientPageMgr.m_pages.GetPages();

                        //
                        //Register the pages now that the category has been registered and is visible to end users
                        //
                        if (TrackerClientPages != null)
                        {
                            // Runs only when the manager returned a list; with a null list the
                            // category stays registered but holds no pages. Each entry is cast to
                            // PageDescription, so an entry of another type throws and reaches the
                            // catch below.
                            for (int i = 0; i < TrackerClientPages.Count; i++)
                            {
                                // Pages are registered in list order; an exception partway through
                                // leaves the earlier pages registered and skips the rest.
                                TrackerPageCategory.RegisterClientPage((PageDescription)TrackerClientPages[i], false, null);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // Every exception type is caught here, traced with its details and then
                        // rethrown, so the caller still sees the failure.
                        TraceTopics.TrackerPlugin.exception(ex, "System.Exception caught registering client pages.  I don't know how to handle this exception so I am rethrowing it.");
                        throw ex;
                    }
                }
            }
        }
    }
}
