/*
 * Carries a contact's state for XML serialization, writing Value as the element text and
 * formattedvalue as an attribute that is skipped while null.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class ContactStateInfo {
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string formattedvalue;
		
		[System.Xml.Serialization.XmlTextAttribute()]
		public ContactState Value;
	}
}
