namespace PELMEDEX.Interop.Windows
{
    /// <summary>AnimateWindow flags; constants, since callers add them together.</summary>
    public static class AnimateWindowFlags
    {
        public const uint AW_HOR_POSITIVE = 0x1, AW_HOR_NEGATIVE = 0x2, AW_VER_POSITIVE = 0x4, AW_VER_NEGATIVE = 0x8, AW_CENTER = 0x10,
            AW_HIDE = 0x10000, AW_ACTIVATE = 0x20000, AW_SLIDE = 0x40000, AW_BLEND = 0x80000;
    }
}
