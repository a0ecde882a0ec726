/*
 * A Response subtype that wraps a BusinessEntityCollection, so the entities and paging attributes
 * arrive in one nested element.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
    [System.Xml.Serialization.XmlType(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveByGroupResourceResponse : Response
    {
        public BusinessEntityCollection BusinessEntityCollection;
    }
}
