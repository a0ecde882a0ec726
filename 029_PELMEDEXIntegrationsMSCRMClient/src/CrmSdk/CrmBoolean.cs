/*
 * Wraps a boolean for XML serialization: Value becomes the element text, while IsNull and name
 * become attributes.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class CrmBoolean {
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool IsNull;
		
		/// <summary>
		/// XmlSerializer writes IsNull only while this is true, and sets it on reading when the
		/// attribute is present.
		/// </summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool IsNullSpecified;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string name;
		
		[System.Xml.Serialization.XmlTextAttribute()]
		public bool Value;
	}
}
