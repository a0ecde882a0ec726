namespace PELMEDEX.ThinFax.Config
{
	/// <summary>The Config trace topic of the fax programs.</summary>
	public class TraceConfigTopic : TopicTracer
	{
		public override int get_handle() { return hdl; }
		public static int hdl = I3Trace.initialize_topic("ThinFax.Config");
	}
}
