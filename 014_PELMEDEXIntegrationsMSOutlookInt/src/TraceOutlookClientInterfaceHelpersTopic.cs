
/*
 * Registers the OutlookClientInterfaceHelpers trace topic once and returns its handle to
 * TopicTracer.
 */
namespace PELMEDEX.Integrations.MSOutlook.Interfaces
{
	public class TraceOutlookClientInterfaceHelpersTopic : TopicTracer
	{
		public static int hdl = I3Trace.initialize_topic("OutlookClientInterfaceHelpers");
		public override int get_handle()
		{
			return hdl;
		}
	}
}
