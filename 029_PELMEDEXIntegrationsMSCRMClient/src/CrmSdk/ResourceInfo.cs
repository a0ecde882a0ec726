/*
 * Identifies a resource by Guid, with its display and entity names. ErrorInfo holds an array of
 * these as its resource list.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
    using System;
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlType(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public class ResourceInfo
    {
        public Guid Id;
        public string DisplayName;
        public string EntityName;
    }
}
