// Stand-in for the vendor client SDK (PELMEDEX.IceLib): FaxEnvelope.
using System;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    /// <summary>One recipient's sending of a fax file.</summary>
    [Serializable]
    public class FaxEnvelope
    {
        public FaxEnvelope(FaxAddressee addressee, FaxCoverPageTemplate coverPage, FaxDeliverySchedule schedule, FaxDeliveryNotification notification)
        {
            Addressee = addressee; CoverPage = coverPage; Schedule = schedule; Notification = notification;
            TransmitOptions = new FaxTransmitOptions();
        }
        public FaxAddressee Addressee { get; private set; }
        public FaxCoverPageTemplate CoverPage { get; private set; }
        public FaxDeliverySchedule Schedule { get; private set; }
        public FaxDeliveryNotification Notification { get; private set; }
        public FaxTransmitOptions TransmitOptions { get; set; }
        public string SenderId { get; set; } = string.Empty;
        public DateTime TimeSent { get; set; }
    }
}
