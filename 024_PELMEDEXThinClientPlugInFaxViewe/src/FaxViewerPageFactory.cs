/*
 * Creates the fax viewer dock page when asked for its page description. For any other description,
 * or when construction throws, it returns null, and a throw is logged.
 */
using System;

using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.PlugIn.FaxViewer;

namespace PELMEDEX.ThinClient.PlugIn.FaxViewer
{
    public class FaxViewerPageFactory : ADockPageFactory
    {
        public override DockPage Create(PageDescription pageDescription)
        {
            using (ScopeTrace t = TraceTopics.FaxViewer.scope("FaxViewerPageFactory::Create"))
            {
                DockPage page = null;
                try
                {
                    if (pageDescription.Equals(FaxViewerViewPage.Description))
                    {
                        TraceTopics.FaxViewer.note("FaxViewerPageFactory recognized page description of {}", pageDescription.PageID);
                        page = new FaxViewerViewPage();
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.FaxViewer.exception(ex, "Exception caught in FaxViewerPageFactory::Create");
                    // page can only be null here, because the assignment is the last step that
                    // could throw.
                    return page;
                }
                return page;
            }
        }
    }
}
