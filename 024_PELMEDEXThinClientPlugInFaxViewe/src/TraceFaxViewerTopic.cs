namespace PELMEDEX.ThinClient.PlugIn.FaxViewer
{
    /// <summary>
    /// The fax viewer's trace topic, registered once when the type is first used.
    /// </summary>
    public class TraceFaxViewerTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("FaxViewer");
        public override int get_handle() { return hdl; }
    }
}
