/*
 * Builds dock pages for the Tracker plugin from page descriptions; only a description with
 * Category "Directory" and CategoryEx "eDirectoryCategoryTracker" yields a page, and every other
 * input returns null.
 */
using System;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    public class TrackerPageFactory : ADockPageFactory
    {
        public override DockPage Create(PageDescription pd)
        {
            using (TraceTopics.TrackerPlugin.scope("TrackerPageFactory.Create"))
            {
                DockPage dp = null;

                try
                {
                    if (pd != null)
                    {
                        if (pd.Category != null)
                        {
                            switch (pd.Category)
                            {
                                case "Directory":
                                    // Any other CategoryEx under Directory leaves dp null.
                                    if (pd.CategoryEx == "eDirectoryCategoryTracker")
                                    {
                                        // A Tracker directory is a filtered directory on the server: the directory page shows it.
                                        dp = new PELMEDEX.ThinClient.Directory.DirectoryPage(pd);
                                    }
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // A null description is only logged; the method still returns null.
                        TraceTopics.TrackerPlugin.warning("The page description passed in was null.");
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from building the page is traced and swallowed, so the caller
                    // receives null instead.
                    TraceTopics.TrackerPlugin.exception(ex, "Exception caught in sample factory page's page creation function.");
                }

                return dp;
            }
        }
    }
}
