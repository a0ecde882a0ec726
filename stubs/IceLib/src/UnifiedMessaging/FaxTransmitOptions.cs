// Stand-in for the vendor client SDK (PELMEDEX.IceLib): FaxTransmitOptions.
using System;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    [Serializable]
    public class FaxTransmitOptions
    {
        public string DeviceGroup { get; set; } = string.Empty;
        public int MaxTransmissionRate { get; set; } = 14400;
        public string PageHeader { get; set; } = string.Empty;
        public int Retries { get; set; }
        /// <summary>Minutes between tries.</summary>
        public int RetryDelay { get; set; }
        public string StationId { get; set; } = string.Empty;
    }
}
