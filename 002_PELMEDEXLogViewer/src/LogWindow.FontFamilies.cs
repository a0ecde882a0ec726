namespace PELMEDEX.LogViewer
{
    public partial class LogWindow
    {
        // LOGFONT lfPitchAndFamily values (wingdi.h), read when the RTF font table is written.
        internal const int FF_DONTCARE = 0x00;
        internal const int FF_ROMAN = 0x10;
        internal const int FF_SWISS = 0x20;
        internal const int FF_MODERN = 0x30;
        internal const int FF_SCRIPT = 0x40;
        internal const int FF_DECORATIVE = 0x50;
        internal const int FIXED_PITCH = 1;
    }
}
