/*
 * Pairs a security principal with an access-rights mask, serialized under the core types XML
 * namespace.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
    [System.Xml.Serialization.XmlType(Namespace="http://schemas.microsoft.com/crm/2006/CoreTypes")]
    public class PrincipalAccess
    {
        public SecurityPrincipal Principal;
        public AccessRights AccessMask;
    }
}
