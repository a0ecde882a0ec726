/*
 * Models one participant of an activity for XML serialization, linking the activity through
 * activityid and the participant through partyid; email and fax hold arrays of these for their
 * sender and recipient lists.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class activityparty : BusinessEntity {
		public Lookup activityid;
		public Key activitypartyid;
		public string addressused;
		public CrmBoolean donotemail;
		public CrmBoolean donotfax;
		public CrmFloat effort;
		public string exchangeentryid;
		public Picklist participationtypemask;
		public Lookup partyid;
		public Lookup resourcespecid;
		public CrmDateTime scheduledend;
		public CrmDateTime scheduledstart;
	}
}
