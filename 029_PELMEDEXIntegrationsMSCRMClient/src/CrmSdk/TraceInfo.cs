/*
 * Holds a list of ErrorInfo entries; SearchResults and ValidationResult both embed one.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
    [System.Xml.Serialization.XmlType(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public class TraceInfo
    {
        public ErrorInfo[] ErrorInfoList;
    }
}
