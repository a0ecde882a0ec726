// Stand-in for Microsoft CRM 1.2's BizUser web-service proxy (BizUser.srf).
using System.Xml;

namespace Microsoft.Crm.Platform.Proxy
{
    public class BizUser : Microsoft.Crm.Sdk.SoapCall
    {
        public const string Ns = "http://www.microsoft.com/mscrm/platform";

        /// <summary>The user the server maps the caller's credentials to.</summary>
        public CUserAuth WhoAmI()
        {
            XmlElement r = Invoke(Ns, "WhoAmI");
            CUserAuth a = new CUserAuth();
            a.UserId = r.SelectSingleNode("*[local-name()='UserId']").InnerText;
            XmlNode m = r.SelectSingleNode("*[local-name()='MerchantId']");
            a.MerchantId = m == null ? string.Empty : m.InnerText;
            return a;
        }
    }
}
