namespace PELMEDEX.Voicemail.Player
{
	/// <summary>
	/// Summary description for Topics.
	/// </summary>

	#region TraceVoicemailPlayerTopic

	public class TraceVoicemailPlayerTopic : TopicTracer
	{
		/// <summary>
		/// The handle is taken when the type is first used, before any instance exists, and every
		/// instance shares it.
		/// </summary>
		public static int hdl = I3Trace.initialize_topic("VoicemailPlayer");
		public override int get_handle()
		{
			return hdl;
		}
	    public TraceVoicemailPlayerTopic()
		{
		}
	}
	#endregion

	public static class TraceTopics
	{
		/// <summary>
		/// Store whether or not we have initialized the sinks.
		/// </summary>
		private static bool _Init = false;

		/// <summary>
		/// Static constructor for TraceTopics to initialize sinks.
		/// </summary>
		static TraceTopics() {
			// The topic must exist before Init runs; otherwise a trace call made while the sinks
			// are set up would read a null topic.
			_VoicemailPlayer = new TraceVoicemailPlayerTopic();
			Init();
		}

		/// <summary>
		/// Initializes sinks. This is called by our constructor.
		/// </summary>
		public static void Init() {
			// This flag check is not locked, but the static constructor runs only once, so a
			// second run needs an outside call to Init.
			if (!_Init) {
				I3Trace.initialize_default_sinks();
				
				_Init = true;
			}
		}
		#region Internal Prop:TraceVoicemailPlayer

		/// <summary>
		/// Internal member for TraceVoicemailPlayer.
		/// </summary>
		private static TraceVoicemailPlayerTopic _VoicemailPlayer = null;

		/// <summary>
		/// Gets the current VoicemailPlayer trace topic.
		/// </summary>
		public static TraceVoicemailPlayerTopic VoicemailPlayer {
			get {
				return _VoicemailPlayer;
			}
		}
		#endregion
	}
}
