/*
 * Holds the paging fields of a query (page number, count and paging cookie) under the query XML
 * namespace.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
    [System.Xml.Serialization.XmlType(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public class PagingInfo
    {
        public int PageNumber;
        public int Count;
        public string PagingCookie;
    }
}
