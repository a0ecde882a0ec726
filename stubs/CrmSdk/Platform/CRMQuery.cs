// Stand-in for Microsoft CRM 1.2's CRMQuery web-service proxy (CRMQuery.srf): runs a fetch query, returns the result set XML.
namespace Microsoft.Crm.Platform.Proxy
{
    public class CRMQuery : Microsoft.Crm.Sdk.SoapCall
    {
        public string ExecuteQuery(CUserAuth p_Caller, string p_FetchXml)
        {
            return Invoke(BizUser.Ns, "ExecuteQuery", "Caller", EscapeXml(p_Caller.UserId), "QueryXml", EscapeXml(p_FetchXml)).InnerText;
        }
    }
}
