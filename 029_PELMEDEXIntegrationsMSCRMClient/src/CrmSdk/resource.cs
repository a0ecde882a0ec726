/*
 * Models a resource record for XML serialization; calendarid is a bare UniqueIdentifier, while the
 * business unit, organization and site are Lookups.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class resource : BusinessEntity {
		public Lookup businessunitid;
		public UniqueIdentifier calendarid;
		public CrmBoolean displayinserviceviews;
		public CrmBoolean isdisabled;
		public string name;
		public EntityNameReference objecttypecode;
		public Lookup organizationid;
		public Key resourceid;
		public Lookup siteid;
	}
}
