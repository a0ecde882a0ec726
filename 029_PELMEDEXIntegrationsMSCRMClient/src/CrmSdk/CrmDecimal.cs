/*
 * Wraps a decimal for XML serialization, with Value as element text and IsNull and formattedvalue
 * as attributes.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class CrmDecimal {
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool IsNull;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool IsNullSpecified;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string formattedvalue;
		
		/// <summary>
		/// Value has no Specified partner, so it is always written, even when IsNull is true.
		/// </summary>
		[System.Xml.Serialization.XmlTextAttribute()]
		public decimal Value;
	}
}
