/*
 * Serializable request whose only payload is the TargetOwned object held in its Target field.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrieveSharedPrincipalsAndAccessRequest : Request {
		
		public TargetOwned Target;
	}
}
