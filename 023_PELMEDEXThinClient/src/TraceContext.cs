/*
 * Creates two shared 32-bit trace context attributes, interaction ID and session ID, once in a
 * static constructor and exposes them through read-only properties.
 */
namespace PELMEDEX.ThinClient
{
    /// <summary>
    /// TraceContext contains static, strongly typed wrappers around contexts.
    /// </summary>
    public static class TraceContext
    {
        private static ContextAttribute_UInt32 _InteractionId;

        private static ContextAttribute_UInt32 _SessionId;

        static TraceContext()
        {
            _InteractionId = new ContextAttribute_UInt32("InteractionID", "Interaction ID", "{}");

            _SessionId = new ContextAttribute_UInt32("SessionID", "Session ID", "{}");

            // Reading either property runs this constructor, which also calls TraceTopics.Init so
            // the default trace sinks exist before the attributes are used.
            TraceTopics.Init();
        }

        public static ContextAttribute_UInt32 InteractionId
        {
            get
            {
                return _InteractionId;
            }
        }

        public static ContextAttribute_UInt32 SessionId
        {
            get
            {
                return _SessionId;
            }
        }
    }
}
