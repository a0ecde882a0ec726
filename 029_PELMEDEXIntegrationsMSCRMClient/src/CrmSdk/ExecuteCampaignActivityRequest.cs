/*
 * Serializable request bundling a campaign activity id, a propagate flag, an activity entity, a
 * template id and ownership options.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class ExecuteCampaignActivityRequest : Request {
		
		public System.Guid CampaignActivityId;
		
		public bool Propagate;
		
		public BusinessEntity Activity;
		
		public System.Guid TemplateId;
		
		public PropagationOwnershipOptions OwnershipOptions;
	}
}
