namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk
{
	/*&lt;xsd:complexType name="ExecuteWFProcessResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response">
				&lt;xsd:sequence>
					&lt;xsd:element name="WFProcessInstanceId" type="tns:guid" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class ExecuteWFProcessResponse : Response
	{
		/// <summary>
		/// XmlSerializer binds this public field to the WFProcessInstanceId element by its name, so
		/// renaming the field breaks deserialization of the reply.
		/// </summary>
		public System.Guid WFProcessInstanceId;
	}

	/*&lt;xsd:complexType name="RetrieveMultipleResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response">
				&lt;xsd:sequence>
					&lt;xsd:element name="BusinessEntityCollection" type="tns:BusinessEntityCollection" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrieveMultipleResponse : Response
	{
		/// <summary>
		/// The field name has to match the BusinessEntityCollection element in the schema above. If
		/// the reply omits that element, the field stays null.
		/// </summary>
		public BusinessEntityCollection BusinessEntityCollection;
	}

	/*&lt;xsd:complexType name="ExecuteFetchResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response">
				&lt;xsd:sequence>
					&lt;xsd:element name="FetchXmlResult" type="xsd:string" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class ExecuteFetchResponse : Response
	{
		/// <summary>
		/// The fetch result comes back as one XML string and is not parsed here. Callers have to
		/// load it themselves, and a missing element leaves it null.
		/// </summary>
		public string FetchXmlResult;
	}

	/*&lt;xsd:complexType name="LockSalesOrderPricingResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response"></xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class LockSalesOrderPricingResponse : Response
	{
	}

	/*&lt;xsd:complexType name="SendTemplateResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response"></xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SendTemplateResponse : Response
	{
	}

	/*&lt;xsd:complexType name="AddItemCampaignActivityResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response">
				&lt;xsd:sequence>
					&lt;xsd:element name="CampaignActivityItemId" type="tns:guid" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class AddItemCampaignActivityResponse : Response
	{
		/// <summary>
		/// A Guid field can't be null, so a reply without this element leaves it at Guid.Empty, not
		/// at a missing value.
		/// </summary>
		public System.Guid CampaignActivityItemId;
	}

	/*&lt;xsd:complexType name="CompoundCreateResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response">
				&lt;xsd:sequence>
					&lt;xsd:element name="Id" type="tns:guid" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class CompoundCreateResponse : Response
	{
		/// <summary>
		/// If the reply has no Id element, the field defaults to Guid.Empty, so callers cannot tell
		/// a missing id from an empty one.
		/// </summary>
		public System.Guid Id;
	}

	/*&lt;xsd:complexType name="SetStateSystemUserResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response"></xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateSystemUserResponse : Response
	{
	}

	/*&lt;xsd:complexType name="RetrievePrivilegeSetResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response">
				&lt;xsd:element name="BusinessEntityCollection" type="tns:BusinessEntityCollection" />
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrievePrivilegeSetResponse : Response
	{
		/// <summary>
		/// The schema above places this element straight inside the extension with no sequence. The
		/// serializer maps it by the field name either way.
		/// </summary>
		public BusinessEntityCollection BusinessEntityCollection;
	}

	/*&lt;xsd:complexType name="SetStateLeadResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response"></xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateLeadResponse : Response
	{
	}

	/*&lt;xsd:complexType name="SetStateCampaignActivityResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response"></xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateCampaignActivityResponse : Response
	{
	}

	/*&lt;xsd:complexType name="CalculateActualValueOpportunityResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response">
				&lt;xsd:element name="String" type="xsd:string" />
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class CalculateActualValueOpportunityResponse : Response
	{
		/// <summary>
		/// The schema types this element as a string, so any numeric value arrives as text and the
		/// caller has to parse it.
		/// </summary>
		public string String;
	}

	/*&lt;xsd:complexType name="SetStateFaxResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response"></xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateFaxResponse : Response
	{
	}

	/*&lt;xsd:complexType name="UploadFromBase64DataActivityMimeAttachmentResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response"></xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class UploadFromBase64DataActivityMimeAttachmentResponse : Response
	{
	}

	/*&lt;xsd:complexType name="GetInvoiceProductsFromOpportunityResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response"></xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class GetInvoiceProductsFromOpportunityResponse : Response
	{
	}

	/*&lt;xsd:complexType name="RetrieveAllChildUsersSystemUserResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response">
				&lt;xsd:sequence>
					&lt;xsd:element name="BusinessEntityCollection" type="tns:BusinessEntityCollection" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrieveAllChildUsersSystemUserResponse : Response
	{
		/// <summary>
		/// The field name must stay identical to the schema element, because XmlSerializer matches
		/// elements by member name when no XmlElement attribute is given.
		/// </summary>
		public BusinessEntityCollection BusinessEntityCollection;
	}

	/*&lt;xsd:complexType name="SetStateOrderCloseResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response"></xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class SetStateOrderCloseResponse : Response
	{
	}

	/*&lt;xsd:complexType name="CloneContractResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response">
				&lt;xsd:sequence>
					&lt;xsd:element name="BusinessEntity" type="tns:BusinessEntity" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class CloneContractResponse : Response
	{
		/// <summary>
		/// The declared type is the BusinessEntity base. A derived entity element in the reply
		/// deserializes only if that subtype is known to the serializer through XmlInclude on the
		/// base.
		/// </summary>
		public BusinessEntity BusinessEntity;
	}

	/*&lt;xsd:complexType name="CalculateTotalTimeIncidentResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response">
				&lt;xsd:sequence>
					&lt;xsd:element name="TotalTime" type="xsd:int" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class CalculateTotalTimeIncidentResponse : Response
	{
		/// <summary>
		/// The schema declares xsd:int but the field is a long. Values read from the reply always
		/// fit, but anything written back is emitted as a long.
		/// </summary>
		public long TotalTime;
	}

	/*&lt;xsd:complexType name="UploadFromBase64DataSalesLiteratureItemResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response"></xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class UploadFromBase64DataSalesLiteratureItemResponse : Response
	{
	}

	/*&lt;xsd:complexType name="ReviseQuoteResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response">
				&lt;xsd:sequence>
					&lt;xsd:element name="BusinessEntity" type="tns:BusinessEntity" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class ReviseQuoteResponse : Response
	{
		/// <summary>
		/// As with CloneContractResponse, the entity is typed as the base BusinessEntity, so the
		/// concrete subtype has to be registered for polymorphic reads.
		/// </summary>
		public BusinessEntity BusinessEntity;
	}

	/*&lt;xsd:complexType name="AssignUserRolesRoleResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response"></xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class AssignUserRolesRoleResponse : Response
	{
	}

	/*&lt;xsd:complexType name="RetrieveMembersTeamResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response">
				&lt;xsd:sequence>
					&lt;xsd:element minOccurs="1" name="BusinessEntityCollection" type="tns:BusinessEntityCollection" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class RetrieveMembersTeamResponse : Response
	{
		/// <summary>
		/// The schema marks this element minOccurs="1", yet nothing here enforces it. An absent
		/// element simply leaves the field null.
		/// </summary>
		public BusinessEntityCollection BusinessEntityCollection;
	}

	/*&lt;xsd:complexType name="LoseOpportunityResponse">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:Response"></xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class LoseOpportunityResponse : Response
	{
	}
}
