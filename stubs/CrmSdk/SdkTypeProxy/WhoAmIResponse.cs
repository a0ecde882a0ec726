// Stand-in for Microsoft CRM 4.0 SDK's WhoAmIResponse (the calling user, business unit and organization).
namespace Microsoft.Crm.SdkTypeProxy
{
    public class WhoAmIResponse : Microsoft.Crm.Sdk.Response
    {
        public System.Guid UserId;
        public System.Guid BusinessUnitId;
        public System.Guid OrganizationId;
    }
}
