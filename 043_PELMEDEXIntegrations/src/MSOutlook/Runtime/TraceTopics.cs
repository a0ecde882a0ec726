/*
 * Defines the trace topics this integration writes to and gives them one static access point. Each
 * topic class registers its name with I3Trace when its static handle field is initialized, and
 * returns that handle from its get_handle override. TraceTopics creates one object of each topic
 * class. Its static constructor, or an explicit Init call, sets up the default trace sinks once.
 */
namespace PELMEDEX.Integrations.MSOutlook.Runtime
{
    public class TraceCallHistoryTopic : TopicTracer 
    {
        /// <summary>
        /// The field is static, so each topic is registered once per class rather than once per
        /// object.
        /// </summary>
        public static int hdl = I3Trace.initialize_topic("CallHistory");
        public override int get_handle() { return hdl; }
    }

    public class TraceClipboardHelperTopic : TopicTracer 
    {
        public static int hdl = I3Trace.initialize_topic("ClipboardHelper");
        public override int get_handle() { return hdl; }
    }

    public class TraceOutlookInteractionClientConfigTopic : TopicTracer 
    {
        public static int hdl = I3Trace.initialize_topic("OutlookInteractionClientConfig");
        public override int get_handle() { return hdl; }
    }

    public class TraceOutlookClientConfigSettingsTopic : TopicTracer 
    {
        public static int hdl = I3Trace.initialize_topic("OutlookClientConfigSettings");
        public override int get_handle() { return hdl; }
    }

    public class TraceLocalizationTopic : TopicTracer 
    {
        public static int hdl = I3Trace.initialize_topic("Localization");
        public override int get_handle() { return hdl; }
    }

    public class TraceOutlookInteractionClientTopic : TopicTracer 
    {
        public static int hdl = I3Trace.initialize_topic("OutlookInteractionClient");
        public override int get_handle() { return hdl; }
    }

    public static class TraceTopics
    {
        /// <summary>
        /// Once this is true, later Init calls skip sink setup.
        /// </summary>
        private static bool _Init = false;
        private static TraceCallHistoryTopic _CallHistory = new TraceCallHistoryTopic();
        private static TraceClipboardHelperTopic _ClipboardHelper = new TraceClipboardHelperTopic();
        private static TraceOutlookInteractionClientConfigTopic _OutlookInteractionClientConfig = new TraceOutlookInteractionClientConfigTopic();
        private static TraceOutlookClientConfigSettingsTopic _OutlookClientConfigSettings = new TraceOutlookClientConfigSettingsTopic();
        private static TraceLocalizationTopic _Localization = new TraceLocalizationTopic();
        private static TraceOutlookInteractionClientTopic _OutlookInteractionClient = new TraceOutlookInteractionClientTopic();
        
        /// <summary>
        /// Static field initializers run before this body, so the six topic objects already exist
        /// when Init sets up the default sinks.
        /// </summary>
        static TraceTopics()
        {
            Init();
        }

        /// <summary>
        /// The static constructor runs before any static member is used, so it has already called
        /// this. An explicit call therefore finds _Init true and does nothing.
        /// </summary>
        public static void Init()
        {
            if (_Init == false) 
            {
                I3Trace.initialize_default_sinks();

                _Init = true;
            }
        }

        /// <summary>
        /// Each property returns the object created when the type was initialized, so all code
        /// using these properties shares one tracer per topic.
        /// </summary>
        public static TraceCallHistoryTopic CallHistory
        {
            get
            {
                return _CallHistory;
            }
        }

        public static TraceClipboardHelperTopic ClipboardHelper
        {
            get
            {
                return _ClipboardHelper;
            }
        }

        public static TraceOutlookInteractionClientConfigTopic OutlookInteractionClientConfig
        {
            get
            {
                return _OutlookInteractionClientConfig;
            }
        }

        public static TraceOutlookClientConfigSettingsTopic OutlookClientConfigSettings
        {
            get
            {
                return _OutlookClientConfigSettings;
            }
        }

        public static TraceLocalizationTopic Localization
        {
            get
            {
                return _Localization;
            }
        }

        public static TraceOutlookInteractionClientTopic OutlookInteractionClient
        {
            get
            {
                return _OutlookInteractionClient;
            }
        }
    }
}
