/*
 * Lifecycle hooks for the fax viewer plugin. Initialize and Shutdown only write a status trace and
 * start or stop nothing.
 */
using PELMEDEX.ThinClient.Plugins;

namespace PELMEDEX.ThinClient.PlugIn.FaxViewer
{
    public class FaxViewerTransitioner : APluginTransition
    {
        public FaxViewerTransitioner() { }

        public override void Initialize()
        {
            TraceTopics.FaxViewer.status("FaxViewerTransitioner::Initialize");
        }

        public override void Shutdown()
        {
            TraceTopics.FaxViewer.status("FaxViewerTransitioner::Shutdown");
        }
    }
}
