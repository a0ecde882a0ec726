/*
 * A Response subtype whose only field carries a FetchXml string, written as a child element on
 * serialization.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
    [System.Xml.Serialization.XmlType(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class QueryExpressionToFetchXmlResponse : Response
    {
        public string FetchXml;
    }
}
