/*
 * Wraps an int for XML serialization, writing Value as element text beside optional IsNull and
 * formattedvalue attributes.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class CrmNumber {
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool IsNull;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool IsNullSpecified;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string formattedvalue;
		
		/// <summary>
		/// For example, Value 42 with formattedvalue null and IsNullSpecified false serializes as
		/// an element whose only content is the text 42.
		/// </summary>
		[System.Xml.Serialization.XmlTextAttribute()]
		public int Value;
	}
}
