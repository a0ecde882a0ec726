/*
 * Holds one shared trace topic for the Windows call-control plug-in; the static constructor
 * creates it and then calls Init to set up the default trace sinks.
 */
namespace PELMEDEX.Integrations.PlugIn.Windows.CallControl
{
    public static class TraceTopics
    {
        private static bool _Init;
        private static TraceWindowsCallControlPluginTopic _WindowsCallControlPlugin;
        static TraceTopics()
        {
            _Init = false;
            _WindowsCallControlPlugin = new TraceWindowsCallControlPluginTopic();
            Init();
        }
        public static void Init()
        {
            // The flag makes any later Init call skip sink setup.
            if (!_Init)
            {
                I3Trace.initialize_default_sinks();
                _Init = true;
            }
        }
        public static TraceWindowsCallControlPluginTopic WindowsCallControlPlugin { get { return _WindowsCallControlPlugin; } }
    }

}
