/*
 * Holds the Win32 constants, user32 SendMessage overloads and interop structs for window messages,
 * header-control notifications and messages, header item flags, and list-view messages. The
 * notification codes count down from HDN_FIRST, while the header and list-view messages count up
 * from HDM_FIRST and LVM_FIRST.
 */
using System;
using System.Runtime.InteropServices;

namespace PELMEDEX.ThinClient.MainForm
{
    class Win32
    {
        public const int WM_NOTIFY = 0x4e;
        public const int WM_RBUTTONDOWN = 0x0204;
        public const int WM_RBUTTONUP = 0x0205;

        public const int HDN_FIRST = -300;
        /// <summary>
        /// Each code is an offset below the base, for example -300 - 20 = -320.
        /// </summary>
        public const int HDN_ITEMCHANGING = HDN_FIRST - 20;
        public const int HDN_ITEMCHANGED = HDN_FIRST - 21;
        public const int HDN_ITEMCLICK = HDN_FIRST - 22;
        public const int HDN_ITEMDBLCLICK = HDN_FIRST - 23;
        public const int HDN_DIVIDERDBLCLICK = HDN_FIRST - 25;
        public const int HDN_BEGINTRACK = HDN_FIRST - 26;
        public const int HDN_ENDTRACK = HDN_FIRST - 27;
        public const int HDN_TRACK = HDN_FIRST - 28;
        public const int HDN_GETDISPINFO = HDN_FIRST - 29;
        public const int HDN_BEGINDRAG = HDN_FIRST - 10;
        public const int HDN_ENDDRAG = HDN_FIRST - 11;
        public const int HDN_FILTERCHANGE = HDN_FIRST - 12;
        public const int HDN_FILTERBTNCLICK = HDN_FIRST - 13;

        public const int HDM_FIRST = 0x1200;
        public const int HDM_SETIMAGELIST = HDM_FIRST + 8;
        public const int HDM_SETITEM = HDM_FIRST + 12;

        public const int HDI_FORMAT = 0x4;
        public const int HDI_IMAGE = 0x20;
        public const int HDF_LEFT = 0x0000;
        public const int HDF_RIGHT = 0x0001;
        public const int HDF_CENTER = 0x0002;
        public const int HDF_IMAGE = 0x0800;
        public const int HDF_BITMAP_ON_RIGHT = 0x1000;
        public const int HDF_STRING = 0x4000;

        public const int LVM_FIRST = 0x1000;
        /// <summary>
        /// 0x1000 + 31 = 0x101F.
        /// </summary>
        public const int LVM_GETHEADER = LVM_FIRST + 31;
        public const int LVM_GETCOLUMNORDERARRAY = LVM_FIRST + 59;
        public const int LVM_GETSUBITEMRECT = LVM_FIRST + 56;

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);

        /// <summary>
        /// The int[] is passed as a pointer to its first element, so the callee can fill it, for
        /// example with the column order.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, uint Msg, int wParam, int[] lParam);

        /// <summary>
        /// The RECT goes by reference, so the callee can read it and write it back.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, uint Msg, int wParam, ref RECT rect);

        [DllImport("user32")]
        public static extern int SendMessage(IntPtr Handle, int msg, int wParam, ref HDITEM lParam);

        /// <summary>
        /// The field order must match the native header item, because Sequential layout keeps the
        /// order. CharSet.Auto with LPTStr marshals pszText as Unicode on NT-based Windows.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct HDITEM
        {
            public Int32 mask;
            public Int32 cxy;
            [MarshalAs(UnmanagedType.LPTStr)] public String pszText;
            public IntPtr hbm;
            public Int32 cchTextMax;
            public Int32 fmt;
            public IntPtr lParam;
            public Int32 iImage;
            public Int32 iOrder;
            // [NT5] Min required COMCTL32 version 6.00
            internal UInt32 type;
            internal IntPtr pvFilter;
        };

        public struct NMHDR
        {
            public IntPtr hwndFrom;
            public IntPtr idFrom;
            public UInt32 code;
        };

        /// <summary>
        /// NMHDR comes first, so the start of a header notification reads the same as a plain
        /// NMHDR; pItem points to a native HDITEM.
        /// </summary>
        public struct NMHEADER
        {
            public Win32.NMHDR nhdr;

            public int iItem;
            public int iButton;
            public IntPtr pItem;
        }

        /// <summary>
        /// Holds edge coordinates, not a width and height.
        /// </summary>
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }
    }
}
