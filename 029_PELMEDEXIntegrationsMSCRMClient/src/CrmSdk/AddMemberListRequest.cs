/*
 * Serializable request pairing a list id with an entity id, written under the CRM 2006 XML
 * namespace.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class AddMemberListRequest : Request {
		
		public System.Guid ListId;
		
		public System.Guid EntityId;
	}
}
