// Stand-in for PELMEDEX.Cafe.Interface.Commands.SitePosition of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Commands
{
    /// <summary>Where a new item goes among its siblings: first, after the last added, or after/before a known item.</summary>
    public sealed class SitePosition
    {
        public enum PositionKind
        {
            Start,
            End,
            After,
            Before
        }

        private SitePosition(PositionKind kind, string relativeTo)
        {
            Kind = kind;
            RelativeTo = relativeTo;
        }

        public PositionKind Kind { get; private set; }
        /// <summary>The id of the item the position is relative to; null means the last item.</summary>
        public string RelativeTo { get; private set; }

        public static SitePosition Start() { return new SitePosition(PositionKind.Start, null); }
        public static SitePosition End() { return new SitePosition(PositionKind.End, null); }
        public static SitePosition After() { return new SitePosition(PositionKind.After, null); }
        public static SitePosition After(CafeSite site) { return new SitePosition(PositionKind.After, site.Id); }
        public static SitePosition Before(CafeSite site) { return new SitePosition(PositionKind.Before, site.Id); }
    }
}
