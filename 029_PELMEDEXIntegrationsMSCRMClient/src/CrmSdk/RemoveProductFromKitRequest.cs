/*
 * Serializable request pairing a kit id with a product id, both written as child elements.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RemoveProductFromKitRequest : Request {
		
		public System.Guid KitId;
		
		public System.Guid ProductId;
	}
}
