// Stand-in for Microsoft CRM 4.0 SDK's Request (base of the Execute messages).
namespace Microsoft.Crm.Sdk
{
    public abstract class Request
    {
    }
}
