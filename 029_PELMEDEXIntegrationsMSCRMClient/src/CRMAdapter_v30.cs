/*
 * Reuses the whole 1.2 adapter except phone call creation, which here goes through the CRM 3.0
 * CrmService web service with a typed phonecall object instead of activity XML. It still gets the
 * user ID from the inherited WhoAmI call and uses it as the sender party.
 */
using System;
using System.IO;
using PELMEDEX.Integrations.MSCRMClient.CrmSdk;
using System.Net;
using System.Runtime.InteropServices;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace PELMEDEX.Integrations.MSCRMClient
{ 
    /// <summary>
    /// CRM Adapter for handling webservices calls against Microsoft CRM 3.0
    /// </summary>
    internal class CRMAdapter_v30 : CRMAdapter_v12
    {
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
                    Microsoft.Crm.Platform.Proxy.CRMActivity oActivity = new Microsoft.Crm.Platform.Proxy.CRMActivity();
                    oActivity.Credentials = CredentialCache.DefaultCredentials;
                    oActivity.Url = connectInfo.baseURL + "CRMActivity.srf";

                    Microsoft.Crm.Platform.Proxy.CUserAuth oUserAuth = m_bizUser.WhoAmI();

                    // Only contacts and leads are handled; any other entity type skips creation
                    // and returns an empty string with no stored error.
                    if (p_EntityType == (int)Microsoft.Crm.Platform.Proxy.EntityNames.Contact || p_EntityType == (int)Microsoft.Crm.Platform.Proxy.EntityNames.Lead)
                    {
                        string e = p_EntityType == (int)Microsoft.Crm.Platform.Proxy.EntityNames.Lead ? "lead" : "contact";
                        phonecall phonecall = new phonecall();
                        // Outgoing maps to true, whereas the 1.2 XML writes outgoing as "0".
                        phonecall.directioncode = CrmTypes.CreateCrmBoolean(bOutgoing);

                        activityparty from = new activityparty();
                        // The 1.2 user ID string is parsed as a Guid; a value that is not a GUID
                        // throws FormatException into the general catch.
                        from.partyid = CrmTypes.CreateLookup(EntityName.systemuser.ToString(), new Guid(oUserAuth.UserId));
                        phonecall.from = new activityparty[] { from };

                        // With an ID, the record is both the regarding object and the only To
                        // party; unlike 1.2 there is no BCC party, and the user is From whatever
                        // the call direction.
                        if (p_ID.Length > 0)
                        {
                            // p_ID must be a GUID string, or the Guid constructor throws and no
                            // activity is created.
                            phonecall.regardingobjectid = CrmTypes.CreateLookup(e, new Guid(p_ID));
                            activityparty to = new activityparty();
                            to.partyid = CrmTypes.CreateLookup(e, new Guid(p_ID));
                            phonecall.to = new activityparty[] { to };
                        }

                        // The number goes into phonenumber here, not into location as in the 1.2
                        // version.
                        phonecall.phonenumber = p_phoneNbr;

                        CrmService service = new PELMEDEX.Integrations.MSCRMClient.CrmSdk.CrmService();
                        // The CRM 3.0 service sits beside the 1.2 pages, under connectInfo.baseURL.
                        service.Url = connectInfo.baseURL + "2006/crmservice.asmx";
                        service.Credentials = CredentialCache.DefaultCredentials;

                        TraceTopics.CRM_Adapter.note("Creating CRM PhoneCall activity");
                        // Create returns the new record's Guid, which the method returns in string
                        // form.
                        Guid phoneCallActivityId = service.Create(phonecall);
                        strResult = phoneCallActivityId.ToString();
                    }
                }
                catch (System.Web.Services.Protocols.SoapException ex)
                {
                    // A missing Detail leaves empty text in both the OuterXml and the InnerText
                    // parts of the message.
                    string exMsg = ex.Message + " " + (ex.Detail != null ? ex.Detail.OuterXml : string.Empty) + " InnerText: " + (ex.Detail != null ? ex.Detail.InnerText : string.Empty) +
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

                // Also logged when no activity was made, with an empty ID.
                TraceTopics.CRM_Adapter.note("New CRM PhoneCall activityid = {}", strResult);
                return strResult;
            }

        }

        /// <summary>
        /// CRM software version
        /// </summary>
        public override CRMVersion crmVersion { get { return CRMVersion.CRMv30; } }

    } // CRMAdapter_v30 class
}
