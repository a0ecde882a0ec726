// WARNING: This file is GENERATED USING 'i3trace.pl'.
// ANY CHANGES MADE TO IT WILL BE LOST WHEN IT IS REGENERATED.

namespace PELMEDEX.ThinClient.QueueStats {
	/// <summary>
	/// Registers the QueueStats trace topic once, when the static handle is first initialised.
	/// </summary>
	public class TraceQueueStatsTopic: TopicTracer {
		public override int get_handle() {return hdl;}
		public static int hdl=I3Trace.initialize_topic("QueueStats"); // name of topic to register
	}
	
	/// <summary>
	/// The static constructor makes sure the default trace sinks exist before any topic is used.
	/// </summary>
	public static class TraceTopics {
		private static bool _Init=false;
		static TraceTopics() {
			Init();
		}

		public static void Init() {
			// The flag lets Init be called again without registering sinks twice.
			if(!_Init) {
				I3Trace.initialize_default_sinks();
				_Init=true;
			}
		}
	
		// These are used to get the topic to use when adding trace statements
		private static TraceQueueStatsTopic _QueueStats=new TraceQueueStatsTopic();

		public static TraceQueueStatsTopic QueueStats { get { return _QueueStats;}}
	}
}
