// Stand-in for Microsoft CRM 1.2's CUserAuth (the calling user's identity returned by BizUser.WhoAmI).
namespace Microsoft.Crm.Platform.Proxy
{
    public class CUserAuth
    {
        public string UserId;
        public string MerchantId;
    }
}
