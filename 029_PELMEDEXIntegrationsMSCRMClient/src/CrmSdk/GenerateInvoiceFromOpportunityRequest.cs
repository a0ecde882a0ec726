/*
 * Serializable request carrying an opportunity id and the column set to return.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class GenerateInvoiceFromOpportunityRequest : Request {
		
		public System.Guid OpportunityId;
		
		public ColumnSetBase ColumnSet;
		
		/// <summary>
		/// Written as an XML attribute on the request element, not a child element.
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool ReturnDynamicEntities;
	}
}
