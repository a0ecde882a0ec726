using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	/// <summary>
	/// A phone-call activity record: who called whom, about which record, and on which number.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class phonecall : BusinessEntity {
		/// <summary>
		/// True for an outgoing call.
		/// </summary>
		public CrmBoolean directioncode;
		[System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
		public activityparty[] from;
		public string phonenumber;
		public Lookup regardingobjectid;
		[System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
		public activityparty[] to;
	}
}
