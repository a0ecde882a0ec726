using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PELMEDEX.Integrations.MSOffice.Base
{
	public partial class InspectorWrapperCore : Disp_Inspector, IDisposable
	{
		private Outlook9.InspectorEvents_Event m_inspectorEvents = null;

		/// <summary>
		/// Kept in a field so the pending one-shot timer stays referenced until it fires.
		/// </summary>
		private TimerSetup	m_timer;
		private bool		m_bInitialized = false;
		private int			m_timeout = 500; // set setup timeout to one-half second as default


		#region Abstract and Virtual methods


		/// <summary>
		/// Opportunity for derived InspectorWrapper classes to get called when an inspector is activated.
		/// This is an appropriate place to put Toolbar association - in the Event_ActivateWithHighPriority event handler in InspectorWrapperCore
		/// </summary>
		public virtual void Event_InspectorActivated() {}

		/// <summary>
		/// Opportunity for derived InspectorWrapper classes to get called when an inspector is closed.
		/// </summary>
		public virtual void Event_InspectorClose() {}

		/// <summary>
		/// Opportunity for derived InspectorWrapper classes to get called when an inspector is set up.
		/// </summary>
		protected virtual void Event_Setup() {}



		#endregion


		#region Constructors/Destructors


		~InspectorWrapperCore()
		{
			Dispose(false);
		}


		#endregion


		#region Operations


		/// <summary>
		/// This method provides an option to manually fire the InsWrap_Activate event handler.  Use sparingly!  Prefer the AddressBook configuration
		/// and context handling methods.  In some cases you may need to firewall activate when you have some complicated message box processing going
		/// on or if you are launching a lot of stuff.  This may help control some timing issues.
		/// <para>IMPORTANT: The recommended use of this operation is to register an event handler
		/// to the Inspector.Activate method, and then fire this method when the inspector activaes.  DON'T assume that just because an inspector
		/// activates it is ready to do stuff - INFACT, DON'T USE THIS AT ALL DURING STARTUP!!  Make it only available to scripters for workarounds!  
		/// Make this explicit in your documentation.</para>
		/// </summary>
		public void FireActivateEvent()
		{
			using (TraceTopics.OfficeBase.scope("FireActivateEvent"))
			{
				InsWrap_Activate();
			}
		}

		#endregion


		#region Event Handlers


		/// <summary>
		/// Sets up the three-part configuration (toolbar setup, managed dialog and address book, and repeating
		/// inspector context)
		/// </summary>
		private void InsWrap_Activate()
		{
            using (ScopeTrace stPOF = TraceTopics.OfficeBase.scope("InsWrap_Activate"))
			{
				// This is problematic for UEs multimodal message functionality.  Be sure to manually set bInitialized to false if you are handling
				// reactivation based on your own criteria.
				// reactivation (such as achieveing a complete new context)
				if (m_bInitialized == false)
				{
					try
					{
                        TraceTopics.OfficeBase.note("Inspector has not been initialized yet.  Starting setup timer");
						// Event_Setup runs about m_timeout ms (default 500) after the first
						// activation, not straight away.
						m_timer = new TimerSetup(m_timeout);
						m_timer.TimerExpired += new TimerSetup.TimerExpiredDelegate(InsWrap_Setup);
						// Set only after the timer has been created and hooked, so if that throws,
						// the next activation tries again.
						m_bInitialized = true;
					}
					catch(System.Exception ex)
					{
						TraceTopics.OfficeBase.exception(ex, "Exception caught in inspector activate delegate.");
					}
				}

				// Allow our derived InspectorWrapper class to actually do somethign when this event fires.
				// This is appropriate for putting Toolbar disassociation / association in here.
				try
				{
					// Runs on every activation, including the first, and before the delayed setup
					// has happened.
					Event_InspectorActivated();
				}
				catch(System.Exception ex)
				{
					TraceTopics.OfficeBase.exception(ex, "Exception caught calling Event_InspectorActivated");
				}
			}
		}


		private void InsWrap_Setup()
		{
            using (ScopeTrace stPOF = TraceTopics.OfficeBase.scope("InsWrap_Setup"))
			{
				try
				{
					Event_Setup();
				}
				catch(System.Exception ex)
				{
					TraceTopics.OfficeBase.exception(ex, "Exception caught calling Event_Setup");
				}
			}
		}

		/// <summary>
		/// Handles cleanup of event registrations and timer delegates.
		/// </summary>
		private void InsWrap_Close()
		{
            using (ScopeTrace stPOF = TraceTopics.OfficeBase.scope("InsWrap_Close"))
			{
				// Event registrations are cleaned up before subclasses are told about the close.
				CleanupEvents(true);

				TraceTopics.OfficeBase.note("Firing Event_InspectorClose");
				try
				{
					Event_InspectorClose();
				}
				catch(System.Exception ex)
				{
					TraceTopics.OfficeBase.exception(ex, "Exception caught calling Event_InspectorClose");
				}
			}
		}


		#endregion


		#region IDispose Implementation and Destructors


		/// <summary>
		/// Disposes of object resources.
		/// </summary>
		public override void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		/// <summary>
		/// Overloaded method for IDisposable pattern.  Does disposal work.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Both disposal paths, the finaliser and Dispose(), end up here; from the finaliser
			// disposing is false.
			base.Dispose(disposing);
			
			CleanupEvents(disposing);
		}


		#endregion
	}
}
