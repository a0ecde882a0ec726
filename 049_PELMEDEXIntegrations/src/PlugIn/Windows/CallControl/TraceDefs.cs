using PELMEDEX.Integrations.PluginHelpers;

namespace PELMEDEX.Integrations.PlugIn.Windows.CallControl
{
    public class TraceWindowsCallControlPluginTopic : TopicTracer
    {
        /// <summary>
        /// The handle is fetched once per process when the class loads, and all instances share it.
        /// </summary>
        public static int hdl = I3Trace.initialize_topic("WindowsCallControlPlugin");

        //-----------------------------------------------------------------------
        public override int get_handle()
        {
            return hdl;
        }
    }

    /// <summary>
    /// Container for trace topic objects used to assist in debugging.
    /// </summary>
    static class TraceTopics
    {
        static bool _Init = false;
        static TraceWindowsCallControlPluginTopic _WindowsCallControlPlugin = new TraceWindowsCallControlPluginTopic();

        /// <summary>
        /// The static constructor makes sure default sinks exist before any topic is used; the
        /// _Init flag keeps Init from repeating the setup.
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
            // This check has no lock, so two threads calling Init at once could both run the
            // setup.
            if (_Init == false)
            {
                I3Trace.initialize_default_sinks();
                _Init = true;
            }
        }

        /// <summary>
        /// TraceTopic for the Windows CallControl Plugin
        /// </summary>
        public static TraceWindowsCallControlPluginTopic WindowsCallControlPlugin { get { return _WindowsCallControlPlugin; } }
    }

}
