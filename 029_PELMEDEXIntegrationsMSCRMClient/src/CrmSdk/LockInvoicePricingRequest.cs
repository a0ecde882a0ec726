/*
 * Serializable request carrying one invoice id, under the CRM 2006 web-services XML namespace.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class LockInvoicePricingRequest : Request {
		
		public System.Guid InvoiceId;
	}
}
