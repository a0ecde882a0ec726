using PELMEDEX.Integrations.PluginHelpers;

namespace PELMEDEX.Integrations.MSCRMClient
{
    /// <summary>Trace topic of the CRM adapters (the web-service calls to the CRM server).</summary>
    public class TraceCRMAdapterTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("MSCRMAdapter");

        public override int get_handle()
        {
            return hdl;
        }
    }
}
