/*
 * Maps a requested page description to a dock page for the optimizer plug-in. Only the
 * agent-schedule description produces a page; any other description, and any exception, yields
 * null.
 */
#region Using Directives

using System;

using PELMEDEX.ThinClient.Desktop;

#endregion

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public class OptimizerPageFactory : ADockPageFactory
    {
        #region IPageFactory Members

        public override DockPage Create( PageDescription pd )
        {
            DockPage returnThis = null;

            using (TraceTopics.InteractionOptimizer.scope("OptimizerPageFactory::Create"))
            {
                // Check against each PageDescription, if there is a match, return the corresponding DockPage
                try
                {
                    // A null pd throws NullReferenceException here, and that exception, like one
                    // from the page constructor, is caught and logged, so Create returns null
                    // instead of throwing.
                    if ( pd.Equals( OptimizerAgentSchedule.Description ) )
                    {
                        TraceTopics.InteractionOptimizer.note( "Creating user schedule page.  Found a PageDescription match for Page Description ( Category='{}', PageID='{}' )", pd.Category, pd.PageID );
                        returnThis = new OptimizerAgentSchedule();
                    }
                }
                catch (Exception err)
                {
                    TraceTopics.InteractionOptimizer.exception(err, "Exception caught in OptimizerPageFactory.Create");
                }
            }

            // The result stays null unless the description matched and construction succeeded.
            return returnThis;
        }


        #endregion
    }
}
