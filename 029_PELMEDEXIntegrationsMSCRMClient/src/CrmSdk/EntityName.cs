namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
    
    
    /// <summary>
    /// Entity names as the service spells them; ToString() gives the name a Lookup's type carries.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public enum EntityName {
        
        /// <remarks/>
        systemuser,
    }
}
