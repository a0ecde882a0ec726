// Stand-in for the third-party Zalvevik core library: how an item's border is drawn.
namespace Zalvevik
{
    public enum enumBorderType
    {
        /// <summary>The owner's default border (sunken 3D).</summary>
        zalvevikBorderDefault,
        zalvevikSunken3D,
        /// <summary>Lowered 3D edge.</summary>
        C3Lowered,
        /// <summary>One-pixel line.</summary>
        Single,
        /// <summary>Plain rectangle in the border colour.</summary>
        Rect
    }
}
