
/*
 * Holds the trace topics this assembly logs to as static properties on TraceTopics, and sets up
 * the default trace sinks once. Each topic class registers its name with I3Trace in a static field
 * and returns that handle from get_handle.
 */
namespace PELMEDEX.Integrations.MSOffice.Base
{
    public static class TraceTopics
    {
        /// <summary>
        /// Field initializers, including the three topic objects, run before this body, so the
        /// sinks are set up after those objects exist.
        /// </summary>
        static TraceTopics()
        {
            Init();
        }

        public static void Init()
        {
            // After the first call the flag is set, so later calls do nothing.
            if (_Init == false)
            {
                I3Trace.initialize_default_sinks();
                _Init = true;
            }
        }

        private static bool _Init = false;


        private static TraceClipboardHelperTopic _ClipboardHelper = new TraceClipboardHelperTopic();
        public static TraceClipboardHelperTopic ClipboardHelper
        {
            get { return _ClipboardHelper; }
        }

        private static TraceImageProcessingTopic _ImageProcessing = new TraceImageProcessingTopic();
        public static TraceImageProcessingTopic ImageProcessing
        {
            get { return _ImageProcessing; }
        }

        private static TraceOfficeBaseTopic _OfficeBase = new TraceOfficeBaseTopic();
        public static TraceOfficeBaseTopic OfficeBase
        {
            get { return _OfficeBase; }
        }
    }

    public class TraceClipboardHelperTopic : TopicTracer
    {
        /// <summary>
        /// The handle is obtained once per type, when that type's static fields are initialized.
        /// </summary>
        public static int hdl = I3Trace.initialize_topic("ClipboardHelper");
        public override int get_handle() { return hdl; }
    }
    public class TraceImageProcessingTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("ImageProcessing");
        public override int get_handle() { return hdl; }
    }
    public class TraceOfficeBaseTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("OfficeBase");
        public override int get_handle() { return hdl; }
    }
}
