// Stand-in for the vendor client SDK (PELMEDEX.IceLib): FaxAddressee.
using System;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    [Serializable]
    public class FaxAddressee
    {
        public string Fax { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Company { get; set; } = string.Empty;
        public string Phone { get; set; } = string.Empty;
        public string AccountCode { get; set; } = string.Empty;
    }
}
