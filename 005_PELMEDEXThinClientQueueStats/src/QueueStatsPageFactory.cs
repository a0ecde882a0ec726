using PELMEDEX.ThinClient.Desktop;



namespace PELMEDEX.ThinClient.QueueStats
{
    public class QueueStatsPageFactory : ADockPageFactory
    {
        /// <summary>
        /// When a DockPage Description is found by the page descriptor resolver to
        /// be a QueueStats Page Description then this method is called. 
        /// </summary>
        public override DockPage Create(PageDescription pageDescription)
        {
            // Returning null for descriptions that are not ours lets the resolver try other
            // factories.
            if (QueueStatsPage.CheckPageDescription(pageDescription))
            {
                // Permission is checked again here because a saved layout can still name this page
                // for a user without access.
                if (QueueStatsPage.HasPermissionsForPage)
                {
                    TraceTopics.QueueStats.note("QueueStatsPageFactory recgonized page description of {}", pageDescription.OriginalDescrption);
                    return new QueueStatsPage();
                }
                else
                {
                    TraceTopics.QueueStats.note("QueueStatsPageFactory recgonized page description of {} but user doesn't have access to it", pageDescription.OriginalDescrption);
                }

            }
            // Null covers both a foreign description and a missing permission; no page is created
            // in either case.
            return null;
        }
    }
}
