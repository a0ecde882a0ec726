namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public enum SubCode {
        
        /// <remarks/>
        Unspecified,
        
        /// <remarks/>
        Schedulable,
        
        /// <remarks/>
        Committed,
        
        /// <remarks/>
        Uncommitted,
        
        /// <remarks/>
        Break,
        
        /// <remarks/>
        Holiday,
        
        /// <remarks/>
        Vacation,
        
        /// <remarks/>
        Appointment,
        
        /// <remarks/>
        ResourceStartTime,
        
        /// <remarks/>
        ResourceServiceRestriction,
        
        /// <remarks/>
        ResourceCapacity,
        
        /// <remarks/>
        ServiceRestriction,
        
        /// <remarks/>
        ServiceCost,
    }
}
