using System;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
	/*&lt;xsd:complexType name="TargetRelated" abstract="true" />*/
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRelatedLeadToAccount))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRelatedLeadToContact))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRelatedDynamic))]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRelatedSalesLiteratureToCompetitor))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRelatedProductToCompetitor))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRelatedSalesOrderToContact))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRelatedProductToLead))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRelatedOpportunityToContact))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRelatedOpportunityToAccount))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRelatedSalesLiteratureToProduct))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRelatedOpportunityToCompetitor))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRelatedQuoteToContact))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRelatedInvoiceToContact))]
	public abstract class TargetRelated {
	}

	/*&lt;xsd:complexType name="TargetRelatedOpportunityToCompetitor">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetRelated">
				&lt;xsd:sequence>
					&lt;xsd:element name="OpportunityId" type="tns:guid" />
					&lt;xsd:element name="CompetitorId" type="tns:guid" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetRelatedOpportunityToCompetitor : TargetRelated {
		/// <summary>
		/// The element order in the XML follows field declaration order, so OpportunityId has to
		/// stay before CompetitorId to match the schema sequence.
		/// </summary>
		public System.Guid OpportunityId;
		/// <summary>
		/// An unset Guid serializes as Guid.Empty, not as an omitted element.
		/// </summary>
		public System.Guid CompetitorId;
	}

	/*&lt;xsd:complexType name="TargetRelatedDynamic">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetRelated">
				&lt;xsd:sequence>
					&lt;xsd:element name="Entity1Name" type="xsd:string" />
					&lt;xsd:element name="Entity1Id" type="tns:guid" />
					&lt;xsd:element name="Entity2Name" type="xsd:string" />
					&lt;xsd:element name="Entity2Id" type="tns:guid" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetRelatedDynamic : TargetRelated {
		/// <summary>
		/// The entity names travel as free strings and are not checked here. The pair
		/// Entity1Name/Entity1Id describes one side and Entity2Name/Entity2Id the other.
		/// </summary>
		public string Entity1Name;
		/// <summary>
		/// Declaration order (Name1, Id1, Name2, Id2) has to match the schema sequence for strict
		/// readers.
		/// </summary>
		public System.Guid Entity1Id;
		public string Entity2Name;
		/// <summary>
		/// An unset id goes out as Guid.Empty, and a null name is omitted from the XML.
		/// </summary>
		public System.Guid Entity2Id;
	}

	/*&lt;xsd:complexType name="TargetRelatedSalesLiteratureToCompetitor">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetRelated">
				&lt;xsd:sequence>
					&lt;xsd:element name="SalesLiteratureId" type="tns:guid" />
					&lt;xsd:element name="CompetitorId" type="tns:guid" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetRelatedSalesLiteratureToCompetitor : TargetRelated {
		/// <summary>
		/// Field order gives the XML order: SalesLiteratureId first, then CompetitorId.
		/// </summary>
		public System.Guid SalesLiteratureId;
		public System.Guid CompetitorId;
	}

	/*&lt;xsd:complexType name="TargetRelatedProductToCompetitor">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetRelated">
				&lt;xsd:sequence>
					&lt;xsd:element name="ProductId" type="tns:guid" />
					&lt;xsd:element name="CompetitorId" type="tns:guid" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetRelatedProductToCompetitor : TargetRelated {
		/// <summary>
		/// Field order fixes the XML sequence, so ProductId has to come before CompetitorId.
		/// </summary>
		public System.Guid ProductId;
		public System.Guid CompetitorId;
	}

	/*&lt;xsd:complexType name="TargetRelatedSalesOrderToContact">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetRelated">
				&lt;xsd:sequence>
					&lt;xsd:element name="SalesOrderId" type="tns:guid" />
					&lt;xsd:element name="ContactId" type="tns:guid" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetRelatedSalesOrderToContact : TargetRelated {
		/// <summary>
		/// SalesOrderId precedes ContactId to match the schema sequence.
		/// </summary>
		public System.Guid SalesOrderId;
		public System.Guid ContactId;
	}

	/*&lt;xsd:complexType name="TargetRelatedLeadToContact">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetRelated">
				&lt;xsd:sequence>
					&lt;xsd:element name="LeadId" type="tns:guid" />
					&lt;xsd:element name="ContactId" type="tns:guid" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetRelatedLeadToContact : TargetRelated {
		/// <summary>
		/// LeadId is written before ContactId, following the declaration order.
		/// </summary>
		public System.Guid LeadId;
		public System.Guid ContactId;
	}

	/*&lt;xsd:complexType name="TargetRelatedOpportunityToContact">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetRelated">
				&lt;xsd:sequence>
					&lt;xsd:element name="OpportunityId" type="tns:guid" />
					&lt;xsd:element name="ContactId" type="tns:guid" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetRelatedOpportunityToContact : TargetRelated {
		/// <summary>
		/// OpportunityId is written before ContactId, as the schema sequence requires.
		/// </summary>
		public System.Guid OpportunityId;
		public System.Guid ContactId;
	}

	/*&lt;xsd:complexType name="TargetRelatedOpportunityToAccount">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetRelated">
				&lt;xsd:sequence>
					&lt;xsd:element name="OpportunityId" type="tns:guid" />
					&lt;xsd:element name="AccountId" type="tns:guid" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetRelatedOpportunityToAccount : TargetRelated {
		/// <summary>
		/// OpportunityId is written before AccountId, as in the schema.
		/// </summary>
		public System.Guid OpportunityId;
		public System.Guid AccountId;
	}

	/*&lt;xsd:complexType name="TargetRelatedProductToLead">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetRelated">
				&lt;xsd:sequence>
					&lt;xsd:element name="ProductId" type="tns:guid" />
					&lt;xsd:element name="LeadId" type="tns:guid" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetRelatedProductToLead : TargetRelated {
		/// <summary>
		/// ProductId comes first, then LeadId, matching the schema order.
		/// </summary>
		public System.Guid ProductId;
		public System.Guid LeadId;
	}

	/*&lt;xsd:complexType name="TargetRelatedQuoteToContact">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetRelated">
				&lt;xsd:sequence>
					&lt;xsd:element name="QuoteId" type="tns:guid" />
					&lt;xsd:element name="ContactId" type="tns:guid" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetRelatedQuoteToContact : TargetRelated {
		/// <summary>
		/// QuoteId precedes ContactId in both the declaration and the schema sequence.
		/// </summary>
		public System.Guid QuoteId;
		public System.Guid ContactId;
	}

	/*&lt;xsd:complexType name="TargetRelatedSalesLiteratureToProduct">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetRelated">
				&lt;xsd:sequence>
					&lt;xsd:element name="SalesLiteratureId" type="tns:guid" />
					&lt;xsd:element name="ProductId" type="tns:guid" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetRelatedSalesLiteratureToProduct : TargetRelated {
		/// <summary>
		/// SalesLiteratureId precedes ProductId, matching the schema order.
		/// </summary>
		public System.Guid SalesLiteratureId;
		public System.Guid ProductId;
	}

	/*&lt;xsd:complexType name="TargetRelatedInvoiceToContact">
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetRelated">
				&lt;xsd:sequence>
					&lt;xsd:element name="InvoiceId" type="tns:guid" />
					&lt;xsd:element name="ContactId" type="tns:guid" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetRelatedInvoiceToContact : TargetRelated {
		/// <summary>
		/// InvoiceId precedes ContactId, matching the schema sequence.
		/// </summary>
		public System.Guid InvoiceId;
		public System.Guid ContactId;
	}

	/*&lt;xsd:complexType name="TargetRelatedLeadToAccount">
		&lt;xsd:annotation>
			&lt;xsd:documentation>
				N:M relationship pairing!&lt;br />Entity1Name == Account, Entity2Name against==Lead.&lt;br />And represents a instance  between a target Account and a target Lead.
			&lt;/xsd:documentation>
		&lt;/xsd:annotation>
		&lt;xsd:complexContent>
			&lt;xsd:extension base="tns:TargetRelated">
				&lt;xsd:sequence>
					&lt;xsd:element name="LeadId" type="tns:guid" />
					&lt;xsd:element name="AccountId" type="tns:guid" />
				&lt;/xsd:sequence>
			&lt;/xsd:extension>
		&lt;/xsd:complexContent>
	&lt;/xsd:complexType>*/
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
	public class TargetRelatedLeadToAccount : TargetRelated {
		/// <summary>
		/// The schema note names Account as Entity1 and Lead as Entity2, yet the sequence and these
		/// fields put LeadId first. The XML order follows these fields, LeadId then AccountId.
		/// </summary>
		public System.Guid LeadId;
		public System.Guid AccountId;
	}
}
