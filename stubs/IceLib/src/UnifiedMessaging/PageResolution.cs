// Stand-in for the vendor client SDK (PELMEDEX.IceLib): PageResolution.
using System;

namespace PELMEDEX.IceLib.UnifiedMessaging
{
    [Serializable]
    public class PageResolution
    {
        public PageResolution(int horizontal, int vertical) { Horizontal = horizontal; Vertical = vertical; }
        public int Horizontal { get; private set; }
        public int Vertical { get; private set; }
    }
}
