/*
 * Retrieve target identifying one subject record by entity id; derives from TargetRetrieve.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetRetrieveSubject : TargetRetrieve {
		
		public System.Guid EntityId;
	}
}
