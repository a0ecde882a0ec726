/*
 * Identifies a principal by Guid plus a SecurityPrincipalType; PrincipalAccess pairs one of these
 * with an access mask.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
    using System;

    [System.Xml.Serialization.XmlType(Namespace="http://schemas.microsoft.com/crm/2006/CoreTypes")]
    public class SecurityPrincipal
    {
        public Guid PrincipalId;
        public SecurityPrincipalType Type;
    }
}
