/*
 * Supplies XmlSerializer with one concrete subclass of Response per service message, so that a
 * reply element tagged with one of these xsi:type names deserializes into a typed object instead
 * of failing. Every class is public and empty, with only the implicit parameterless constructor.
 * Its XmlType attribute fixes the namespace and leaves the type name equal to the class name as
 * spelled. A reply therefore yields an instance whose runtime type says which message answered,
 * carrying only what Response maps for all replies, while result elements in the body are skipped
 * as unknown. Reading a result means adding members to the matching class here.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
    
    
    // Replies of the service's messages that this client names (in Response's XmlInclude list) but never
    // reads: their result fields are left out.
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class AddDeploymentLicensesResponse : Response {
    }
    
    /// <summary>
    /// For a reply tagged xsi:type AddItemCampaignResponse in this namespace, the serializer builds
    /// an instance of this class. The type name comes from the class name because the attribute
    /// sets no TypeName, so renaming the class changes the name it both accepts and writes.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class AddItemCampaignResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class AddMemberListResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class AddMembersTeamResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class AddPrivilegesRoleResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class AddProductToKitResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class AddSubstituteProductResponse : Response {
    }
    
    /// <summary>
    /// Callers can only branch on the runtime type, for example with a test like response is
    /// AssignResponse, since the class adds nothing to read.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class AssignResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class BookResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CancelSalesOrderResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CheckIncomingEmailResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CheckPromoteEmailResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CloseIncidentResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CloseQuoteResponse : Response {
    }
    
    /// <summary>
    /// Child elements of the reply that match no member here are not errors. XmlSerializer passes
    /// each one to its UnknownElement event and moves on, which makes that event the place to hook
    /// logging when checking what a reply actually carried.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CompoundUpdateResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ConvertKitToProductResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ConvertProductToKitResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ConvertQuoteToSalesOrderResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ConvertSalesOrderToInvoiceResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CreateActivitiesListResponse : Response {
    }
    
    /// <summary>
    /// To read a result from this reply, add a public read/write property or public field whose
    /// element name and namespace match the incoming child. XmlSerializer writes members declared
    /// here after those inherited from Response.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CreateResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CreateUoMScheduleResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class DeleteResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class DeliverIncomingEmailResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class DeliverPromoteEmailResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class DetachFromQueueEmailResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ExecuteByIdSavedQueryResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ExecuteByIdUserQueryResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ExecuteCampaignActivityResponse : Response {
    }
    
    /// <summary>
    /// A reference-type result added here stays null when its element is missing. An array stays
    /// null unless the reply carries its wrapper element, and an empty wrapper gives an empty
    /// array, so readers need to handle both cases.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ExpandCalendarResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ExportAllXmlResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ExportXmlResponse : Response {
    }
    
    /// <summary>
    /// A member typed as an interface, such as IList, cannot be mapped. Adding one makes building
    /// any serializer whose type set reaches this class throw, so every reply fails, not just this
    /// one.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class FetchXmlToQueryExpressionResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class FindParentResourceGroupResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class FulfillSalesOrderResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class GenerateInvoiceFromOpportunityResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class GenerateQuoteFromOpportunityResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class GenerateSalesOrderFromOpportunityResponse : Response {
    }
    
    /// <summary>
    /// An enum-typed result added here must list every string the service may send. XmlSerializer
    /// throws on enum text it has no member for, failing the whole reply instead of leaving a
    /// default.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class GetQuantityDecimalResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class GetQuoteProductsFromOpportunityResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class GetSalesOrderProductsFromOpportunityResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class GetTrackingTokenEmailResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class GrantAccessResponse : Response {
    }
    
    /// <summary>
    /// Class names must stay unique within this namespace across all Response and BusinessEntity
    /// subclasses the serializer sees. Two types mapping to one name and namespace make
    /// XmlSerializer throw when it builds the mapping.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class HandleResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ImportAllXmlResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ImportXmlResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class InitializeFromResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class InstantiateTemplateResponse : Response {
    }
    
    /// <summary>
    /// A bool result added here reads false both when the service sends false and when it omits the
    /// element. XmlSerializer reports presence through a companion public bool member named after
    /// the result with a Specified suffix.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class IsBackOfficeInstalledResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class LockInvoicePricingResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class MakeAvailableToOrganizationTemplateResponse : Response {
    }
    
    /// <summary>
    /// This class accepts only the xsi:type spelled exactly as its name, letter for letter. A reply
    /// tagged with any other spelling finds no type and fails.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class MakeUnvailableToOrganizationTemplateResponse : Response {
    }
    
    /// <summary>
    /// Removing a class like this one does more than drop unused data. A reply tagged with its name
    /// would then match no known type, and XmlSerializer throws InvalidOperationException instead
    /// of falling back to the Response base.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class MergeResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class PublishAllXmlResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class QueryMultipleSchedulesResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class QueryScheduleResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ReassignObjectsSystemUserResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RemoveBinaryDataActivityMimeAttachmentResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RemoveBinaryDataAnnotationResponse : Response {
    }
    
    /// <summary>
    /// Matching compares whole names, so this type never stands in for
    /// RemoveBinaryDataAnnotationResponse or RemoveBinaryDataActivityMimeAttachmentResponse above,
    /// even though they share a prefix.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RemoveBinaryDataSalesLiteratureItemResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RemoveDeploymentLicenseResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RemoveItemCampaignActivityResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RemoveItemCampaignResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RemoveMemberListResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RemoveMembersTeamResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RemovePrivilegeRoleResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RemoveProductFromKitResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RemoveRelatedResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RemoveSubstituteProductResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RemoveUserRolesRoleResponse : Response {
    }
    
    /// <summary>
    /// XmlSerializer creates this object through its public parameterless constructor. Only the
    /// implicit one exists, so adding a constructor with parameters requires also declaring an
    /// empty one, or building the serializer fails.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RenewContractResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ReplacePrivilegesRoleResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RescheduleResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveBusinessHierarchyBusinessUnitResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveByObjectWFProcessResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveByResourceResourceGroupResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveByResourcesServiceResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveDeploymentLicenseTypeResponse : Response {
    }
    
    /// <summary>
    /// The class must stay public, since XmlSerializer maps only public types. Marking it internal
    /// makes creating a serializer that includes it fail with InvalidOperationException.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveDeploymentLicensesResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveLicenseCountResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveParentGroupsResourceGroupResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrievePrincipalAccessResponse : Response {
    }
    
    /// <summary>
    /// Matching is case-sensitive: a reply tagged retrieveresponse would not resolve to this class.
    /// A lookup for RetrieveResponse also never picks RetrieveRolePrivilegesRoleResponse or any
    /// other longer name.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveRolePrivilegesRoleResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveSharedPrincipalsAndAccessResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveSubGroupsResourceGroupResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveSubsidiaryTeamsBusinessUnitResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveSubsidiaryUsersBusinessUnitResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveTeamsSystemUserResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveUserPrivilegesResponse : Response {
    }
    
    /// <summary>
    /// The namespace URI on the attribute is compared as an exact string. Changing it, even by a
    /// trailing slash or letter case, moves this type into a different schema namespace, and
    /// replies tagged with this name stop matching.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RetrieveUserSettingsSystemUserResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RevokeAccessResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RollupResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class RouteResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SearchByBodyKbArticleResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SearchByKeywordsKbArticleResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SearchByTitleKbArticleResponse : Response {
    }
    
    /// <summary>
    /// This class is not sealed. A subclass of it maps to its own type name and is recognized only
    /// if it too is registered with the serializer; otherwise replies tagged with that name fail as
    /// unknown.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SearchResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SendEmailResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SendFaxResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetBusinessEquipmentResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetBusinessSystemUserResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetParentSystemUserResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetParentTeamResponse : Response {
    }
    
    /// <summary>
    /// Serializing an instance, for example in a test, gives an element holding only what Response
    /// maps, because nothing is declared here. An xsi:type attribute is added whenever the declared
    /// member type is Response rather than this class.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetRelatedResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateAccountResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateAppointmentResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateBusinessUnitResponse : Response {
    }
    
    /// <summary>
    /// The doubled Response suffix is part of the XML type name. The serializer maps this class to
    /// SetStateCampaignResponseResponse exactly, so shortening the class name would change which
    /// replies it accepts.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateCampaignResponseResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateContactResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateContractResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateDiscountTypeResponse : Response {
    }
    
    /// <summary>
    /// Members added here take their element name from the member name unless an XmlElement
    /// attribute renames them. That lets a PascalCase property read a child element whose name is
    /// spelled differently.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateDynamicEntityResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateEmailResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateIncidentResolutionResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateIncidentResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateInvoiceResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateKbArticleResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateLetterResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateOpportunityCloseResponse : Response {
    }
    
    /// <summary>
    /// A property meant for callers but not part of the reply needs XmlIgnore. Otherwise every
    /// public read/write member of this class is mapped to an element and written on serialization.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateOpportunityResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStatePhoneCallResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStatePriceLevelResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateProductResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateQuoteCloseResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateQuoteResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateRelationshipRoleResponse : Response {
    }
    
    /// <summary>
    /// A get-only property of a non-collection type added here is neither written nor filled by
    /// XmlSerializer. A result exposed that way would always stay at its initial value after
    /// deserialization.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateSalesOrderResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateServiceAppointmentResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateTaskResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateUserQueryResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class SetStateWFProcessInstanceResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class UnlockInvoicePricingResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class UnlockSalesOrderPricingResponse : Response {
    }
    
    /// <summary>
    /// Results carried as XML attributes need XmlAttribute on the member. Without it, XmlSerializer
    /// looks for a child element of that name and skips the reply's attribute, reporting it only
    /// through the UnknownAttribute event.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class UpdateResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class UpdateUserSettingsSystemUserResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class UploadFromBase64DataAnnotationResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ValidateResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class ValidateSavedQueryResponse : Response {
    }
    
    /// <summary>
    /// An element with xsi:type WhoAmIResponse is matched on name and namespace to this class, and
    /// an instance is created through the implicit constructor. Base members are filled, and each
    /// leftover child element is raised as unknown and dropped. The result is a WhoAmIResponse
    /// holding only inherited data.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class WhoAmIResponse : Response {
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class WinOpportunityResponse : Response {
    }
    
    /// <summary>
    /// Code that switches over reply types must list this class explicitly. None of these classes
    /// derive from one another, so a test for one never matches another, and an unmatched reply
    /// falls through to a Response case.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class WinQuoteResponse : Response {
    }
}
