using PELMEDEX.ThinClient.Config;



namespace PELMEDEX.ThinClient.QueueStats
{
    /// <summary>
    /// This class is used to register the QueueStats in the configuration interface
    /// </summary>
    public class QueueStatsConfigPlugin : ConfigPlugIn
    {
        public override void RegisterPages(ISettingConfiguration config)
        {
            //Register the QueueStats page in the General category
            //If the basic config client supports the use of multiple categories then
            //  You could create a category for QueueStats instead of putting it in the
            //  General category
            if (QueueStatsPage.HasPermissionsForPage)
            {
                TraceTopics.QueueStats.note("QueueStatsConfigPlugin.RegisterPages");
                // The page ID string must match what CheckPageDescription recognises, or the
                // registered page cannot be created.
                config.RegisterClientPage(Localization.LoadString("QUEUE_STATS_PAGE_LABEL"), "QueueStatsPageID", config.GetGeneralPageCategory(), false);
            }
            else
            {
                TraceTopics.QueueStats.note("QueueStatsConfigPlugin.RegisterPages no permission");
            }



        }
    }
}
