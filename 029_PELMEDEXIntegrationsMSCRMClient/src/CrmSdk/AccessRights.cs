namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/CoreTypes")]
    [System.FlagsAttribute()]
    public enum AccessRights {
        
        /// <remarks/>
        ReadAccess = 1,
        
        /// <remarks/>
        WriteAccess = 2,
        
        /// <remarks/>
        AppendAccess = 4,
        
        /// <remarks/>
        AppendToAccess = 16,
        
        /// <remarks/>
        CreateAccess = 32,
        
        /// <remarks/>
        DeleteAccess = 65536,
        
        /// <remarks/>
        ShareAccess = 262144,
        
        /// <remarks/>
        AssignAccess = 524288,
    }
}
