/*
 * Models a fax activity for XML serialization with the shared activity fields plus fax details
 * such as faxnumber, numberofpages and coverpagename, and FaxStateInfo for its state. Unlike
 * email, it has only from and to party arrays, with no cc or bcc.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class fax : BusinessEntity {
		public Key activityid;
		public CrmNumber actualdurationminutes;
		public CrmDateTime actualend;
		public CrmDateTime actualstart;
		public string billingcode;
		public string category;
		public CrmNumber cfistatuscode;
		public string coverpagename;
		public Lookup createdby;
		public CrmDateTime createdon;
		public string description;
		public CrmBoolean directioncode;
		public string faxnumber;
		/// <summary>
		/// Null entries in from are skipped when writing, because IsNullable is false for the array
		/// items.
		/// </summary>
		[System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
		public activityparty[] from;
		public CrmBoolean isbilled;
		public CrmBoolean isworkflowcreated;
		public Lookup modifiedby;
		public CrmDateTime modifiedon;
		public CrmNumber numberofpages;
		public Owner ownerid;
		public Lookup owningbusinessunit;
		public Picklist prioritycode;
		public Lookup regardingobjectid;
		public CrmNumber scheduleddurationminutes;
		public CrmDateTime scheduledend;
		public CrmDateTime scheduledstart;
		public Lookup serviceid;
		/// <summary>
		/// statecode uses FaxStateInfo, declared below, while statuscode uses the shared Status
		/// wrapper.
		/// </summary>
		public FaxStateInfo statecode;
		public Status statuscode;
		public string subcategory;
		public string subject;
		[System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
		public activityparty[] to;
		public string tsid;
	}
	
	/// <summary>
	/// Same shape as the other state wrappers: Value as text and formattedvalue as an attribute.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class FaxStateInfo {
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string formattedvalue;
		
		[System.Xml.Serialization.XmlTextAttribute()]
		public FaxState Value;
	}
}
