/*
 * Wraps a float for XML serialization, with Value as element text and IsNull and formattedvalue as
 * attributes.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class CrmFloat {
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool IsNull;
		
		/// <summary>
		/// IsNull is written only while this is true, so leaving it false drops the attribute even
		/// if IsNull is set.
		/// </summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool IsNullSpecified;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string formattedvalue;
		
		[System.Xml.Serialization.XmlTextAttribute()]
		public float Value;
	}
}
