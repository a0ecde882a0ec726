/*
 * Provides two named trace topics as shared static instances and sets up the tracing library's
 * default sinks once, before either topic is used. Each topic class registers its name to get a
 * handle when the class is initialized, and get_handle returns that handle for every instance.
 */
namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	using I3 = I3Trace;

	public static class TraceTopics
	{
		//
		// Topics
		//
		static public TraceTrackerPluginTopic TrackerPlugin { get { return _TrackerPlugin; } }
		static public TraceTrackerWizardsTopic TrackerWizards { get { return _TrackerWizards; } }

		static TraceTopics()
		{
			Init();
		}

		public static void Init()
		{
			// The flag makes later calls to this public method do nothing once the sinks have been
			// initialized.
			if (!_Init)
			{
				I3.initialize_default_sinks();
				_Init = true;
			}
		}

		// Private
		private static bool _Init = false;
		private static TraceTrackerPluginTopic _TrackerPlugin = new TraceTrackerPluginTopic();
		private static TraceTrackerWizardsTopic _TrackerWizards = new TraceTrackerWizardsTopic();
	}

	#region Topics

	public class TraceTrackerPluginTopic : TopicTracer
	{
		public override int get_handle() { return TraceTrackerPluginTopic.hdl; }
		static public int hdl = I3.initialize_topic( "TrackerPlugin" );
	}

	public class TraceTrackerWizardsTopic : TopicTracer
	{
		public override int get_handle() { return TraceTrackerWizardsTopic.hdl; }
		static public int hdl = I3.initialize_topic( "TrackerWizards" );
	}

	#endregion
}
