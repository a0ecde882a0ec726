/*
 * Serializable request combining search text, a subject id and the column set to return.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SearchByTitleKbArticleRequest : Request {
		
		public string SearchText;
		
		public System.Guid SubjectId;
		
		public ColumnSetBase ColumnSet;
		
		/// <summary>
		/// Serialized as an attribute of the request element rather than as a child element.
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool ReturnDynamicEntities;
	}
}
