/*
 * Abstract, memberless base for quantify targets; each subclass identifies one record, the dynamic
 * one also by entity name.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	/// <summary>
	/// Lists all five subclasses so the serializer accepts them behind this base type; a new
	/// subclass must be added here too.
	/// </summary>
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetQuantifyDynamic))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetQuantifySalesOrder))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetQuantifyQuote))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetQuantifyInvoice))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetQuantifyOpportunity))]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public abstract class TargetQuantify {
	}
}
