using PELMEDEX.Integrations.PluginHelpers;

namespace PELMEDEX.Integrations.MSCRMClient
{
    /// <summary>Trace topic of the CRM integration's main code (band, plug-in, settings).</summary>
    public class TraceCRMMainTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("MSCRMClient");

        public override int get_handle()
        {
            return hdl;
        }
    }
}
