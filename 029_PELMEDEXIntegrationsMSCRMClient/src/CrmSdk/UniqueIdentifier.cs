/*
 * Wraps a Guid as element text with an optional IsNull attribute, which Key does not have.
 */
using System;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class UniqueIdentifier {
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool IsNull;
		
		/// <summary>
		/// IsNull is written only while this is true.
		/// </summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool IsNullSpecified;
		
		[System.Xml.Serialization.XmlTextAttribute()]
		public System.Guid Value;
	}
}
