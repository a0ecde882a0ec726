/*
 * Fans out call-control events from one CallControlBase to any number of registered
 * ICallControlImpl handlers through a single shared instance. Initialize creates the base with
 * this object as its handler, and AddCallControlCallback depends on that. Login, caller-ID,
 * visibility and button-state events are queued with BeginInvoke onto BasePrimeForm's thread, then
 * delivered to a snapshot of the handler list. PopInteraction instead runs on the calling thread
 * and stops at the first handler that accepts. A handler's exception is traced and does not stop
 * delivery to the others.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace PELMEDEX.Integrations.MSOffice.Base
{
	public class CallControlMultiBase : ICallControlImpl, IDisposable
	{
		/// <summary>
		/// Created by the first call to Instance or CallControlBaseInstance; Dispose and Shutdown
		/// leave it in place.
		/// </summary>
		private static CallControlMultiBase s_instance = null;
		/// <summary>
		/// Each UpdateButtonState sets this before queuing work, and queued work clears it on
		/// entry. A delivery that finds it set again stops early and leaves the newer queued update
		/// to finish.
		/// </summary>
		public static bool ButtonStateUpdatesPending = false;

		/// <summary>
		/// Every call returns the same object, but the object is not ready until Initialize is
		/// called.
		/// </summary>
		public static CallControlMultiBase Instance()
		{
			if ( s_instance == null )
			{
				s_instance = new CallControlMultiBase();
			}

			return s_instance;
		}

		public static CallControlBase CallControlBaseInstance
		{
			get
			{
				if ( s_instance == null )
				{
					CallControlMultiBase.Instance();  // prime it if it isn't known
				}

				return s_instance.m_callControl;
			}
		}

		/// <summary>
		/// Guarded by locking the list itself. Duplicates are allowed, and each Remove drops only
		/// one entry.
		/// </summary>
		private System.Collections.ArrayList m_callbacks = new System.Collections.ArrayList();
		private CallControlBase m_callControl = null;

		/// <summary>
		/// These match the Internal methods' signatures, so BeginInvoke can hand the boxed argument
		/// array to them on the form's thread.
		/// </summary>
		private delegate void UpdateButtonStateDelegate(ButtonStateParams p_Params);
		private delegate void UpdateCallerIDDelegate(string p_RemoteID, string p_RemoteName);
		private delegate void UpdateLoginInfoDelegate(bool p_Connected, PELMEDEX.ThinClient.ClientLib.Session p_Session);
		private delegate void UpdateButtonVisibilityDelegate(int p_Capabilities);

		// we cache this for speed and to be able to keep using it after Dispose is called.
		private string s_appName = "";



		private CallControlMultiBase()
		{
		}
		#region Shutdown

		public void Shutdown()
		{
			using ( ScopeTrace s = TraceTopics.OfficeBase.scope("CallControlMultiBase::Shutdown") )
			{
				if ( m_callControl != null )
				{
					try
					{
						CallControlBase cb = m_callControl;
						// Cleared before Dispose, so this object no longer hands the instance out
						// even if Dispose throws.
						m_callControl = null;
						cb.Dispose();
					}
					catch ( Exception e )
					{
						TraceTopics.OfficeBase.exception( e, "Exception caught shutting down call control multi-base." );
					}
					m_callControl = null;
				}
				else
				{
					TraceTopics.OfficeBase.note( "No CallControlBase to dispose." );
				}
			}
		}
		#endregion

		#region "Initialize Callers..."
		/// <summary>
		/// Returns true only when this call creates the base. A call while one exists returns
		/// false, and so does a constructor failure, which is traced.
		/// </summary>
		public bool Initialize()
		{
			bool retVal = false;

			if ( m_callControl == null )
			{
				try
				{
					// Because this object is the handler, every event of the base comes back
					// through the fan-out methods below.
					m_callControl = new CallControlBase( this as ICallControlImpl );
					retVal = true;
				}
				catch ( Exception e )
				{
					TraceTopics.OfficeBase.exception( e, "Exception caught initializing call control multi-base." );
				}
			}

			return retVal;
		}

		public bool AddCallControlCallback( ICallControlImpl CallCtrl )
		{
			if ( CallCtrl != null )
			{
				lock ( m_callbacks )
				{
					m_callbacks.Add( CallCtrl );
				}
				// This dereferences m_callControl, so Initialize must have succeeded first. The
				// repaint also runs when the handler was already registered.
				m_callControl.PerformAction( CallControlBase.CommandUpdateToolbar );  // make sure we repaint after we init...
				return true;
			}

			return false;
		}

		public bool RemoveCallControlCallback( ICallControlImpl CallCtrl )
		{
			lock ( m_callbacks )
			{
				if ( m_callbacks.Contains( CallCtrl ) )
				{
					m_callbacks.Remove( CallCtrl );
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the local working copy of the m_Callbacks array.
		/// This works by returning a cloned copy of the array list, so all callees
		/// get the same list when it is called.
		/// </summary>
		private ArrayList Callbacks
		{
			get
			{
				ArrayList al = null;
				using ( TraceTopics.OfficeBase.scope( "Callbacks (get) - returning clone" ) )
				{
					lock ( m_callbacks )
					{
						// The copy is shallow: handlers are shared, but adds and removes made
						// during a fan-out only change the original list.
						al = m_callbacks.Clone() as ArrayList;
					}
				}

				return al;
			}
		}
		#endregion

		#region ICallControlImpl Members - Do conversion from base 2 co

		public void UpdateLoginInfoInternal( bool p_Connected, PELMEDEX.ThinClient.ClientLib.Session p_Session )
		{
			using ( ScopeTrace comp_scope = TraceTopics.OfficeBase.scope( "UpdateLoginInfoInternal (CallControlMultiBase)" ) )
			{
				foreach ( ICallControlImpl cci in Callbacks )
				{
					try
					{
						cci.UpdateLoginInfo( p_Connected, p_Session );
					}
					catch ( Exception e )
					{
						TraceTopics.OfficeBase.exception( e, "Exception caught distributing event to UpdateLoginInfo" );
					}
				}
			}
		}

		/// <summary>
		/// Returns before any handler runs. UpdateLoginInfoInternal later calls the handlers on the
		/// form's thread, in registration order.
		/// </summary>
		public void UpdateLoginInfo( bool p_Connected, PELMEDEX.ThinClient.ClientLib.Session p_Session )
		{
			PELMEDEX.ThinClient.Desktop.PrimeForm fp = OfficeBase.BasePrimeForm;
			UpdateLoginInfoDelegate d = new UpdateLoginInfoDelegate( UpdateLoginInfoInternal );
			object[] os = new object[] { p_Connected, p_Session };
			fp.BeginInvoke( d, os );
		}

		private void UpdateCallerIDInternal( string p_RemoteID, string p_RemoteName )
		{
			using ( ScopeTrace comp_scope = TraceTopics.OfficeBase.scope( "UpdateCallerIDInternal (CallControlMultiBase)" ) )
			{
				foreach ( ICallControlImpl cci in Callbacks )
				{
					try
					{
						cci.UpdateCallerID( p_RemoteID, p_RemoteName );
					}
					catch ( Exception e )
					{
						TraceTopics.OfficeBase.exception( e, "Exception caught distributing event to UpdateCallerID" );
					}
				}
			}
		}

		public void UpdateCallerID( string p_RemoteID, string p_RemoteName )
		{
			using ( TraceTopics.OfficeBase.scope( "UpdateCallerID (CallControlMultiBase)" ) )
			{
				PELMEDEX.ThinClient.Desktop.PrimeForm fp = OfficeBase.BasePrimeForm;
				UpdateCallerIDDelegate d = new UpdateCallerIDDelegate( UpdateCallerIDInternal );
				object[] os = new object[] { p_RemoteID, p_RemoteName };
				fp.BeginInvoke( d, os );
			}
		}

		/// <summary>
		/// Runs synchronously. Example: with handlers A, B and C, where B returns true, A and B are
		/// called, C is skipped, and the result is true. With no handlers, or when every handler
		/// returns false or throws, the result is false.
		/// </summary>
		public bool PopInteraction( PELMEDEX.ThinClient.ClientLib.Session p_Session, PELMEDEX.ThinClient.Interaction p_Interaction )
		{
			bool r = false;
			using ( ScopeTrace pi = TraceTopics.OfficeBase.scope( "PopInteraction (CallControlMultiBase)" ) )
			{
				foreach ( ICallControlImpl cci in Callbacks )
				{
					try
					{
						r = cci.PopInteraction( p_Session, p_Interaction );
						if ( r == true )
						{
							TraceTopics.OfficeBase.note( "Stopping callback processing." );
							break;
						}
					}
					catch ( Exception e )
					{
						TraceTopics.OfficeBase.exception( e, "Exception caught distributing event to PopInteraction" );
					}
				}
				TraceTopics.OfficeBase.note( "PopInteraction returning {}", r );
			}
			return r;
		}

		public string[] GetWatchedAttributes()
		{
			string[] retVal;
			using ( TraceTopics.OfficeBase.scope( "GetWatchedAttributes (CallControlMultiBase)" ) )
			{
				retVal = new string[0];	// this just indicates we don't want special info...
			}

			return retVal;
		}

		public void UpdateButtonVisibilityInternal( int p_Capabilities )
		{
			using ( ScopeTrace comp_scope = TraceTopics.OfficeBase.scope( "UpdateButtonVisibilityInternal (CallControlMultiBase)" ) )
			{
				foreach ( ICallControlImpl cci in Callbacks )
				{
					try
					{
						cci.UpdateButtonVisibility( p_Capabilities );
					}
					catch ( Exception e )
					{
						TraceTopics.OfficeBase.exception( e, "Exception caught distributing event to UpdateButtonVisibility" );
					}
				}
			}
		}

		public void UpdateButtonVisibility( int p_Capabilities )
		{
			using ( TraceTopics.OfficeBase.scope( "UpdateButtonVisibility (CallControlMultiBase)" ) )
			{
				PELMEDEX.ThinClient.Desktop.PrimeForm fp = OfficeBase.BasePrimeForm;
				UpdateButtonVisibilityDelegate d = new UpdateButtonVisibilityDelegate( UpdateButtonVisibilityInternal );
				object[] os = new object[] { p_Capabilities };
				fp.BeginInvoke( d, os );
			}
		}

		public string GetAppName()
		{
			using ( ScopeTrace pi = TraceTopics.OfficeBase.scope( "GetAppName (CallControlMultiBase)" ) )
			{
				if ( s_appName == null || s_appName.Length == 0 )
				{
					System.Diagnostics.Process p = System.Diagnostics.Process.GetCurrentProcess();
					// Looked up once and then cached. A main module named app.exe gives app.
					s_appName = System.IO.Path.GetFileNameWithoutExtension( p.MainModule.ModuleName );
				}
				TraceTopics.OfficeBase.note( "Returning AppName of '{}'", s_appName );
				return s_appName;
			}
		}

		/// <summary>
		/// Unlike the other fan-outs, this one holds the lock while it walks a clone of the list,
		/// so a handler here can still add or remove handlers without breaking the loop.
		/// </summary>
		public void UpdateButtonStateInternal( ButtonStateParams p_Params )
		{
			using ( ScopeTrace pi = TraceTopics.OfficeBase.scope( "UpdateButtonStateInternal (CallControlMultiBase)" ) )
			{
				// Cleared first, so only an UpdateButtonState posted after this point can cut the
				// loop short.
				ButtonStateUpdatesPending = false;  // no need for locking callbacks when using it for reference.
				lock ( m_callbacks )
				{
					foreach ( ICallControlImpl cci in Callbacks )
					{
						try
						{
							// Example: U1 starts and clears the flag. If U2 is posted while U1 is
							// between handlers, U1 returns at this check, and the still-queued U2
							// delivers the newer state to every handler.
							if ( ButtonStateUpdatesPending )
							{
								return;
							}
							cci.UpdateButtonState( p_Params );
						}
						catch ( Exception e )
						{
							TraceTopics.OfficeBase.exception( e, "Exception caught distributing event to UpdateButtonState" );
						}
					}
				}
			}
		}

		public void UpdateButtonState( ButtonStateParams p_Params )
		{
			using ( TraceTopics.OfficeBase.scope( "UpdateButtonState (CallControlMultiBase)" ) )
			{
				// flag set to try to stop backlog of queued calls indicating we really want to know about last one,
				// so other calls can be ignored.
				ButtonStateUpdatesPending = true;
				PELMEDEX.ThinClient.Desktop.PrimeForm fp = OfficeBase.BasePrimeForm;
				UpdateButtonStateDelegate d = new UpdateButtonStateDelegate( UpdateButtonStateInternal );
				object[] os = new object[] { p_Params };
				fp.BeginInvoke( d, os );
			}
		}

		/// <summary>
		/// Only traces the command; no handler is told about it.
		/// </summary>
		public void PerformCustomAction( string p_Command, PELMEDEX.ThinClient.ClientLib.Session p_Session )
		{
			using ( TraceTopics.OfficeBase.scope( "PerformCustomAction (CallControlMultiBase)" ) )
			{
				TraceTopics.OfficeBase.note( "Action Command is '{}'", p_Command );
			}
		}

		#endregion

		#region "IDisposable Members"
		/// <summary>
		/// Goes through Shutdown, so the handler list and singleton survive and a later Initialize
		/// can create a new base.
		/// </summary>
		public void Dispose()
		{
			using ( TraceTopics.OfficeBase.scope( "CallControlMultiBase::Dispose" ) )
			{
				Shutdown();
			}
		}
		#endregion
	}
}
