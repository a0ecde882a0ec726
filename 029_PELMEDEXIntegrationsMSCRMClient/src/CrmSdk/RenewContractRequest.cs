/*
 * Serializable request carrying a contract id, an integer status and a canceled-lines flag.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RenewContractRequest : Request {
		
		public System.Guid ContractId;
		
		public int Status;
		
		public bool IncludeCanceledLines;
		
		/// <summary>
		/// Serialized as an attribute of the request element, not a child.
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool ReturnDynamicEntities;
	}
}
