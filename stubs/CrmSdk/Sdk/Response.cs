// Stand-in for Microsoft CRM 4.0 SDK's Response (base of the Execute results).
namespace Microsoft.Crm.Sdk
{
    public abstract class Response
    {
    }
}
