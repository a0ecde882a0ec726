/*
 * Adds no fields to Response; only its own XML type name tells it apart.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
    [System.Xml.Serialization.XmlType(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateContractDetailResponse : Response
    {
    }
}
