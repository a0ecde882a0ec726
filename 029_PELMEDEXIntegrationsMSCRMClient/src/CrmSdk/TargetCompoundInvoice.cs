/*
 * Compound target made of one invoice header and its array of invoicedetail lines.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCompoundInvoice : TargetCompound {
		
		public invoice Invoice;
		
		/// <summary>
		/// Null entries in the array are skipped rather than written as nil elements.
		/// </summary>
		[System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
		public invoicedetail[] InvoiceDetails;
	}
}
