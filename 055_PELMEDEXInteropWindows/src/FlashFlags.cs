/*
 * Flash modes for FLASHWINFO.dwFlags; FLASHW_ALL is CAPTION and TRAY combined (1 | 2).
 */
namespace PELMEDEX.Interop.Windows
{
    [System.Flags]
    public enum FlashFlags : uint { FLASHW_STOP = 0, FLASHW_CAPTION = 1, FLASHW_TRAY = 2, FLASHW_ALL = 3, FLASHW_TIMER = 4, FLASHW_TIMERNOFG = 12 }
}
