/*
 * Models an email activity for XML serialization, sharing the activity fields of activitypointer
 * and adding sender, recipient and delivery data. The from, to, cc and bcc fields are arrays of
 * activityparty records, each written as a wrapper element holding one activityparty element per
 * item.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class email : BusinessEntity {
		public Key activityid;
		public CrmNumber actualdurationminutes;
		public CrmDateTime actualend;
		public CrmDateTime actualstart;
		/// <summary>
		/// IsNullable=false makes the serializer skip null array items instead of writing them as
		/// nil elements; a null array leaves bcc out entirely.
		/// </summary>
		[System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
		public activityparty[] bcc;
		public string category;
		[System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
		public activityparty[] cc;
		public CrmNumber cfistatuscode;
		public Lookup createdby;
		public CrmDateTime createdon;
		public CrmBoolean deliveryreceiptrequested;
		public string description;
		public CrmBoolean directioncode;
		[System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
		public activityparty[] from;
		public CrmBoolean isbilled;
		public CrmBoolean isworkflowcreated;
		public string messageid;
		public string mimetype;
		public Lookup modifiedby;
		public CrmDateTime modifiedon;
		public Owner ownerid;
		public Lookup owningbusinessunit;
		public Picklist prioritycode;
		public CrmBoolean readreceiptrequested;
		public Lookup regardingobjectid;
		public CrmNumber scheduleddurationminutes;
		public CrmDateTime scheduledend;
		public CrmDateTime scheduledstart;
		public string sender;
		public Lookup serviceid;
		public EmailStateInfo statecode;
		public Status statuscode;
		public string subcategory;
		public string subject;
		public string submittedby;
		[System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
		public activityparty[] to;
		/// <summary>
		/// torecipients is a plain string kept apart from the to array; nothing here keeps the two
		/// in step.
		/// </summary>
		public string torecipients;
		public string trackingtoken;
	}
}
