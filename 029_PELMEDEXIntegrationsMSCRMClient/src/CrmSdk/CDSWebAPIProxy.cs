/*
 * Maps CRM entity records and their typed value wrappers onto XML through
 * System.Xml.Serialization; the file holds data shapes only and no logic. Each entity class is a
 * flat set of public fields, which the serializer writes as child elements in declaration order,
 * leaving out null references. State fields use small companion classes that pair an enum text
 * value with a formattedvalue attribute. DynamicEntity instead carries a Name attribute and a list
 * of Property subclasses, which the serializer tells apart by xsi:type because of the XmlInclude
 * list on the abstract base. Every class shares one XML namespace string, so a type moved to
 * another namespace no longer matches the service's elements and its fields read back unset.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Serializes as a single element: its text is the name of a LeadState member, and its
    /// formattedvalue attribute carries a separate display string. Every *StateInfo class below
    /// repeats this two-field shape. When reading, text that names no LeadState member makes the
    /// serializer throw InvalidOperationException rather than leave Value unset.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class LeadStateInfo {
        
        /// <summary>
        /// Written as an attribute on the state element rather than as a child; when null, the
        /// attribute is omitted, and Value is still written on its own.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string formattedvalue;
        
        /// <summary>
        /// Value is a value type, so it is never null. An instance built without assigning it holds
        /// the enum's zero value and serializes that, so assign it before sending.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public LeadState Value;
    }
    
    /// <summary>
    /// Public fields become child elements named exactly after the field. Renaming a field
    /// therefore changes the wire name, and the serializer stops matching the service's element.
    /// Fields are written in declaration order, which here is alphabetical, and any field left null
    /// is skipped, so an instance carries only what was assigned.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class campaignresponse : BusinessEntity {
        public Key activityid;
        
        public CrmNumber actualdurationminutes;
        
        public CrmDateTime actualend;
        
        public CrmDateTime actualstart;
        
        public string category;
        
        public Picklist channeltypecode;
        
        public string companyname;
        
        public Lookup createdby;
        
        public CrmDateTime createdon;
        
        /// <summary>
        /// An array field becomes a wrapper element named after the field, holding one
        /// activityparty element per item. With IsNullable=false, null entries are left out instead
        /// of being written as nil, so fewer items can come back than were sent. A null array drops
        /// the wrapper entirely, while an empty array writes an empty wrapper.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public activityparty[] customer;
        
        public string description;
        
        public string emailaddress;
        
        public string fax;
        
        public string firstname;
        
        /// <summary>
        /// Uses the same activityparty item type as customer and partner. In the XML the three
        /// lists are told apart only by their wrapper element names.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public activityparty[] from;
        
        public CrmBoolean isbilled;
        
        public CrmBoolean isworkflowcreated;
        
        public string lastname;
        
        public Lookup modifiedby;
        
        public CrmDateTime modifiedon;
        
        public Lookup originatingactivityid;
        
        public Owner ownerid;
        
        public Lookup owningbusinessunit;
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public activityparty[] partner;
        
        public Picklist prioritycode;
        
        public string promotioncodename;
        
        public CrmDateTime receivedon;
        
        public Lookup regardingobjectid;
        
        public Picklist responsecode;
        
        public CrmNumber scheduleddurationminutes;
        
        public CrmDateTime scheduledend;
        
        public CrmDateTime scheduledstart;
        
        public Lookup serviceid;
        
        /// <summary>
        /// Typed with the campaign-response state wrapper, so only CampaignResponseState names
        /// deserialize here. statuscode, by contrast, uses the Status type shared by every entity
        /// in this file.
        /// </summary>
        public CampaignResponseStateInfo statecode;
        
        public Status statuscode;
        
        public string subcategory;
        
        public string subject;
        
        public string telephone;
    }
    
    /// <summary>
    /// Same attribute-plus-text shape as LeadStateInfo, checked against CampaignResponseState
    /// instead.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CampaignResponseStateInfo {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string formattedvalue;
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public CampaignResponseState Value;
    }
    
    /// <summary>
    /// Follows the same activity field layout as campaignresponse, adding location, site, all-day
    /// and resource fields; elements are still written alphabetically in declaration order.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class serviceappointment : BusinessEntity {
        public Key activityid;
        
        public CrmNumber actualdurationminutes;
        
        public CrmDateTime actualend;
        
        public CrmDateTime actualstart;
        
        public string category;
        
        public Lookup createdby;
        
        public CrmDateTime createdon;
        
        /// <summary>
        /// The wrapper element is named customers here but customer on campaignresponse, because
        /// each follows its own field name. Code that copies parties between the two types has to
        /// map these fields by name.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public activityparty[] customers;
        
        public string description;
        
        public CrmBoolean isalldayevent;
        
        public CrmBoolean isbilled;
        
        public CrmBoolean isworkflowcreated;
        
        public string location;
        
        public Lookup modifiedby;
        
        public CrmDateTime modifiedon;
        
        public Owner ownerid;
        
        public Lookup owningbusinessunit;
        
        public Picklist prioritycode;
        
        public Lookup regardingobjectid;
        
        /// <summary>
        /// Another activityparty list with null items dropped; its wrapper element is resources.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public activityparty[] resources;
        
        public CrmNumber scheduleddurationminutes;
        
        public CrmDateTime scheduledend;
        
        public CrmDateTime scheduledstart;
        
        public Lookup serviceid;
        
        public Lookup siteid;
        
        public ServiceAppointmentStateInfo statecode;
        
        public Status statuscode;
        
        public string subcategory;
        
        public string subject;
        
        public UniqueIdentifier subscriptionid;
    }
    
    /// <summary>
    /// Same attribute-plus-text shape, checked against ServiceAppointmentState.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ServiceAppointmentStateInfo {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string formattedvalue;
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public ServiceAppointmentState Value;
    }
    
    /// <summary>
    /// Mixes three identifier shapes: Key for its own id, Lookup for references to other records,
    /// and UniqueIdentifier for bare ids such as systemuserid. Each field is written in its own
    /// type's XML form, so changing a field's type changes its shape on the wire even when the name
    /// stays the same.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class organization : BusinessEntity {
        public Lookup acknowledgementtemplateid;
        
        public CrmBoolean allowautoresponsecreation;
        
        public CrmBoolean allowautounsubscribe;
        
        public CrmBoolean allowautounsubscribeacknowledgement;
        
        public CrmBoolean allowmarketingemailexecution;
        
        public CrmBoolean allowoutlookscheduledsyncs;
        
        public string bulkoperationprefix;
        
        public UniqueIdentifier businessclosurecalendarid;
        
        public string campaignprefix;
        
        public string caseprefix;
        
        public string contractprefix;
        
        public Lookup createdby;
        
        public CrmDateTime createdon;
        
        public Picklist currencyformatcode;
        
        public string currencysymbol;
        
        public CrmNumber currentbulkoperationnumber;
        
        public CrmNumber currentcampaignnumber;
        
        public CrmNumber currentcasenumber;
        
        public CrmNumber currentcontractnumber;
        
        public CrmNumber currentinvoicenumber;
        
        public CrmNumber currentkbnumber;
        
        public CrmNumber currentordernumber;
        
        public CrmNumber currentquotenumber;
        
        public Picklist dateformatcode;
        
        public string dateformatstring;
        
        public string dateseparator;
        
        public string disabledreason;
        
        public CrmDateTime fiscalcalendarstart;
        
        public string fiscalperiodformat;
        
        public CrmNumber fiscalperiodtype;
        
        public CrmBoolean fiscalsettingsupdated;
        
        public CrmNumber fiscalyeardisplaycode;
        
        public string fiscalyearformat;
        
        public string fiscalyearperiodconnect;
        
        public Picklist fullnameconventioncode;
        
        public CrmBoolean grantaccesstonetworkservice;
        
        public CrmBoolean ignoreinternalemail;
        
        public UniqueIdentifier integrationuserid;
        
        public string invoiceprefix;
        
        public CrmBoolean isdisabled;
        
        public CrmBoolean isregistered;
        
        public string kbprefix;
        
        public Picklist languagecode;
        
        public CrmNumber maximumtrackingnumber;
        
        public CrmNumber minoutlooksyncinterval;
        
        public Lookup modifiedby;
        
        public CrmDateTime modifiedon;
        
        public string name;
        
        public Picklist negativeformatcode;
        
        public CrmNumber nexttrackingnumber;
        
        public string numberformat;
        
        public string orderprefix;
        
        /// <summary>
        /// Sits in alphabetical position rather than first. Because element order follows
        /// declaration order, the record's key is written in the middle of the element list.
        /// </summary>
        public Key organizationid;
        
        public string picture;
        
        public CrmNumber pricingdecimalprecision;
        
        public UniqueIdentifier privilegeusergroupid;
        
        public string quoteprefix;
        
        public UniqueIdentifier reportinggroupid;
        
        public string reportinggroupname;
        
        public string schemanameprefix;
        
        public CrmBoolean sharetopreviousowneronassign;
        
        public CrmBoolean showweeknumber;
        
        /// <summary>
        /// Carried as a plain string, so any markup inside it is escaped on write and read back as
        /// text, not as parsed child nodes.
        /// </summary>
        public string sitemapxml;
        
        public CrmNumber sortid;
        
        public UniqueIdentifier sqlaccessgroupid;
        
        public string sqlaccessgroupname;
        
        public UniqueIdentifier systemuserid;
        
        public CrmNumber tagmaxaggressivecycles;
        
        public CrmNumber tagpollingperiod;
        
        public Picklist timeformatcode;
        
        public string timeformatstring;
        
        public CrmNumber tokenexpiry;
        
        public string tokenkey;
        
        public string trackingprefix;
        
        public CrmNumber trackingtokenidbase;
        
        public CrmNumber trackingtokeniddigits;
        
        public CrmNumber uniquespecifierlength;
        
        public UniqueIdentifier usergroupid;
        
        public Picklist weekstartdaycode;
    }
    
    /// <summary>
    /// Flat record with no state wrapper; organizationid here is a Lookup, while
    /// relationshiprolemap and salesliteratureitem type the same name as UniqueIdentifier.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class displaystring : BusinessEntity {
        public Lookup createdby;
        
        public CrmDateTime createdon;
        
        public string customcomment;
        
        public string customdisplaystring;
        
        public Key displaystringid;
        
        public string displaystringkey;
        
        public CrmNumber formatparameters;
        
        public Picklist languagecode;
        
        public Lookup modifiedby;
        
        public CrmDateTime modifiedon;
        
        public Lookup organizationid;
        
        public string publisheddisplaystring;
    }
    
    /// <summary>
    /// No StateInfo field: the opportunity's state and status are held as plain CrmNumber values,
    /// so no enum check runs on them when reading.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class customeropportunityrole : BusinessEntity {
        public Lookup createdby;
        
        public CrmDateTime createdon;
        
        public Customer customerid;
        
        public Key customeropportunityroleid;
        
        public string description;
        
        public Lookup modifiedby;
        
        public CrmDateTime modifiedon;
        
        public Lookup opportunityid;
        
        public Lookup opportunityroleid;
        
        public CrmNumber opportunitystatecode;
        
        public CrmNumber opportunitystatuscode;
        
        public Owner ownerid;
        
        public Lookup owningbusinessunit;
    }
    
    /// <summary>
    /// Declaration order is lexical by name, and XML order follows it. The period elements
    /// therefore come out as period1, period10, period11, period12, period13, period2 through
    /// period9, not in numeric order.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class fixedmonthlyfiscalcalendar : BusinessEntity {
        public Lookup businessunitid;
        
        public Lookup createdby;
        
        public CrmDateTime createdon;
        
        public CrmDateTime effectiveon;
        
        public CrmNumber fiscalperiodtype;
        
        public Lookup modifiedby;
        
        public CrmDateTime modifiedon;
        
        /// <summary>
        /// Thirteen separate CrmMoney fields rather than an array. Each period is its own element,
        /// and an unassigned period is simply absent.
        /// </summary>
        public CrmMoney period1;
        
        public CrmMoney period10;
        
        public CrmMoney period11;
        
        public CrmMoney period12;
        
        public CrmMoney period13;
        
        public CrmMoney period2;
        
        public CrmMoney period3;
        
        public CrmMoney period4;
        
        public CrmMoney period5;
        
        public CrmMoney period6;
        
        public CrmMoney period7;
        
        public CrmMoney period8;
        
        public CrmMoney period9;
        
        public Lookup salespersonid;
        
        public Key userfiscalcalendarid;
    }
    
    /// <summary>
    /// A record without fixed fields: it gives its entity name in the Name attribute and its values
    /// in Properties, so one class can carry any entity. For example, a StringProperty with Name
    /// set is written as a Property element with xsi:type naming StringProperty, a name attribute,
    /// and a Value child.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class DynamicEntity : BusinessEntity {
        /// <summary>
        /// Null items are skipped because of IsNullable=false. Property names are not checked for
        /// duplicates, so two items with the same Name are both written.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Property[] Properties;
        
        /// <summary>
        /// Written as an attribute of the DynamicEntity element rather than a child; when null, the
        /// attribute is omitted.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name;
    }
    
    /// <summary>
    /// Abstract, so the serializer can only create the subclasses named by XmlInclude. A new
    /// subclass must be added to this list, or serializing an instance of it throws because the
    /// type was not expected, and reading an xsi:type that names it fails as well.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CustomerProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CrmMoneyProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StringProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CrmNumberProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LookupProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OwnerProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DynamicEntityArrayProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PicklistProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StateProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StatusProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(KeyProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CrmFloatProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CrmBooleanProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EntityNameReferenceProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UniqueIdentifierProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CrmDecimalProperty))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CrmDateTimeProperty))]
    public abstract class Property {
        
        /// <summary>
        /// Inherited by every subclass and written as the name attribute on each Property element.
        /// This is what ties a value to a field of the containing DynamicEntity.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name;
    }

    /// <summary>
    /// Each subclass adds only a Value field, written as a child element named Value. Its inner
    /// shape is that of the wrapped type, so the subclass determines how the value looks in XML.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class StringProperty : Property {
        
        public string Value;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CrmNumberProperty : Property {
        
        public CrmNumber Value;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class LookupProperty : Property {
        
        public Lookup Value;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class OwnerProperty : Property {
        
        public Owner Value;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CustomerProperty : Property {
        
        public Customer Value;
    }
    
    /// <summary>
    /// Lets a property hold whole DynamicEntity records, so dynamic records can nest to any depth.
    /// Each item is written as a DynamicEntity element inside the Value wrapper, and null items are
    /// dropped.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class DynamicEntityArrayProperty : Property {
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public DynamicEntity[] Value;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class PicklistProperty : Property {
        
        public Picklist Value;
    }
    
    /// <summary>
    /// Unlike the *StateInfo wrappers, the state here is a plain string. Any text passes through
    /// without an enum check, and no formattedvalue is carried.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class StateProperty : Property {
        
        public string Value;
    }
    
    /// <summary>
    /// Holds the Status type, the same one that every entity class uses for its statuscode field.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class StatusProperty : Property {
        
        public Status Value;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class KeyProperty : Property {
        
        public Key Value;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CrmFloatProperty : Property {
        
        public CrmFloat Value;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CrmBooleanProperty : Property {
        
        public CrmBoolean Value;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class EntityNameReferenceProperty : Property {
        
        public EntityNameReference Value;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class UniqueIdentifierProperty : Property {
        
        public UniqueIdentifier Value;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CrmDecimalProperty : Property {
        
        public CrmDecimal Value;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CrmDateTimeProperty : Property {
        
        public CrmDateTime Value;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CrmMoneyProperty : Property {
        
        public CrmMoney Value;
    }
    
    /// <summary>
    /// The bill-to and ship-to addresses are separate string fields rather than a nested address
    /// type, so each line is its own element and an address can be partly filled.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class invoice : BusinessEntity {
        public string billto_city;
        
        public string billto_country;
        
        public string billto_fax;
        
        public string billto_line1;
        
        public string billto_line2;
        
        public string billto_line3;
        
        public string billto_name;
        
        public string billto_postalcode;
        
        public string billto_stateorprovince;
        
        public string billto_telephone;
        
        public Lookup createdby;
        
        public CrmDateTime createdon;
        
        public Customer customerid;
        
        public CrmDateTime datedelivered;
        
        public string description;
        
        /// <summary>
        /// The discount amount and discount percentage are stored independently, and nothing in
        /// this class links them or computes one from the other.
        /// </summary>
        public CrmMoney discountamount;
        
        public CrmDecimal discountpercentage;
        
        public CrmDateTime duedate;
        
        public CrmMoney freightamount;
        
        public Key invoiceid;
        
        public string invoicenumber;
        
        public CrmBoolean ispricelocked;
        
        public CrmDateTime lastbackofficesubmit;
        
        public Lookup modifiedby;
        
        public CrmDateTime modifiedon;
        
        public string name;
        
        public Lookup opportunityid;
        
        public Owner ownerid;
        
        public Lookup owningbusinessunit;
        
        public Picklist paymenttermscode;
        
        public Lookup pricelevelid;
        
        public Picklist pricingerrorcode;
        
        public Picklist prioritycode;
        
        public Lookup salesorderid;
        
        public Picklist shippingmethodcode;
        
        public string shipto_city;
        
        public string shipto_country;
        
        public string shipto_fax;
        
        public Picklist shipto_freighttermscode;
        
        public string shipto_line1;
        
        public string shipto_line2;
        
        public string shipto_line3;
        
        public string shipto_name;
        
        public string shipto_postalcode;
        
        public string shipto_stateorprovince;
        
        public string shipto_telephone;
        
        public InvoiceStateInfo statecode;
        
        public Status statuscode;
        
        /// <summary>
        /// The totals below are plain fields with no calculation behind them. They hold whatever
        /// value was assigned locally or received from the service.
        /// </summary>
        public CrmMoney totalamount;
        
        public CrmMoney totalamountlessfreight;
        
        public CrmMoney totaldiscountamount;
        
        public CrmMoney totallineitemamount;
        
        public CrmMoney totallineitemdiscountamount;
        
        public CrmMoney totaltax;
        
        public CrmBoolean willcall;
    }
    
    /// <summary>
    /// Same attribute-plus-text shape, checked against InvoiceState.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class InvoiceStateInfo {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string formattedvalue;
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public InvoiceState Value;
    }
    
    /// <summary>
    /// Activity layout without regarding or party fields; it points at its order through
    /// salesorderid and also carries ordernumber and revision as separate fields.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class orderclose : BusinessEntity {
        public Key activityid;
        
        public CrmNumber actualdurationminutes;
        
        public CrmDateTime actualend;
        
        public CrmDateTime actualstart;
        
        public string category;
        
        public Lookup createdby;
        
        public CrmDateTime createdon;
        
        public string description;
        
        public CrmBoolean isbilled;
        
        public CrmBoolean isworkflowcreated;
        
        public Lookup modifiedby;
        
        public CrmDateTime modifiedon;
        
        public string ordernumber;
        
        public Owner ownerid;
        
        public Lookup owningbusinessunit;
        
        public CrmNumber revision;
        
        public Lookup salesorderid;
        
        public CrmNumber scheduleddurationminutes;
        
        public CrmDateTime scheduledend;
        
        public CrmDateTime scheduledstart;
        
        public Lookup serviceid;
        
        public OrderCloseStateInfo statecode;
        
        public Status statuscode;
        
        public string subcategory;
        
        public string subject;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class OrderCloseStateInfo {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string formattedvalue;
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public OrderCloseState Value;
    }
    
    /// <summary>
    /// Activity layout linked to its case by incidentid, with timespent as its own numeric field.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class incidentresolution : BusinessEntity {
        public Key activityid;
        
        public CrmNumber actualdurationminutes;
        
        public CrmDateTime actualend;
        
        public CrmDateTime actualstart;
        
        public string category;
        
        public Lookup createdby;
        
        public CrmDateTime createdon;
        
        public string description;
        
        public Lookup incidentid;
        
        public CrmBoolean isbilled;
        
        public CrmBoolean isworkflowcreated;
        
        public Lookup modifiedby;
        
        public CrmDateTime modifiedon;
        
        public Owner ownerid;
        
        public Lookup owningbusinessunit;
        
        public CrmNumber scheduleddurationminutes;
        
        public CrmDateTime scheduledend;
        
        public CrmDateTime scheduledstart;
        
        public Lookup serviceid;
        
        public IncidentResolutionStateInfo statecode;
        
        public Status statuscode;
        
        public string subcategory;
        
        public string subject;
        
        /// <summary>
        /// A CrmNumber element separate from the duration fields; nothing here derives one from the
        /// other.
        /// </summary>
        public CrmNumber timespent;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class IncidentResolutionStateInfo {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string formattedvalue;
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public IncidentResolutionState Value;
    }
    
    /// <summary>
    /// Stores a query definition as text fields, with the usual owner, state and status fields
    /// alongside.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class userquery : BusinessEntity {
        public string columnsetxml;
        
        public Lookup createdby;
        
        public CrmDateTime createdon;
        
        public string description;
        
        /// <summary>
        /// Carried as string text, like columnsetxml and layoutxml. The serializer escapes any
        /// markup in it and never parses it into child nodes.
        /// </summary>
        public string fetchxml;
        
        public string layoutxml;
        
        public Lookup modifiedby;
        
        public CrmDateTime modifiedon;
        
        public string name;
        
        public Owner ownerid;
        
        public Lookup owningbusinessunit;
        
        public CrmNumber querytype;
        
        /// <summary>
        /// A plain string here, whereas relationshiprolemap types its object type codes as
        /// EntityNameReference, so the two are written in different XML forms.
        /// </summary>
        public string returnedtypecode;
        
        public UserQueryStateInfo statecode;
        
        public Status statuscode;
        
        public Key userqueryid;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class UserQueryStateInfo {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string formattedvalue;
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public UserQueryState Value;
    }
    
    /// <summary>
    /// Same activity layout as the other activity records, plus percentcomplete and cfistatuscode;
    /// the state field is checked against TaskState.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class task : BusinessEntity {
        public Key activityid;
        
        public CrmNumber actualdurationminutes;
        
        public CrmDateTime actualend;
        
        public CrmDateTime actualstart;
        
        public string category;
        
        public CrmNumber cfistatuscode;
        
        public Lookup createdby;
        
        public CrmDateTime createdon;
        
        public string description;
        
        public CrmBoolean isbilled;
        
        public CrmBoolean isworkflowcreated;
        
        public Lookup modifiedby;
        
        public CrmDateTime modifiedon;
        
        public Owner ownerid;
        
        public Lookup owningbusinessunit;
        
        public CrmNumber percentcomplete;
        
        public Picklist prioritycode;
        
        public Lookup regardingobjectid;
        
        public CrmNumber scheduleddurationminutes;
        
        public CrmDateTime scheduledend;
        
        public CrmDateTime scheduledstart;
        
        public Lookup serviceid;
        
        public TaskStateInfo statecode;
        
        public Status statuscode;
        
        public string subcategory;
        
        public string subject;
        
        public UniqueIdentifier subscriptionid;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TaskStateInfo {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string formattedvalue;
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public TaskState Value;
    }
    
    /// <summary>
    /// A catalogue record in which money, decimal and number fields each keep their own wrapper
    /// type. No price or cost is derived from another field.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class product : BusinessEntity {
        public Lookup createdby;
        
        public CrmDateTime createdon;
        
        public CrmMoney currentcost;
        
        public Lookup defaultuomid;
        
        public Lookup defaultuomscheduleid;
        
        public string description;
        
        public CrmBoolean iskit;
        
        public CrmBoolean isstockitem;
        
        public Lookup modifiedby;
        
        public CrmDateTime modifiedon;
        
        public string name;
        
        public Lookup organizationid;
        
        public CrmMoney price;
        
        public Lookup pricelevelid;
        
        public Key productid;
        
        public string productnumber;
        
        public Picklist producttypecode;
        
        public string producturl;
        
        /// <summary>
        /// quantitydecimal is a CrmNumber while quantityonhand is a CrmDecimal, so despite similar
        /// names the two are written with different value shapes.
        /// </summary>
        public CrmNumber quantitydecimal;
        
        public CrmDecimal quantityonhand;
        
        public string size;
        
        public CrmMoney standardcost;
        
        public ProductStateInfo statecode;
        
        public Status statuscode;
        
        public CrmDecimal stockvolume;
        
        public CrmDecimal stockweight;
        
        public Lookup subjectid;
        
        public string suppliername;
        
        public string vendorname;
        
        public string vendorpartnumber;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ProductStateInfo {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string formattedvalue;
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public ProductState Value;
    }
    
    /// <summary>
    /// Relates two entity types through EntityNameReference fields; it has no state or owner
    /// fields.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class relationshiprolemap : BusinessEntity {
        public EntityNameReference associateobjecttypecode;
        
        public Lookup createdby;
        
        public CrmDateTime createdon;
        
        public Lookup modifiedby;
        
        public CrmDateTime modifiedon;
        
        public UniqueIdentifier organizationid;
        
        public EntityNameReference primaryobjecttypecode;
        
        public Lookup relationshiproleid;
        
        public Key relationshiprolemapid;
    }
    
    /// <summary>
    /// Record with no state wrapper; its organizationid is a bare UniqueIdentifier rather than a
    /// Lookup.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class salesliteratureitem : BusinessEntity {
        /// <summary>
        /// The @ prefix lets the C# keyword serve as a field name. The serializer uses the bare
        /// name, so the element is written as abstract.
        /// </summary>
        public string @abstract;
        
        public string attacheddocumenturl;
        
        public string authorname;
        
        public Lookup createdby;
        
        public CrmDateTime createdon;
        
        public string filename;
        
        public CrmNumber filesize;
        
        public Picklist filetypecode;
        
        public CrmBoolean iscustomerviewable;
        
        public string keywords;
        
        public string mimetype;
        
        public Lookup modifiedby;
        
        public CrmDateTime modifiedon;
        
        public UniqueIdentifier organizationid;
        
        public Lookup salesliteratureid;
        
        public Key salesliteratureitemid;
        
        public string title;
    }
    
    /// <summary>
    /// Line-item record whose owningbusinessunit and owninguser are bare UniqueIdentifier values,
    /// unlike the Lookup and Owner types used on most other records here.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class salesorderdetail : BusinessEntity {
        public CrmMoney baseamount;
        
        public Lookup createdby;
        
        public CrmDateTime createdon;
        
        public string description;
        
        public CrmMoney extendedamount;
        
        public CrmBoolean iscopied;
        
        public CrmBoolean ispriceoverridden;
        
        public CrmBoolean isproductoverridden;
        
        public CrmNumber lineitemnumber;
        
        public CrmMoney manualdiscountamount;
        
        public Lookup modifiedby;
        
        public CrmDateTime modifiedon;
        
        /// <summary>
        /// Typed as UniqueIdentifier, not Lookup as on the other records in this file, so this
        /// element has a different inner shape even though the name is the same.
        /// </summary>
        public UniqueIdentifier owningbusinessunit;
        
        public UniqueIdentifier owninguser;
        
        public CrmMoney priceperunit;
        
        public Picklist pricingerrorcode;
        
        public string productdescription;
        
        public Lookup productid;
        
        public CrmDecimal quantity;
        
        public CrmDecimal quantitybackordered;
        
        public CrmDecimal quantitycancelled;
        
        public CrmDecimal quantityshipped;
        
        public CrmDateTime requestdeliveryby;
        
        public Key salesorderdetailid;
        
        public Lookup salesorderid;
        
        public CrmBoolean salesorderispricelocked;
        
        public Picklist salesorderstatecode;
        
        public Lookup salesrepid;
        
        public UniqueIdentifier shipto_addressid;
        
        public string shipto_city;
        
        public string shipto_contactname;
        
        public string shipto_country;
        
        public string shipto_fax;
        
        public Picklist shipto_freighttermscode;
        
        public string shipto_line1;
        
        public string shipto_line2;
        
        public string shipto_line3;
        
        public string shipto_name;
        
        public string shipto_postalcode;
        
        public string shipto_stateorprovince;
        
        public string shipto_telephone;
        
        public CrmMoney tax;
        
        public Lookup uomid;
        
        public CrmMoney volumediscountamount;
        
        public CrmBoolean willcall;
    }
    
    /// <summary>
    /// Activity layout that adds actualrevenue and competitorid and links to its opportunity
    /// through opportunityid.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class opportunityclose : BusinessEntity {
        public Key activityid;
        
        public CrmNumber actualdurationminutes;
        
        public CrmDateTime actualend;
        
        public CrmMoney actualrevenue;
        
        public CrmDateTime actualstart;
        
        public string category;
        
        public Lookup competitorid;
        
        public Lookup createdby;
        
        public CrmDateTime createdon;
        
        public string description;
        
        public CrmBoolean isbilled;
        
        public CrmBoolean isworkflowcreated;
        
        public Lookup modifiedby;
        
        public CrmDateTime modifiedon;
        
        public Lookup opportunityid;
        
        public Owner ownerid;
        
        public Lookup owningbusinessunit;
        
        public CrmNumber scheduleddurationminutes;
        
        public CrmDateTime scheduledend;
        
        public CrmDateTime scheduledstart;
        
        public Lookup serviceid;
        
        public OpportunityCloseStateInfo statecode;
        
        public Status statuscode;
        
        public string subcategory;
        
        public string subject;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class OpportunityCloseStateInfo {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string formattedvalue;
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public OpportunityCloseState Value;
    }
    
    /// <summary>
    /// Small record whose only state field is checked against DiscountTypeState through its
    /// wrapper.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class discounttype : BusinessEntity {
        public Lookup createdby;
        
        public CrmDateTime createdon;
        
        public string description;
        
        public Key discounttypeid;
        
        public CrmBoolean isamounttype;
        
        public Lookup modifiedby;
        
        public CrmDateTime modifiedon;
        
        public string name;
        
        public Lookup organizationid;
        
        public DiscountTypeStateInfo statecode;
        
        public Status statuscode;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class DiscountTypeStateInfo {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string formattedvalue;
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public DiscountTypeState Value;
    }
    
    /// <summary>
    /// Article record whose body text fields are all plain strings, with subject and template
    /// linked as Lookups.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class kbarticle : BusinessEntity {
        /// <summary>
        /// Serialized as escaped text, so the markup it holds is returned unchanged as a string.
        /// </summary>
        public string articlexml;
        
        public string comments;
        
        public string content;
        
        public Lookup createdby;
        
        public CrmDateTime createdon;
        
        public string description;
        
        public Key kbarticleid;
        
        public Lookup kbarticletemplateid;
        
        public string keywords;
        
        public Lookup modifiedby;
        
        public CrmDateTime modifiedon;
        
        public string number;
        
        public Lookup organizationid;
        
        public KbArticleStateInfo statecode;
        
        public Status statuscode;
        
        public Lookup subjectid;
        
        public string title;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class KbArticleStateInfo {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string formattedvalue;
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public KbArticleState Value;
    }
    
    /// <summary>
    /// Case record mixing Picklist codes, Lookup references and a Customer field; like every class
    /// here, it has only fields, and the serializer writes them in declaration order.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class incident : BusinessEntity {
        public CrmNumber actualserviceunits;
        
        public CrmNumber billedserviceunits;
        
        public Picklist caseorigincode;
        
        public Picklist casetypecode;
        
        public Lookup contractdetailid;
        
        public Lookup contractid;
        
        public Picklist contractservicelevelcode;
        
        public Lookup createdby;
        
        public CrmDateTime createdon;
        
        public Customer customerid;
        
        public Picklist customersatisfactioncode;
        
        public string description;
        
        public CrmDateTime followupby;
        
        public Key incidentid;
        
        public Picklist incidentstagecode;
        
        public CrmBoolean isdecrementing;
        
        public Lookup kbarticleid;
        
        public Lookup modifiedby;
        
        public CrmDateTime modifiedon;
        
        public Owner ownerid;
        
        public Lookup owningbusinessunit;
        
        public Picklist prioritycode;
        
        public Lookup productid;
        
        public string productserialnumber;
        
        public Lookup responsiblecontactid;
        
        public Picklist severitycode;
        
        /// <summary>
        /// Typed with IncidentStateInfo, so this element follows the attribute-plus-text state
        /// shape of the other wrappers.
        /// </summary>
        public IncidentStateInfo statecode;
        
        public Status statuscode;
        
        public Lookup subjectid;
        
        public string ticketnumber;
        
        public string title;
    }
}
