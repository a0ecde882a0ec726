namespace PELMEDEX.Integrations.GreatPlains
{
    public  class TraceGreatPlainsTopic : TopicTracer
    {
        /// <summary>
        /// The handle is obtained once, when the class is first touched, and every instance returns
        /// the same topic.
        /// </summary>
        public static int hdl = I3Trace.initialize_topic("GreatPlains");
        public override int get_handle()
        {
            return hdl;
        }
    }
    public static class TraceTopics
    {
        //These are our topic tracers. All topics have global scope, and 
        //are very light weight when inactive. We create a topic for components,
        //such as Dialer or LogonForm, as well as topics that describe common aspects of
        //our code such as network traffic, exceptions, and license management.
        //Note that we encourage our developers to be sparing with trace code. 
        //
        //Once you have created a new topic. You must also add it to the static constructor,
        //at either the bottom of this file, or in another file.

        private static bool _Init;

        private static TraceGreatPlainsTopic _GreatPlains;

        /// <summary>
        /// Creating the topic before calling Init ensures the property never returns null once this
        /// class is used.
        /// </summary>
        static TraceTopics()
        {
            _Init = false;
            _GreatPlains = new TraceGreatPlainsTopic();

            Init();
        }
        public static void Init()
        {
            // The flag makes repeated Init calls harmless, so the default sinks are set up only
            // once.
            if (!_Init)
            {
                I3Trace.initialize_default_sinks();
                _Init = true;
            }
        }
        public static TraceGreatPlainsTopic GreatPlains
        {
            get
            {
                return _GreatPlains;
            }
        }
    }
}
