// Stand-in for Microsoft CRM 1.2's CRMActivity web-service proxy (CRMActivity.srf): creates an activity, returns its ID.
namespace Microsoft.Crm.Platform.Proxy
{
    public class CRMActivity : Microsoft.Crm.Sdk.SoapCall
    {
        public string Create(CUserAuth p_Caller, string p_ActivityXml, string p_ActivityPartiesXml)
        {
            return Invoke(BizUser.Ns, "Create", "Caller", EscapeXml(p_Caller.UserId), "ActivityXml", EscapeXml(p_ActivityXml), "ActivityPartiesXml", EscapeXml(p_ActivityPartiesXml)).InnerText;
        }
    }
}
