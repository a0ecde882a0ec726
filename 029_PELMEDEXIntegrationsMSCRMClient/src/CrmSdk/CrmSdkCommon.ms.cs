/*
 * Defines data-only request-target classes that XmlSerializer turns into SOAP XML and back, all in
 * the CRM 2006 web services namespace. None of them has methods, so all their behavior comes from
 * the serializer reading public fields and attributes. Each TargetCreate subclass carries one
 * entity object in a single field. TargetMerge, TargetRollup and TargetOwned are empty abstract
 * bases. Their XmlInclude lists name the concrete subclasses that may stand where the base type is
 * declared, and on read the xsi:type name picks which subclass gets built. Subclasses identify a
 * record by Guid, the Dynamic variants add an entity name, and the rollup variants add a
 * QueryBase.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateTeam : TargetCreate {
        
        /// <summary>
        /// XmlSerializer writes a public field with no attributes as a child element named after
        /// the field, so renaming Team changes the XML that is sent. If the field is null, the
        /// element is left out of the XML.
        /// </summary>
        public team Team;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateDiscountType : TargetCreate {
        
        /// <summary>
        /// A DiscountType element appears only when this reference is set. A create target with a
        /// null payload still serializes, just without the element.
        /// </summary>
        public discounttype DiscountType;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateCustomerRelationship : TargetCreate {
        
        /// <summary>
        /// The element name follows the field's exact casing, CustomerRelationship, because
        /// XmlSerializer matches element names case-sensitively on read.
        /// </summary>
        public customerrelationship CustomerRelationship;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateCampaignResponse : TargetCreate {
        
        /// <summary>
        /// When XML is read back, the serializer fills this field only if a CampaignResponse
        /// element in the CRM namespace is present. Otherwise the field stays null.
        /// </summary>
        public campaignresponse CampaignResponse;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateIncidentResolution : TargetCreate {
        
        /// <summary>
        /// Like the other create targets, this class adds exactly one payload field, so it
        /// describes one record per request.
        /// </summary>
        public incidentresolution IncidentResolution;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateSalesLiterature : TargetCreate {
        
        /// <summary>
        /// The field type decides how the nested element is serialized. Any attributes on
        /// salesliterature govern its inner XML, not this wrapper class.
        /// </summary>
        public salesliterature SalesLiterature;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateUoM : TargetCreate {
        
        /// <summary>
        /// The element name is UoM with that exact casing. Changing the case here breaks matching
        /// against XML that uses the current name.
        /// </summary>
        public uom UoM;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateCampaign : TargetCreate {
        
        /// <summary>
        /// The object set here is written as it is when the request is serialized. The wrapper does
        /// not copy or check it.
        /// </summary>
        public campaign Campaign;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateAccount : TargetCreate {
        
        /// <summary>
        /// Holds the account to be created. A caller builds TargetCreateAccount, sets this field,
        /// and then passes the object wherever a TargetCreate is expected.
        /// </summary>
        public account Account;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateSubject : TargetCreate {
        
        /// <summary>
        /// The serializer creates a new subject object on read and assigns it here. It calls no
        /// constructor logic on this wrapper beyond the default one.
        /// </summary>
        public subject Subject;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateOrderClose : TargetCreate {
        
        /// <summary>
        /// Same shape as every TargetCreate subclass: one public field named after the entity,
        /// holding that entity's object.
        /// </summary>
        public orderclose OrderClose;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateTask : TargetCreate {
        
        /// <summary>
        /// The field is named Task and has the type task, so the XML element is Task. It shares
        /// only its name with System.Threading.Tasks, which is not imported in this file.
        /// </summary>
        public task Task;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateTemplate : TargetCreate {
        
        /// <summary>
        /// The element is emitted only when this reference is set, so a TargetCreateTemplate with
        /// no template produces an empty target element.
        /// </summary>
        public template Template;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateSite : TargetCreate {
        
        /// <summary>
        /// Carries the site record. Its field name supplies the element name, as with the sibling
        /// classes.
        /// </summary>
        public site Site;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateSavedQuery : TargetCreate {
        
        /// <summary>
        /// A null value leaves out the SavedQuery element, because plain XmlSerializer fields are
        /// not marked as nillable.
        /// </summary>
        public savedquery SavedQuery;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateActivityMimeAttachment : TargetCreate {
        
        /// <summary>
        /// Holds the attachment record. Anything inside activitymimeattachment is serialized by
        /// that type's own mapping.
        /// </summary>
        public activitymimeattachment ActivityMimeAttachment;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateEquipment : TargetCreate {
        
        /// <summary>
        /// Element name Equipment. The serializer needs this field to be public and writable, so
        /// making it private or read-only drops it from the XML.
        /// </summary>
        public equipment Equipment;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateContractDetail : TargetCreate {
        
        /// <summary>
        /// The serializer reads and writes this ContractDetail payload field; the wrapper adds
        /// nothing of its own.
        /// </summary>
        public contractdetail ContractDetail;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateProduct : TargetCreate {
        
        /// <summary>
        /// Holds the product entity to be created. If this is left null, the payload element is
        /// left out.
        /// </summary>
        public product Product;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateRelationshipRole : TargetCreate {
        
        /// <summary>
        /// The element is named RelationshipRole after the field. On read, the serializer fills it
        /// only if that element is found.
        /// </summary>
        public relationshiprole RelationshipRole;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateUserQuery : TargetCreate {
        
        /// <summary>
        /// The UserQuery payload goes through the same field-to-element mapping as the other create
        /// targets.
        /// </summary>
        public userquery UserQuery;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateCustomerAddress : TargetCreate {
        
        /// <summary>
        /// Holds the customeraddress record. Its element name CustomerAddress comes from the field
        /// name.
        /// </summary>
        public customeraddress CustomerAddress;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateKbArticleTemplate : TargetCreate {
        
        /// <summary>
        /// The field name KbArticleTemplate sets the XML element name exactly, casing included.
        /// </summary>
        public kbarticletemplate KbArticleTemplate;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateCompetitor : TargetCreate {
        
        /// <summary>
        /// A one-field wrapper whose Competitor element appears only when the field is set.
        /// </summary>
        public competitor Competitor;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateService : TargetCreate {
        
        /// <summary>
        /// Holds the service entity. The name Service is taken literally as the element name.
        /// </summary>
        public service Service;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateContact : TargetCreate {
        
        /// <summary>
        /// Holds the contact record to be created. If null, no Contact element is written.
        /// </summary>
        public contact Contact;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateQuoteDetail : TargetCreate {
        
        /// <summary>
        /// QuoteDetail payload. Serialized through its own type's mapping, nested under this
        /// target's element.
        /// </summary>
        public quotedetail QuoteDetail;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateCalendar : TargetCreate {
        
        /// <summary>
        /// Holds the calendar entity. Same pattern as the other create targets.
        /// </summary>
        public calendar Calendar;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateAnnotation : TargetCreate {
        
        /// <summary>
        /// Holds the annotation record. If it is unset, the element is left out rather than written
        /// as empty.
        /// </summary>
        public annotation Annotation;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateQuoteClose : TargetCreate {
        
        /// <summary>
        /// The QuoteClose payload element is read and written only through this public field.
        /// </summary>
        public quoteclose QuoteClose;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetCreateOpportunityProduct : TargetCreate {
        
        /// <summary>
        /// Last TargetCreate subclass here. Its single OpportunityProduct field follows the same
        /// element-naming rule.
        /// </summary>
        public opportunityproduct OpportunityProduct;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetMergeLead))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetMergeDynamic))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetMergeContact))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetMergeAccount))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public abstract class TargetMerge {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetMergeLead : TargetMerge {
        
        /// <summary>
        /// Guid is a value type, so EntityId is always written, even if it was never assigned. A
        /// target built without setting it still sends an id.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetMergeDynamic : TargetMerge {
        
        /// <summary>
        /// Only the Dynamic variant carries an entity name, so one class can serve any entity. The
        /// caller must pair EntityName with a matching EntityId. When EntityName is null, its
        /// element is left out of the XML.
        /// </summary>
        public string EntityName;
        
        /// <summary>
        /// This id is read together with EntityName. Unlike the named variants, nothing in the type
        /// itself fixes which entity the id belongs to.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetMergeContact : TargetMerge {
        
        /// <summary>
        /// Same one-id shape as TargetMergeLead. The concrete class, written as xsi:type, is what
        /// tells the two apart in the XML.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetMergeAccount : TargetMerge {
        
        /// <summary>
        /// On read, the serializer builds this class only when xsi:type names TargetMergeAccount,
        /// which XmlInclude on TargetMerge allows.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRollupSalesOrderByAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRollupIncidentByAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRollupQuoteByContact))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRollupInvoiceByAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRollupIncidentByContact))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRollupOpportunityByContact))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRollupAnnotationByAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRollupSalesOrderByContact))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRollupInvoiceByContact))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRollupContractByAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRollupQuoteByAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRollupContractByContact))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRollupActivityPointerByOpportunity))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRollupDynamic))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRollupAnnotationByContact))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRollupAnnotationByOpportunity))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRollupActivityPointerByAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRollupOpportunityByAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRollupActivityPointerByContact))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public abstract class TargetRollup {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRollupInvoiceByContact : TargetRollup {
        
        /// <summary>
        /// Every rollup target pairs a parent record id with a query. The class name states which
        /// entity that id refers to.
        /// </summary>
        public System.Guid ContactId;
        
        /// <summary>
        /// The declared type is QueryBase, so the concrete query object is written with an
        /// xsi:type. That concrete type must be known to the serializer, or serialization throws
        /// InvalidOperationException.
        /// </summary>
        public QueryBase Query;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRollupIncidentByAccount : TargetRollup {
        
        /// <summary>
        /// The account whose records are rolled up. This Guid element is always present in the XML.
        /// </summary>
        public System.Guid AccountId;
        
        /// <summary>
        /// If no query is set, the Query element is left out. The rest of the target still
        /// serializes.
        /// </summary>
        public QueryBase Query;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRollupQuoteByContact : TargetRollup {
        
        /// <summary>
        /// Contact id for the quote rollup, written as a Guid element named ContactId.
        /// </summary>
        public System.Guid ContactId;
        
        /// <summary>
        /// The query is passed through exactly as given. This class does not check it against the
        /// target entity.
        /// </summary>
        public QueryBase Query;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRollupInvoiceByAccount : TargetRollup {
        
        /// <summary>
        /// AccountId here plays the same role as in TargetRollupIncidentByAccount. Only the
        /// concrete class name tells the two apart in the XML.
        /// </summary>
        public System.Guid AccountId;
        
        /// <summary>
        /// Holds the query for this rollup. On read, the serializer fills it from xsi:type when the
        /// type is recognized.
        /// </summary>
        public QueryBase Query;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRollupIncidentByContact : TargetRollup {
        
        /// <summary>
        /// Incident-by-contact rollup key. It is a value-type Guid, so it can never be null.
        /// </summary>
        public System.Guid ContactId;
        
        /// <summary>
        /// Holds the QueryBase-typed query. An unknown derived type fails at serialization time.
        /// </summary>
        public QueryBase Query;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRollupOpportunityByContact : TargetRollup {
        
        /// <summary>
        /// Contact whose opportunities are rolled up, as the class name states.
        /// </summary>
        public System.Guid ContactId;
        
        public QueryBase Query;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRollupAnnotationByAccount : TargetRollup {
        
        /// <summary>
        /// Account key for annotation rollups.
        /// </summary>
        public System.Guid AccountId;
        
        public QueryBase Query;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRollupSalesOrderByAccount : TargetRollup {
        
        /// <summary>
        /// Account key for sales order rollups.
        /// </summary>
        public System.Guid AccountId;
        
        public QueryBase Query;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRollupActivityPointerByContact : TargetRollup {
        
        /// <summary>
        /// Contact key for activity pointer rollups. It has the same field name and type as the
        /// other by-contact rollups.
        /// </summary>
        public System.Guid ContactId;
        
        public QueryBase Query;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRollupContractByAccount : TargetRollup {
        
        /// <summary>
        /// Account key for contract rollups.
        /// </summary>
        public System.Guid AccountId;
        
        public QueryBase Query;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRollupQuoteByAccount : TargetRollup {
        
        /// <summary>
        /// Account key for quote rollups.
        /// </summary>
        public System.Guid AccountId;
        
        public QueryBase Query;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRollupContractByContact : TargetRollup {
        
        /// <summary>
        /// Contact key for contract rollups.
        /// </summary>
        public System.Guid ContactId;
        
        public QueryBase Query;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRollupActivityPointerByOpportunity : TargetRollup {
        
        /// <summary>
        /// The only rollup keyed by opportunity besides TargetRollupAnnotationByOpportunity, so its
        /// id field is named OpportunityId.
        /// </summary>
        public System.Guid OpportunityId;
        
        /// <summary>
        /// Query for the activity pointer rollup. It is serialized through the QueryBase type like
        /// the others.
        /// </summary>
        public QueryBase Query;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRollupDynamic : TargetRollup {
        
        /// <summary>
        /// As in TargetMergeDynamic, a free-form entity name lets one class cover any parent type.
        /// The serializer does not validate it.
        /// </summary>
        public string EntityName;
        
        /// <summary>
        /// Parent record id for the dynamic rollup, read together with EntityName.
        /// </summary>
        public System.Guid EntityId;
        
        /// <summary>
        /// Holds the QueryBase-typed query for the dynamic rollup, serialized polymorphically like
        /// the other Query fields.
        /// </summary>
        public QueryBase Query;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRollupAnnotationByContact : TargetRollup {
        
        /// <summary>
        /// Contact key for annotation rollups.
        /// </summary>
        public System.Guid ContactId;
        
        public QueryBase Query;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRollupAnnotationByOpportunity : TargetRollup {
        
        /// <summary>
        /// Opportunity key for annotation rollups.
        /// </summary>
        public System.Guid OpportunityId;
        
        public QueryBase Query;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRollupActivityPointerByAccount : TargetRollup {
        
        /// <summary>
        /// Account key for activity pointer rollups.
        /// </summary>
        public System.Guid AccountId;
        
        public QueryBase Query;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRollupOpportunityByAccount : TargetRollup {
        
        /// <summary>
        /// Account key for opportunity rollups.
        /// </summary>
        public System.Guid AccountId;
        
        public QueryBase Query;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRollupSalesOrderByContact : TargetRollup {
        
        /// <summary>
        /// Contact key for sales order rollups. This is the last TargetRollup subclass in the file.
        /// </summary>
        public System.Guid ContactId;
        
        public QueryBase Query;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedCampaignResponse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedCampaignActivity))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedInvoice))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedContact))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedCampaign))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedQuoteClose))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedServiceAppointment))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedDynamic))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedContract))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedTask))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedLead))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedOpportunityClose))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedOpportunity))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedAppointment))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedQuote))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedCustomerRelationship))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedTemplate))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedEmail))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedIncident))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedUserQuery))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedList))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedLetter))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedOrderClose))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedCustomerOpportunityRole))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedSalesOrder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedIncidentResolution))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedFax))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedAnnotation))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetOwnedPhoneCall))]
    public abstract class TargetOwned {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedSalesOrder : TargetOwned {
        
        /// <summary>
        /// TargetOwned subclasses carry only a record id, and the concrete class name identifies
        /// the entity. The attribute order on TargetOwned has no effect, so XmlTypeAttribute
        /// sitting among the XmlInclude entries changes nothing.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedIncidentResolution : TargetOwned {
        
        /// <summary>
        /// Id of the owned incident resolution record. It is always written because Guid cannot be
        /// null.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedFax : TargetOwned {
        
        /// <summary>
        /// Id of the owned fax record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedAnnotation : TargetOwned {
        
        /// <summary>
        /// Id of the owned annotation record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedPhoneCall : TargetOwned {
        
        /// <summary>
        /// Id of the owned phone call record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedOpportunityClose : TargetOwned {
        
        /// <summary>
        /// Id of the owned opportunity close record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedCampaignActivity : TargetOwned {
        
        /// <summary>
        /// Id of the owned campaign activity record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedCustomerOpportunityRole : TargetOwned {
        
        /// <summary>
        /// Id of the owned customer opportunity role record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedInvoice : TargetOwned {
        
        /// <summary>
        /// Id of the owned invoice record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedContact : TargetOwned {
        
        /// <summary>
        /// Id of the owned contact record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedAccount : TargetOwned {
        
        /// <summary>
        /// Id of the owned account record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedCampaign : TargetOwned {
        
        /// <summary>
        /// Id of the owned campaign record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedQuoteClose : TargetOwned {
        
        /// <summary>
        /// Id of the owned quote close record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedServiceAppointment : TargetOwned {
        
        /// <summary>
        /// Id of the owned service appointment record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedDynamic : TargetOwned {
        
        /// <summary>
        /// The one TargetOwned variant with a name field. It lets a caller target an entity that
        /// has no dedicated subclass, provided the name and id agree.
        /// </summary>
        public string EntityName;
        
        /// <summary>
        /// Id read together with EntityName above.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedContract : TargetOwned {
        
        /// <summary>
        /// Id of the owned contract record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedTask : TargetOwned {
        
        /// <summary>
        /// Id of the owned task record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedLead : TargetOwned {
        
        /// <summary>
        /// Id of the owned lead record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedOrderClose : TargetOwned {
        
        /// <summary>
        /// Id of the owned order close record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedOpportunity : TargetOwned {
        
        /// <summary>
        /// Id of the owned opportunity record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedAppointment : TargetOwned {
        
        /// <summary>
        /// Id of the owned appointment record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedQuote : TargetOwned {
        
        /// <summary>
        /// Id of the owned quote record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedCustomerRelationship : TargetOwned {
        
        /// <summary>
        /// Id of the owned customer relationship record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedTemplate : TargetOwned {
        
        /// <summary>
        /// Id of the owned template record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedEmail : TargetOwned {
        
        /// <summary>
        /// Id of the owned email record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedIncident : TargetOwned {
        
        /// <summary>
        /// Id of the owned incident record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedUserQuery : TargetOwned {
        
        /// <summary>
        /// Id of the owned user query record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedCampaignResponse : TargetOwned {
        
        /// <summary>
        /// Id of the owned campaign response record.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedList : TargetOwned {
        
        /// <summary>
        /// Id of the owned list record. This subclass and TargetOwnedLetter are included on
        /// TargetOwned, so the serializer accepts both.
        /// </summary>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetOwnedLetter : TargetOwned {
        
        /// <summary>
        /// Id of the owned letter record. Each TargetOwned subclass here has exactly one field
        /// except TargetOwnedDynamic.
        /// </summary>
        public System.Guid EntityId;
    }
}
