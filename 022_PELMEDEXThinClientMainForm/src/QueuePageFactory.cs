using System;
using PELMEDEX.ThinClient.Desktop;
using Interactions = PELMEDEX.ThinClient.Interactions;

namespace PELMEDEX.ThinClient.MainForm
{
    /// <summary>
    /// Factory class that creates workgroup, user and station queue dock pages.
    /// </summary>
    public class QueuePageFactory : ADockPageFactory
    {
        /// <summary>
        /// Creates a queue page for the description given.
        /// </summary>
        /// <param name="pd">The description of the page.</param>
        /// <returns>The queue dock page or null if the description is not a queue.</returns>
        public override DockPage Create(PageDescription pd)
        {
            // Workgroup, user and station queues share one control, told apart only by the
            // "Category:PageID" label passed in.
            if ((pd.IsWorkgroupQueue) || (pd.IsUserQueue) || (pd.IsStationQueue))
            {
                // The queue control needs the label to be able to ungroup it.
                // All other uses for this will want to pass String.Empty.
				// (EN-254)
                return new Interactions.QueueControl(pd.Category + ":" + pd.PageID, String.Empty);
            }
  
            // Not a queue description, so the next factory is tried.
            return null;
        }
    }
}
