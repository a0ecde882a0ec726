// Stand-in for Microsoft CRM 4.0 SDK's EntityName (logical entity names).
namespace Microsoft.Crm.SdkTypeProxy
{
    public enum EntityName
    {
        account, contact, lead, phonecall, systemuser
    }
}
