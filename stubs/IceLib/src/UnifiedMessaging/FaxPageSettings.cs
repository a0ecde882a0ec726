// Stand-in for the vendor client SDK (PELMEDEX.IceLib): FaxPageSettings.
using System;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    [Serializable]
    public class FaxPageSettings
    {
        public FaxPageSettings(FaxImageSettings imageSettings, FaxImageQuality imageQuality, FaxPageSize pageSize)
        {
            FaxImageSettings = imageSettings; FaxImageQuality = imageQuality; FaxPageSize = pageSize;
        }
        public FaxImageSettings FaxImageSettings { get; set; }
        public FaxImageQuality FaxImageQuality { get; set; }
        public FaxPageSize FaxPageSize { get; set; }
    }
}
