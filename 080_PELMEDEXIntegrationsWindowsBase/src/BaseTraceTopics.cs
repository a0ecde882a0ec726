/*
 * Holds the single trace topic of this assembly. The static constructor sets up the default trace
 * sinks once, on first use, before it creates the topic.
 */
namespace PELMEDEX.Integrations.Windows.Base
{
    /// <summary>The trace topic of the integrations' base.</summary>
    static class BaseTraceTopics
    {
        static TraceIntegrationsBaseTopic s_IntegrationsBase;

        static BaseTraceTopics()
        {
            I3Trace.initialize_default_sinks();
            s_IntegrationsBase = new TraceIntegrationsBaseTopic();
        }

        public static TraceIntegrationsBaseTopic IntegrationsBase { get { return s_IntegrationsBase; } }
    }
}
