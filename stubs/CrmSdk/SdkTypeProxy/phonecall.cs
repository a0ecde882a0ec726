// Stand-in for Microsoft CRM 4.0 SDK's phonecall (phone-call activity record).
namespace Microsoft.Crm.SdkTypeProxy
{
    public class phonecall : Microsoft.Crm.Sdk.BusinessEntity
    {
        /// <summary>
        /// Only some of the SDK's phonecall fields; description, scheduledend and activityid are
        /// absent here.
        /// </summary>
        public Microsoft.Crm.Sdk.CrmBoolean directioncode;
        public activityparty[] from;
        public activityparty[] to;
        public Microsoft.Crm.Sdk.Lookup regardingobjectid;
        public string phonenumber;
        public string subject;

        internal override string ToXml()
        {
            return Microsoft.Crm.Sdk.PhoneCallXml.Build(
                directioncode == null ? null : (directioncode.Value ? "true" : "false"), phonenumber, subject,
                regardingobjectid == null ? null : regardingobjectid.type,
                regardingobjectid == null ? null : regardingobjectid.Value.ToString(),
                activityparty.Pairs(from), activityparty.Pairs(to));
        }
    }
}
