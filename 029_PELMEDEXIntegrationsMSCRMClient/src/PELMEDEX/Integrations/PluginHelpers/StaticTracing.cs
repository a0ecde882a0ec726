/*
 * Registers a "BasicPlugin" trace topic and the default trace sinks once per process. The topic's
 * handle is taken in a static initializer, and TraceTopics' static constructor creates the topic
 * before it initializes the sinks.
 */
namespace PELMEDEX.Integrations.PluginHelpers
{
    public class TraceBasicPluginTopic : TopicTracer
    {
		/// <summary>
		/// new hides an inherited hdl member. The handle is obtained once per process, when the
		/// class is first used.
		/// </summary>
		public new static int hdl = I3Trace.initialize_topic( "BasicPlugin" );

		override public int get_handle() { return hdl; }
	}

    public static class TraceTopics
    {
        private static bool _Init = false;
        private static TraceBasicPluginTopic _BasicPlugin;

        static TraceTopics()
        {
            _BasicPlugin = new TraceBasicPluginTopic();
            // Runs after the topic is created, so the topic handle exists before the default sinks
            // are set up.
            Init();
        }

        public static void Init()
        {
            // The flag makes later calls to Init do nothing, so the default sinks are set up only
            // once.
            if (!_Init)
            {
                I3Trace.initialize_default_sinks();
                _Init = true;
            }
        }

        public static TraceBasicPluginTopic BasicPlugin
        {
            get { return _BasicPlugin; }
        }
    }
}
