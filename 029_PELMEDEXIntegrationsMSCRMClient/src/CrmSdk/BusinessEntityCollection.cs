/*
 * Holds a batch of business entities as XML, with entity name, more-records flag, paging cookie
 * and version.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlType(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class BusinessEntityCollection
    {
        /// <summary>
        /// With IsNullable=false, XmlSerializer leaves null array entries out instead of writing
        /// nil elements.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItem(IsNullable=false)]
        public BusinessEntity[] BusinessEntities;
        /// <summary>
        /// The four fields from here on serialize as XML attributes of the collection element, not
        /// as child elements.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string EntityName;
        [System.Xml.Serialization.XmlAttribute]
        public bool MoreRecords;
        [System.Xml.Serialization.XmlAttribute]
        public string PagingCookie;
        [System.Xml.Serialization.XmlAttribute]
        public string Version;
    }
}
