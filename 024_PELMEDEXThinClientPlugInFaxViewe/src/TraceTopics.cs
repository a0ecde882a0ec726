namespace PELMEDEX.ThinClient.PlugIn.FaxViewer
{
    /// <summary>
    /// The plug-in's trace topics; the default sinks are set up on first use.
    /// </summary>
    public static class TraceTopics
    {
        static TraceTopics()
        {
            I3Trace.initialize_default_sinks();
        }

        private static readonly TraceFaxViewerTopic _FaxViewer = new TraceFaxViewerTopic();
        public static TraceFaxViewerTopic FaxViewer { get { return _FaxViewer; } }
    }
}
