/*
 * One tracer class per soft-phone trace area; each registers its topic name with I3Trace once, in
 * a static field, and returns that handle from get_handle. TraceTopics exposes one shared instance
 * of each and makes sure the default trace sinks are created only once through Init.
 */
namespace PELMEDEX.SIPSoftStation.Desktop
{
    public class TraceApplicationTopic : TopicTracer
    {
        public override int get_handle() { return hdl; }
        /// <summary>
        /// Set during the type's static initialization, so all instances of the class share one
        /// topic handle.
        /// </summary>
        public static int hdl = I3Trace.initialize_topic("SIPSoftPhone.Application");
    }

    public class TraceCallTopic : TopicTracer
    {
        public override int get_handle() { return hdl; }
        public static int hdl = I3Trace.initialize_topic("SIPSoftPhone.Call");
    }

    public class TraceLineTopic : TopicTracer
    {
        public override int get_handle() { return hdl; }
        public static int hdl = I3Trace.initialize_topic("SIPSoftPhone.Line");
    }

    public class TraceProvisionTopic : TopicTracer
    {
        public override int get_handle() { return hdl; }
        public static int hdl = I3Trace.initialize_topic("SIPSoftPhone.Provision");
    }

    public class TraceStationTopic : TopicTracer
    {
        public override int get_handle() { return hdl; }
        public static int hdl = I3Trace.initialize_topic("SIPSoftPhone.Station");
    }

    /// <summary>The soft phone's trace topics; the static constructor makes the default sinks first.</summary>
    public static class TraceTopics
    {
        private static bool _Init = false;
        static TraceTopics() { Init(); }

        public static void Init()
        {
            // _Init makes repeated calls, including the one from the static constructor, skip
            // creating the default sinks again.
            if (!_Init)
            {
                I3Trace.initialize_default_sinks();
                _Init = true;
            }
        }

        public static TraceApplicationTopic Application { get; } = new TraceApplicationTopic();
        public static TraceCallTopic Call { get; } = new TraceCallTopic();
        public static TraceLineTopic Line { get; } = new TraceLineTopic();
        public static TraceProvisionTopic Provision { get; } = new TraceProvisionTopic();
        public static TraceStationTopic Station { get; } = new TraceStationTopic();
    }
}
