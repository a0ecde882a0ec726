/*
 * Registers the "IPA_Workflow.Main" trace topic and exposes its tracer through TraceTopics.Main,
 * which StateData and WorkflowController use to log exceptions.
 */
namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    class TraceMain : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic( "IPA_Workflow.Main" );
        public override int get_handle()
        {
            return hdl;
        }
    }

    static class TraceTopics
    {
        private static TraceMain _Main;

        static TraceTopics()
        {
            _Main = new TraceMain();
            // Runs once, before the first read of Main.
            PELMEDEX.Cafe.Interface.CafeTracing.Init();
        }
        public static TraceMain Main { get { return _Main; } }
    }
}
