/*
 * Serializable request holding customization XML as a plain string, so the serializer escapes it
 * as text.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class ImportAllXmlRequest : Request {
		
		public string CustomizationXml;
	}
}
