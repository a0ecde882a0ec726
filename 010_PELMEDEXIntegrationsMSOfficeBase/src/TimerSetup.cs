/*
 * A one-shot delay built on a Windows Forms timer. The constructor starts the timer at once; on
 * the first tick the timer is stopped and unhooked, then TimerExpired is raised a single time. A
 * Forms timer ticks through the message loop of the thread that created it, so the handler runs on
 * that thread. Subscribers must attach to TimerExpired before the first tick, as
 * InspectorWrapperCore does right after construction.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace PELMEDEX.Integrations.MSOffice.Base
{
	public class TimerSetup
	{
		public delegate void TimerExpiredDelegate();
		public event TimerExpiredDelegate TimerExpired = null;


		private int				m_timeout = 500; // set timeout to one-half second as default
		private System.Windows.Forms.Timer	m_timer;



		/// <summary>
		/// Values below 1 are clamped to 1 because Timer.Interval accepts only positive values; for
		/// example 0 or -5 becomes 1 ms.
		/// </summary>
		public TimerSetup(int milliseconds)
		{
			if (milliseconds < 1)
			{
				m_timeout = 1;
			}
			else
			{
				m_timeout = milliseconds;
			}
			Initialize();
		}

		/// <summary>
		/// Keeps the default 500 ms timeout.
		/// </summary>
		public TimerSetup()
		{
			Initialize();
		}


		private void Initialize()
		{
            using (ScopeTrace stPOF = TraceTopics.OfficeBase.scope("SetupTimer Initialize"))
            {
                try
                {
                    m_timer = new Timer();
                    TraceTopics.OfficeBase.note("Setting setup timer for {} milliseconds.", new object[] { m_timeout });
                    m_timer.Interval = m_timeout;
                    m_timer.Tick += new EventHandler(TimesUp);
                    m_timer.Start();   
                }
                catch (System.Exception ex)
                {
                    TraceTopics.OfficeBase.exception(ex, "Exception caught in SetupTimer Initialize.");
                }
            }
		}



		/// <summary>
		/// Stops the timer and cleans it up.
		/// </summary>
		private void StopTimer()
		{
            using (ScopeTrace stPOF = TraceTopics.OfficeBase.scope("StopTimer"))
			{
				try
				{
					if (m_timer != null)
					{
						// Removing a new delegate instance works because delegate equality
						// compares the target object and the method.
						m_timer.Tick -= new EventHandler(TimesUp);
						m_timer.Stop();
						m_timer = null;
					}
				}
				catch(System.Exception ex)
				{
					TraceTopics.OfficeBase.exception(ex, "Exception caught in StopTimer");
				}
			}
		}

		private void TimesUp(System.Object sender, System.EventArgs e)
		{
		    // The timer is stopped before subscribers run, so the event is raised once, however
		    // long the handler takes.
		    StopTimer();
		    
		    if (TimerExpired != null)
		    {
		        try
		        {
		            TimerExpired();
		        }
		        catch(System.Exception ex)
		        {
					TraceTopics.OfficeBase.exception(ex, "Exception caught in TimesUp");
		        }
		    }
		}
	}
}
