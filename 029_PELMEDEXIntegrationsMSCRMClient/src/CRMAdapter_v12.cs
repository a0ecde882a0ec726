/*
 * Talks to the CRM 1.2 SOAP pages (BizUser.srf, CRMQuery.srf, CRMActivity.srf) found under the
 * shared Wallet base URL, and opens CRM forms in a browser. Each web call first asks m_bizUser for
 * the current user's auth ticket with WhoAmI, then passes that ticket to a newly made query or
 * activity proxy. The lookups build a fetch XML query that ORs four phone attributes, then read
 * the first ID element from the returned XML. The Pop methods build a form URL from configuration
 * and launch the browser executable. Every method catches its own exceptions, hands the expanded
 * message to StoreError and returns an empty string or false, so callers learn of a failure only
 * through that value or StoredErrors.
 */
using System;
using System.IO;
using PELMEDEX.Integrations.MSCRMClient.CrmSdk;
using System.Net;
using System.Security;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;

namespace PELMEDEX.Integrations.MSCRMClient
{
    /// <summary>
    /// CRM Adapter for handling webservices calls against Microsoft CRM
    /// </summary>
    internal class CRMAdapter_v12 : CRMAdapter
    {        
        /// <summary>
        /// Shared by every method here: its WhoAmI call supplies the CUserAuth ticket that each
        /// query and create call must send.
        /// </summary>
        protected Microsoft.Crm.Platform.Proxy.BizUser m_bizUser = new Microsoft.Crm.Platform.Proxy.BizUser();
        /// <summary>
        /// Singleton whose baseURL is joined directly to each page name, so it must end with a
        /// slash for the URLs to be well formed.
        /// </summary>
        protected Wallet connectInfo = Wallet.Instance;

        public CRMAdapter_v12()
        {
            string p_Servername = "http://" + CAppContext.AppContext.CRMConfig.CRMServerName;
            this.m_bizUser.Credentials = CredentialCache.DefaultCredentials.GetCredential(new Uri(p_Servername), "Basic");
            // The page URL comes from the Wallet base URL, while the credential lookup above used
            // the configured server name; the two are set independently.
            this.m_bizUser.Url = connectInfo.baseURL + "BizUser.srf";
        }

        /// <summary>
        /// Returns XML for all the contacts which have a specified phone number
        /// </summary>
        /// <param name="p_phoneNbr">Phone number as string</param>
        /// <param name="p_astrColumns">CRM column names as string[] to return</param>
        /// <returns>XML results as string</returns>
        public override string QueryContactsByPhoneNbr(string p_phoneNbr, string[] p_astrColumns)
        {       
            string strResults = string.Empty;

            using (TraceTopics.CRM_Adapter.scope("QueryContactsByPhoneNbr")) {
                
                try
                {
                    // WhoAmI runs before the credentials and URL below are reassigned, so this
                    // call uses whatever m_bizUser already holds, which on the first query are the
                    // Basic credentials from the constructor.
                    Microsoft.Crm.Platform.Proxy.CUserAuth oUserAuth = m_bizUser.WhoAmI();

                    Microsoft.Crm.Platform.Proxy.CRMQuery oQuery = new Microsoft.Crm.Platform.Proxy.CRMQuery();
                    oQuery.Credentials = CredentialCache.DefaultCredentials;
                    oQuery.Url = String.Format("{0}{1}", connectInfo.baseURL, "CRMQuery.srf");
                    // These assignments stay on the shared m_bizUser, so from the first query on,
                    // later WhoAmI calls in every method use the default credentials instead of
                    // the Basic lookup made in the constructor.
                    m_bizUser.Credentials = CredentialCache.DefaultCredentials;
                    m_bizUser.Url = String.Format("{0}{1}", connectInfo.baseURL, "BizUser.srf");

                    // Build returned column constraint
                    string sAttributes = string.Empty;
                    // Each requested column becomes one attribute element; {"contactid"} gives
                    // <attribute name='contactid'/>. An empty array adds none, and a null array
                    // throws, which the catch below turns into an empty result.
                    foreach (string column in p_astrColumns)
                        sAttributes += string.Format("<attribute name='{0}'/>", column);

                    // Placeholder {0} is the XML-escaped phone number, reused in all four
                    // conditions, and {1} is the attribute list; the or-filter matches a contact
                    // when any of telephone1, telephone2, telephone3 or mobilephone is like the
                    // number.
                    string strQueryXML = string.Format("<fetch mapping='logical'><entity name='contact'>{1}<filter type='or'><condition attribute='telephone1' operator='like' value='{0}' /><condition attribute='telephone2' operator='like' value='{0}' /><condition attribute='telephone3' operator='like' value='{0}' /><condition attribute='mobilephone' operator='like' value='{0}' /></filter></entity></fetch>", SecurityElement.Escape(p_phoneNbr), sAttributes);
                    TraceTopics.CRM_Adapter.verbose("strQueryXML = {}", strQueryXML);
                    // Returns the raw result XML; strResults stays empty if anything before or
                    // during this call throws.
                    strResults = oQuery.ExecuteQuery(oUserAuth, strQueryXML);
                    TraceTopics.CRM_Adapter.verbose("ExecuteQuery returned {}", strResults);
                }
                catch (Exception ex)
                {
                    // Recorded only when StoreErrors is on; the trace is written either way.
                    StoreError( PELMEDEX.Integrations.MSCRMClient.Helpers.ExpandExceptionMessage( ex ) );
                    TraceTopics.CRM_Adapter.exception(ex, "Exception caught in QueryContactsByPhoneNbr");
                }
            }

            // On failure callers get an empty string, which is not valid XML.
            return strResults;
        }

        /// <summary>
        /// Returns first contact ID for the specfied phone number
        /// </summary>
        /// <param name="p_phoneNbr">Phone number as string</param>
        /// <returns>CRM ID as string</returns>
        public override string GetContactIDByPhoneNbr( string p_phoneNbr )
        {
            string strResult = string.Empty;

            using( TraceTopics.CRM_Adapter.scope("CRMAdapter.GetContactIDByPhoneNbr") )
            {
                try
                {
                    TraceTopics.CRM_Adapter.note("Processing phone number '{}'", p_phoneNbr);
                    // Asks only for contactid, so the response holds one such element per matching
                    // contact.
                    string result = QueryContactsByPhoneNbr(p_phoneNbr, new string[] { "contactid" });
                    TraceTopics.CRM_Adapter.verbose("Results = {}", result);

                    XmlDocument xmlDoc = new XmlDocument();
                    // If the query failed, result is empty and LoadXml throws; the catch then
                    // stores a second error after the one the query stored, and the method returns
                    // an empty string.
                    xmlDoc.LoadXml(result);

                    // Searches the whole document by tag name, so the element's depth in the
                    // response does not matter.
                    XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("contactid");
                    if ((xmlNodeList != null) && (xmlNodeList.Count != 0))
                    {
                        TraceTopics.CRM_Adapter.note("{} contactid element(s) in returned XML.", xmlNodeList.Count);
                        // With several matches, only the first in document order is returned.
                        strResult = xmlNodeList.Item(0).InnerText;
                    }
                    else
                    {
                        // No match returns an empty string, the same value a failure returns; only
                        // StoredErrors or the trace tells the two apart.
                        TraceTopics.CRM_Adapter.note("No contactid elements in returned XML.");
                    }
                }
                catch (Exception e)
                {
                    StoreError(PELMEDEX.Integrations.MSCRMClient.Helpers.ExpandExceptionMessage(e));
                    TraceTopics.CRM_Adapter.exception(e, "Exception caught in CRMAdapter.GetContactIDByPhoneNumber");
                }

                TraceTopics.CRM_Adapter.verbose("Return: {}", strResult);
                return strResult;
            }
        }

        /// <summary>
        /// Returns first lead ID for the specfied phone number
        /// </summary>
        /// <param name="p_phoneNbr">Phone number as string</param>
        /// <returns>CRM ID as string</returns>
        public override string GetLeadIDByPhoneNbr(string p_phoneNbr)
        {
            string strResult = string.Empty;

            using (TraceTopics.CRM_Adapter.scope("CRMAdapter.GetLeadIDByPhoneNbr"))
            {
                try
                {
                    TraceTopics.CRM_Adapter.note("Processing phone number '{}'", p_phoneNbr);

                    // QueryContactsByPhoneNbr is fixed to the contact entity, so this lead lookup
                    // builds its own query; unlike that method it does not reset m_bizUser's
                    // credentials or URL.
                    Microsoft.Crm.Platform.Proxy.CUserAuth oUserAuth = m_bizUser.WhoAmI();

                    Microsoft.Crm.Platform.Proxy.CRMQuery oQuery = new Microsoft.Crm.Platform.Proxy.CRMQuery();
                    oQuery.Credentials = CredentialCache.DefaultCredentials;
                    oQuery.Url = String.Format("{0}{1}", connectInfo.baseURL, "CRMQuery.srf");

                    string sCustomerTable = "lead";
                    // Same four-field or-filter as the contact query, but {1} is the entity name
                    // 'lead' and leadid is the only returned attribute.
                    string strQueryXML = String.Format("<fetch mapping='logical'><entity name='{1}'><attribute name='leadid'/><filter type='or'><condition attribute='telephone1' operator='like' value='{0}' /><condition attribute='telephone2' operator='like' value='{0}' /><condition attribute='telephone3' operator='like' value='{0}' /><condition attribute='mobilephone' operator='like' value='{0}' /></filter></entity></fetch>", SecurityElement.Escape(p_phoneNbr), sCustomerTable);
                    TraceTopics.CRM_Adapter.verbose("strQueryXML = {}", strQueryXML);
                    string strResults = oQuery.ExecuteQuery(oUserAuth, strQueryXML);
                    TraceTopics.CRM_Adapter.verbose("ExecuteQuery returned {}", strResults);

                    XmlDocument xmlDoc = new XmlDocument();
                    // An empty or malformed response makes LoadXml throw, which ends in the catch
                    // with an empty result.
                    xmlDoc.LoadXml(strResults);

                    XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("leadid");
                    if ((xmlNodeList != null) && (xmlNodeList.Count != 0))
                    {
                        TraceTopics.CRM_Adapter.note("{} leadid element(s) in returned XML.", xmlNodeList.Count);
                        // The first leadid in document order wins when several leads share the
                        // number.
                        strResult = xmlNodeList.Item(0).InnerText;
                    }
                    else
                    {
                        TraceTopics.CRM_Adapter.note("No leadid elements in returned XML.");
                    }
                }
                catch (Exception e)
                {
                    StoreError( PELMEDEX.Integrations.MSCRMClient.Helpers.ExpandExceptionMessage( e ) );
                    TraceTopics.CRM_Adapter.exception(e, "Exception caught in CRMAdapter.GetLeadIDByPhoneNbr");
                }

                return strResult;
            }

        }

        /// <summary>
        /// Creates a <c>PhoneCall</c> activity using supplied data
        /// </summary>
        /// <param name="p_phoneNbr">Remote phone number</param>
        /// <param name="p_ID">Regarding object ID as string</param>
        /// <param name="p_EntityType">EntityType integer from EntityNames</param>
        /// <param name="bOutgoing">true if activity relates to an outgoing call</param>
        /// <returns>CRM ID as string</returns>
        public override string CreatePhoneActivity(string p_phoneNbr, string p_ID, int p_EntityType, bool bOutgoing)
        {
            string strResult = string.Empty;

            using (TraceTopics.CRM_Adapter.scope("CRMAdapter.CreatePhoneActivity"))
            {
                try
                {
                    // A new activity proxy on each call, given default credentials and the
                    // CRMActivity page under the Wallet base URL.
                    Microsoft.Crm.Platform.Proxy.CRMActivity oActivity = new Microsoft.Crm.Platform.Proxy.CRMActivity();
                    oActivity.Credentials = CredentialCache.DefaultCredentials;
                    oActivity.Url = connectInfo.baseURL + "CRMActivity.srf";

                    Microsoft.Crm.Platform.Proxy.CUserAuth oUserAuth = m_bizUser.WhoAmI();

                    string sEvent;
                    string sActivityParties;

                    // The subject comes from configuration, so every created call gets the same
                    // subject.
                    sEvent = CAppContext.AppContext.CRMConfig.CRMPhoneActivitySubject;
                    // Direction is written as "0" for an outgoing call and "1" for an incoming
                    // one; the activity type code is a fixed value.
                    sEvent = "<activity><subject>" + sEvent + "</subject>" +
                            "<activitytypecode>137</activitytypecode>" +
                            "<directioncode>" + ((bOutgoing) ? "0" : "1") + "</directioncode>";
                    // Regarding object is optional
                    if (p_ID.Length > 0)
                    {
                        // Reached only for a non-empty p_ID; a null p_ID throws on Length, and the
                        // general catch then returns an empty ID.
                        sEvent = sEvent + "<objectid>" + p_ID + "</objectid>" +
                                              "<objecttypecode>" + p_EntityType.ToString() + "</objecttypecode>";
                    }
                    // The current user from WhoAmI owns the activity; the phone number goes into
                    // location, XML-escaped.
                    sEvent = sEvent + "<ownerid type='" + (int)Microsoft.Crm.Platform.Proxy.EntityNames.User + "'>" + oUserAuth.UserId +
                                                            "</ownerid><location>" + SecurityElement.Escape(p_phoneNbr) + "</location></activity>";

                    // The user is always a party: From on an outgoing call, To on an incoming one.
                    sActivityParties =
                        "<activityparties>" +
                            "<activityparty>" +
                                "<partyid>" + oUserAuth.UserId + "</partyid>" +
                                "<partyobjecttypecode>" + ((int)Microsoft.Crm.Platform.Proxy.EntityNames.User).ToString() + "</partyobjecttypecode>" +
                                "<participationtypemask>" + ((bOutgoing) ? ((int)PartyTypes.From).ToString() : ((int)PartyTypes.To).ToString()) + "</participationtypemask>" +
                            "</activityparty>";

                    if (p_ID.Length > 0)
                    {
                        // A regarding record is added twice, once as BCC and once in the role
                        // opposite the user's. Example: outgoing with p_ID "X" yields user From, X
                        // BCC, X To; incoming yields user To, X BCC, X From.
                        sActivityParties +=
                            "<activityparty>" +
                                "<partyid>" + p_ID + "</partyid>" +
                                "<partyobjecttypecode>" + p_EntityType.ToString() + "</partyobjecttypecode>" +
                                "<participationtypemask>" + ((int)PartyTypes.BCC).ToString() + "</participationtypemask>" +
                            "</activityparty>" +
                            "<activityparty>" +
                                "<partyid>" + p_ID + "</partyid>" +
                                "<partyobjecttypecode>" + p_EntityType.ToString() + "</partyobjecttypecode>" +
                                "<participationtypemask>" + ((bOutgoing) ? ((int)PartyTypes.To).ToString() : ((int)PartyTypes.From).ToString()) + "</participationtypemask>" +
                            "</activityparty>";
                    }

                    sActivityParties += "</activityparties>";

                    // Sends the ticket, the activity XML and the party XML; the returned string is
                    // the new activity ID.
                    strResult = oActivity.Create(oUserAuth, sEvent, sActivityParties);
                }
                catch (System.Web.Services.Protocols.SoapException ex)
                {
                    // Detail can be null on a SoapException; it is then left out of the message.
                    string exMsg = ex.Message + " " + ((ex.Detail != null) ? ex.Detail.OuterXml + " InnerText: " + ex.Detail.InnerText : string.Empty) +
                                                        " Source: " + ex.Source;
                    StoreError(exMsg);
                    TraceTopics.CRM_Adapter.error("CRMAdapter.CreatePhoneActivity SoapException: {}", exMsg);
                }
                catch (Exception e)
                {
                    string exMsg = PELMEDEX.Integrations.MSCRMClient.Helpers.ExpandExceptionMessage(e);
                    StoreError(exMsg);
                    TraceTopics.CRM_Adapter.error("CRMAdapter.CreatePhoneActivity exception: {}", exMsg);
                }

                // Logged even on failure, when the ID is empty.
                TraceTopics.CRM_Adapter.note("New CRM PhoneCall activityid = {}", strResult);
                return strResult;
            }

        }

        /// <summary>
        /// Displays the activity form in the user's default browser
        /// </summary>
        /// <param name="p_activityID">Activity ID as string</param>
        /// <returns>true if execution of browser succeeded</returns>
        public override bool PopActivity(string p_activityID)
        {            
            bool bResult = false;            
 
            try
            {
                string p_WebServerURL = string.Empty;
                // The host part is the server name, with AddedServerURL appended when set; server
                // "crm" with AddedServerURL ":5555" gives "crm:5555".
                if (string.IsNullOrEmpty(CAppContext.AppContext.CRMConfig.AddedServerURL))
                    p_WebServerURL = CAppContext.AppContext.CRMConfig.CRMServerName;
                else
                    p_WebServerURL = String.Format("{0}{1}", CAppContext.AppContext.CRMConfig.CRMServerName, CAppContext.AppContext.CRMConfig.AddedServerURL);
                // CRMActivityFormURL is a format string: {0} receives the host part and {1} the
                // activity ID. A pattern with a bad placeholder throws FormatException into the
                // catch.
                string strURL = String.Format(CAppContext.AppContext.CRMConfig.CRMActivityFormURL, p_WebServerURL, p_activityID);
                // Launches the fixed browser executable with the URL as its argument in a normal
                // window; the value ShellExecuteA returns is not examined.
                Win32API.ShellExecuteA((IntPtr)0,"", CRMAdapter.BROWSER_EXECUTABLE_NAME, strURL, "", 1 /* SW_SHOWNORMAL */);
                // True therefore means only that nothing threw, not that a page opened.
                bResult = true;
            }
            catch ( Exception e )
            {
                string exMsg = PELMEDEX.Integrations.MSCRMClient.Helpers.ExpandExceptionMessage( e );
                StoreError( exMsg );
                TraceTopics.CRM_Adapter.error("CRMAdapter.PopActivity exception: {}", exMsg);
            }
            return bResult;
        }

        /// <summary>
        /// Displays the contact form in the user's default browser
        /// </summary>
        /// <param name="p_contactID">Contact ID as string</param>
        /// <returns>true if execution of browser succeeded</returns>
        public override bool PopContact(string p_contactID)
        {
            bool bResult = false;

            try
            {
                string p_WebServerURL = string.Empty;
                if (string.IsNullOrEmpty(CAppContext.AppContext.CRMConfig.AddedServerURL))
                    p_WebServerURL = CAppContext.AppContext.CRMConfig.CRMServerName;
                else
                    p_WebServerURL = String.Format("{0}{1}", CAppContext.AppContext.CRMConfig.CRMServerName, CAppContext.AppContext.CRMConfig.AddedServerURL);
                // Same host building as PopActivity, but with the contact form pattern and the
                // contact ID as {1}.
                string strURL = String.Format(CAppContext.AppContext.CRMConfig.CRMContactFormURL, p_WebServerURL, p_contactID);
                Win32API.ShellExecuteA((IntPtr)0, "", CRMAdapter.BROWSER_EXECUTABLE_NAME, strURL, "", 1 /* SW_SHOWNORMAL */);

                bResult = true;
            }
            catch (Exception e)
            {
                string exMsg = PELMEDEX.Integrations.MSCRMClient.Helpers.ExpandExceptionMessage( e );
                StoreError( exMsg );
                TraceTopics.CRM_Adapter.error("CRMAdapter.PopContact exception: {}", exMsg);
            }
            return bResult;

        }

        /// <summary>
        /// Displays the lead form in the user's default browser
        /// </summary>
        /// <param name="p_leadID">Lead ID as string</param>
        /// <returns>true if execution of browser succeeded</returns>
        public override bool PopLead(string p_leadID)
        {
            bool bResult = false;

            try
            {
                string p_WebServerURL = string.Empty;
                if (string.IsNullOrEmpty(CAppContext.AppContext.CRMConfig.AddedServerURL))
                    p_WebServerURL = CAppContext.AppContext.CRMConfig.CRMServerName;
                else
                    p_WebServerURL = String.Format("{0}{1}", CAppContext.AppContext.CRMConfig.CRMServerName, CAppContext.AppContext.CRMConfig.AddedServerURL);
                // Same as PopContact, but with the lead form pattern and the lead ID.
                string strURL = String.Format(CAppContext.AppContext.CRMConfig.CRMLeadFormURL, p_WebServerURL, p_leadID);
                Win32API.ShellExecuteA((IntPtr)0, "", CRMAdapter.BROWSER_EXECUTABLE_NAME, strURL, "", 1 /* SW_SHOWNORMAL */);

                bResult = true;
            }
            catch (Exception e)
            {
                string exMsg = PELMEDEX.Integrations.MSCRMClient.Helpers.ExpandExceptionMessage( e );
                StoreError( exMsg );
                TraceTopics.CRM_Adapter.error("CRMAdapter.PopLead exception: {}", exMsg);
            }
            return bResult;

        }

        /// <summary>
        /// CRM software version
        /// </summary>
        public override CRMVersion crmVersion { get { return CRMVersion.CRMv12; } }

    } // CRMAdapter_v12 class
}
