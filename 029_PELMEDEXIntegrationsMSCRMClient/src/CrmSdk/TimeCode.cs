namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public enum TimeCode {
        
        /// <remarks/>
        Available,
        
        /// <remarks/>
        Busy,
        
        /// <remarks/>
        Unavailable,
        
        /// <remarks/>
        Filter,
    }
}
