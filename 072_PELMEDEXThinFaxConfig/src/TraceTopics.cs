namespace PELMEDEX.ThinFax.Config
{
	/// <summary>Trace topics of the fax configuration; the default sinks are set up first.</summary>
	internal static class TraceTopics
	{
		private static readonly TraceConfigTopic _Config;
		static TraceTopics() { I3Trace.initialize_default_sinks(); _Config = new TraceConfigTopic(); }
		public static TraceConfigTopic Config { get { return _Config; } }
	}
}
