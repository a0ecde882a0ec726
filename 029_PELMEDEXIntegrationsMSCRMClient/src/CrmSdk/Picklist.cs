/*
 * Wraps an int option code for XML serialization, with Value as element text and IsNull and name
 * as attributes.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class Picklist {
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool IsNull;
		/// <summary>
		/// IsNull reaches the XML only while this is true.
		/// </summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool IsNullSpecified;
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string name;
		[System.Xml.Serialization.XmlTextAttribute()]
		public int Value;
	}
}
