/*
 * Defines XML-serializable payloads that each name one record to delete by its Guid, all deriving
 * from the empty abstract base TargetDelete. When a member typed as TargetDelete holds one of
 * these subclasses, XmlSerializer uses the XmlInclude list on the base to write an xsi:type
 * attribute naming the concrete class in the shared namespace, and reads that attribute back to
 * choose the class. Every subclass carries an EntityId, and TargetDeleteDynamic alone adds an
 * EntityName string. The classes hold no logic and no shared state; the one coupling between them
 * is that each subclass must also appear in the base's include list.
 */
using System;
using System.Xml.Serialization;
using System.Web.Services;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	// XmlSerializer knows only the derived types listed here. When a member declared as
	// TargetDelete holds one of them, it writes an xsi:type attribute with that class's XML type
	// name, and on reading it uses that attribute to pick the class. A new subclass that is not
	// added to this list makes serialization throw an InvalidOperationException saying the type
	// was not expected. Because the base is abstract, incoming XML must carry such an xsi:type.
	// The base has no members, so code that needs the identifier must cast to the concrete
	// subclass.
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteCampaignResponse))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteCampaignActivity))]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteTerritory))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteCampaign))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteDiscountType))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteEquipment))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteContact))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteRole))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteQuote))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteRelationshipRole))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteCalendar))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteCustomerOpportunityRole))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteIncident))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeletePluginType))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteSalesLiteratureItem))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteContractDetail))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteAnnualFiscalCalendar))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteSavedQuery))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteSalesOrderDetail))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteQuoteDetail))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteAppointment))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteUoMSchedule))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteLead))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteUserQuery))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteSalesOrder))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteList))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteDynamic))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteProduct))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteSemiAnnualFiscalCalendar))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteOpportunity))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteUoM))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteMonthlyFiscalCalendar))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteProductPriceLevel))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteQuoteClose))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteCustomerRelationship))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteFixedMonthlyFiscalCalendar))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteCompetitor))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteBusinessUnitNewsArticle))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteOrderClose))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteOpportunityProduct))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteKbArticle))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteActivityMimeAttachment))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteContractTemplate))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteDiscount))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteSubject))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteKbArticleTemplate))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeletePriceLevel))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteResourceSpec))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteSalesLiterature))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteAccount))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteLetter))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteContract))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteOpportunityClose))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteWFProcessInstance))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteFax))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeletePhoneCall))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteSite))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteRelationshipRoleMap))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteTask))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteService))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteTemplate))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteKbArticleComment))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteInvoice))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteInvoiceDetail))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteBulkOperation))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteQueue))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteAnnotation))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteQuarterlyFiscalCalendar))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteIncidentResolution))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteServiceAppointment))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteEmail))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteConstraintBasedGroup))]
		[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeleteCustomerAddress))]

		public abstract class TargetDelete {
		}
		
		/// <summary>
		/// The namespace string is part of the qualified type name written into xsi:type, so it has
		/// to match the reading side character for character. With no TypeName argument, the XML
		/// type name is the class name itself, so renaming TargetDeleteTerritory changes the name
		/// on the wire as well.
		/// </summary>
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteTerritory : TargetDelete {
			/// <summary>
			/// Written as a child element named EntityId, a name taken from the field, so renaming
			/// the field renames the element. XmlSerializer writes the Guid in its standard
			/// hyphenated hexadecimal text form.
			/// </summary>
			public System.Guid EntityId;
		} 
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteCampaign : TargetDelete {
			/// <summary>
			/// On reading, text in this element that does not parse as a Guid makes deserialization
			/// throw instead of leaving a default value in the field.
			/// </summary>
			public System.Guid EntityId;
		} 
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteDiscountType : TargetDelete {
			/// <summary>
			/// Guid is a value type, and there is no companion Specified member, so XmlSerializer
			/// always writes this element; this payload cannot be sent without an identifier
			/// element.
			/// </summary>
			public System.Guid EntityId;
		} 
		
		/// <summary>
		/// Only the implicit public parameterless constructor exists, and XmlSerializer needs it to
		/// create the object when reading. Adding a constructor with parameters requires declaring
		/// a parameterless one alongside it.
		/// </summary>
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteEquipment : TargetDelete{
			public System.Guid EntityId;
		}
		
		/// <summary>
		/// These are plain public fields with no validation. Nothing in these classes checks the
		/// identifier before it is serialized, so any check belongs where the instance is filled
		/// in.
		/// </summary>
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteContact : TargetDelete{
			public System.Guid EntityId;
		}
		
		/// <summary>
		/// None of these classes override Equals or GetHashCode. Two instances holding the same
		/// EntityId therefore remain different objects to collections and to comparisons.
		/// </summary>
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteRole : TargetDelete {
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteQuote : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteRelationshipRole : TargetDelete{
			public System.Guid EntityId;
		}
		
		/// <summary>
		/// The subclasses are not sealed. A class derived from one of them would need its own
		/// XmlInclude entry on TargetDelete before it could be serialized through a TargetDelete
		/// reference.
		/// </summary>
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteCalendar : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteCustomerOpportunityRole : TargetDelete{
			public System.Guid EntityId;
		}
		
		/// <summary>
		/// The kind of record is carried by the class itself, not by any field. A
		/// TargetDeleteIncident and a TargetDeleteAccount holding the same EntityId differ in the
		/// XML only in their xsi:type value.
		/// </summary>
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteIncident : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeletePluginType : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteSalesLiteratureItem : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteContractDetail : TargetDelete{
			public System.Guid EntityId;
		}
		
		/// <summary>
		/// Each subclass derives directly from TargetDelete, so the hierarchy is one level deep.
		/// Code that branches on the kind of record has to test the concrete type, because the base
		/// exposes nothing to switch on.
		/// </summary>
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteAnnualFiscalCalendar : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteSavedQuery : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteSalesOrderDetail : TargetDelete {
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteQuoteDetail : TargetDelete {
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteAppointment : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteUoMSchedule : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteLead : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteUserQuery : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteSalesOrder : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteList : TargetDelete{
			public System.Guid EntityId;
		}
		
		/// <summary>
		/// Unlike the other subclasses, this one states the entity kind in a string field rather
		/// than through its own class. One type can therefore cover any entity name, while its
		/// xsi:type stays TargetDeleteDynamic whatever the name.
		/// </summary>
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteDynamic : TargetDelete{
			/// <summary>
			/// A null EntityName is left out of the XML entirely, because XmlSerializer omits null
			/// reference members unless IsNullable is set. Nothing here checks the name against a
			/// known set.
			/// </summary>
			public string EntityName;
			/// <summary>
			/// XmlSerializer writes fields in declaration order, so EntityName comes out before
			/// EntityId. Swapping these two lines changes the element order, which matters to any
			/// reader that checks the order of elements.
			/// </summary>
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteProduct : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteSemiAnnualFiscalCalendar : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteOpportunity : TargetDelete{
			public System.Guid EntityId;
		}
		
		/// <summary>
		/// XML names are case-sensitive, so the type name is written exactly as TargetDeleteUoM. A
		/// reader comparing against a different casing would not match it.
		/// </summary>
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteUoM : TargetDelete {
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteMonthlyFiscalCalendar : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteProductPriceLevel : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteQuoteClose : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteCustomerRelationship : TargetDelete {
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteFixedMonthlyFiscalCalendar : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteCompetitor : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteBusinessUnitNewsArticle : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteOrderClose : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteOpportunityProduct : TargetDelete {
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteKbArticle : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteActivityMimeAttachment : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteContractTemplate : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteDiscount : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteSubject : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteKbArticleTemplate : TargetDelete{
			public System.Guid EntityId;
		}
		
		/// <summary>
		/// This class is distinct from TargetDeleteProductPriceLevel. The two produce different
		/// xsi:type values even for the same EntityId, so choosing between them decides which kind
		/// of record the payload names.
		/// </summary>
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeletePriceLevel : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteResourceSpec : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteSalesLiterature : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteAccount : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteLetter : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteContract : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteOpportunityClose : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteWFProcessInstance : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteFax : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeletePhoneCall : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteSite : TargetDelete{
			public System.Guid EntityId;
		}
		
		/// <summary>
		/// Each type in the include list is mapped when an XmlSerializer for a type that reaches
		/// TargetDelete is first built. The length of the list therefore adds to that construction
		/// cost, not to each serialize call.
		/// </summary>
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteRelationshipRoleMap : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteTask : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteService : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteTemplate : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteKbArticleComment : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteInvoice : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteInvoiceDetail : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteBulkOperation : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteQueue : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteAnnotation : TargetDelete {
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteQuarterlyFiscalCalendar : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteIncidentResolution : TargetDelete{
			public System.Guid EntityId;
		}
		
		/// <summary>
		/// The XmlInclude entry for this class sits at the head of the list on TargetDelete, apart
		/// from the entries that follow declaration order. Look there when checking the list
		/// against the classes.
		/// </summary>
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteCampaignResponse : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteServiceAppointment : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteEmail : TargetDelete{
			public System.Guid EntityId;
		}
		
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteConstraintBasedGroup : TargetDelete{
			public System.Guid EntityId;
		}
		
		/// <summary>
		/// This is the second of the two classes whose XmlInclude entries come first on
		/// TargetDelete, ahead of the declaration-ordered entries. Keep that in mind when matching
		/// each class to its include line.
		/// </summary>
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteCampaignActivity : TargetDelete{
			public System.Guid EntityId;
		}
		
		/// <summary>
		/// This is the last subclass, and its include entry is also the last one on TargetDelete. A
		/// subclass appended after it keeps the two lists easy to compare if its XmlInclude line is
		/// appended after this one.
		/// </summary>
		[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
		public class TargetDeleteCustomerAddress : TargetDelete {
			public System.Guid EntityId;
		}
		

}
