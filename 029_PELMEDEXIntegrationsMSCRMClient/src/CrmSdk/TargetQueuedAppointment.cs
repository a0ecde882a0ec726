/*
 * Queued target identifying one appointment record by its entity id alone.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetQueuedAppointment : TargetQueued {
		
		public System.Guid EntityId;
	}
}
