/*
 * Serializable request holding parameter and customization XML as strings, which the serializer
 * escapes as element text.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class ImportXmlRequest : Request {
		
		public string ParameterXml;
		
		public string CustomizationXml;
	}
}
