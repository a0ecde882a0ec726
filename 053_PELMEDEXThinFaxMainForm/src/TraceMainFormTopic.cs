namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>
	/// The MainForm trace topic of the fax program.
	/// </summary>
	public class TraceMainFormTopic : TopicTracer
	{
		public override int get_handle() { return hdl; }
		public static int hdl = I3Trace.initialize_topic("ThinFax.MainForm");
	}
}
