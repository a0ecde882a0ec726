namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
    
    
    /// <summary>
    /// Participation type masks of an activity party (the numbers the service stores).
    /// </summary>
    public enum PartyTypes {
        
        /// <remarks/>
        From = 1,
        
        /// <remarks/>
        To = 2,
        
        /// <remarks/>
        BCC = 4,
    }
}
