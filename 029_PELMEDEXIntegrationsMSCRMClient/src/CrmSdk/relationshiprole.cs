/*
 * Models a relationship role record for XML serialization with a name, description, audit Lookups
 * and dates, and its state held in RelationshipRoleStateInfo beside a Status code.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class relationshiprole : BusinessEntity {
		public Lookup createdby;
		public CrmDateTime createdon;
		public string description;
		public Lookup modifiedby;
		public CrmDateTime modifiedon;
		public string name;
		public Lookup organizationid;
		public Key relationshiproleid;
		public RelationshipRoleStateInfo statecode;
		public Status statuscode;
	}
}
