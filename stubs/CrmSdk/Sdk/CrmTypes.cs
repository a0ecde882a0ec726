// Stand-in for Microsoft CRM 4.0 SDK's CrmTypes helper (builds the SDK's typed values).
namespace Microsoft.Crm.Sdk
{
    public static class CrmTypes
    {
        public static CrmBoolean CreateCrmBoolean(bool p_Value)
        {
            CrmBoolean b = new CrmBoolean();
            b.Value = p_Value;
            return b;
        }

        public static Lookup CreateLookup(string p_Type, System.Guid p_Id)
        {
            Lookup l = new Lookup();
            l.type = p_Type;
            l.Value = p_Id;
            return l;
        }
    }
}
