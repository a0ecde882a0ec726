/*
 * Models a service record for XML serialization, holding scheduling settings such as duration,
 * anchoroffset and granularity, with Lookups to a resource spec and a strategy.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class service : BusinessEntity {
		public CrmNumber anchoroffset;
		public UniqueIdentifier calendarid;
		public Lookup createdby;
		public CrmDateTime createdon;
		public string description;
		public CrmNumber duration;
		/// <summary>
		/// granularity is a plain string, so this class checks no format.
		/// </summary>
		public string granularity;
		public Status initialstatuscode;
		public CrmBoolean isschedulable;
		public CrmBoolean isvisible;
		public Lookup modifiedby;
		public CrmDateTime modifiedon;
		public string name;
		public Lookup organizationid;
		public Lookup resourcespecid;
		public Key serviceid;
		public CrmBoolean showresources;
		public Lookup strategyid;
	}
}
