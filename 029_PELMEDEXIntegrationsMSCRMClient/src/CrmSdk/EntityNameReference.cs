/*
 * Holds an entity name as plain element text; a null Value leaves the element empty.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class EntityNameReference {
		
		[System.Xml.Serialization.XmlTextAttribute()]
		public string Value;
	}
}
