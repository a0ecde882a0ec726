/*
 * Registers a RemotingPlugin trace topic and exposes one shared tracer for it, with default sinks
 * set up once through Init.
 */
namespace PELMEDEX.Integrations.RemotingPluginTracing
{
	/// <summary>
	/// Class used to implement all logging in Tracing method bodies.
	/// </summary>
	public class TraceRemotingPluginTopic : TopicTracer
	{
		/// <summary>
		/// The handle is obtained once, at type initialization, and get_handle hands it to
		/// TopicTracer.
		/// </summary>
		public static int hdl = I3Trace.initialize_topic("RemotingPlugin");
		override public int get_handle() { return hdl; }
	}

	public static class TraceTopics
	{
		private static bool _Init = false;
		static TraceTopics()
		{
			Init();
		}
		public static void Init()
		{
			if (!_Init)
			{
				I3Trace.initialize_default_sinks();
				_Init = true;
			}
		}
		/// <summary>
		/// Field initializers run before the static constructor body, so this tracer is created
		/// before Init sets up the sinks.
		/// </summary>
		private static TraceRemotingPluginTopic _RemotingPlugin = new TraceRemotingPluginTopic();
		public static TraceRemotingPluginTopic RemotingPlugin { get { return _RemotingPlugin; } }
	}
}
