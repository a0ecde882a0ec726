namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public enum PropagationOwnershipOptions {
        
        /// <remarks/>
        None,
        
        /// <remarks/>
        Caller,
        
        /// <remarks/>
        ListMemberOwner,
    }
}
