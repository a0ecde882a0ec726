using System.Windows.Forms;

using PELMEDEX.ThinClient.Common;
// using PELMEDEX.ThinClient.Common.Assemblies.EnhancedSubscriptions;  // binds nothing in the tree
// using PELMEDEX.ThinClient.Common.ClientTypes.Subscriptions;  // binds nothing in the tree
// using PELMEDEX.ThinClient.Common.Interactions;  // binds nothing in the tree
using PELMEDEX.ThinClient.Desktop;
// using PELMEDEX.ThinClient.Directory.Source;  // binds nothing in the tree
// using PELMEDEX.ThinClient.History.Controls;  // binds nothing in the tree
using PELMEDEX.ThinClient.Interactions;
// using PELMEDEX.ThinClient.Interactions.Directory;  // binds nothing in the tree

namespace PELMEDEX.ThinClient.PlugIn.History
{
    /// <summary>
    /// This class is the call history's main content area.
    /// </summary>
    public class InteractionHistoryDirectory : DockPage
    {
        #region Constructor

        private InteractionHistoryFilterGrid _historyGrid;

        public InteractionHistoryDirectory()
        {
            Text = Localization.LoadString("CALL_HISTORY_CLIENT_PAGE_LABEL");
            // Description builds a new PageDescription on every read, so this page keeps its own
            // copy.
            PageDescription = Description;
        }

        public override void InitializeControl()
        {
            // The grid is built in InitializeControl, not in the constructor, so _historyGrid
            // stays null until the host calls this method.
            _historyGrid = new InteractionHistoryFilterGrid();
            // Fill docking makes the grid take up the whole page.
            _historyGrid.Dock = DockStyle.Fill;

            Controls.Add(_historyGrid);
        }

        #endregion

        public static PageDescription Description
        {
            get
            {
                // A new instance is returned on each get, so changes to one returned description
                // never show up in later reads.
                PageDescription description = new PageDescription();
                
                if (description != null)
                {
                    // Category and PageID must match the IDs registered in HistoryPlugInConfig so
                    // the page lines up with its settings entry.
                    description.Category = HistoryPlugInConfig.HistoryCategoryID;
                    description.PageID = HistoryPlugInConfig.CallHistoryPageID;
                    description.Label = Localization.LoadString("CALL_HISTORY_CLIENT_PAGE_LABEL");
                }
                else 
                    TraceTopics.InteractionHistory.error("Error creating page description for InteractionHistoryDirectory.");
                
                return description;
            }
        }
    }
}
