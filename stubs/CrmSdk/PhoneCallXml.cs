// Stand-in helper of the Microsoft CRM SDKs: the wire form of a phone-call activity (of the 4.0 client).
using System.Security;
using System.Text;

namespace Microsoft.Crm.Sdk
{
    internal static class PhoneCallXml
    {
        /// <summary>parties: pairs of (type, id) per party; null for none.</summary>
        internal static string Build(string p_Direction, string p_Number, string p_Subject, string p_RegType, string p_RegId, string[] p_From, string[] p_To)
        {
            StringBuilder sb = new StringBuilder("<phonecall>");
            if (p_Direction != null) sb.AppendFormat("<directioncode>{0}</directioncode>", p_Direction);
            if (p_Number != null) sb.AppendFormat("<phonenumber>{0}</phonenumber>", SecurityElement.Escape(p_Number));
            if (p_Subject != null) sb.AppendFormat("<subject>{0}</subject>", SecurityElement.Escape(p_Subject));
            if (p_RegId != null) sb.AppendFormat("<regardingobjectid type='{0}'>{1}</regardingobjectid>", p_RegType, p_RegId);
            Parties(sb, "from", p_From);
            Parties(sb, "to", p_To);
            return sb.Append("</phonecall>").ToString();
        }

        static void Parties(StringBuilder sb, string p_Name, string[] p_Parties)
        {
            if (p_Parties == null) return;
            sb.AppendFormat("<{0}>", p_Name);
            for (int i = 0; i + 1 < p_Parties.Length; i += 2)
                sb.AppendFormat("<activityparty><partyid type='{0}'>{1}</partyid></activityparty>", p_Parties[i], p_Parties[i + 1]);
            sb.AppendFormat("</{0}>", p_Name);
        }
    }
}
