/*
 * Registers a trace topic with I3Trace and shares one tracer for it through TraceTopics, whose
 * static constructor calls Init so the default sinks are set up before first use.
 */
namespace PELMEDEX.ThinClient.PlugIn.Voicemail
{
    public class TraceVoicemailPluginTopic : TopicTracer
    {
        /// <summary>
        /// The handle is fetched once, at type initialization, and reused.
        /// </summary>
        public static int hdl = I3Trace.initialize_topic("VoicemailPlugin");

        public override int get_handle()
        {
            return hdl;
        }
    }

    public static class TraceTopics
    {
        private static bool _Init = false;
        private static TraceVoicemailPluginTopic _VoicemailPlugin = new TraceVoicemailPluginTopic();

        static TraceTopics()
        {
            Init();
        }

        public static void Init()
        {
            // The flag makes repeated Init calls do nothing.
            if (!_Init)
            {
                I3Trace.initialize_default_sinks();
                _Init = true;
            }
        }

        public static TraceVoicemailPluginTopic VoicemailPlugin
        {
            get { return _VoicemailPlugin; }
        }
    }
}
