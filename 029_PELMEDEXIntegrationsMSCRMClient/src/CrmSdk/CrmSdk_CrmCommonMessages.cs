namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	using System.Xml.Serialization;
	
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SendTemplateRequest : Request {
		
		/// <remarks/>
		public System.Guid TemplateId;
		
		/// <remarks/>
		public Moniker Sender;
		
		/// <remarks/>
		public string RecipientType;
		
		/// <remarks/>
		public System.Guid[] RecipientIds;
		
		/// <remarks/>
		public string RegardingType;
		
		/// <remarks/>
		public System.Guid RegardingId;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrieveUserSettingsSystemUserRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public ColumnSetBase ColumnSet;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool ReturnDynamicEntities;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateInvoiceRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public InvoiceState InvoiceState;
		
		/// <remarks/>
		public int InvoiceStatus;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RemoveItemCampaignRequest : Request {
		
		/// <remarks/>
		public System.Guid CampaignId;
		
		/// <remarks/>
		public System.Guid EntityId;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class DeliverIncomingEmailRequest : Request {
		
		/// <remarks/>
		public string MessageId;
		
		/// <remarks/>
		public string Subject;
		
		/// <remarks/>
		public string From;
		
		/// <remarks/>
		public string To;
		
		/// <remarks/>
		public string Cc;
		
		/// <remarks/>
		public string Bcc;
		
		/// <remarks/>
		public string SubmittedBy;
		
		/// <remarks/>
		public string Importance;
		
		/// <remarks/>
		public string Body;
		
		/// <remarks/>
		public BusinessEntityCollection Attachments;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class ReviseQuoteRequest : Request {
		
		/// <remarks/>
		public System.Guid QuoteId;
		
		/// <remarks/>
		public ColumnSetBase ColumnSet;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool ReturnDynamicEntities;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SendEmailRequest : Request {
		
		/// <remarks/>
		public System.Guid EmailId;
		
		/// <remarks/>
		public bool IssueSend;
		
		/// <remarks/>
		public string TrackingToken;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetParentTeamRequest : Request {
		
		/// <remarks/>
		public System.Guid TeamId;
		
		/// <remarks/>
		public System.Guid BusinessId;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrieveByResourceResourceGroupRequest : Request {
		
		/// <remarks/>
		public System.Guid ResourceId;
		
		/// <remarks/>
		public QueryBase Query;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool ReturnDynamicEntities;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class CloseIncidentRequest : Request {
		
		/// <remarks/>
		public BusinessEntity IncidentResolution;
		
		/// <remarks/>
		public int Status;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class CloneContractRequest : Request {
		
		/// <remarks/>
		public System.Guid ContractId;
		
		/// <remarks/>
		public bool IncludeCanceledLines;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool ReturnDynamicEntities;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateCampaignResponseRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public CampaignResponseState CampaignResponseState;
		
		/// <remarks/>
		public int CampaignResponseStatus;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class CheckIncomingEmailRequest : Request {
		
		/// <remarks/>
		public string MessageId;
		
		/// <remarks/>
		public string Subject;
		
		/// <remarks/>
		public string From;
		
		/// <remarks/>
		public string To;
		
		/// <remarks/>
		public string Cc;
		
		/// <remarks/>
		public string Bcc;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class ExpandCalendarRequest : Request {
		
		/// <remarks/>
		public System.Guid CalendarId;
		
		/// <remarks/>
		public CrmDateTime Start;
		
		/// <remarks/>
		public CrmDateTime End;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateUserQueryRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public UserQueryState UserQueryState;
		
		/// <remarks/>
		public int UserQueryStatus;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class GenerateQuoteFromOpportunityRequest : Request {
		
		/// <remarks/>
		public System.Guid OpportunityId;
		
		/// <remarks/>
		public ColumnSetBase ColumnSet;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool ReturnDynamicEntities;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetParentSystemUserRequest : Request {
		
		/// <remarks/>
		public System.Guid UserId;
		
		/// <remarks/>
		public System.Guid ParentId;
		
		/// <remarks/>
		public bool KeepChildUsers;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class GetTrackingTokenEmailRequest : Request {
		
		/// <remarks/>
		public string Subject;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class GetSalesOrderProductsFromOpportunityRequest : Request {
		
		/// <remarks/>
		public System.Guid OpportunityId;
		
		/// <remarks/>
		public System.Guid SalesOrderId;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrieveByResourcesServiceRequest : Request {

		/// <remarks/>
		public System.Guid[] ResourceIds;

		/// <remarks/>
		public QueryBase Query;

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool ReturnDynamicEntities;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrieveDeploymentLicensesRequest : Request {
		
		/// <remarks/>
		public System.Guid OrganizationId;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool ReturnDynamicEntities;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateDiscountTypeRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public DiscountTypeState DiscountTypeState;
		
		/// <remarks/>
		public int DiscountTypeStatus;
	}

	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrieveRequest : Request {

		/// <remarks/>
		public TargetRetrieve Target;

		/// <remarks/>
		public ColumnSetBase ColumnSet;

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool ReturnDynamicEntities;
	}

	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateContractRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public ContractState ContractState;
		
		/// <remarks/>
		public int ContractStatus;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStatePriceLevelRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public PriceLevelState PriceLevelState;
		
		/// <remarks/>
		public int PriceLevelStatus;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class ExportAllXmlRequest : Request {
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class LockSalesOrderPricingRequest : Request {
		
		/// <remarks/>
		public System.Guid SalesOrderId;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class UploadFromBase64DataSalesLiteratureItemRequest : Request {
		
		/// <remarks/>
		public System.Guid SalesLiteratureItemId;
		
		/// <remarks/>
		public string Base64Data;
		
		/// <remarks/>
		public string FileName;
		
		/// <remarks/>
		public string MimeType;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateQuoteCloseRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public QuoteCloseState QuoteCloseState;
		
		/// <remarks/>
		public int QuoteCloseStatus;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class CalculateActualValueOpportunityRequest : Request {
		
		/// <remarks/>
		public System.Guid OpportunityId;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class CalculateTotalTimeIncidentRequest : Request {
		
		/// <remarks/>
		public System.Guid IncidentId;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateServiceAppointmentRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public ServiceAppointmentState ServiceAppointmentState;
		
		/// <remarks/>
		public int ServiceAppointmentStatus;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class UpdateRequest : Request {
		
		/// <remarks/>
		public TargetUpdate Target;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class CreateActivitiesListRequest : Request {
		
		/// <remarks/>
		public System.Guid ListId;
		
		/// <remarks/>
		public string FriendlyName;
		
		/// <remarks/>
		public BusinessEntity Activity;
		
		/// <remarks/>
		public System.Guid TemplateId;
		
		/// <remarks/>
		public bool Propagate;
		
		/// <remarks/>
		public PropagationOwnershipOptions OwnershipOptions;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateSalesOrderRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public SalesOrderState SalesOrderState;
		
		/// <remarks/>
		public int SalesOrderStatus;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateOpportunityCloseRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public OpportunityCloseState OpportunityCloseState;
		
		/// <remarks/>
		public int OpportunityCloseStatus;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class AssignUserRolesRoleRequest : Request {
		
		/// <remarks/>
		public System.Guid UserId;
		
		/// <remarks/>
		public System.Guid[] RoleIds;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class QueryExpressionToFetchXmlRequest : Request {
		
		/// <remarks/>
		public QueryBase Query;
	}

	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SendFaxRequest : Request {
		
		/// <remarks/>
		public System.Guid FaxId;
		
		/// <remarks/>
		public bool IssueSend;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class InitializeFromRequest : Request {
		
		/// <remarks/>
		public Moniker EntityMoniker;
		
		/// <remarks/>
		public string TargetEntityName;
		
		/// <remarks/>
		public TargetFieldType TargetFieldType;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool ReturnDynamicEntities;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateCampaignActivityRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public CampaignActivityState CampaignActivityState;
		
		/// <remarks/>
		public int CampaignActivityStatus;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RemoveDeploymentLicenseRequest : Request {
		
		/// <remarks/>
		public System.Guid OrganizationId;
		
		/// <remarks/>
		public string LicenseKey;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class QueryScheduleRequest : Request {
		
		/// <remarks/>
		public System.Guid ResourceId;
		
		/// <remarks/>
		public CrmDateTime Start;
		
		/// <remarks/>
		public CrmDateTime End;
		
		/// <remarks/>
		public TimeCode[] TimeCodes;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RemoveMembersTeamRequest : Request {
		
		/// <remarks/>
		public System.Guid TeamId;
		
		/// <remarks/>
		public System.Guid[] MemberIds;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class GetQuantityDecimalRequest : Request {
		
		/// <remarks/>
		public TargetQuantify Target;
		
		/// <remarks/>
		public System.Guid ProductId;
		
		/// <remarks/>
		public System.Guid UoMId;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateWFProcessInstanceRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public WFProcessInstanceState WFProcessInstanceState;
		
		/// <remarks/>
		public int WFProcessInstanceStatus;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class MergeRequest : Request {
		
		/// <remarks/>
		public TargetMerge Target;
		
		/// <remarks/>
		public System.Guid SubordinateId;
		
		/// <remarks/>
		public BusinessEntity UpdateContent;
		
		/// <remarks/>
		public bool PerformParentingChecks;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class CreateRequest : Request {
		
		/// <remarks/>
		public TargetCreate Target;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RevokeAccessRequest : Request {
		
		/// <remarks/>
		public TargetOwned Target;
		
		/// <remarks/>
		public SecurityPrincipal Revokee;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class PublishAllXmlRequest : Request {
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrieveRolePrivilegesRoleRequest : Request {
		
		/// <remarks/>
		public System.Guid RoleId;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class AddDeploymentLicensesRequest : Request {
		
		/// <remarks/>
		public System.Guid OrganizationId;
		
		/// <remarks/>
		public string[] LicenseKeys;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class IsBackOfficeInstalledRequest : Request {
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RemoveBinaryDataAnnotationRequest : Request {
		
		/// <remarks/>
		public System.Guid AnnotationId;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateDynamicEntityRequest : Request {
		
		/// <remarks/>
		public Moniker Entity;
		
		/// <remarks/>
		public string State;
		
		/// <remarks/>
		public int Status;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class AddItemCampaignRequest : Request {
		
		/// <remarks/>
		public System.Guid CampaignId;
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public EntityName EntityName;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrieveUserPrivilegesRequest : Request {
		
		/// <remarks/>
		public System.Guid UserId;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateListRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public ListState ListState;
		
		/// <remarks/>
		public int ListStatus;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrieveSubGroupsResourceGroupRequest : Request {
		
		/// <remarks/>
		public System.Guid ResourceGroupId;
		
		/// <remarks/>
		public QueryBase Query;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool ReturnDynamicEntities;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class GetInvoiceProductsFromOpportunityRequest : Request {
		
		/// <remarks/>
		public System.Guid OpportunityId;
		
		/// <remarks/>
		public System.Guid InvoiceId;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class UpdateUserSettingsSystemUserRequest : Request {
		
		/// <remarks/>
		public System.Guid UserId;
		
		/// <remarks/>
		public BusinessEntity Settings;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class QueryMultipleSchedulesRequest : Request {
		
		/// <remarks/>
		public System.Guid[] ResourceIds;
		
		/// <remarks/>
		public CrmDateTime Start;
		
		/// <remarks/>
		public CrmDateTime End;
		
		/// <remarks/>
		public TimeCode[] TimeCodes;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateBusinessUnitRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public BusinessUnitState BusinessUnitState;
		
		/// <remarks/>
		public int BusinessUnitStatus;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateFaxRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public FaxState FaxState;
		
		/// <remarks/>
		public int FaxStatus;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class FetchXmlToQueryExpressionRequest : Request {
		
		/// <remarks/>
		public string FetchXml;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetBusinessSystemUserRequest : Request {
		
		/// <remarks/>
		public System.Guid UserId;
		
		/// <remarks/>
		public System.Guid BusinessId;
		
		/// <remarks/>
		public SecurityPrincipal ReassignPrincipal;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateKbArticleRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public KbArticleState KbArticleState;
		
		/// <remarks/>
		public int KbArticleStatus;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateEmailRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public EmailState EmailState;
		
		/// <remarks/>
		public int EmailStatus;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrieveAllChildUsersSystemUserRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public ColumnSetBase ColumnSet;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool ReturnDynamicEntities;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class AddSubstituteProductRequest : Request {
		
		/// <remarks/>
		public System.Guid ProductId;
		
		/// <remarks/>
		public System.Guid SubstituteId;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrieveMembersTeamRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public ColumnSetBase MemberColumnSet;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool ReturnDynamicEntities;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class ConvertProductToKitRequest : Request {
		
		/// <remarks/>
		public System.Guid ProductId;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateSystemUserRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public SystemUserState SystemUserState;
		
		/// <remarks/>
		public int SystemUserStatus;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SearchByKeywordsKbArticleRequest : Request {
		
		/// <remarks/>
		public string SearchText;
		
		/// <remarks/>
		public System.Guid SubjectId;
		
		/// <remarks/>
		public ColumnSetBase ColumnSet;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool ReturnDynamicEntities;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateOpportunityRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public OpportunityState OpportunityState;
		
		/// <remarks/>
		public int OpportunityStatus;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class FindParentResourceGroupRequest : Request {
		
		/// <remarks/>
		public System.Guid ParentId;
		
		/// <remarks/>
		public System.Guid[] ChildrenIds;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrieveLicenseCountRequest : Request {
		
		/// <remarks/>
		public System.Guid OrganizationId;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class AddItemCampaignActivityRequest : Request {
		
		/// <remarks/>
		public System.Guid CampaignActivityId;
		
		/// <remarks/>
		public System.Guid ItemId;
		
		/// <remarks/>
		public EntityName EntityName;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RemoveUserRolesRoleRequest : Request {
		
		/// <remarks/>
		public System.Guid UserId;
		
		/// <remarks/>
		public System.Guid[] RoleIds;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrieveByObjectWFProcessRequest : Request {
		
		/// <remarks/>
		public int ProcessType;
		
		/// <remarks/>
		public Moniker EntityMoniker;
		
		/// <remarks/>
		public QueryBase Query;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool ReturnDynamicEntities;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateOrderCloseRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public OrderCloseState OrderCloseState;
		
		/// <remarks/>
		public int OrderCloseStatus;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class GrantAccessRequest : Request {
		
		/// <remarks/>
		public TargetOwned Target;
		
		/// <remarks/>
		public PrincipalAccess PrincipalAccess;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetBusinessEquipmentRequest : Request {
		
		/// <remarks/>
		public System.Guid EquipmentId;
		
		/// <remarks/>
		public System.Guid BusinessUnitId;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class ExecuteByIdUserQueryRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class DeliverPromoteEmailRequest : Request {
		
		/// <remarks/>
		public System.Guid EmailId;
		
		/// <remarks/>
		public string MessageId;
		
		/// <remarks/>
		public string Subject;
		
		/// <remarks/>
		public string From;
		
		/// <remarks/>
		public string To;
		
		/// <remarks/>
		public string Cc;
		
		/// <remarks/>
		public string Bcc;
		
		/// <remarks/>
		public string SubmittedBy;
		
		/// <remarks/>
		public string Importance;
		
		/// <remarks/>
		public string Body;
		
		/// <remarks/>
		public BusinessEntityCollection Attachments;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class ModifyAccessRequest : Request {

		/// <remarks/>
		public TargetOwned Target;

		/// <remarks/>
		public PrincipalAccess PrincipalAccess;
	}

	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class ValidateRequest : Request {

		/// <remarks/>
		public BusinessEntityCollection Activities;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrievePrincipalAccessRequest : Request {
		
		/// <remarks/>
		public TargetOwned Target;
		
		/// <remarks/>
		public SecurityPrincipal Principal;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RemoveBinaryDataSalesLiteratureItemRequest : Request {
		
		/// <remarks/>
		public System.Guid SalesLiteratureItemId;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class BookRequest : Request {
		
		/// <remarks/>
		public TargetSchedule Target;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrievePrivilegeSetRequest : Request {
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool ReturnDynamicEntities;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class GetQuoteProductsFromOpportunityRequest : Request {
		
		/// <remarks/>
		public System.Guid OpportunityId;
		
		/// <remarks/>
		public System.Guid QuoteId;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateIncidentRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public IncidentState IncidentState;
		
		/// <remarks/>
		public int IncidentStatus;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class CheckPromoteEmailRequest : Request {
		
		/// <remarks/>
		public string MessageId;
		
		/// <remarks/>
		public string Subject;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class AddPrivilegesRoleRequest : Request {
		
		/// <remarks/>
		public System.Guid RoleId;
		
		/// <remarks/>
		public RolePrivilege[] Privileges;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrieveDeploymentLicenseTypeRequest : Request {
		
		/// <remarks/>
		public System.Guid OrganizationId;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RemoveMemberListRequest : Request {
		
		/// <remarks/>
		public System.Guid ListId;
		
		/// <remarks/>
		public System.Guid EntityId;
	}
	
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrieveBusinessHierarchyBusinessUnitRequest : Request {
		
		/// <remarks/>
		public System.Guid EntityId;
		
		/// <remarks/>
		public ColumnSetBase ColumnSet;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool ReturnDynamicEntities;
	}
}
