/*
 * Holds one shared tracer for the IPA_Workspace topic, created together with the Cafe tracing
 * setup the first time TraceTopics is used.
 */
using PELMEDEX.Cafe.Interface;
using PELMEDEX.Cafe.Library;

namespace PELMEDEX.ProcessAutomation.Workspace
{
	class TraceWorkspace : TopicTracer
	{
		public static int hdl = I3Trace.initialize_topic("IPA_Workspace");

		public override int get_handle()
		{
			return hdl;
		}
	}

	static class TraceTopics
	{
		static TraceWorkspace _Workspace;

		static TraceTopics()
		{
			_Workspace = new TraceWorkspace();

			CafeTracing.Init();
		}

		public static TraceWorkspace Workspace { get { return _Workspace; } }
	}
}
