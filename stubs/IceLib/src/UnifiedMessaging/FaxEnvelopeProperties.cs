// Stand-in for the vendor client SDK (PELMEDEX.IceLib): FaxEnvelopeProperties.
using System;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    /// <summary>What the server knows of a sent envelope.</summary>
    public class FaxEnvelopeProperties
    {
        public long EnvelopeId { get; set; }
        public string SenderId { get; set; } = string.Empty;
        public FaxAddressee Addressee { get; set; }
        public FaxCoverPageTemplate CoverPage { get; set; }
        public FaxTransmitOptions TransmitOptions { get; set; }
        public FaxDeliveryNotification Notification { get; set; }
        public FaxDeliverySchedule Schedule { get; set; }
        public int PageCount { get; set; }
        public DateTime TimeSent { get; set; }
        public FaxStatus Status { get; set; }
    }
}
