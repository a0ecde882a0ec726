namespace PELMEDEX.Integrations.Plugin.TAPIProvider
{
	/// <summary>
	/// TraceTopics class.
	/// Trace Topics are initialized and a single location for access
	/// to all the topics.
	/// </summary>
	public static class TraceTopics
	{
		private static bool _Init;
		private static TraceTAPIPluginTopic _TAPIPlugin;

		static TraceTopics()
		{
			// Set before Init so the default sinks are set up exactly once; calling Init again
			// later does nothing.
			_Init = false;

			_TAPIPlugin = new TraceTAPIPluginTopic();

			Init();
		}

		public static void Init()
		{
			if(!_Init)
			{
				I3Trace.initialize_default_sinks();
				_Init = true;
			}
		}

		#region Topic Accessors
		public static TraceTAPIPluginTopic TAPIPlugin { get { return _TAPIPlugin; } }
		#endregion
	}
}
