// Stand-in for Microsoft CRM 4.0 SDK's CrmBoolean.
namespace Microsoft.Crm.Sdk
{
    public class CrmBoolean
    {
        public bool Value;
    }
}
