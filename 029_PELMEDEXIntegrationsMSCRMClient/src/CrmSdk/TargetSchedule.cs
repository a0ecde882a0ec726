using System.Xml.Serialization;
using System.Xml.Schema;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk 
{
	/*&lt;xsd:complexType name="TargetSchedule" abstract="true" />*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetScheduleServiceAppointment))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetScheduleAppointment))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetScheduleDynamic))]
	public abstract class TargetSchedule {
	}

	/*&lt;xsd:complexType name="TargetScheduleAppointment">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetSchedule">
				&lt;xsd:sequence>
					&lt;xsd:element name="Appointment" type="tns:appointment" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetScheduleAppointment : TargetSchedule {
		/// <summary>
		/// A null Appointment is omitted when serialized, while the schema lists the element
		/// without minOccurs="0".
		/// </summary>
		public appointment Appointment;
	}

	/*&lt;xsd:complexType name="TargetScheduleDynamic">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetSchedule">
				&lt;xsd:sequence>
					&lt;xsd:element name="Entity" type="tns:DynamicEntity" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetScheduleDynamic : TargetSchedule {
		/// <summary>
		/// This carries an untyped DynamicEntity for scheduling entities that have no strongly
		/// typed class here.
		/// </summary>
		public DynamicEntity Entity;		
	}

	/*&lt;xsd:complexType name="TargetScheduleServiceAppointment">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetSchedule">
				&lt;xsd:sequence>
					&lt;xsd:element name="ServiceAppointment" type="tns:serviceappointment" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetScheduleServiceAppointment : TargetSchedule {
		/// <summary>
		/// The lowercase type name mirrors the schema type serviceappointment and has to stay that
		/// way for the XML type mapping.
		/// </summary>
		public serviceappointment ServiceAppointment;
	}
}
