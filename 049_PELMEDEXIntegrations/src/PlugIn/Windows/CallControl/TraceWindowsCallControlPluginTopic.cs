/*
 * A trace topic whose handle comes from registering the name WindowsCallControlPlugin once per
 * type.
 */
namespace PELMEDEX.Integrations.PlugIn.Windows.CallControl
{
    public class TraceWindowsCallControlPluginTopic : TopicTracer
    {
        public override int get_handle() { return hdl; }
        public static int hdl = I3Trace.initialize_topic("WindowsCallControlPlugin");
    }
}
