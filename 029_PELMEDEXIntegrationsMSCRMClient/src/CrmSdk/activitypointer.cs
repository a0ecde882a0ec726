/*
 * Models a generic activity for XML serialization; apart from activitytypecode, every field also
 * appears with the same name in email and fax, though the type of statecode differs in each.
 * activitytypecode is an EntityNameReference, so it carries a name as plain text.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class activitypointer : BusinessEntity {
		/// <summary>
		/// activityid is a Key, with no IsNull attribute.
		/// </summary>
		public Key activityid;
		public EntityNameReference activitytypecode;
		public CrmNumber actualdurationminutes;
		public CrmDateTime actualend;
		public CrmDateTime actualstart;
		public Lookup createdby;
		public CrmDateTime createdon;
		public string description;
		public CrmBoolean isbilled;
		public CrmBoolean isworkflowcreated;
		public Lookup modifiedby;
		public CrmDateTime modifiedon;
		public Owner ownerid;
		public Lookup owningbusinessunit;
		public Picklist prioritycode;
		public Lookup regardingobjectid;
		public CrmNumber scheduleddurationminutes;
		public CrmDateTime scheduledend;
		public CrmDateTime scheduledstart;
		public Lookup serviceid;
		public ActivityPointerStateInfo statecode;
		public Status statuscode;
		public string subject;
	}
	
	/// <summary>
	/// Same shape as the other state wrappers: Value as element text and formattedvalue as an
	/// attribute omitted while null.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class ActivityPointerStateInfo {
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string formattedvalue;
		
		[System.Xml.Serialization.XmlTextAttribute()]
		public ActivityPointerState Value;
	}
}
