/*
 * Provides the plug-in's one shared trace topic. The static constructor creates it and then calls
 * Init, which sets up the default trace sinks only on its first call because of the _Init flag.
 */
namespace PELMEDEX.ThinClient.PlugIn.AutoStatusChanger
{
	public class TraceAutoStatusChangerTopic : TopicTracer
	{
		/// <summary>
		/// Set once, when the type is first used, and returned by get_handle for every call after
		/// that.
		/// </summary>
		public static int hdl = I3Trace.initialize_topic("AutoStatusChanger");
		public override int get_handle() { return hdl; }
	}

	public static class TraceTopics
	{
		private static bool _Init;
		private static TraceAutoStatusChangerTopic _AutoStatusChanger;

		static TraceTopics()
		{
			_Init = false;
			_AutoStatusChanger = new TraceAutoStatusChangerTopic();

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

		public static TraceAutoStatusChangerTopic AutoStatusChanger { get { return _AutoStatusChanger; } }
	}
}
