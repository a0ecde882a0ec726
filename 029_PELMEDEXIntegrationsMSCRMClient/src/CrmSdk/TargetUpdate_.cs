/*
 * Lets one value of the abstract type TargetUpdate carry any one of many record types and still
 * round-trip through XmlSerializer. The base is empty, and every concrete subclass holds a single
 * public field with the record. A caller picks the subclass that matches the record, sets its
 * field, and hands it to code typed as TargetUpdate. When serialized, the subclass name goes out
 * as an xsi:type attribute, and on reading that attribute decides which subclass is built. The
 * XmlInclude list on the base is how the serializer learns the subclasses exist, so that list and
 * the class declarations below must be edited together.
 */
using System.Xml.Serialization;


namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	// XmlSerializer only knows derived types of a declared base when they are listed like this.
	// Serializing an instance of a subclass missing from the list throws
	// InvalidOperationException, and an incoming xsi:type naming it cannot be mapped. The order of
	// these attributes carries no meaning. The base itself declares no members, so everything on
	// the wire comes from the chosen subclass. Being abstract, it can never appear without an
	// xsi:type naming a concrete wrapper.
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateOpportunityClose))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateRelationshipRole))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateLetter))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateCustomerOpportunityRole))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateTemplate))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateQuarterlyFiscalCalendar))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateKbArticle))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateSalesLiterature))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateSite))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateUoM))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateCustomerAddress))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateTask))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateAnnualFiscalCalendar))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdatePluginType))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateOrderClose))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateDiscount))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateActivityMimeAttachment))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateEmail))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateQuoteClose))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateUserQuery))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateSavedQuery))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateEquipment))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateCampaignResponse))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateTeam))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateAppointment))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdatePhoneCall))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateInvoice))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateSubject))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateMonthlyFiscalCalendar))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateCampaignActivity))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateOpportunityProduct))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateContact))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateRole))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateFixedMonthlyFiscalCalendar))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateBusinessUnit))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateDiscountType))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateKbArticleTemplate))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateConstraintBasedGroup))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateDisplayString))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateAccount))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateTerritory))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateCalendar))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateCustomerRelationship))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateSalesOrderDetail))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateOrganization))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateSalesLiteratureItem))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateResourceSpec))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateCampaign))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateContractDetail))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateCompetitor))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateQuote))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateQuoteDetail))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateSalesOrder))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateList))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateQueue))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateAnnotation))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateInvoiceDetail))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateSemiAnnualFiscalCalendar))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateFax))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateIncidentResolution))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdatePriceLevel))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateProduct))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateSystemUser))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateRelationshipRoleMap))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateDynamic))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateProductPriceLevel))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateOpportunity))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateUoMSchedule))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateService))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateLead))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateKbArticleComment))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateServiceAppointment))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateBusinessUnitNewsArticle))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateContract))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateIncident))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetUpdateContractTemplate))]
	[System.Xml.Serialization.XmlType(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public abstract class TargetUpdate {
	}

	/// <summary>
	/// Each wrapper repeats the base's namespace string. The serializer matches xsi:type by both
	/// name and namespace, so changing the namespace on one class means documents using the old
	/// qualified name no longer map to it.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateCustomerOpportunityRole : TargetUpdate {
		
		/// <summary>
		/// The field name is used as the child element name, so renaming the field changes the XML.
		/// When the field is null, XmlSerializer writes no child element for it.
		/// </summary>
		public customeropportunityrole CustomerOpportunityRole;
	}

	/// <summary>
	/// XmlType sets no TypeName here, so the class name itself is the xsi:type value written and
	/// expected. Renaming this class changes the wire format just as renaming its field would.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateTemplate : TargetUpdate {
		
		/// <summary>
		/// XmlSerializer reads and writes this directly because it is a public field. If it were
		/// made non-public it would be skipped silently, and the record would vanish from the
		/// output.
		/// </summary>
		public template Template;
	}

	/// <summary>
	/// Like every wrapper in this file, this class adds no behaviour. It exists so its record type
	/// can travel through a member declared as TargetUpdate.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateOpportunityClose : TargetUpdate {
		
		/// <summary>
		/// Nothing here checks that the field is set. An instance with OpportunityClose left null
		/// still serializes, as a typed element with no child.
		/// </summary>
		public opportunityclose OpportunityClose;
	}

	/// <summary>
	/// This is one of five fiscal-calendar wrappers: annual, semi-annual, quarterly, monthly and
	/// fixed monthly. They share no intermediate base, so code that treats them alike has to test
	/// each subclass on its own.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateQuarterlyFiscalCalendar : TargetUpdate {
		
		public quarterlyfiscalcalendar QuarterlyFiscalCalendar;
	}

	/// <summary>
	/// KbArticle has two siblings here, KbArticleTemplate and KbArticleComment. Each is a separate
	/// xsi:type, so one of them cannot stand in for another.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateKbArticle : TargetUpdate {
		
		public kbarticle KbArticle;
	}

	/// <summary>
	/// SalesLiterature and SalesLiteratureItem are separate wrappers with separate field types.
	/// Updating an item needs the Item wrapper, not this one.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateSalesLiterature : TargetUpdate {
		
		public salesliterature SalesLiterature;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateSite : TargetUpdate {
		
		public site Site;
	}

	/// <summary>
	/// The mixed-case spelling is kept, so the element is written as UoM and the type as
	/// TargetUpdateUoM. XML name matching is case-sensitive, so "Uom" would not bind.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateUoM : TargetUpdate {
		
		/// <summary>
		/// Its field type is distinct from the one held by TargetUpdateUoMSchedule. The two
		/// wrappers are not interchangeable even though their names overlap.
		/// </summary>
		public uom UoM;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateCustomerAddress : TargetUpdate {
		
		public customeraddress CustomerAddress;
	}

	/// <summary>
	/// The field is named Task, with type task. In C# the two differ only by case and are separate
	/// identifiers, and the element written is Task.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateTask : TargetUpdate {
		
		public task Task;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateAnnualFiscalCalendar : TargetUpdate {
		
		public annualfiscalcalendar AnnualFiscalCalendar;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdatePluginType : TargetUpdate {
		
		public plugintype PluginType;
	}

	/// <summary>
	/// OrderClose, QuoteClose and OpportunityClose follow the same pattern with separate field
	/// types. Picking the wrong one sends a different xsi:type, even if the field values look
	/// alike.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateOrderClose : TargetUpdate {
		
		public orderclose OrderClose;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateDiscount : TargetUpdate {
		
		public discount Discount;
	}

	/// <summary>
	/// As with every wrapper here, the member is a plain field with no attributes. The serializer
	/// applies its defaults: the element takes the field's name and the class's namespace.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateActivityMimeAttachment : TargetUpdate {
		
		public activitymimeattachment ActivityMimeAttachment;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateEmail : TargetUpdate {
		
		public email Email;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateQuoteClose : TargetUpdate {
		
		public quoteclose QuoteClose;
	}

	/// <summary>
	/// UserQuery and SavedQuery are separate wrappers, and each binds only its own field type.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateUserQuery : TargetUpdate {
		
		public userquery UserQuery;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateSavedQuery : TargetUpdate {
		
		public savedquery SavedQuery;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateEquipment : TargetUpdate {
		
		public equipment Equipment;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateCampaignResponse : TargetUpdate {
		
		public campaignresponse CampaignResponse;
	}

	/// <summary>
	/// Default serialization puts only public fields and properties on the wire. Any helper state
	/// added to a wrapper should stay non-public or be marked XmlIgnore, or it becomes part of the
	/// message.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateTeam : TargetUpdate {
		
		public team Team;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateAppointment : TargetUpdate {
		
		public appointment Appointment;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdatePhoneCall : TargetUpdate {
		
		public phonecall PhoneCall;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateInvoice : TargetUpdate {
		
		public invoice Invoice;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateSubject : TargetUpdate {
		
		public subject Subject;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateMonthlyFiscalCalendar : TargetUpdate {
		
		public monthlyfiscalcalendar MonthlyFiscalCalendar;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateCampaignActivity : TargetUpdate {
		
		public campaignactivity CampaignActivity;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateOpportunityProduct : TargetUpdate {
		
		public opportunityproduct OpportunityProduct;
	}

	/// <summary>
	/// Adding a second field to a wrapper like this would emit both as sibling elements. Every
	/// wrapper in this file keeps exactly one.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateContact : TargetUpdate {
		
		public contact Contact;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateRole : TargetUpdate {
		
		public role Role;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateFixedMonthlyFiscalCalendar : TargetUpdate {
		
		public fixedmonthlyfiscalcalendar FixedMonthlyFiscalCalendar;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateBusinessUnit : TargetUpdate {
		
		public businessunit BusinessUnit;
	}

	/// <summary>
	/// DiscountType and Discount are distinct wrappers holding distinct field types.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateDiscountType : TargetUpdate {
		
		public discounttype DiscountType;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateKbArticleTemplate : TargetUpdate {
		
		public kbarticletemplate KbArticleTemplate;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateConstraintBasedGroup : TargetUpdate {
		
		public constraintbasedgroup ConstraintBasedGroup;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateDisplayString : TargetUpdate {
		
		public displaystring DisplayString;
	}

	/// <summary>
	/// A wrapper instance holds a reference to the record, not a snapshot. The serializer reads the
	/// record's state at the moment of serialization, not when the wrapper was filled.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateAccount : TargetUpdate {
		
		public account Account;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateTerritory : TargetUpdate {
		
		public territory Territory;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateCalendar : TargetUpdate {
		
		public calendar Calendar;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateCustomerRelationship : TargetUpdate {
		
		public customerrelationship CustomerRelationship;
	}

	/// <summary>
	/// SalesOrderDetail, QuoteDetail, InvoiceDetail and ContractDetail each have a wrapper apart
	/// from their parent's. A line-level record is sent through its own subclass, not nested inside
	/// the parent's wrapper.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateSalesOrderDetail : TargetUpdate {
		
		public salesorderdetail SalesOrderDetail;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateOrganization : TargetUpdate {
		
		public organization Organization;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateSalesLiteratureItem : TargetUpdate {
		
		public salesliteratureitem SalesLiteratureItem;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateResourceSpec : TargetUpdate {
		
		public resourcespec ResourceSpec;
	}

	/// <summary>
	/// Deserializing produces an instance of whichever subclass the incoming xsi:type names.
	/// Callers then test the runtime type, for example with is TargetUpdateCampaign, before reading
	/// the field.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateCampaign : TargetUpdate {
		
		public campaign Campaign;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateContractDetail : TargetUpdate {
		
		public contractdetail ContractDetail;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateCompetitor : TargetUpdate {
		
		public competitor Competitor;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateQuote : TargetUpdate {
		
		public quote Quote;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateQuoteDetail : TargetUpdate {
		
		public quotedetail QuoteDetail;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateSalesOrder : TargetUpdate {
		
		public salesorder SalesOrder;
	}

	/// <summary>
	/// The field name List matches no type imported in this file, so here it refers only to this
	/// field of type list.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateList : TargetUpdate {
		
		public list List;
	}

	/// <summary>
	/// Reading a document whose element lacks an xsi:type for this abstract base fails, because
	/// XmlSerializer cannot construct an abstract class.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateQueue : TargetUpdate {
		
		public queue Queue;
	}

	/// <summary>
	/// If an incoming element has no child, the serializer leaves the field at its default of null.
	/// Readers should check the field before using it.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateAnnotation : TargetUpdate {
		
		public annotation Annotation;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateInvoiceDetail : TargetUpdate {
		
		public invoicedetail InvoiceDetail;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateSemiAnnualFiscalCalendar : TargetUpdate {
		
		public semiannualfiscalcalendar SemiAnnualFiscalCalendar;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateFax : TargetUpdate {
		
		public fax Fax;
	}

	/// <summary>
	/// This wrapper's field type is separate from TargetUpdateIncident's. The two are sent under
	/// different xsi:type values.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateIncidentResolution : TargetUpdate {
		
		public incidentresolution IncidentResolution;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdatePriceLevel : TargetUpdate {
		
		public pricelevel PriceLevel;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateProduct : TargetUpdate {
		
		public product Product;
	}

	/// <summary>
	/// This wrapper differs from the others only in its field type. Adding a similar record kind
	/// means copying this shape and adding a matching XmlInclude on the base.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateSystemUser : TargetUpdate {
		
		public systemuser SystemUser;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateRelationshipRoleMap : TargetUpdate {
		
		public relationshiprolemap RelationshipRoleMap;
	}

	/// <summary>
	/// This is the one wrapper whose field name does not echo its class suffix. It writes a child
	/// element named Entity holding a DynamicEntity, whereas the other wrappers write an element
	/// named after their record.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateDynamic : TargetUpdate {
		
		/// <summary>
		/// Unlike the field types of the other wrappers, DynamicEntity is referenced by a
		/// PascalCase name. Renaming this field to Dynamic would change the element from Entity and
		/// break readers that expect it.
		/// </summary>
		public DynamicEntity Entity;
	}

	/// <summary>
	/// ProductPriceLevel, PriceLevel and Product are three distinct wrappers. Each binds only its
	/// own field type.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateProductPriceLevel : TargetUpdate {
		
		public productpricelevel ProductPriceLevel;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateOpportunity : TargetUpdate {
		
		public opportunity Opportunity;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateUoMSchedule : TargetUpdate {
		
		public uomschedule UoMSchedule;
	}

	/// <summary>
	/// Service and ServiceAppointment are separate wrappers, so each must be chosen explicitly.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateService : TargetUpdate {
		
		public service Service;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateLead : TargetUpdate {
		
		public lead Lead;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateKbArticleComment : TargetUpdate {
		
		public kbarticlecomment KbArticleComment;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateServiceAppointment : TargetUpdate {
		
		public serviceappointment ServiceAppointment;
	}

	/// <summary>
	/// A long class name like this one is still written in full as the xsi:type value, since no
	/// shorter TypeName is given.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateBusinessUnitNewsArticle : TargetUpdate {
		
		public businessunitnewsarticle BusinessUnitNewsArticle;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateContract : TargetUpdate {
		
		public contract Contract;
	}

	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateIncident : TargetUpdate {
		
		public incident Incident;
	}

	/// <summary>
	/// ContractTemplate and Contract are distinct wrappers, so each needs its own subclass.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateContractTemplate : TargetUpdate {
		
		public contracttemplate ContractTemplate;
	}

	/// <summary>
	/// Declaration order in the file does not matter to the serializer. This class is declared near
	/// the end yet listed among the first XmlInclude entries, and only its presence in that list
	/// counts.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateLetter : TargetUpdate {
		
		public letter Letter;
	}

	/// <summary>
	/// This wrapper and TargetUpdateRelationshipRoleMap are separate xsi:types, even though one
	/// name is the start of the other.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetUpdateRelationshipRole : TargetUpdate {
		
		/// <summary>
		/// As in the other wrappers, a null value produces no child element. Serializing is not
		/// affected, but a reader of that XML gets a TargetUpdateRelationshipRole whose field is
		/// null.
		/// </summary>
		public relationshiprole RelationshipRole;
	}
}
