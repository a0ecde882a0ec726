// Stand-in for Microsoft CRM 4.0 SDK's Lookup (a reference to a record: entity type and ID).
namespace Microsoft.Crm.Sdk
{
    public class Lookup
    {
        public string type;
        public System.Guid Value;
    }
}
