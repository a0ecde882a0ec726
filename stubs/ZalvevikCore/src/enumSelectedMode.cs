// Stand-in for the third-party Zalvevik core library: how clicks select days in the vendor's calendar controls.
namespace Zalvevik
{
    public enum enumSelectedMode
    {
        /// <summary>No selection.</summary>
        NONE,
        /// <summary>One day at a time.</summary>
        SINGLE,
        /// <summary>A range (Shift) or a set of days (Ctrl).</summary>
        SPANNED
    }
}
