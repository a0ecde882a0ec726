/*
 * Wraps an Office CommandBars object and calls the overridable Event_Setup hook whenever its
 * TimerSetup raises TimerExpired; subclasses place their toolbar setup there.
 */
using System;
using Microsoft.Office.Core;


namespace PELMEDEX.Integrations.MSOffice.Base
{
	public class CmdBarAppWrapperCore : Disp_CommandBars
	{

		private TimerSetup m_setupTimer;
		private int m_timeout = 500;

		public CmdBarAppWrapperCore(object CmdBars, int SetupTimerMS) : base(CmdBars)
		{
			using ( TraceTopics.OfficeBase.scope( "CmdBarAppWrapperCore ctor" ) )
			{
				try
				{
					m_timeout = SetupTimerMS;

					m_setupTimer = new TimerSetup();
					m_setupTimer.TimerExpired += new TimerSetup.TimerExpiredDelegate( CBWrap_Setup );
				}
				catch (Exception e)
				{
					TraceTopics.OfficeBase.exception( e, "Exception caught in CmdBarWrapper ctor" );
				}
			}
		}


		/// <summary>
		/// Catches and traces exceptions from the override so they do not propagate to whatever
		/// raised the timer event.
		/// </summary>
		private void CBWrap_Setup()
		{
			using ( TraceTopics.OfficeBase.scope( "CBWrap_Setup" ) )
			{
				try
				{
					Event_Setup();
				}
				catch( Exception e )
				{
					TraceTopics.OfficeBase.exception( e,"Exception caught calling Event_Setup" );
				}
			}
		}

		protected virtual void Event_Setup()
		{
		}
	} // end class
}
