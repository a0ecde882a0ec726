namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public enum ContractState {
        
        /// <remarks/>
        Draft,
        
        /// <remarks/>
        Invoiced,
        
        /// <remarks/>
        Active,
        
        /// <remarks/>
        OnHold,
        
        /// <remarks/>
        Canceled,
        
        /// <remarks/>
        Expired,
    }
}
