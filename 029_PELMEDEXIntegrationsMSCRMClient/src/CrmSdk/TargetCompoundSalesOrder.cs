/*
 * Compound target made of one salesorder header and its array of salesorderdetail lines.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCompoundSalesOrder : TargetCompound {
		
		public salesorder SalesOrder;
		
		/// <summary>
		/// Null entries in the array are skipped rather than written as nil elements.
		/// </summary>
		[System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
		public salesorderdetail[] SalesOrderDetails;
	}
}
