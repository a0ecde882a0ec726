using System;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.ClientLib;
using System.Windows.Forms;

namespace PELMEDEX.Integrations.MSCRMClient
{
	/// <summary>
	/// Forwards call control calls to the current call control implementation and traces any exceptions.
	/// </summary>
	public class CallControlProxy: ICallControlImpl, ICallControlLicenseImpl
	{

		/// <summary>
		/// Never null after construction; the constructor rejects null, so the null branch in
		/// CheckLicense cannot run for instances built here.
		/// </summary>
		ICallControlLicenseImpl				m_licenseImpl;
		/// <summary>
		/// Starts as the unlicensed handler so forwarded calls have a target before any licensed
		/// implementation is assigned.
		/// </summary>
		ICallControlImpl					m_callctrlImpl = 
			new UnlicensedCallControlImpl();

		/// <summary>
		/// Throws ArgumentNullException for a null license implementation, after tracing the error
		/// inside the ctor scope.
		/// </summary>
		public CallControlProxy( ICallControlLicenseImpl p_licenseImpl )
		{
			using ( TraceTopics.CRM_Main.scope( "CallControlProxy ctor" ) )
			{
				if ( p_licenseImpl == null )
				{
					TraceTopics.CRM_Main.error( "null ICallControlLicenseImpl passed in to CallControlProxy ctor." );
					throw new ArgumentNullException( "p_licenseImpl" );
				}

				m_licenseImpl = p_licenseImpl;
			}
		}

		public ICallControlImpl CallControlImpl
		{
			get
			{
				return m_callctrlImpl;
			}
			// Null is never stored: a null value is replaced with a fresh unlicensed handler, so
			// the forwarding methods can call m_callctrlImpl without a null check.
			set
			{
				using ( TraceTopics.CRM_Main.scope( "CallControlImpl (set)" ) )
				{
					if ( value != null )
					{
						TraceTopics.CRM_Main.note( "Incoming value is not null.  Using the incoming call control impl.");
						m_callctrlImpl = value;
					}
					else
					{
						TraceTopics.CRM_Main.note( "Incoming value is null.  Creating an unlicensed call control impl to use.");
						m_callctrlImpl = new UnlicensedCallControlImpl();
					}
				}
			}
		}
		#region ICallControlImpl Members
		
		/// <summary>
		/// Executes when user is logged into to Interaction Server.
		/// </summary>
		/// <param name="p_Connected">Signals when connection has been established or has terminated</param>
		/// <param name="p_Session">Connected IC session object if p_Connected = true, else null</param>
#pragma warning disable 618
		public void UpdateLoginInfo( bool p_Connected, PELMEDEX.ThinClient.ClientLib.Session p_Session)
#pragma warning restore 618
		{
			using ( ScopeTrace st = TraceTopics.CRM_Main.scope( "CallControlProxy.UpdateLoginInfo" ) )
			{
				// Exceptions from the handler are traced and swallowed so a failing implementation
				// cannot propagate into the caller's event handling.
				try
				{
					m_callctrlImpl.UpdateLoginInfo( p_Connected, p_Session );
				}
				catch ( Exception ex )
				{
					TraceTopics.CRM_Main.exception( ex, "Exception caught in CallControlProxy.UpdateLoginInfo");
				}
			}
		}

		/// <summary>
		/// Executes when remote name or number is changed by the Interaction Connector.
		/// </summary>
		/// <param name="p_RemoteID">new remote number</param>
		/// <param name="p_RemoteName">new remote name</param>
		public void UpdateCallerID( string p_RemoteID, string p_RemoteName )
		{
			using ( ScopeTrace st = TraceTopics.CRM_Main.scope( "CallControlProxy.UpdateCallerID" ) )
			{
				try
				{
					m_callctrlImpl.UpdateCallerID( p_RemoteID, p_RemoteName );
				}
				catch ( Exception ex )
				{
					TraceTopics.CRM_Main.exception( ex, "Exception caught in CallControlProxy.UpdateCallerID");
				}
			}
		}

		/// <summary>
		/// Executes when a remote name matches a contact card for Integration Studio Accelerator
		/// </summary>
		/// <returns>true if the contac was popped</returns>
#pragma warning disable 618
		public bool PopInteraction(PELMEDEX.ThinClient.ClientLib.Session p_Session, PELMEDEX.ThinClient.Interaction p_Interaction)
#pragma warning restore 618
		{
			using ( ScopeTrace st = TraceTopics.CRM_Main.scope( "CallControlProxy.PopInteraction" ) )
			{
				// Stays false if the handler throws, so a failure reads the same as "nothing was
				// popped".
				bool bResult = false;

				try
				{
					bResult = m_callctrlImpl.PopInteraction(p_Session, p_Interaction);
				}
				catch ( Exception ex )
				{
					TraceTopics.CRM_Main.exception( ex, "Exception caught in CallControlProxy.PopInteraction");
				}

				TraceTopics.CRM_Main.verbose( "Return: {}", bResult);
				return bResult;
			}
		}

		/// <summary>
		/// Integration Studio Accelerator watches various profile attributes so that you may monitor their changes
		/// and handle them accordingly.
		/// </summary>
		/// <returns>array of strings that represent IP attributes that are being watched for changes</returns>
		public string[] GetWatchedAttributes()
		{
			using ( ScopeTrace st = TraceTopics.CRM_Main.scope( "CallControlProxy.GetWatchedAttributes" ) )
			{
				// Returns null when the handler throws; callers must accept a null array.
				string[] arrWatchedAttribs = null;

				try
				{
					arrWatchedAttribs = m_callctrlImpl.GetWatchedAttributes();
				}
				catch ( Exception ex )
				{
					TraceTopics.CRM_Main.exception( ex, "Exception caught in CallControlProxy.GetWatchedAttributes");
				}

				return arrWatchedAttribs;
			}
		}

		public void UpdateButtonVisibility( int p_Capabilities )
		{
			using ( ScopeTrace st = TraceTopics.CRM_Main.scope( "CallControlProxy.UpdateButtonVisibility" ) )
			{
				try
				{
					m_callctrlImpl.UpdateButtonVisibility( p_Capabilities );
				}
				catch ( Exception ex )
				{
					TraceTopics.CRM_Main.exception( ex, "Exception caught in CallControlProxy.UpdateButtonVisibility");
				}
			}            
		}

		public string GetAppName()
		{
			using ( ScopeTrace st = TraceTopics.CRM_Main.scope( "CallControlProxy.GetAppName" ) )
			{
				// Returns null when the handler throws.
				string strAppName = null;

				try
				{
					strAppName = m_callctrlImpl.GetAppName();
				}
				catch ( Exception ex )
				{
					TraceTopics.CRM_Main.exception( ex, "Exception caught in CallControlProxy.GetAppName");
				}

				return strAppName;
			}
		}

		public void UpdateButtonState( ButtonStateParams p_Params )
		{
			using ( ScopeTrace st = TraceTopics.CRM_Main.scope( "CallControlProxy.UpdateButtonState" ) )
			{
				try
				{
					m_callctrlImpl.UpdateButtonState( p_Params );
				}
				catch ( Exception ex )
				{
					TraceTopics.CRM_Main.exception( ex, "Exception caught in CallControlProxy.UpdateButtonState");
				}
			}
		}

		/// <summary>
		/// Called when custom commands are thrown by the Desktop.
		/// </summary>
		/// <param name="p_Command">Command name, as recieved from ICLib handler</param>
		/// <param name="p_Session">Connected IC session, or null if not connected</param>
#pragma warning disable 618
		public void PerformCustomAction(string p_Command, PELMEDEX.ThinClient.ClientLib.Session p_Session)
#pragma warning restore 618
		{
			using ( ScopeTrace st = TraceTopics.CRM_Main.scope( "CallControlProxy.PerformCustomAction" ) )
			{
				try
				{
					m_callctrlImpl.PerformCustomAction( p_Command, p_Session );
				}
				catch ( Exception ex )
				{
					TraceTopics.CRM_Main.exception( ex, "Exception caught in CallControlProxy.PerformCustomAction");
				}
			}
		}
		#endregion

		#region ICallControlLicenseImpl Members

		/// <summary>
		/// Only forwards the license check; it does not swap m_callctrlImpl on success, so the
		/// licensed handler must be supplied through CallControlImpl.
		/// </summary>
		public void CheckLicense( PELMEDEX.ThinClient.ILicense p_License )
		{
			using ( ScopeTrace st = TraceTopics.CRM_Main.scope( "CallControlProxy.CheckLicense" ) )
			{
				try
				{
					if ( m_licenseImpl != null )
					{
						TraceTopics.CRM_Main.note( "Forwarding license check call to current licence implementation since it's not null." );
						m_licenseImpl.CheckLicense( p_License );
					}
					else
					{
						// Reached only if m_licenseImpl is null, which the constructor rules out.
						TraceTopics.CRM_Main.note( "Assigning new UnlicensedCallControlImpl to call control impl." );
						m_callctrlImpl = new UnlicensedCallControlImpl();
					}
				}
				catch ( Exception ex )
				{
					TraceTopics.CRM_Main.exception( ex, "Exception caught in CallControlProxy.CheckLicense");
				}
			}
		}
		#endregion
	}
}
