/*
 * Serializable request whose only payload is the TargetDelete object held in Target.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class DeleteRequest : Request {
		
		public TargetDelete Target;
	}
}
