// Stand-in for the vendor client SDK (PELMEDEX.IceLib): FaxDeliveryNotification.
using System;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    [Serializable]
    public class FaxDeliveryNotification
    {
        public bool NotifyOnSuccess { get; set; }
        public bool NotifyOnFailure { get; set; }
        public string NotifyEmail { get; set; } = string.Empty;
        public string FailureEmail { get; set; } = string.Empty;
    }
}
