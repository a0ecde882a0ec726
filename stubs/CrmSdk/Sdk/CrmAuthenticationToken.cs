// Stand-in for Microsoft CRM 4.0 SDK's CrmAuthenticationToken (SOAP header naming the organization).
namespace Microsoft.Crm.Sdk
{
    public class CrmAuthenticationToken
    {
        public int AuthenticationType;
        public string OrganizationName;
    }
}
