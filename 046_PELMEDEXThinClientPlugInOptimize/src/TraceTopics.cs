/*
 * Provides the InteractionOptimizer trace topic used by the plug-in's logging. The topic handle is
 * registered once in a static field, and the TraceTopics static constructor creates the shared
 * tracer and initializes the default sinks before first use.
 */
namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public class TraceInteractionOptimizerTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("InteractionOptimizer");
         
        public override int get_handle()
        {
            return TraceInteractionOptimizerTopic.hdl;
        }
    }

    public static class TraceTopics
    {
        static bool _Init = false;
        static TraceInteractionOptimizerTopic _InteractionOptimizer;

        static TraceTopics()
        {
            _InteractionOptimizer = new TraceInteractionOptimizerTopic();
            Init();
        }

        public static void Init()
        {
            // The flag keeps repeated Init calls from initializing the sinks twice.
            if (false == _Init)
            {
                I3Trace.initialize_default_sinks();
                _Init = true;

            }
        }

        #region Properties

        /// <summary>
        /// Topic tracer for Interaction Optimizer.
        /// </summary>
        public static TraceInteractionOptimizerTopic InteractionOptimizer
        {
            get
            {
                return _InteractionOptimizer;
            }
        }

        #endregion
    }
}
