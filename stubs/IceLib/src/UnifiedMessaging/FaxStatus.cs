// Stand-in for the vendor client SDK (PELMEDEX.IceLib): FaxStatus.
using System;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    /// <summary>The state of one sent envelope, as the fax monitor reports it.</summary>
    public class FaxStatus
    {
        public long EnvelopeId { get; set; }
        public FaxStatusCode Code { get; set; }
        public string RecipientFax { get; set; } = string.Empty;
        public string RecipientName { get; set; } = string.Empty;
        public DateTime TimeSent { get; set; }
        public int PagesTransmitted { get; set; }
        public string Details { get; set; } = string.Empty;
        public DateTime HoldingUntilTime { get; set; }
        public override string ToString() { return "FaxStatus(" + EnvelopeId + ", " + Code + ", " + RecipientFax + ", pages " + PagesTransmitted + ")"; }
    }
}
