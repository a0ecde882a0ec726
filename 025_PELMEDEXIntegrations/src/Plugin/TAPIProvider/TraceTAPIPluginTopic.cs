namespace PELMEDEX.Integrations.Plugin.TAPIProvider
{
	/// <summary>
	/// TAPIPluginTopic handles the initialization of a TopicTracer for the CIC Client.
	/// </summary>
	public class TraceTAPIPluginTopic : TopicTracer
	{
		/// <summary>
		/// Registered once when the class is first used, and shared by every instance.
		/// </summary>
		public static int hdl = I3Trace.initialize_topic("TAPI Plugin");

		public override int get_handle()
		{
			return hdl; 
		}
	}
}
