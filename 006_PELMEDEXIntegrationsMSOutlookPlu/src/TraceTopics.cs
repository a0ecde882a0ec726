/*
 * Declares the trace topic for this plugin and a static accessor to it. The topic's handle is
 * obtained once, when TraceContactPopOutlookPluginTopic is initialized. TraceTopics' static
 * constructor sets up the default trace sinks once, behind the _Init flag.
 */
using System.Diagnostics.CodeAnalysis;

namespace PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop
{
    #region Topic Definition Classes

	public class TraceContactPopOutlookPluginTopic : TopicTracer
    {
		/// <summary>
		/// The handle is fetched once during type initialization and returned by get_handle for
		/// every trace call.
		/// </summary>
		public static int hdl = I3Trace.initialize_topic("ContactPopOutlookPlugin");

		#region Interface implementations
		public override int get_handle()
		{
			return hdl;
		}
		#endregion
	}
    #endregion

	public static class TraceTopics
	{
		#region Class Properties and Fields
		private static bool _Init = false;

        [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Required for use with I3Trace functionality")]
		private static TraceContactPopOutlookPluginTopic _ContactPopOutlookPlugin = new TraceContactPopOutlookPluginTopic();
		#endregion

		#region Initialization and Topic Access
		/// <summary>
		/// C# runs the static field initializers before this body, so the topic object exists
		/// before Init sets up the default sinks.
		/// </summary>
		static TraceTopics()
		{
			TraceTopics.Init();
		}

		public static void Init()
		{
			// The flag makes repeated Init calls after the first do nothing.
			if (!_Init)
			{
				I3Trace.initialize_default_sinks();
				_Init = true;
			}
		}

		public static TraceContactPopOutlookPluginTopic ContactPopOutlookPlugin
		{
			get { return _ContactPopOutlookPlugin; }
		}
		#endregion
	}
}
