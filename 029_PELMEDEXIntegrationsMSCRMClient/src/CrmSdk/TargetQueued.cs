/*
 * Abstract, memberless base for queued-item targets; ten subclasses carry only an entity id, while
 * the dynamic one also carries an entity name.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	using System.Xml.Serialization;

	
	/// <summary>
	/// These eleven XmlInclude entries let the serializer read and write any subclass wherever a
	/// TargetQueued is expected, tagging it with xsi:type; a subclass missing from this list makes
	/// serialization throw, so a new subclass must be added here.
	/// </summary>
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetQueuedTask))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetQueuedDynamic))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetQueuedLetter))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetQueuedEmail))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetQueuedFax))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetQueuedServiceAppointment))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetQueuedIncident))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetQueuedCampaignResponse))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetQueuedPhoneCall))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetQueuedCampaignActivity))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetQueuedAppointment))]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public abstract class TargetQueued {
	}
}
