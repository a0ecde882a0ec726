/*
 * A trace topic whose handle is registered once, when the class is first used.
 */
namespace PELMEDEX.Integrations.Windows.Base
{
    public class TraceIntegrationsBaseTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("IntegrationsWindowsBase");

        public override int get_handle()
        {
            return hdl;
        }
    }
}
