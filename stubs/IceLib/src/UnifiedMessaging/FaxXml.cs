// Stand-in for the vendor client SDK (PELMEDEX.IceLib): how fax files write envelopes.
using System;
using System.Xml.Linq;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    internal static class FaxXml
    {
        internal static XElement Write(FaxEnvelope e)
        {
            FaxAddressee a = e.Addressee; FaxCoverPageTemplate c = e.CoverPage ?? new FaxCoverPageTemplate(); FaxTransmitOptions t = e.TransmitOptions ?? new FaxTransmitOptions();
            FaxDeliveryNotification n = e.Notification ?? new FaxDeliveryNotification(); FaxDeliverySchedule s = e.Schedule ?? new FaxDeliverySchedule();
            return new XElement("Envelope", new XAttribute("sender", e.SenderId ?? ""), new XAttribute("sent", e.TimeSent.ToString("o")),
                new XElement("To", new XAttribute("fax", a.Fax), new XAttribute("name", a.Name), new XAttribute("company", a.Company), new XAttribute("phone", a.Phone), new XAttribute("accountCode", a.AccountCode ?? "")),
                new XElement("Cover", new XAttribute("name", c.Name ?? ""), new XAttribute("fromName", c.FromName), new XAttribute("fromFax", c.FromFax), new XAttribute("fromPhone", c.FromPhone), new XAttribute("fromCompany", c.FromCompany), new XAttribute("comments", c.Comments)),
                new XElement("Options", new XAttribute("deviceGroup", t.DeviceGroup ?? ""), new XAttribute("rate", t.MaxTransmissionRate), new XAttribute("pageHeader", t.PageHeader ?? ""), new XAttribute("retries", t.Retries), new XAttribute("retryDelay", t.RetryDelay), new XAttribute("stationId", t.StationId ?? "")),
                new XElement("Notify", new XAttribute("success", n.NotifyOnSuccess), new XAttribute("failure", n.NotifyOnFailure), new XAttribute("email", n.NotifyEmail ?? ""), new XAttribute("failureEmail", n.FailureEmail ?? "")),
                new XElement("Schedule", new XAttribute("type", s.Type), new XAttribute("time", s.Time.ToString("o"))));
        }

        internal static FaxEnvelope ReadEnvelope(XElement e)
        {
            Func<string, string, string> a = (el, n) => (string)e.Element(el).Attribute(n) ?? "";
            FaxEnvelope env = new FaxEnvelope(
                new FaxAddressee { Fax = a("To", "fax"), Name = a("To", "name"), Company = a("To", "company"), Phone = a("To", "phone"), AccountCode = a("To", "accountCode") },
                new FaxCoverPageTemplate { Name = a("Cover", "name"), FromName = a("Cover", "fromName"), FromFax = a("Cover", "fromFax"), FromPhone = a("Cover", "fromPhone"), FromCompany = a("Cover", "fromCompany"), Comments = a("Cover", "comments") },
                new FaxDeliverySchedule { Type = (FaxDeliveryType)Enum.Parse(typeof(FaxDeliveryType), a("Schedule", "type")), Time = DateTime.Parse(a("Schedule", "time"), null, System.Globalization.DateTimeStyles.RoundtripKind) },
                new FaxDeliveryNotification { NotifyOnSuccess = bool.Parse(a("Notify", "success")), NotifyOnFailure = bool.Parse(a("Notify", "failure")), NotifyEmail = a("Notify", "email"), FailureEmail = a("Notify", "failureEmail") });
            env.TransmitOptions = new FaxTransmitOptions { DeviceGroup = a("Options", "deviceGroup"), MaxTransmissionRate = int.Parse(a("Options", "rate")), PageHeader = a("Options", "pageHeader"),
                Retries = int.Parse(a("Options", "retries")), RetryDelay = int.Parse(a("Options", "retryDelay")), StationId = a("Options", "stationId") };
            env.SenderId = (string)e.Attribute("sender");
            env.TimeSent = DateTime.Parse((string)e.Attribute("sent"), null, System.Globalization.DateTimeStyles.RoundtripKind);
            return env;
        }
    }
}
