// Stand-in for Microsoft CRM 4.0 SDK's activityparty (a party of an activity).
namespace Microsoft.Crm.SdkTypeProxy
{
    public class activityparty : Microsoft.Crm.Sdk.BusinessEntity
    {
        /// <summary>
        /// Only partyid is declared; the SDK's activityparty also has activityid and addressused.
        /// </summary>
        public Microsoft.Crm.Sdk.Lookup partyid;

        internal override string ToXml()
        {
            return string.Format("<partyid type='{0}'>{1}</partyid>", partyid.type, partyid.Value);
        }

        internal static string[] Pairs(activityparty[] p_Parties)
        {
            if (p_Parties == null) return null;
            string[] r = new string[p_Parties.Length * 2];
            for (int i = 0; i < p_Parties.Length; i++)
            {
                r[2 * i] = p_Parties[i].partyid.type;
                r[2 * i + 1] = p_Parties[i].partyid.Value.ToString();
            }
            return r;
        }
    }
}
