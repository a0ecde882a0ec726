#pragma warning disable 1591

namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    using System.Xml;
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public enum WFProcessState {
        
        /// <remarks/>
        Active,
        
        /// <remarks/>
        Inactive,
        
        /// <remarks/>
        Disabled,
    }
}

#pragma warning restore 1591
