/*
 * Carries a relationship role's state for XML serialization, writing Value as element text and
 * formattedvalue as an attribute that is skipped while null.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RelationshipRoleStateInfo {
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string formattedvalue;
		
		[System.Xml.Serialization.XmlTextAttribute()]
		public RelationshipRoleState Value;
	}
}
