/*
 * Links a campaign activity, through a Lookup, to an item given by a bare Guid and an entity-name
 * string; the owner fields are UniqueIdentifier, so they carry no name or type attributes.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class campaignactivityitem : BusinessEntity {
		public Lookup campaignactivityid;
		public Key campaignactivityitemid;
		public UniqueIdentifier itemid;
		public EntityNameReference itemobjecttypecode;
		public UniqueIdentifier owningbusinessunit;
		public UniqueIdentifier owninguser;
	}
}
