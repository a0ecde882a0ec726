using System.Xml.Serialization;
using System.Collections;
using System.Xml.Schema;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	/*&lt;xsd:complexType name="TargetCreate" abstract="true" />*/
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateTerritory))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateContract))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateOpportunity))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateSalesLiteratureItem))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateCampaignActivity))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateSalesOrderDetail))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateList))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateLead))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateQuote))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateOpportunityClose))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateSalesOrder))]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateFixedMonthlyFiscalCalendar))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateRelationshipRoleMap))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateCustomerOpportunityRole))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateDynamic))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateFax))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateSystemUser))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateEmail))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreatePriceLevel))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateKbArticleComment))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateQueue))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreatePluginType))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateSemiAnnualFiscalCalendar))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateProductPriceLevel))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateContractTemplate))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateAnnualFiscalCalendar))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateKbArticle))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateBusinessUnitNewsArticle))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateInvoice))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateTeam))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateDiscountType))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateCustomerRelationship))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateCampaignResponse))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateIncidentResolution))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateSalesLiterature))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateUoM))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateCampaign))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateAccount))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateSubject))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateOrderClose))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateTask))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateTemplate))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateSite))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateSavedQuery))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateActivityMimeAttachment))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreatePhoneCall))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateContractDetail))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateProduct))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateRelationshipRole))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateUserQuery))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateCustomerAddress))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateKbArticleTemplate))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateCompetitor))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateService))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateContact))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateQuoteDetail))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateCalendar))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateAnnotation))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateQuoteClose))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateOpportunityProduct))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateEquipment))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateServiceAppointment))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateMonthlyFiscalCalendar))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateIncident))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateQuarterlyFiscalCalendar))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateInvoiceDetail))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateLetter))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateBusinessUnit))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateResourceSpec))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateRole))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateAppointment))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateConstraintBasedGroup))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetCreateDiscount))]
	public abstract class TargetCreate {
	}

	/*&lt;xsd:complexType name="TargetCreateMonthlyFiscalCalendar">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="MonthlyFiscalCalendar" nillable="true" type="tns:monthlyfiscalcalendar" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateMonthlyFiscalCalendar : TargetCreate {
		/// <summary>
		/// Each TargetCreate subclass wraps exactly one entity field. The subclass also has to be
		/// listed in an XmlInclude on TargetCreate, or XmlSerializer rejects it when it is passed
		/// as the abstract base.
		/// </summary>
		public monthlyfiscalcalendar MonthlyFiscalCalendar;
	}

	/*&lt;xsd:complexType name="TargetCreateIncident">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="Incident" nillable="true" type="tns:incident" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateIncident : TargetCreate {
		/// <summary>
		/// The schema allows this element to be absent or nil. A null field is omitted, not written
		/// with xsi:nil, because no IsNullable setting is given.
		/// </summary>
		public incident Incident;
	}

	/*&lt;xsd:complexType name="TargetCreateQuarterlyFiscalCalendar">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="QuarterlyFiscalCalendar" nillable="true" type="tns:quarterlyfiscalcalendar" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateQuarterlyFiscalCalendar : TargetCreate {
		/// <summary>
		/// The lowercase type name has to match the schema complex type quarterlyfiscalcalendar for
		/// the XML type mapping.
		/// </summary>
		public quarterlyfiscalcalendar QuarterlyFiscalCalendar;
	}

	/*&lt;xsd:complexType name="TargetCreateInvoiceDetail">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="InvoiceDetail" nillable="true" type="tns:invoicedetail" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateInvoiceDetail : TargetCreate {
		/// <summary>
		/// A null InvoiceDetail is dropped from the output, which the schema's minOccurs="0"
		/// permits.
		/// </summary>
		public invoicedetail InvoiceDetail;
	}

	/*&lt;xsd:complexType name="TargetCreateLetter">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="Letter" nillable="true" type="tns:letter" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateLetter : TargetCreate {
		/// <summary>
		/// The field name becomes the element name Letter, so it must not be renamed.
		/// </summary>
		public letter Letter;
	}

	/*&lt;xsd:complexType name="TargetCreateBusinessUnit">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="BusinessUnit" nillable="true" type="tns:businessunit" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateBusinessUnit : TargetCreate {
		/// <summary>
		/// The element is optional in the schema, so a null value serializes as an absent element.
		/// </summary>
		public businessunit BusinessUnit;
	}

	/*&lt;xsd:complexType name="TargetCreateResourceSpec">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="ResourceSpec" nillable="true" type="tns:resourcespec" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateResourceSpec : TargetCreate {
		/// <summary>
		/// The field name maps to the ResourceSpec element, and renaming it changes the XML sent.
		/// </summary>
		public resourcespec ResourceSpec;
	}

	/*&lt;xsd:complexType name="TargetCreateRole">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="Role" nillable="true" type="tns:role" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateRole : TargetCreate {
		/// <summary>
		/// The schema type role is lowercase, and the C# type name mirrors it for the mapping.
		/// </summary>
		public role Role;
	}

	/*&lt;xsd:complexType name="TargetCreateAppointment">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="Appointment" nillable="true" type="tns:appointment" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateAppointment : TargetCreate {
		/// <summary>
		/// This shares the appointment type with TargetScheduleAppointment, but it is wrapped in
		/// the create target here.
		/// </summary>
		public appointment Appointment;
	}

	/*&lt;xsd:complexType name="TargetCreateConstraintBasedGroup">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="ConstraintBasedGroup" nillable="true" type="tns:constraintbasedgroup" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateConstraintBasedGroup : TargetCreate {
		/// <summary>
		/// A null value is omitted, which the schema allows through minOccurs="0".
		/// </summary>
		public constraintbasedgroup ConstraintBasedGroup;
	}

	/*&lt;xsd:complexType name="TargetCreateDiscount">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="Discount" nillable="true" type="tns:discount" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateDiscount : TargetCreate {
		/// <summary>
		/// The element name Discount comes from the field name, so keep it unchanged.
		/// </summary>
		public discount Discount;
	}

	/*&lt;xsd:complexType name="TargetCreatePhoneCall">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="PhoneCall" nillable="true" type="tns:phonecall" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreatePhoneCall : TargetCreate {
		/// <summary>
		/// A null PhoneCall is omitted from the XML, as minOccurs="0" allows.
		/// </summary>
		public phonecall PhoneCall;
	}

	/*&lt;xsd:complexType name="TargetCreateContract">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:element name="Contract" nillable="true" type="tns:contract" />
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateContract : TargetCreate {
		/// <summary>
		/// The schema has no minOccurs="0" for Contract, but a null field is still omitted on
		/// output.
		/// </summary>
		public contract Contract;
	}

	/*&lt;xsd:complexType name="TargetCreateServiceAppointment">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="ServiceAppointment" nillable="true" type="tns:serviceappointment" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateServiceAppointment : TargetCreate {
		/// <summary>
		/// The element name ServiceAppointment derives from the field name, so renaming it changes
		/// the wire format.
		/// </summary>
		public serviceappointment ServiceAppointment;
	}

	/*&lt;xsd:complexType name="TargetCreateOpportunity">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element name="Opportunity" nillable="true" type="tns:opportunity" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateOpportunity : TargetCreate {
		/// <summary>
		/// The schema requires the Opportunity element (no minOccurs="0"), so callers have to set
		/// it. A null field is dropped, not sent as nil.
		/// </summary>
		public opportunity Opportunity;
	}

	/*&lt;xsd:complexType name="TargetCreateSalesLiteratureItem">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="SalesLiteratureItem" nillable="true" type="tns:salesliteratureitem" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateSalesLiteratureItem : TargetCreate {
		/// <summary>
		/// Optional in the schema, so a null value produces no element.
		/// </summary>
		public salesliteratureitem SalesLiteratureItem;
	}

	/*&lt;xsd:complexType name="TargetCreateCampaignActivity">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="CampaignActivity" nillable="true" type="tns:campaignactivity" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateCampaignActivity : TargetCreate {
		/// <summary>
		/// The element name CampaignActivity is taken from the field name.
		/// </summary>
		public campaignactivity CampaignActivity;
	}

	/*&lt;xsd:complexType name="TargetCreateSalesOrderDetail">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="SalesOrderDetail" nillable="true" type="tns:salesorderdetail" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateSalesOrderDetail : TargetCreate {
		/// <summary>
		/// The lowercase type salesorderdetail mirrors the schema type name.
		/// </summary>
		public salesorderdetail SalesOrderDetail;
	}

	/*&lt;xsd:complexType name="TargetCreateList">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="List" nillable="true" type="tns:list" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateList : TargetCreate {
		/// <summary>
		/// The field is named List to match the schema element, and its type is the lowercase
		/// entity class list, not a collection.
		/// </summary>
		public list List;
	}

	/*&lt;xsd:complexType name="TargetCreateLead">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="Lead" nillable="true" type="tns:lead" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateLead : TargetCreate {
		/// <summary>
		/// A null Lead is omitted, which the schema permits through minOccurs="0".
		/// </summary>
		public lead Lead;
	}

	/*&lt;xsd:complexType name="TargetCreateQuote">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="Quote" nillable="true" type="tns:quote" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateQuote : TargetCreate {
		/// <summary>
		/// The element name Quote comes from the field name.
		/// </summary>
		public quote Quote;
	}

	/*&lt;xsd:complexType name="TargetCreateOpportunityClose">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="OpportunityClose" nillable="true" type="tns:opportunityclose" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateOpportunityClose : TargetCreate {
		/// <summary>
		/// Optional in the schema, so a null value serializes as an absent element.
		/// </summary>
		public opportunityclose OpportunityClose;
	}

	/*&lt;xsd:complexType name="TargetCreateSalesOrder">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="SalesOrder" nillable="true" type="tns:salesorder" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateSalesOrder : TargetCreate {
		/// <summary>
		/// The field name maps to the SalesOrder element.
		/// </summary>
		public salesorder SalesOrder;
	}

	/*&lt;xsd:complexType name="TargetCreateTerritory">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="Territory" nillable="true" type="tns:territory" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateTerritory : TargetCreate {
		/// <summary>
		/// The field name maps to the Territory element, and a null value is omitted.
		/// </summary>
		public territory Territory;
	}

	/*&lt;xsd:complexType name="TargetCreateFixedMonthlyFiscalCalendar">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:element minOccurs="0" name="FixedMonthlyFiscalCalendar" nillable="true" type="tns:fixedmonthlyfiscalcalendar" />
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateFixedMonthlyFiscalCalendar : TargetCreate {
		/// <summary>
		/// The schema places this element straight inside the extension with no sequence.
		/// Serialization still maps it by field name.
		/// </summary>
		public fixedmonthlyfiscalcalendar FixedMonthlyFiscalCalendar;
	}

	/*&lt;xsd:complexType name="TargetCreateRelationshipRoleMap">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="RelationshipRoleMap" nillable="true" type="tns:relationshiprolemap" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateRelationshipRoleMap : TargetCreate {
		/// <summary>
		/// Optional in the schema, so a null value writes nothing.
		/// </summary>
		public relationshiprolemap RelationshipRoleMap;
	}

	/*&lt;xsd:complexType name="TargetCreateCustomerOpportunityRole">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="CustomerOpportunityRole" nillable="true" type="tns:customeropportunityrole" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateCustomerOpportunityRole : TargetCreate {
		/// <summary>
		/// The field name maps to the CustomerOpportunityRole element.
		/// </summary>
		public customeropportunityrole CustomerOpportunityRole;
	}

	/*&lt;xsd:complexType name="TargetCreateDynamic">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element name="Entity" type="tns:DynamicEntity" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateDynamic : TargetCreate {
		/// <summary>
		/// This is the untyped path, for entities that have no strongly typed TargetCreate
		/// subclass. The schema requires the Entity element.
		/// </summary>
		public DynamicEntity Entity;		
	}

	/*&lt;xsd:complexType name="TargetCreateFax">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="Fax" nillable="true" type="tns:fax" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateFax : TargetCreate {
		/// <summary>
		/// A null Fax is omitted from the XML.
		/// </summary>
		public fax Fax;
	}

	/*&lt;xsd:complexType name="TargetCreateSystemUser">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="SystemUser" nillable="true" type="tns:systemuser" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateSystemUser : TargetCreate {
		/// <summary>
		/// The element name SystemUser comes from the field name.
		/// </summary>
		public systemuser SystemUser;
	}

	/*&lt;xsd:complexType name="TargetCreateEmail">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="Email" nillable="true" type="tns:email" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateEmail : TargetCreate {
		/// <summary>
		/// Optional in the schema, so null produces no element.
		/// </summary>
		public email Email;
	}

	/*&lt;xsd:complexType name="TargetCreatePriceLevel">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="PriceLevel" nillable="true" type="tns:pricelevel" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreatePriceLevel : TargetCreate {
		/// <summary>
		/// The field name maps to the PriceLevel element.
		/// </summary>
		public pricelevel PriceLevel;
	}

	/*&lt;xsd:complexType name="TargetCreateKbArticleComment">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="KbArticleComment" nillable="true" type="tns:kbarticlecomment" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateKbArticleComment : TargetCreate {
		/// <summary>
		/// The lowercase type kbarticlecomment mirrors the schema type.
		/// </summary>
		public kbarticlecomment KbArticleComment;
	}

	/*&lt;xsd:complexType name="TargetCreateQueue">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="Queue" nillable="true" type="tns:queue" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateQueue : TargetCreate {
		/// <summary>
		/// A null Queue is omitted from the output.
		/// </summary>
		public queue Queue;
	}

	/*&lt;xsd:complexType name="TargetCreatePluginType">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="PluginType" nillable="true" type="tns:plugintype" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreatePluginType : TargetCreate {
		/// <summary>
		/// The field name maps to the PluginType element.
		/// </summary>
		public plugintype PluginType;
	}

	/*&lt;xsd:complexType name="TargetCreateSemiAnnualFiscalCalendar">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="SemiAnnualFiscalCalendar" nillable="true" type="tns:semiannualfiscalcalendar" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateSemiAnnualFiscalCalendar : TargetCreate {
		/// <summary>
		/// Optional in the schema, so a null value writes nothing.
		/// </summary>
		public semiannualfiscalcalendar SemiAnnualFiscalCalendar;
	}

	/*&lt;xsd:complexType name="TargetCreateProductPriceLevel">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="ProductPriceLevel" nillable="true" type="tns:productpricelevel" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateProductPriceLevel : TargetCreate {
		/// <summary>
		/// The field name maps to the ProductPriceLevel element.
		/// </summary>
		public productpricelevel ProductPriceLevel;
	}

	/*&lt;xsd:complexType name="TargetCreateContractTemplate">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="ContractTemplate" nillable="true" type="tns:contracttemplate" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateContractTemplate : TargetCreate {
		/// <summary>
		/// A null ContractTemplate is omitted from the XML.
		/// </summary>
		public contracttemplate ContractTemplate;
	}

	/*&lt;xsd:complexType name="TargetCreateAnnualFiscalCalendar">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="AnnualFiscalCalendar" nillable="true" type="tns:annualfiscalcalendar" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateAnnualFiscalCalendar : TargetCreate {
		/// <summary>
		/// The field name maps to the AnnualFiscalCalendar element.
		/// </summary>
		public annualfiscalcalendar AnnualFiscalCalendar;
	}

	/*&lt;xsd:complexType name="TargetCreateKbArticle">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="KbArticle" nillable="true" type="tns:kbarticle" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateKbArticle : TargetCreate {
		/// <summary>
		/// A null KbArticle is omitted, as minOccurs="0" allows.
		/// </summary>
		public kbarticle KbArticle;
	}

	/*&lt;xsd:complexType name="TargetCreateBusinessUnitNewsArticle">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="BusinessUnitNewsArticle" nillable="true" type="tns:businessunitnewsarticle" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateBusinessUnitNewsArticle : TargetCreate {
		/// <summary>
		/// The field name maps to the BusinessUnitNewsArticle element.
		/// </summary>
		public businessunitnewsarticle BusinessUnitNewsArticle;
	}

	/*&lt;xsd:complexType name="TargetCreateInvoice">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetCreate">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="0" name="Invoice" nillable="true" type="tns:invoice" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetCreateInvoice : TargetCreate {
		/// <summary>
		/// A null Invoice is omitted from the output.
		/// </summary>
		public invoice Invoice;
	}
}
