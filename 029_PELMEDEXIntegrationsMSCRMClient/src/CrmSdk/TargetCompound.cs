/*
 * Abstract, memberless base for targets that pair one header record with an array of detail
 * records.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	/// <summary>
	/// Lets the serializer handle a field typed as this base holding any listed subclass, tagged by
	/// xsi:type; unlisted subclasses fail.
	/// </summary>
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCompoundQuote))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCompoundInvoice))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCompoundSalesOrder))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCompoundDynamic))]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public abstract class TargetCompound {
	}
}
