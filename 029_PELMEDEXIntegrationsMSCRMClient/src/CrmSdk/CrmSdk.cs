/*
 * Declares the request messages that a CRM web service client sends. There is one class per
 * operation, each derived from Request, and each carries its inputs only as public fields. The
 * classes hold no logic. XmlSerializer reads their attributes and fields and writes each instance
 * as XML in the 2006 CRM web services namespace, so a field's name and type decide what the
 * service receives. A few shapes repeat: a single target object; an entity id with a state enum
 * and an int status; a closing record with a status; and a column set or query with a
 * ReturnDynamicEntities flag.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// The serializer writes this type in the namespace set here. Every class in this file uses the
    /// same value, so all the requests serialize into one schema namespace.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RemovePrivilegeRoleRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        /// <summary>
        /// Guid is a value type, so the serializer always writes both ids, even when the caller
        /// never assigned them.
        /// </summary>
        public System.Guid RoleId;
        
        public System.Guid PrivilegeId;
    }
    
    /// <summary>
    /// Takes all of its input through one TargetRelated object. SetRelatedRequest below has the
    /// same single field, so the two differ only in the type name the serializer writes.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RemoveRelatedRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        /// <summary>
        /// A reference field: if it is left null, the serializer omits its element instead of
        /// writing an empty one.
        /// </summary>
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.TargetRelated Target;
    }
    
    /// <summary>
    /// First of several SetState requests. Each pairs an entity id with a typed state enum and a
    /// plain int status.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateContractDetailRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid EntityId;
        
        /// <summary>
        /// An enum field, so the serializer writes the name of the enum member, not its number.
        /// </summary>
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.ContractDetailState ContractDetailState;
        
        /// <summary>
        /// The status is a plain int, unlike the state, so no type check ties it to the state
        /// chosen above. Any integer is written as given.
        /// </summary>
        public int ContractDetailStatus;
    }
    
    /// <summary>
    /// Moves items from one user to another principal. UserId is always written, while a null
    /// ReassignPrincipal is left out of the XML.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ReassignObjectsSystemUserRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid UserId;
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.SecurityPrincipal ReassignPrincipal;
    }
    
    /// <summary>
    /// Carries a whole query as one string.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ExecuteFetchRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        /// <summary>
        /// The serializer escapes this string as text, so the fetch markup travels as character
        /// data inside the element, not as nested child elements.
        /// </summary>
        public string FetchXml;
    }
    
    /// <summary>
    /// Retrieve-style layout: a record id, a ColumnSetBase and the ReturnDynamicEntities flag. The
    /// same trio recurs in several requests below.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveSubsidiaryTeamsBusinessUnitRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid EntityId;
        
        /// <summary>
        /// Typed as the base ColumnSetBase, so the caller decides which concrete column set object
        /// to assign.
        /// </summary>
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.ColumnSetBase ColumnSet;
        
        /// <summary>
        /// XmlAttribute makes the serializer write this flag as an attribute on the request element
        /// rather than as a child element. A bool that is never set goes out as false.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ReturnDynamicEntities;
    }
    
    /// <summary>
    /// Same EntityId, state enum and int status layout as the other SetState requests.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateContactRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid EntityId;
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.ContactState ContactState;
        
        public int ContactStatus;
    }
    
    /// <summary>
    /// Close-style layout: a record typed only as the general BusinessEntity, plus an int Status.
    /// The fulfil, lose, win and close requests below use it too.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CancelSalesOrderRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        /// <summary>
        /// Declared as BusinessEntity, so the field's type alone does not restrict which record
        /// subclass the caller passes.
        /// </summary>
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.BusinessEntity OrderClose;
        
        public int Status;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateProductRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid EntityId;
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.ProductState ProductState;
        
        public int ProductStatus;
    }
    
    /// <summary>
    /// CompoundCreateRequest and CompoundUpdateRequest both carry only a TargetCompound, so their
    /// XML content is alike and only the type name differs.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CompoundCreateRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.TargetCompound Target;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateIncidentResolutionRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid EntityId;
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.IncidentResolutionState IncidentResolutionState;
        
        public int IncidentResolutionStatus;
    }
    
    /// <summary>
    /// Combines a queued target, the source queue, a RouteType enum and an endpoint id.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RouteRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.TargetQueued Target;
        
        public System.Guid SourceQueueId;
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.RouteType RouteType;
        
        /// <summary>
        /// Value type, so EndpointId appears in the XML even when the caller never assigned it.
        /// </summary>
        public System.Guid EndpointId;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RescheduleRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.TargetSchedule Target;
    }
    
    /// <summary>
    /// Same id, column set and attribute flag layout as RetrieveSubsidiaryTeamsBusinessUnitRequest
    /// above.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveSubsidiaryUsersBusinessUnitRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid EntityId;
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.ColumnSetBase ColumnSet;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ReturnDynamicEntities;
    }
    
    /// <summary>
    /// Has no fields of its own, so it serializes with only what the Request base contributes.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class WhoAmIRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStatePhoneCallRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid EntityId;
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.PhoneCallState PhoneCallState;
        
        public int PhoneCallStatus;
    }
    
    /// <summary>
    /// Same BusinessEntity and int Status pair as CancelSalesOrderRequest above.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class FulfillSalesOrderRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.BusinessEntity OrderClose;
        
        public int Status;
    }
    
    /// <summary>
    /// Takes a source record id plus the ColumnSet and ReturnDynamicEntities pair used by the other
    /// retrieve-style requests.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class GenerateSalesOrderFromOpportunityRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid OpportunityId;
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.ColumnSetBase ColumnSet;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ReturnDynamicEntities;
    }
    
    /// <summary>
    /// Both fields are references. A null Target or Assignee is omitted from the XML rather than
    /// written empty.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class AssignRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.TargetOwned Target;
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.SecurityPrincipal Assignee;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class MakeAvailableToOrganizationTemplateRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid TemplateId;
    }
    
    /// <summary>
    /// Wraps one AppointmentRequest object, so the serialized type name is what tells this request
    /// apart.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SearchRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.AppointmentRequest AppointmentRequest;
    }
    
    /// <summary>
    /// Pairs a Guid process id with an EntityMoniker of type Moniker. The Guid is always written,
    /// and a null moniker is omitted.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ExecuteWFProcessRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid ProcessId;
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.Moniker EntityMoniker;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateQuoteRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid EntityId;
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.QuoteState QuoteState;
        
        public int QuoteStatus;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateRelationshipRoleRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid EntityId;
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.RelationshipRoleState RelationshipRoleState;
        
        public int RelationshipRoleStatus;
    }
    
    /// <summary>
    /// ExportXmlRequest and PublishXmlRequest below each hold a single ParameterXml string.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ExportXmlRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        /// <summary>
        /// Sent as escaped text, like FetchXml, not as nested XML elements.
        /// </summary>
        public string ParameterXml;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class LoseOpportunityRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.BusinessEntity OpportunityClose;
        
        public int Status;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RemoveBinaryDataActivityMimeAttachmentRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid ActivityMimeAttachmentId;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateLeadRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid EntityId;
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.LeadState LeadState;
        
        public int LeadStatus;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ConvertSalesOrderToInvoiceRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid SalesOrderId;
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.ColumnSetBase ColumnSet;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ReturnDynamicEntities;
    }
    
    /// <summary>
    /// File content travels as a string in Base64Data, so any encoding of the bytes happens before
    /// it is assigned. UploadFromBase64DataAnnotationRequest below has the same four-field layout,
    /// keyed by an annotation id.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class UploadFromBase64DataActivityMimeAttachmentRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid ActivityMimeAttachmentId;
        
        public string Base64Data;
        
        public string FileName;
        
        /// <summary>
        /// FileName and MimeType are plain strings with no checks here, and either one is omitted
        /// when null.
        /// </summary>
        public string MimeType;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RemoveItemCampaignActivityRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid CampaignActivityId;
        
        public System.Guid ItemId;
    }
    
    /// <summary>
    /// Query-style layout: an id, a QueryBase and the attribute flag.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveByGroupResourceRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid ResourceGroupId;
        
        /// <summary>
        /// Typed as the base QueryBase, so any query subclass can be assigned.
        /// </summary>
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.QueryBase Query;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ReturnDynamicEntities;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CompoundUpdateRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.TargetCompound Target;
    }
    
    /// <summary>
    /// Same Query and attribute flag pair as RetrieveByGroupResourceRequest, without an id.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveMultipleRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.QueryBase Query;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ReturnDynamicEntities;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class AddProductToKitRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid KitId;
        
        public System.Guid ProductId;
    }
    
    /// <summary>
    /// Close-style request. CloseQuoteRequest below shares this exact QuoteClose and Status layout.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class WinQuoteRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.BusinessEntity QuoteClose;
        
        public int Status;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class HandleRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.TargetQueued Target;
        
        public System.Guid SourceQueueId;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RemoveSubstituteProductRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid ProductId;
        
        public System.Guid SubstituteId;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class UnlockSalesOrderPricingRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid SalesOrderId;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetRelatedRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.TargetRelated Target;
    }
    
    /// <summary>
    /// Pairs a query string with an int query type.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ValidateSavedQueryRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public string FetchXml;
        
        /// <summary>
        /// A plain int rather than an enum, so nothing here limits its range.
        /// </summary>
        public int QueryType;
    }
    
    /// <summary>
    /// Mixes an object target, a RollupType enum and the ReturnDynamicEntities attribute.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RollupRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.TargetRollup Target;
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.RollupType RollupType;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ReturnDynamicEntities;
    }
    
    /// <summary>
    /// BaseUoMName is a string sent next to the UoMSchedule record; either one is omitted from the
    /// XML when null.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CreateUoMScheduleRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public string BaseUoMName;
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.BusinessEntity UoMSchedule;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class AddMembersTeamRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid TeamId;
        
        /// <summary>
        /// An array field: the serializer writes one child element per Guid. A null array is
        /// omitted, while an empty array yields an empty element.
        /// </summary>
        public System.Guid[] MemberIds;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateAccountRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid EntityId;
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.AccountState AccountState;
        
        public int AccountStatus;
    }
    
    /// <summary>
    /// TemplateId and ObjectId are Guids, so they are always written. ObjectType and Subject are
    /// strings and are omitted when null.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class InstantiateTemplateRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid TemplateId;
        
        public string ObjectType;
        
        public System.Guid ObjectId;
        
        public string Subject;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ReturnDynamicEntities;
    }
    
    /// <summary>
    /// Two Guid ids, both always written.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetParentBusinessUnitRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid BusinessUnitId;
        
        public System.Guid ParentId;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class UploadFromBase64DataAnnotationRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid AnnotationId;
        
        public string Base64Data;
        
        public string FileName;
        
        public string MimeType;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class WinOpportunityRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.BusinessEntity OpportunityClose;
        
        public int Status;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class PublishXmlRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public string ParameterXml;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ConvertQuoteToSalesOrderRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid QuoteId;
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.ColumnSetBase ColumnSet;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ReturnDynamicEntities;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateTaskRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid EntityId;
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.TaskState TaskState;
        
        public int TaskStatus;
    }
    
    /// <summary>
    /// Same id, Query and attribute flag layout as RetrieveByGroupResourceRequest.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveParentGroupsResourceGroupRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid ResourceGroupId;
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.QueryBase Query;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool ReturnDynamicEntities;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CloseQuoteRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.BusinessEntity QuoteClose;
        
        public int Status;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class UnlockInvoicePricingRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid InvoiceId;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ReplacePrivilegesRoleRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid RoleId;
        
        /// <summary>
        /// An array of RolePrivilege objects, serialized element by element like MemberIds above.
        /// </summary>
        public PELMEDEX.Integrations.MSCRMClient.CrmSdk.RolePrivilege[] Privileges;
    }
    
    /// <summary>
    /// Two Guid ids, always written together.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class DetachFromQueueEmailRequest : PELMEDEX.Integrations.MSCRMClient.CrmSdk.Request {
        
        public System.Guid EmailId;
        
        public System.Guid QueueId;
    }
}
