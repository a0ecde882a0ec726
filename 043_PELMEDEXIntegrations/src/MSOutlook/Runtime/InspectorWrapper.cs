/*
 * Wraps an Outlook inspector; when it closes, the base close handling runs, OCRuntime is told to
 * drop this wrapper, and only then is the wrapper disposed.
 */
using PELMEDEX.Integrations.MSOffice.Base;

namespace PELMEDEX.Integrations.MSOutlook.Runtime
{
	internal class InspectorWrapper : PELMEDEX.Integrations.MSOffice.Base.InspectorWrapperCore
	{
		public InspectorWrapper(Outlook9.Inspector Insp) : base(Insp, 200)
		{
			using (TraceTopics.OutlookInteractionClient.scope("InspectorWrapper ctor"))
			{
			}
		}

		/// <summary>
		/// Callback function for when the inspector closes
		/// </summary>
		public override void Event_InspectorClose()
		{
			using (TraceTopics.OutlookInteractionClient.scope("Event_InspectorClose"))
			{
				base.Event_InspectorClose();

				OCRuntime.InspectorRemoved(this);

				// Dispose comes last, after OCRuntime has already removed this wrapper.
				this.Dispose();
			}
		}
	}
}
