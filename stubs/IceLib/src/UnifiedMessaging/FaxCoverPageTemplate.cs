// Stand-in for the vendor client SDK (PELMEDEX.IceLib): FaxCoverPageTemplate.
using System;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    [Serializable]
    public class FaxCoverPageTemplate
    {
        /// <summary>The server's cover page; empty for none.</summary>
        public string Name { get; set; } = string.Empty;
        public string FromName { get; set; } = string.Empty;
        public string FromFax { get; set; } = string.Empty;
        public string FromPhone { get; set; } = string.Empty;
        public string FromCompany { get; set; } = string.Empty;
        public string Comments { get; set; } = string.Empty;
    }
}
