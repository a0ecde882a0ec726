namespace PELMEDEX.Integrations.PluginHelpers
{
    /// <summary>
    /// Basic plugin helper trace topic object.
    /// </summary>
    public class TraceBasicPluginTopic : TopicTracer
    {
        /// <summary>
        /// Integer handle to the trace device.
        /// </summary>
        public static int hdl = I3Trace.initialize_topic("BasicPlugin");

        //-----------------------------------------------------------------------
        public override int get_handle()
        {
            // Every instance of this topic writes to the single "BasicPlugin" handle.
            return hdl;
        }
    }

    /// <summary>
    /// Container for trace topic objects used to assist in debugging.
    /// </summary>
    public static class TraceTopics
    {
        static bool _Init = false;

        static TraceBasicPluginTopic _BasicPlugin = new TraceBasicPluginTopic();

        /// <summary>
        /// Any access to BasicPlugin first sets up the default sinks through this static
        /// constructor.
        /// </summary>
        static TraceTopics()
        {
            Init();
        }

        /// <summary>
        /// Method to initialize the TraceTopics objects so that their default output sinks are listening.
        /// </summary>
        public static void Init()
        {
            // Init is public and can be called again, but the setup runs only the first time.
            if (_Init == false)
            {
                I3Trace.initialize_default_sinks();
                _Init = true;
            }
        }

        /// <summary>
        /// TraceTopic for the basic plugin helpers
        /// </summary>
        public static TraceBasicPluginTopic BasicPlugin { get { return _BasicPlugin; } }
    }
}
