/*
 * Provides the OcsPlugin trace topic used throughout the plugin. Its handle is registered when the
 * type is first used, and the static constructor also sets up the default sinks.
 */
namespace PELMEDEX.ThinClient.PlugIn.Ocs
{
	public class TraceOcsPluginTopic : TopicTracer {
		// Publish the topic handle.
		public static int hdl = I3Trace.initialize_topic("OcsPlugin");
		public override int get_handle() { return hdl; }
	}

	public static class TraceTopics {
		/// <summary>
		/// Set by Init so that later calls skip sink initialization.
		/// </summary>
		private static bool _Init;
		public static readonly TraceOcsPluginTopic OcsPlugin;

		static TraceTopics() {
			_Init = false;
			OcsPlugin = new TraceOcsPluginTopic();
			Init();
		}

		public static void Init() {
			if (!_Init) {
				I3Trace.initialize_default_sinks();
				_Init = true;
			}
		}
	}
}
