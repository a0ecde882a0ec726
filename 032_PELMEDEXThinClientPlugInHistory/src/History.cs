using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using PELMEDEX.Windows.Forms;
// using PELMEDEX.Windows.Forms.StringFormat;  // binds nothing in the tree
// using PELMEDEX.Interactions;  // binds nothing in the tree
// using PELMEDEX.Interactions.Common;  // binds nothing in the tree
// using PELMEDEX.ClientRules;  // binds nothing in the tree
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Directory;
using PELMEDEX.ThinClient.Plugins;
using PELMEDEX.ThinClient.ClientLib;
// using PELMEDEX.ThinClient.PlugInSocket;  // binds nothing in the tree

namespace PELMEDEX.ThinClient.PlugIn.History
{
	//-------------------------------------------------------------------------
	// PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn : APluginTransition
	//-------------------------------------------------------------------------
    public class HistoryPlugIn : APluginTransition,  IConnManagerCallback, IDisposable
	{		
		//-------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn : APluginTransition::Shutdown
		//-------------------------------------------------------

		public override void Shutdown()
		{
			// Shutdown only flips the shared enabled flag and reuses the same path as Initialize,
			// so unhooking the settings callout and notifying StatusChanged subscribers stay in
			// one place.
			using ( ScopeTrace trcScope = TraceTopics.InteractionHistory.scope( "Shutdown" ) )
			{
				try
				{
					// The flag must be cleared before ProcessStateChange, which reads it to decide
					// whether to hook or unhook.
					s_bEnabled = false;
					ProcessStateChange();

				} // END try
				catch ( System.Exception e )
				{
					TraceTopics.InteractionHistory.exception( e, "Exception caught in shutdown." );
				} // END catch

			} // End scope
		}

		//-------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn : APluginTransition::Initialize
		//-------------------------------------------------------

        public override void Initialize()
        {
			// Exceptions are traced and swallowed here so a failure in this plug-in never escapes
			// into the host client's start-up.
			using ( ScopeTrace trcScope = TraceTopics.InteractionHistory.scope( "Initialize" ) )
			{
				try
				{
					// The flag is static, so every instance and the static template handler see
					// the same enabled state.
					s_bEnabled = true;
					ProcessStateChange();

				} // END try
				catch ( System.Exception e )
				{
					TraceTopics.InteractionHistory.exception( e, "Exception caught in Initialize." );
				} // END catch

			} // End scope
        }

		//-------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn::ProcessStateChange
		//
		// This method should be called whenever our enabled state changes.  
		// If the new state is enabled, we hook the configure from settings
		// callout if it isn't hooked already.  If our new state is disabled
		// we unhook it.  Subscribers to StatusChanged are then notified.
		//
		//-------------------------------------------------------

		private void ProcessStateChange()
		{
			using ( ScopeTrace trcScope = TraceTopics.InteractionHistory.scope( "ProcessStateChange" ) )
			{
				try
				{
					TraceTopics.InteractionHistory.status( "Enabled='{}'", s_bEnabled );
					// The hook runs before StatusChanged fires, so subscribers see PlugInEnabled
					// and the hook state already in agreement.
					ProcessHookConfigureFromSettings( s_bEnabled );

					// The null check covers having no subscribers, since raising an event with
					// none would throw.
					if ( StatusChanged != null )
					{
						StatusChanged();
					}

				} // END try
				catch ( System.Exception e )
				{
					TraceTopics.InteractionHistory.exception( e, "Exception caught in ProcessStateChange." );
				} // END catch

			} // End scope
		}

		//-------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn::ProcessHookConfigureFromSettings
		//
		// This method will either send the delegate to CDA
		// so we'll be a part of the ConfigureFromSettingsComplete
		// callout, or we'll remove the delegate from CDA
		// so we won't be called there.
		//
		//-------------------------------------------------------

		private void ProcessHookConfigureFromSettings( bool EnableIt )
		{
			using ( ScopeTrace trcScope = TraceTopics.InteractionHistory.scope( "ProcessHookConfigureFromSettings" ) )
			{
				try
				{
					// m_bConfigureHooked guards both directions, so calling this twice with the
					// same value neither adds a second handler nor removes one that was never
					// added.
					if ( EnableIt )
					{
						if ( ! m_bConfigureHooked )
						{
							TraceTopics.InteractionHistory.status( "Registering delegate for ConfigureFromSettingsComplete event" );
							ClientDockArea.ConfigureFromSettingsComplete += new ClientDockArea.ConfigureFromSettingsCompleteDelegate( ClientDockArea_ConfigureFromSettingsComplete );

							m_bConfigureHooked = true;
						} // END if its not hooked already
						else
						{
							TraceTopics.InteractionHistory.status( "Already registered for ConfigureFromSettingsComplete event.  Nothing to do." );
						} // END else its hooked already
					} // END if enabling the history addon
					else
					{
						if ( m_bConfigureHooked )
						{
							TraceTopics.InteractionHistory.status( "Unregistering delegate for ConfigureFromSettingsComplete event" );
							// Removal works with a fresh delegate because delegates to the same
							// instance method compare equal.
							ClientDockArea.ConfigureFromSettingsComplete -= new ClientDockArea.ConfigureFromSettingsCompleteDelegate( ClientDockArea_ConfigureFromSettingsComplete );

							m_bConfigureHooked = false;
						} // END if its currently hooked
						else
						{
							TraceTopics.InteractionHistory.status( "Already unregistered for ConfigureFromSettingsComplete event.  Nothing to do." );
						} // END else its not currently hooked
					} // END else disabling the history addon
				} // END try
				catch ( System.Exception e )
				{
					TraceTopics.InteractionHistory.exception( e, "Exception caught hooking / unhooking history delegate for configure from client dock area settings complete callout." );
				} // END catch

			} // End scope
		}

		#region Event Consumers and Global Functions

		//-------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn : IConnManagerCallback::NewConn
		//-------------------------------------------------------

		public void NewConn() { }
		
		//-------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn : IConnManagerCallback::ConnKilled
		//-------------------------------------------------------
		
		public void ConnKilled() { }
		
		//-------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn : IConnManagerCallback::ConnDown
		//-------------------------------------------------------

		public void ConnDown() { }
		
		//-------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn : IConnManagerCallback::ConnUp
		//-------------------------------------------------------
		
		public void ConnUp() { }

		//--------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn : Dispose
		//--------------------------------------------------------
		
		public void Dispose()
		{
			using ( ScopeTrace trcScope = TraceTopics.InteractionHistory.scope( "Dispose" ) )
			{
				try
				{
					ConnManager.Unsubscribe( this );

				} // END try
				catch ( System.Exception e )
				{
					TraceTopics.InteractionHistory.exception( e, "Exception caught in Dispose" );
				} // END catch

			} // End scope
		}

		#endregion // PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn : Event Consumers and Global Functions

        #region Remote Directory

        #region Callout Delegates

		//-------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn::InternalAddClientPageForFirstTimersDelegate
		//-------------------------------------------------------

		private delegate void InternalAddClientPageForFirstTimersDelegate();

		//-------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn::ClientDockArea_ConfigureFromSettingsComplete
		//-------------------------------------------------------

		private void ClientDockArea_ConfigureFromSettingsComplete( ClientDockArea DockArea )
		{
			// No try here; AddClientPageForFirstTimers either marshals or lands in the internal
			// method, which catches its own exceptions.
			using ( ScopeTrace trcScope = TraceTopics.InteractionHistory.scope( "ClientDockArea_ConfigureFromSettingsComplete" ) )
			{
				AddClientPageForFirstTimers();
			} // End scope
		}

		#endregion // PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn : Callout Delegates

		//-------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn::ClientDockAreaTemplate_ClientDockAreaTemplateApplied
		//-------------------------------------------------------

		private static void ClientDockAreaTemplate_ClientDockAreaTemplateApplied( ClientDockAreaTemplate TemplateBeingApplied )
		{
			// Static handler, hooked once by the static constructor, so it runs for template
			// applications even while no instance exists or the plug-in is disabled; the enabled
			// check happens later in InternalAddClientPageForFirstTimers.
			using ( ScopeTrace trcScope = TraceTopics.InteractionHistory.scope( "ClientDockAreaTemplate_ClientDockAreaTemplateApplied" ) )
			{
				try
				{
					TraceTopics.InteractionHistory.status( "A client template has been applied.  Checking connection..." );
					if ( ConnManager.Up )
					{
						TraceTopics.InteractionHistory.status( "Connection is up.  Clearing RunOnceHistory and re-adding ourselves." );

						// Clearing the run-once flag makes the user count as a first timer again,
						// so the history page is re-added to the layout the template just
						// replaced.
						LocalSettings.SetValue( "RunOnceHistory", false );

						TraceTopics.InteractionHistory.status( "Running AddClientPageForFirstTimers() because we're now going to be considered a first timer." );
						AddClientPageForFirstTimers();
					} // END if connection is up
					else
					{
						TraceTopics.InteractionHistory.status( "Not attempting to re-add the history page since the connection is down." );
					} // END else connection is down
				} // END try
				catch ( System.Exception e )
				{
					TraceTopics.InteractionHistory.exception( e, "Exception caught in ClientDockAreaTemplate_ClientDockAreaTemplateApplied" );
				} // END catch
			} // End scope
		}

        #endregion // PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn : Remote Directory

		#region Public Interface

		//-------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn::AddClientPageForFirstTimers
		//-------------------------------------------------------

		private static void AddClientPageForFirstTimers()
		{
			// Both the settings callout and the template event may arrive off the UI thread, and
			// dock areas must be changed on the thread that owns the main form.
			if ( PrimeForm.Form.InvokeRequired )
			{
				TraceTopics.InteractionHistory.status( "AddClientPageForFirstTimers (invoke)" );
				InternalAddClientPageForFirstTimersDelegate d = new InternalAddClientPageForFirstTimersDelegate( AddClientPageForFirstTimers );

				// BeginInvoke queues the call and returns at once, so the caller never blocks on
				// the UI thread; the queued call re-enters this method and then takes the else
				// branch.
				PrimeForm.Form.BeginInvoke( d );
			}
			else
			{
				using ( ScopeTrace trcScope = TraceTopics.InteractionHistory.scope( "AddClientPageForFirstTimers" ) )
				{
					InternalAddClientPageForFirstTimers();
				} // End scope
			} // End if it doesn't require invocation
		}

		//-------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn::InternalAddClientPageForFirstTimers
		//-------------------------------------------------------

		private static void InternalAddClientPageForFirstTimers()
		{
			using ( ScopeTrace trcScope = TraceTopics.InteractionHistory.scope( "InternalAddClientPageForFirstTimers" ) )
			{
				try
				{
					// The flag is checked here rather than by the callers, because a queued
					// BeginInvoke call can run after Shutdown has disabled the plug-in.
					if ( s_bEnabled )
					{
						if ( ! LocalSettings.GetValue( "RunOnceHistory", false ) )
						{
							TraceTopics.InteractionHistory.note( "History first time for this user!  Adding history page to top dock zone." );

							// The flag is set before the page is added, so a failure below is only
							// traced and is not retried on later runs; the user must add the page
							// by hand.
							LocalSettings.SetValue( "RunOnceHistory", true );

							// Ensure the class initializer gets run since we are in a new application domain and might not have received client settings.
							PageDescription pdHistory = InteractionHistoryDirectory.Description;

							try
							{
								bool bDockAreaChanged = false;

								TraceTopics.InteractionHistory.status( "Making sure the Call History page is visible in the client." );
								// bDockAreaChanged stays false when the page was already visible,
								// and then nothing is saved.
								bool bEnsureSucceeded = ClientDockArea.EnsureClientPageVisibleInDockAreas( InteractionHistoryDirectory.Description, null, ref bDockAreaChanged );

								TraceTopics.InteractionHistory.status( "EnsureClientPageVisibleInDockAreas returned {}.", bEnsureSucceeded );
								if ( bEnsureSucceeded )
								{
									if ( bDockAreaChanged )
									{
										TraceTopics.InteractionHistory.status( "Saving the client dock area configuration because the call history page was added." );
										// Only the first dock area is saved, matching the top dock
										// zone named in the trace above.
										ClientDockArea DockAreaTop = ClientDockArea.DockAreas.Item(0);

										DockAreaTop.SaveSettings();
									} // END if the dock area was modified
								} // END if ensure succeeded
								else
								{ // don't throw in production, but flag as an exception.  an ensure failure means that we didn't process an entire template at one point.
									// Thrown only to reach the catch below, which traces it;
									// nothing propagates out of this method.
									throw new Exception( "Failure running ClientDockArea.EnsureClientPageVisibleInDockAreas in the call history plug-in" );
								} // END else ensure failed
							} // END try
							catch ( System.Exception e )
							{
								TraceTopics.InteractionHistory.exception( e, "Unable to ensure Call History page exists in client dock area.  If it's not visible, the user can manually add the page in the client." );
							} // END catch
						} // END if first time for this user
					} // END if we're enabled
					else
					{
						TraceTopics.InteractionHistory.note( "Nothing to do.  Plug-in is not enabled or connection is down." );
					} // END else not enabled or connection is down
				} // END try
				catch ( System.Exception e )
				{
					TraceTopics.InteractionHistory.exception( e, "Exception caught in InternalAddClientPageForFirstTimers" );
				} // END catch

			} // End scope
		}

		//--------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn : PlugInEnabledStatusChanged::StatusChanged
		// 
		//--------------------------------------------------------

		public delegate void PlugInEnabledStatusChanged();
		/// <summary>
		/// Static, so subscribers hear about the state change from any instance without holding a
		/// reference to one.
		/// </summary>
		public static event PlugInEnabledStatusChanged StatusChanged;

		//--------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn : MessageBoxTitle::get
		//--------------------------------------------------------

		public static string MessageBoxTitle
		{
			get
			{
				// Lazily loaded and cached; an empty value, including the initial String.Empty,
				// triggers a reload, so a missing resource is retried until the fallback is
				// stored.
				if ( ( s_messageBoxTitle == null ) || ( s_messageBoxTitle.Length == 0 ) )
				{
					s_messageBoxTitle = PlugIn.History.Localization.LoadString( "CALL_HISTORY_CLIENT_PAGE_LABEL" );
					if ( ( s_messageBoxTitle == null ) || ( s_messageBoxTitle.Length == 0 ) )
					{
						// Fallback for a missing or empty resource, so the title is never null or
						// empty.
						s_messageBoxTitle = "History";
					} // End if still empty
				} // End if its not there

				return s_messageBoxTitle;
			} // End get
		} // End MessageBoxTitle property
		#endregion // PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn : Public Interface

		//--------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn : PlugInEnabled::get
		// 
		//--------------------------------------------------------

		public static bool PlugInEnabled
		{
			get { return s_bEnabled; }
		}

		#region Private Variables

		//--------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn : HistoryPlugIn
		// 
		//--------------------------------------------------------
		static HistoryPlugIn()
		{
			// Runs once per application domain, so the template handler is registered only once no
			// matter how many instances are created.
			ClientDockAreaTemplate.ClientDockAreaTemplateApplied += new ClientDockAreaTemplate.ClientDockAreaTemplateAppliedDelegate( ClientDockAreaTemplate_ClientDockAreaTemplateApplied );
		}

		//--------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn : HistoryPlugIn
		// 
		//--------------------------------------------------------
		public HistoryPlugIn()
		{
			// Every instance subscribes here and unsubscribes only in Dispose, so an instance that
			// is never disposed stays subscribed.
			ConnManager.Subscribe( this );
		}

		private static bool s_bEnabled = false;

		/// <summary>
		/// Per instance while s_bEnabled is static, so each instance tracks only its own handler
		/// registration.
		/// </summary>
		private bool m_bConfigureHooked;

		private static System.Collections.ArrayList s_HistoryPages = new System.Collections.ArrayList();			
		private static string s_messageBoxTitle = String.Empty;
		#endregion // PELMEDEX.ThinClient.PlugIn.History::HistoryPlugIn : Private Variables
	}

	internal class ContactDirectoryComparer : IComparer 
	{
		public int Compare( Object x, Object y ) 
		{
			// Orders by display name using String.Compare with current-culture rules; both
			// arguments must be ContactDirectory objects or the cast throws.
			return String.Compare( ( (PELMEDEX.IceLib.Directories.ContactDirectory)x ).Metadata.DisplayName, ( (PELMEDEX.IceLib.Directories.ContactDirectory)y ).Metadata.DisplayName );
		}
	}
}
