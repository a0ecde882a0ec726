using PELMEDEX.Integrations.PluginHelpers;

namespace PELMEDEX.Integrations.MSCRMClient
{
    /// <summary>Trace topics of the CRM integration; the default sinks are set up before the first use.</summary>
    static class TraceTopics
    {
        static TraceCRMMainTopic _CRM_Main;
        static TraceCRMAdapterTopic _CRM_Adapter;

        static TraceTopics()
        {
            PELMEDEX.Integrations.PluginHelpers.TraceTopics.Init();
            _CRM_Main = new TraceCRMMainTopic();
            _CRM_Adapter = new TraceCRMAdapterTopic();
        }

        public static TraceCRMMainTopic CRM_Main { get { return _CRM_Main; } }
        public static TraceCRMAdapterTopic CRM_Adapter { get { return _CRM_Adapter; } }
    }
}
