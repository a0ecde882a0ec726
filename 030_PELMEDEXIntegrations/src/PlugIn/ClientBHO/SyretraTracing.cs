namespace PELMEDEX.Integrations.PlugIn.ClientBHO
{
	/// <summary>
	/// Wraps one trace topic registered with I3Trace; the handle is fetched once when this class is
	/// first touched.
	/// </summary>
	public class TraceBHOTopic : TopicTracer
	{
		public static int hdl = I3Trace.initialize_topic("Internet Explorer Integration Plugin");

		public override int get_handle()
		{
			return hdl;
		}
	}

	/// <summary>
	/// Contains the static topic trace classes.
	/// </summary>
	public static class TraceTopics
	{
		private static bool _Init = false;
		static private TraceBHOTopic _BHO = new TraceBHOTopic();

		/// <summary>
		/// Static constructor for initializing trace topics.
		/// </summary>
		static TraceTopics()
		{
			Init();
		}

		/// <summary>
		/// Safe to call repeatedly, because the flag makes sink setup run only once. The static
		/// constructor already calls it.
		/// </summary>
		public static void Init()
		{
			if (!_Init)
			{
				I3Trace.initialize_default_sinks();
				_Init = true;
			}
		}

		/// <summary>
		/// Gets the trace topic used by the browser helper object.
		/// </summary>
		public static TraceBHOTopic BHO
		{
			get
			{
				return _BHO;
			}
		}
	}
}
