namespace PELMEDEX.Integrations.MSOffice.Base
{
	public partial class ExplorerWrapperCore
	{
		/// <summary>
		/// Wraps an Outlook explorer and hooks its Activate, Close and FolderSwitch events. Event_Setup runs
		/// Timeout milliseconds after the first activation.
		/// </summary>
		public ExplorerWrapperCore(Outlook9.Explorer Exp, int Timeout) : base(Exp)
		{
			using (TraceTopics.OfficeBase.scope("ExplorerWrapperCore.ctor"))
			{
				m_timeout = Timeout;
				m_explorerEvents = Exp as Outlook9.ExplorerEvents_Event;
				if (m_explorerEvents != null)
				{
					m_explorerEvents.Activate += ExpWrap_ExplorerActivated;
					m_explorerEvents.Close += ExpWrap_Close;
					m_explorerEvents.FolderSwitch += ExpWrap_FolderSwitch;
				}
			}
		}

		/// <summary>
		/// Unhooks the explorer events and the pending setup timer; safe to call more than once.
		/// </summary>
		protected void CleanupEvents(bool disposing)
		{
			if (m_explorerEvents != null)
			{
				m_explorerEvents.Activate -= ExpWrap_ExplorerActivated;
				m_explorerEvents.Close -= ExpWrap_Close;
				m_explorerEvents.FolderSwitch -= ExpWrap_FolderSwitch;
				m_explorerEvents = null;
			}
			if (m_setupTimer != null)
			{
				m_setupTimer.TimerExpired -= ExpWrap_Setup;
				m_setupTimer = null;
			}
		}
	}
}
