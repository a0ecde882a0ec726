/*
 * Models a uomschedule record for XML serialization: a Key id, a name and description, an
 * organization Lookup, and created and modified audit fields.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class uomschedule : BusinessEntity {
		public Lookup createdby;
		public CrmDateTime createdon;
		public string description;
		public Lookup modifiedby;
		public CrmDateTime modifiedon;
		public string name;
		public Lookup organizationid;
		public Key uomscheduleid;
	}
}
