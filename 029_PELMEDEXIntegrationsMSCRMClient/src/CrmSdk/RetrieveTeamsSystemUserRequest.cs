/*
 * Serializable request carrying an entity id and the column set to return.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrieveTeamsSystemUserRequest : Request {
		
		public System.Guid EntityId;
		
		public ColumnSetBase ColumnSet;
		
		/// <summary>
		/// Serialized as an attribute of the request element rather than as a child element.
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool ReturnDynamicEntities;
	}
}
