// Stand-in for the vendor client SDK (PELMEDEX.IceLib): FaxDeliverySchedule.
using System;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    [Serializable]
    public class FaxDeliverySchedule
    {
        public FaxDeliveryType Type { get; set; }
        /// <summary>For HoldUntil: when the server may send.</summary>
        public DateTime Time { get; set; }
    }
}
