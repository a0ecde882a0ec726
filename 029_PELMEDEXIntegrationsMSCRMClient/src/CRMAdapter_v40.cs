using System;
using System.Xml;
using Microsoft.Crm.Sdk;
using Microsoft.Crm.SdkTypeProxy;

namespace PELMEDEX.Integrations.MSCRMClient
{
	/// <summary>
	/// This class provides a set of wrapper methods for calling CRM 4.0 web service methods.
	/// This class should be the only class that knows what class name, method names, parameters, and result keys are 
	/// used to call CRM web service methods. All other classes should be decoupled from such knowledge. This class 
	/// should hide such knowledge behind wrapper methods declared in the abstract base class.
	/// 
	/// This CRMAdapter_v40 class works with v4.0 of CRM Server (ie: next version of v3.x).
	/// </summary>
	internal class CRMAdapter_v40 : CRMAdapter
	{
		private CrmService m_crmServ = new CrmService();

		public CRMAdapter_v40() : base()
		{
			using( ScopeTrace scope = TraceTopics.CRM_Adapter.scope( "CRMAdapter_v40()" ) )
			{
				TraceTopics.CRM_Adapter.note( "Initializing CrmService for operations.");

				// The 2007 endpoint path is the CRM 4.0 service location; the server name may
				// include a port.
				m_crmServ.Url = String.Format( "http://{0}/mscrmservices/2007/crmservice.asmx", CAppContext.AppContext.CRMConfig.CRMServerName );
				TraceTopics.CRM_Adapter.note( "Set the service URL to {}.", m_crmServ.Url );

				// Use Windows Integrated Authentication
				m_crmServ.Credentials = System.Net.CredentialCache.DefaultCredentials;

				// Read the configured organization name
				string orgName = CAppContext.AppContext.CRMConfig.CRMOrganizationName;

				// Ensure the string isn't empty
				if ( orgName.Equals( string.Empty ) ||
					orgName.Length < 1 )
				{
					// Trace this is a critical error
					TraceTopics.CRM_Adapter.error( "FATAL ERROR - We're trying to integrate with a MS CRM 4.0 server, "
						+ "but there is not a MSCRMOrganizationName entry in the web.config file for the integration "
						+ "web service." );
				}

				CrmAuthenticationToken token = new CrmAuthenticationToken();
				// Authentication type 0 pairs with the default Windows credentials set above.
				token.AuthenticationType = 0;
				token.OrganizationName = orgName;

				m_crmServ.CrmAuthenticationTokenValue = token;
			}
		}

		/// <summary>
		/// Queries for contacts using the specified phone number
		/// </summary>
		public override string QueryContactsByPhoneNbr( string p_phoneNbr, string[] p_astrColumns )
		{
			using( ScopeTrace scope = TraceTopics.CRM_Adapter.scope("QueryContactsByPhoneNbr") )
			{
				string strFetch = string.Empty;

				try
				{
					// Column names are inserted without escaping, so they must be plain attribute
					// names.
					string strColumns = string.Empty;
					foreach ( string strColumn in p_astrColumns )
					{
						strColumns += String.Format( "<attribute name='{0}'/>", strColumn );
					}

					// Placeholder {0} is the escaped phone number and {1} the attribute list; a
					// contact matches if any of its four phone fields is like the number. Without
					// wildcard characters in the number, "like" behaves as an exact match.
					string strQueryXML = String.Format(	"<fetch mapping='logical'>" +
						"<entity name='contact'>" +
						"{1}" +
						"<filter type='or'>" +
						"<condition attribute='telephone1' operator='like' value='{0}' />" +
						"<condition attribute='telephone2' operator='like' value='{0}' />" +
						"<condition attribute='telephone3' operator='like' value='{0}' />" +
						"<condition attribute='mobilephone' operator='like' value='{0}' />" +
						"</filter>" +
						"</entity>" +
						"</fetch>",
						System.Security.SecurityElement.Escape( p_phoneNbr ),
						strColumns
						);

					TraceTopics.CRM_Adapter.verbose( "strQueryXML = {}", strQueryXML );

					// Fetch the results
					strFetch = m_crmServ.Fetch( strQueryXML );

					TraceTopics.CRM_Adapter.verbose( "ExecuteQuery returned {}", strFetch );
				}
				catch ( Exception e )
				{
					StoreError( Helpers.ExpandExceptionMessage( e ) );
					TraceTopics.CRM_Adapter.exception( e, "Exception caught in QueryContactsByPhoneNbr" );
				}

				// On any failure an empty string is returned and the error is stored, so callers
				// cannot tell an error from the normal path by the return value alone.
				return strFetch;

			} // end using
		}

		/// <summary>
		/// Finds a CRM contact by phone number using a xml request.
		/// </summary>
		/// <param name="p_phoneNbr"></param>
		public override string GetContactIDByPhoneNbr(string p_phoneNbr)
		{
			using( ScopeTrace scope = TraceTopics.CRM_Adapter.scope("CRMAdapter_v40.GetContactIDByPhoneNbr") )
			{
				string strContactID = string.Empty;

				try
				{      
					TraceTopics.CRM_Adapter.note( "Processing phone number '{}'", p_phoneNbr );

					// Get results from CRM using a fetch query
					string strResults = QueryContactsByPhoneNbr( p_phoneNbr, new[] { "contactid" } );
					TraceTopics.CRM_Adapter.verbose( "Results = {}", strResults );

					// Features such as the Phone Book require only the first contactid value
					XmlDocument xdoc = new XmlDocument();
					// With no resolver, external entities and DTDs in the returned XML are not
					// fetched.
					xdoc.XmlResolver = null;
					// An empty result from a failed query makes LoadXml throw; that exception is
					// caught below and an empty ID is returned.
					xdoc.LoadXml( strResults );
					XmlNodeList xnForecastIDElement = xdoc.GetElementsByTagName( "contactid" );

					if ( xnForecastIDElement != null && xnForecastIDElement.Count != 0 )
					{
						TraceTopics.CRM_Adapter.note( "{} contactid element(s) in returned XML.", xnForecastIDElement.Count );
						// When several contacts share the number, only the first returned ID is
						// used; which one comes first depends on the server's ordering.
						strContactID = xnForecastIDElement.Item( 0 ).InnerText;
					}
					else
					{
						TraceTopics.CRM_Adapter.note( "No contactid elements in returned XML." );
					}

				}
				catch ( Exception e )
				{
					StoreError( Helpers.ExpandExceptionMessage( e ) );
					TraceTopics.CRM_Adapter.exception( e, "Exception caught in CRMAdapter.GetContactIDByPhoneNumber" );
				}

				TraceTopics.CRM_Adapter.verbose( "Return: {}", strContactID );

				return strContactID;

			} // end using 
		}

		/// <summary>
		/// Finds a lead by phone number using an xml request
		/// </summary>
		/// <param name="p_phoneNbr"></param>
		public override string GetLeadIDByPhoneNbr(string p_phoneNbr)
		{
			using( ScopeTrace scope = TraceTopics.CRM_Adapter.scope("CRMAdapter_v40.GetLeadIDByPhoneNbr") )
			{
				string strLeadID = string.Empty;

				try
				{      

					TraceTopics.CRM_Adapter.note( "Processing phone number '{}'", p_phoneNbr );

					// Same four phone fields as the contact query, so leads and contacts match a
					// number by the same rule.
					string strQueryXML = String.Format(	"<fetch mapping='logical'>" +
						"<entity name='lead'>" +
						"<attribute name='leadid'/>" +
						"<filter type='or'>" +
						"<condition attribute='telephone1' operator='like' value='{0}' />" +
						"<condition attribute='telephone2' operator='like' value='{0}' />" +
						"<condition attribute='telephone3' operator='like' value='{0}' />" +
						"<condition attribute='mobilephone' operator='like' value='{0}' />" +
						"</filter>" +
						"</entity>" +
						"</fetch>",
						System.Security.SecurityElement.Escape( p_phoneNbr )
						);

					TraceTopics.CRM_Adapter.verbose( "strQueryXML = {}", strQueryXML );

					// Get the results
					string strQueryResults = m_crmServ.Fetch( strQueryXML );

					TraceTopics.CRM_Adapter.verbose( "ExecuteQuery returned {}", strQueryResults );

					// Features such as the Phone Book require only the first leadid value
					XmlDocument xdoc = new XmlDocument();
					xdoc.XmlResolver = null;
					xdoc.LoadXml( strQueryResults );
					XmlNodeList xnForecastIDElement = xdoc.GetElementsByTagName( "leadid" );

					if ( xnForecastIDElement != null && xnForecastIDElement.Count != 0 )
					{
						TraceTopics.CRM_Adapter.note( "{} leadid element(s) in returned XML. Returning 0th element.", xnForecastIDElement.Count );
						// Only the first lead is returned when several match.
						strLeadID = xnForecastIDElement.Item( 0 ).InnerText;
					}
					else
					{
						TraceTopics.CRM_Adapter.note( "No leadid elements in returned XML." );
					}

				}
				catch ( Exception e )
				{
					StoreError( Helpers.ExpandExceptionMessage( e ) );
					TraceTopics.CRM_Adapter.exception( e, "Exception caught in CRMAdapter.GetLeadIDByPhoneNbr" );
				}

				return strLeadID;

			} // end using

		    
		}

		public override string CreatePhoneActivity( string p_phoneNbr, string p_ID, int p_EntityType, bool bOutgoing )
		{
			using( ScopeTrace scope = TraceTopics.CRM_Adapter.scope("CRMAdapter_v40.CreatePhoneActivity") )
			{
				string strNewActivityID = string.Empty;

				try
				{

					WhoAmIRequest request = new WhoAmIRequest();
					// The calling user's ID from WhoAmI becomes the systemuser party, so the
					// service credentials decide whose activity this is.
					WhoAmIResponse userInformation = (WhoAmIResponse)m_crmServ.Execute( request );

					TraceTopics.CRM_Adapter.verbose( "The entity type is {}", p_EntityType.ToString() );

					// Entity type 4 is the only value that maps to a lead; every other value,
					// including unknown ones, is treated as a contact.
					string strEntityName = ( p_EntityType == 4 ) ? "lead" : "contact";

					TraceTopics.CRM_Adapter.verbose( "The entity name is {}", strEntityName );

					// Create the Phone Call activity
					phonecall phoneCall = new phonecall();

					// Specify direction
					phoneCall.directioncode = CrmTypes.CreateCrmBoolean( bOutgoing );

					// Setup party records for direction
					activityparty callerParty = new activityparty();
					callerParty.partyid = CrmTypes.CreateLookup( EntityName.systemuser.ToString(), userInformation.UserId );

					// The current user is the sender on an outgoing call and the recipient on an
					// incoming one; the caller or callee below fills the opposite side.
					if ( bOutgoing )
					{
						phoneCall.from = new activityparty[] { callerParty };
					}
					else
					{
						phoneCall.to = new activityparty[] { callerParty };
					}

					// Added bug 43596 where a new activity can be created without an associated contact/lead
					// Only set regardingobjectid and other things if we're associating activity with a contact/lead
					if ( p_ID != null && p_ID.Length > 31 )
					{
						// Associate the phone call to the entity type specified
						phoneCall.regardingobjectid = CrmTypes.CreateLookup( strEntityName, new Guid( p_ID ) );

						// Setup party records for direction
						activityparty calleeParty = new activityparty();
						calleeParty.partyid = CrmTypes.CreateLookup( strEntityName, new Guid( p_ID ) );

						if ( bOutgoing )
						{
							phoneCall.to = new activityparty[] { calleeParty };
						}
						else
						{
							phoneCall.from = new activityparty[] { calleeParty };
						}
					} 

					// A SIP address is reduced to its user part before storing, so "sip:1234@host"
					// is stored as "1234". A number without the prefix is stored unchanged, and a
					// null number throws here, so the activity is not created.
					if ( p_phoneNbr.StartsWith( "sip:" ) )
					{
						// get rid of "sip:"
						p_phoneNbr = p_phoneNbr.Substring( 4 );
						if ( p_phoneNbr.Contains( "@" ) )
						{
							// get rid of the "@<site-domain.com>"
							p_phoneNbr = p_phoneNbr.Substring( 0, p_phoneNbr.IndexOf( "@" ) );
						}
					}

					// Store phone number in activity
					phoneCall.phonenumber = p_phoneNbr;

					TraceTopics.CRM_Adapter.note( "Creating CRM PhoneCall activity" );

					// Create and capture result
					Guid phoneCallID = m_crmServ.Create( phoneCall );

					strNewActivityID = phoneCallID.ToString();
				}
				catch ( System.Web.Services.Protocols.SoapException sqlEx )
				{
					// Detail can be null on a SoapException, in which case it is left out of the
					// message.
					string strError = sqlEx.Message + " " + ( sqlEx.Detail != null ? sqlEx.Detail.OuterXml + " InnerText: " + sqlEx.Detail.InnerText : string.Empty ) + " Source: " + sqlEx.Source;
					StoreError( strError );
					TraceTopics.CRM_Adapter.error( "CRMAdapter_v40.CreatePhoneActivity SoapException: {}", strError );
				}
				catch ( Exception e )
				{
					string strError = Helpers.ExpandExceptionMessage( e );
					StoreError( strError );
					TraceTopics.CRM_Adapter.error( "CRMAdapter_v40.CreatePhoneActivity exception: {}", strError );
				}

				TraceTopics.CRM_Adapter.note( "New CRM PhoneCall activityid = {}", strNewActivityID );

				return strNewActivityID;

			} // end using

		}

		public override bool PopActivity(string p_activityID)
		{   
			bool bSuccess = false;

			try
			{
				string serverURL = string.Empty;
				// AddedServerURL is appended directly to the server name, so it must carry its own
				// leading separator, e.g. "crm01" + ":5555" gives "crm01:5555".
				if ( CAppContext.AppContext.CRMConfig.AddedServerURL.Length > 0 )
				{
					serverURL = String.Format( "{0}{1}", 
						CAppContext.AppContext.CRMConfig.CRMServerName, 
						CAppContext.AppContext.CRMConfig.AddedServerURL );
				}
				else
				{
					serverURL = CAppContext.AppContext.CRMConfig.CRMServerName;
				}

				TraceTopics.CRM_Adapter.note( "Server: {}", serverURL );

				// load this string from adapter
				string strConfig = string.Format(
					CAppContext.AppContext.CRMConfig.CRMActivityFormURL, 
					serverURL,
					p_activityID );

				// Load the specified URL in a new browser window
				Win32API.ShellExecuteA( 
					IntPtr.Zero, "", BROWSER_EXECUTABLE_NAME, strConfig, "", Win32API.SHOW_NORMAL );

				// Success only means ShellExecuteA was called; its return value is not checked, so
				// a browser that fails to launch still reports true.
				bSuccess = true;
			}
			catch (Exception e)
			{
				string strError = Helpers.ExpandExceptionMessage( e );
				StoreError( strError );
				TraceTopics.CRM_Adapter.error( "CRMAdapter.PopActivity exception: {}", strError );
			}

			return bSuccess;
		}

		public override bool PopContact(string p_contactID)
		{   
			bool bSuccess = false;

			try
			{
				string serverURL = string.Empty;
				if ( CAppContext.AppContext.CRMConfig.AddedServerURL.Length > 0 )
				{
					serverURL = String.Format( "{0}{1}", 
						CAppContext.AppContext.CRMConfig.CRMServerName, 
						CAppContext.AppContext.CRMConfig.AddedServerURL );
				}
				else
				{
					serverURL = CAppContext.AppContext.CRMConfig.CRMServerName;
				}

				TraceTopics.CRM_Adapter.note( "Server: {}", serverURL );

				// load this string from adapter
				string strConfig = String.Format(
					CAppContext.AppContext.CRMConfig.CRMContactFormURL, 
					serverURL,
					p_contactID );

				// Load the specified URL in a new browser window
				Win32API.ShellExecuteA( 
					IntPtr.Zero, "", BROWSER_EXECUTABLE_NAME, strConfig, "", Win32API.SHOW_NORMAL );

				bSuccess = true;
			}
			catch (Exception e)
			{
				string strError = Helpers.ExpandExceptionMessage( e );
				StoreError( strError );
				TraceTopics.CRM_Adapter.error( "CRMAdapter.PopContact exception: {}", strError );
			}

			return bSuccess;
		}

		public override bool PopLead(string p_leadID)
		{   
			bool bSuccess = false;

			try
			{
				string serverURL = string.Empty;
				if ( CAppContext.AppContext.CRMConfig.AddedServerURL.Length > 0 )
				{
					serverURL = String.Format( "{0}{1}", 
						CAppContext.AppContext.CRMConfig.CRMServerName, 
						CAppContext.AppContext.CRMConfig.AddedServerURL );
				}
				else
				{
					serverURL = CAppContext.AppContext.CRMConfig.CRMServerName;
				}

				TraceTopics.CRM_Adapter.note( "Server: {}", serverURL );

				// load this string from adapter
				string strConfig = String.Format(
					CAppContext.AppContext.CRMConfig.CRMLeadFormURL, 
					serverURL,
					p_leadID );

				// Load the specified URL in a new browser window
				Win32API.ShellExecuteA( 
					IntPtr.Zero, "", BROWSER_EXECUTABLE_NAME, strConfig, "", Win32API.SHOW_NORMAL );

				bSuccess = true;
			}
			catch (Exception e)
			{
				string strError = Helpers.ExpandExceptionMessage( e );
				StoreError( strError );
				TraceTopics.CRM_Adapter.error( "CRMAdapter.PopLead exception: {}", strError );
			}

			return bSuccess;
		}

		/// <summary>
		/// Lets callers choose behaviour by server version without knowing the adapter type.
		/// </summary>
		public override CRMVersion crmVersion 
		{
			get { return CRMVersion.CRMv40; }
		}


	}
}
