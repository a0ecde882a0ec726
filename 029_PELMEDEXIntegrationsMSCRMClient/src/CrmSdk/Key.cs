/*
 * Holds a Guid as element text with no attributes; entity classes use it for id fields such as
 * accountid and leadid.
 */
using System;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class Key {
		
		[System.Xml.Serialization.XmlTextAttribute()]
		public System.Guid Value;
	}
}
