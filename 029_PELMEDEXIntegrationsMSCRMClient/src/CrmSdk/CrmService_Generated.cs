namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveCalendar))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveQueueItem))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveResourceGroup))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveCustomerOpportunityRole))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveMonthlyFiscalCalendar))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrievePhoneCall))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveQuote))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveBusinessUnitNewsArticle))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveQuoteClose))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveQuoteDetail))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveDynamic))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveWFProcessInstance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveDiscountType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveList))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveSite))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveSalesOrderDetail))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveSemiAnnualFiscalCalendar))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrievePrivilege))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveRole))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveBulkOperationLog))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveBulkOperation))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveAnnualFiscalCalendar))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveCampaignActivity))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveSalesOrder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveCustomerRelationship))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveFixedMonthlyFiscalCalendar))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrievePriceLevel))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveConstraintBasedGroup))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveUoMSchedule))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveLetter))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveOpportunityClose))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveEmail))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveAppointment))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveResource))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveInvoice))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveCustomerAddress))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveSavedQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveUoM))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveUserQuery))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveKbArticleTemplate))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveCompetitor))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveContract))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveEquipment))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrievePluginType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveRelationshipRoleMap))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveActivityMimeAttachment))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveBusinessUnit))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveContact))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveServiceAppointment))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveTerritory))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveInvoiceDetail))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveContractDetail))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveIncident))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveCampaignResponse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveSalesLiteratureItem))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveAccount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveOpportunityProduct))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveDiscount))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveContractTemplate))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveTeam))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveFax))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveCampaign))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveService))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveOrganization))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveOpportunity))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveActivityPointer))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveKbArticle))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveOrderClose))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveAnnotation))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveIncidentResolution))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveQueue))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveTask))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveSystemUser))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveLead))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveProductPriceLevel))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveWFProcess))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveKbArticleComment))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveResourceSpec))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveDisplayString))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveQuarterlyFiscalCalendar))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveSalesLiterature))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveTemplate))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveRelationshipRole))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveProduct))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetRetrieveSubject))]
    public abstract class TargetRetrieve {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveDynamic : TargetRetrieve {
        
        /// <remarks/>
        public string EntityName;
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveAnnotation : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveDiscountType : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveAppointment : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveBulkOperationLog : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveConstraintBasedGroup : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveCampaignActivity : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveCompetitor : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveContract : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveContractDetail : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveKbArticleComment : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveCustomerRelationship : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveDisplayString : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveEquipment : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveIncident : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveAccount : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveBusinessUnit : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveKbArticleTemplate : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrievePriceLevel : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveQueue : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveResource : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveQuarterlyFiscalCalendar : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveResourceGroup : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveOpportunity : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveQuote : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveSemiAnnualFiscalCalendar : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveSite : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveUoMSchedule : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveUoM : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveActivityMimeAttachment : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveInvoice : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveCustomerAddress : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveCampaignResponse : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveSalesLiteratureItem : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveSavedQuery : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveOpportunityProduct : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveAnnualFiscalCalendar : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveSystemUser : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveCustomerOpportunityRole : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveServiceAppointment : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveUserQuery : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveProduct : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveResourceSpec : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveActivityPointer : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveBulkOperation : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveQueueItem : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveQuoteClose : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveSalesOrderDetail : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveWFProcessInstance : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveContractTemplate : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveDiscount : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveLetter : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveCalendar : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveFixedMonthlyFiscalCalendar : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveSalesOrder : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveBusinessUnitNewsArticle : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveQuoteDetail : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveCampaign : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveContact : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveEmail : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveFax : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveInvoiceDetail : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveIncidentResolution : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveKbArticle : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveLead : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveList : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveMonthlyFiscalCalendar : TargetRetrieve {
        
        /// <remarks/>
        public string EntityName;
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveOpportunityClose : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveOrderClose : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveOrganization : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrievePhoneCall : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrievePrivilege : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrievePluginType : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveProductPriceLevel : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveRole : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveRelationshipRole : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveRelationshipRoleMap : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveSalesLiterature : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveService : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveSubject : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveTask : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveTeam : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveTemplate : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveTerritory : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class TargetRetrieveWFProcess : TargetRetrieve {
        
        /// <remarks/>
        public System.Guid EntityId;
    }
}
