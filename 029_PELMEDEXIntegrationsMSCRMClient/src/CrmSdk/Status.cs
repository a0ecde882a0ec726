/*
 * Wraps an int status code for XML serialization; entity classes such as account use it for
 * statuscode beside their statecode.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class Status {
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool IsNull;
		
		/// <summary>
		/// Leave false to omit the IsNull attribute; XmlSerializer sets it true when reading one.
		/// </summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool IsNullSpecified;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string name;
		
		[System.Xml.Serialization.XmlTextAttribute()]
		public int Value;
	}
}
