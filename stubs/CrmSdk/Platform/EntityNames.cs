// Stand-in for Microsoft CRM 1.2's EntityNames (object type codes).
namespace Microsoft.Crm.Platform.Proxy
{
    public enum EntityNames
    {
        Account = 1, Contact = 2, Lead = 4, User = 8
    }
}
