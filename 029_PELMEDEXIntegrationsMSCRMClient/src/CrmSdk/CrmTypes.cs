/*
 * Factory helpers that build a CrmBoolean or a Lookup and set its fields in one call, so callers
 * can create typed record values inline.
 */
namespace PELMEDEX.Integrations.MSCRMClient.CrmSdk {
    
    
    /// <summary>
    /// Builds the typed values the service's records hold.
    /// </summary>
    public static class CrmTypes {
        
        public static CrmBoolean CreateCrmBoolean(bool value) {
            CrmBoolean b = new CrmBoolean();
            b.Value = value;
            return b;
        }
        
        /// <summary>
        /// Both arguments are stored unchanged, and neither is checked.
        /// </summary>
        public static Lookup CreateLookup(string type, System.Guid value) {
            Lookup l = new Lookup();
            l.type = type;
            l.Value = value;
            return l;
        }
    }
}
