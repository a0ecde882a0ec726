/*
 * Wraps a monetary decimal for XML serialization; the entity classes use it for amounts such as
 * creditlimit and revenue.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class CrmMoney {
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool IsNull;
		/// <summary>
		/// Must be true for the IsNull attribute to be written; reading XML that has the attribute
		/// sets this true.
		/// </summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool IsNullSpecified;
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string formattedvalue;
		[System.Xml.Serialization.XmlTextAttribute()]
		public decimal Value;
	}
}
