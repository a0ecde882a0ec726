/*
 * Managed mirror of the Win32 TEXTMETRIC layout for platform invoke, preceded by an extra int.
 * Sequential layout keeps the fields in declaration order. CharSet.Auto marshals the four char
 * fields as 2-byte characters on Unicode Windows, matching the wide form of the structure.
 */
namespace PELMEDEX.LogViewer
{
    public partial class LogWindow : System.Windows.Forms.Form
    {
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public struct TEXTMETRIC_PLUS_CB
        {
            /// <summary>
            /// This leading int puts every following metric field 4 bytes further into the
            /// structure.
            /// </summary>
            public int cb;

            public int tmHeight;
            public int tmAscent;
            public int tmDescent;
            public int tmInternalLeading;
            public int tmExternalLeading;
            public int tmAveCharWidth;
            public int tmMaxCharWidth;
            public int tmWeight;
            public int tmOverhang;
            public int tmDigitizedAspectX;
            public int tmDigitizedAspectY;
            public char tmFirstChar;
            public char tmLastChar;
            public char tmDefaultChar;
            public char tmBreakChar;
            public byte tmItalic;
            public byte tmUnderlined;
            public byte tmStruckOut;
            public byte tmPitchAndFamily;
            public byte tmCharSet;
        }
    }
}
