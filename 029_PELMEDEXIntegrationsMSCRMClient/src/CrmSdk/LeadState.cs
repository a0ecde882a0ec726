namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public enum LeadState {
        
        /// <remarks/>
        Open,
        
        /// <remarks/>
        Qualified,
        
        /// <remarks/>
        Disqualified,
    }
}
