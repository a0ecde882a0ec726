/*
 * Queued target naming its entity by a string name plus id, unlike the id-only subclasses.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetQueuedDynamic : TargetQueued {
		
		public string EntityName;
		
		public System.Guid EntityId;
	}
}
