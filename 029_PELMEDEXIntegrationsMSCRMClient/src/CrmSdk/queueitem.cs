/*
 * Models an item placed in a queue for XML serialization: queueid and objectid are Lookups, and
 * objecttypecode carries an entity name as text.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class queueitem : BusinessEntity {
		public Lookup createdby;
		public CrmDateTime createdon;
		public CrmDateTime enteredon;
		public Lookup modifiedby;
		public CrmDateTime modifiedon;
		public Lookup objectid;
		public EntityNameReference objecttypecode;
		public Lookup organizationid;
		public CrmNumber priority;
		public Lookup queueid;
		public Key queueitemid;
		public string sender;
		/// <summary>
		/// state and status are plain CrmNumber ints here, not the state and Status wrappers that
		/// other entities use.
		/// </summary>
		public CrmNumber state;
		public CrmNumber status;
		public string title;
		public string torecipients;
	}
}
