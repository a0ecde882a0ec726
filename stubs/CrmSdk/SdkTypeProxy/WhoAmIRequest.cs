// Stand-in for Microsoft CRM 4.0 SDK's WhoAmIRequest.
namespace Microsoft.Crm.SdkTypeProxy
{
    public class WhoAmIRequest : Microsoft.Crm.Sdk.Request
    {
    }
}
