/*
 * Serializable request pairing an entity id with a LetterState value and a separate integer
 * status.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateLetterRequest : Request {
		
		public System.Guid EntityId;
		
		public LetterState LetterState;
		
		public int LetterStatus;
	}
}
