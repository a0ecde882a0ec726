/*
 * Pairs an error code with the resources it applies to, under the scheduling XML namespace.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
    [System.Xml.Serialization.XmlType(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public class ErrorInfo
    {
        public ResourceInfo[] ResourceList;
        public string ErrorCode;
    }
}
