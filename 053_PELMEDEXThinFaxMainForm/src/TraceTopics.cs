namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>
	/// Trace topics of the fax program; the default sinks are set up before the first topic is used.
	/// </summary>
	public static class TraceTopics
	{
		private static readonly TraceMainFormTopic _MainForm;

		static TraceTopics()
		{
			I3Trace.initialize_default_sinks();
			_MainForm = new TraceMainFormTopic();
		}

		public static TraceMainFormTopic MainForm { get { return _MainForm; } }
	}
}
