// Stand-in for the third-party Zalvevik core library: how an item's background is filled.
namespace Zalvevik
{
    public enum enumFillType
    {
        /// <summary>The owner's default fill (a plain back colour).</summary>
        zalvevikFillDefault,
        /// <summary>Solid fill with the back colour.</summary>
        S,
        /// <summary>Back colour only (day formats).</summary>
        BACKCOLOR,
        /// <summary>Vertical gradient from BackColor to BackColorTo.</summary>
        Gradient,
        /// <summary>Horizontal gradient from BackColor to BackColorTo.</summary>
        gradientHorz
    }
}
