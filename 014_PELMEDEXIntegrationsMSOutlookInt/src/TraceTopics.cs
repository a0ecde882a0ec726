
/*
 * Holds the one trace topic that InterfaceHelpers logs through and sets up the default trace
 * sinks.
 */
namespace PELMEDEX.Integrations.MSOutlook.Interfaces
{
	public static class TraceTopics
	{
		private static bool _Init = false;
		/// <summary>
		/// Field initializers run first, so the topic object exists before Init sets up sinks.
		/// </summary>
		static TraceTopics() { Init(); }	

		private static TraceOutlookClientInterfaceHelpersTopic _OutlookClientInterfaceHelpers = new TraceOutlookClientInterfaceHelpersTopic();

		public static void Init()
		{
			if(!_Init)
			{
				I3Trace.initialize_default_sinks();
				_Init = true;
			}
		}

		public static TraceOutlookClientInterfaceHelpersTopic OutlookClientInterfaceHelpers
		{
			get{return _OutlookClientInterfaceHelpers;}
		}
    }
}
