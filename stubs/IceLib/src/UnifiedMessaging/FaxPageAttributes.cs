// Stand-in for the vendor client SDK (PELMEDEX.IceLib): FaxPageAttributes.
using System;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    /// <summary>How a fax page is shown: rotation, colours and resolution (dots per inch).</summary>
    [Serializable]
    public class FaxPageAttributes : ICloneable
    {
        public FaxRotation Rotation { get; set; }
        public FaxColorScheme ColorScheme { get; set; }
        public PageResolution Resolution { get; set; } = new PageResolution(204, 196);
        public object Clone() { return MemberwiseClone(); }
    }
}
