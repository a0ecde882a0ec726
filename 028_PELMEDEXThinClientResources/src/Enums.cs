/*
 * Size and contact type enums used to pick embedded bitmaps. Each Last member reuses the value of
 * the final real member instead of adding a new one; e24 is 0, so default(eActnSize) is the
 * 24-pixel size.
 */
namespace PELMEDEX.ThinClient.Resources
{
    public enum eActnSize
    {
        e24,
        e16,
        eLast = e16
    }

    public enum ContactTypes
    {
        AttendantProfile,
        StandAlonePhone,
        Station,
        StationGroup,
        User,
        Workgroup,
        Last = Workgroup
    }

    public enum ContactTypesSize
    {
        size16,
        size32,
        Last = size32
    }
}
