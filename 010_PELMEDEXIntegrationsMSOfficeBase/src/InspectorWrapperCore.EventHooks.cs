namespace PELMEDEX.Integrations.MSOffice.Base
{
	public partial class InspectorWrapperCore
	{
		/// <summary>
		/// Wraps an Outlook inspector and hooks its Activate and Close events. Event_Setup runs Timeout
		/// milliseconds after the first activation.
		/// </summary>
		public InspectorWrapperCore(Outlook9.Inspector Insp, int Timeout) : base(Insp)
		{
			using (TraceTopics.OfficeBase.scope("InspectorWrapperCore.ctor"))
			{
				m_timeout = Timeout;
				m_inspectorEvents = Insp as Outlook9.InspectorEvents_Event;
				if (m_inspectorEvents != null)
				{
					m_inspectorEvents.Activate += InsWrap_Activate;
					m_inspectorEvents.Close += InsWrap_Close;
				}
			}
		}

		/// <summary>
		/// Unhooks the inspector events and the pending setup timer; safe to call more than once.
		/// </summary>
		protected void CleanupEvents(bool disposing)
		{
			if (m_inspectorEvents != null)
			{
				m_inspectorEvents.Activate -= InsWrap_Activate;
				m_inspectorEvents.Close -= InsWrap_Close;
				m_inspectorEvents = null;
			}
			if (m_timer != null)
			{
				m_timer.TimerExpired -= InsWrap_Setup;
				m_timer = null;
			}
		}
	}
}
