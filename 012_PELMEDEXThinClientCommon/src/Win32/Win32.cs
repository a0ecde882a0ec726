/*
 * Groups Win32 numeric values into static-only classes so interop code can refer to them by name:
 * special z-order window handles, GetSystemMetrics index values, hotkey modifier bit flags, and
 * edit control message and text-mode values. Nothing here calls the operating system or holds
 * runtime state. The classes are only containers, so values are read directly as
 * Constants.HWND_TOP, SystemMetrics.SM_CXSCREEN and so on. Some fields are static readonly and
 * some are const, which changes whether callers read the value at run time or have it copied in
 * when they compile.
 */
using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common.Win32
{
	/// <summary>
	/// Win32 Constants.
	/// </summary>
	public class Constants
	{
		#region Constructors

		/// <summary>
		/// The public constructor can create instances, but an instance carries no state because
		/// every member is static.
		/// </summary>
		public Constants( )
		{
		}

		#endregion
		#region -- Api Constants --
		/// <summary>
		/// IntPtr cannot be declared const, so these handles are static readonly fields built once
		/// when the type initializes. Win32 treats the values -1, -2, 0 and 1 as positions in the
		/// z-order rather than as real windows.
		/// </summary>
		public static readonly IntPtr HWND_TOPMOST = new IntPtr( -1 );
		public static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
		public static readonly IntPtr HWND_TOP = new IntPtr( 0 );
		public static readonly IntPtr HWND_BOTTOM = new IntPtr( 1 );
		#endregion
	}	
	#region SystemMetrics Constants
	/// <summary>
	/// Each value is an index to pass to GetSystemMetrics, which selects which metric the call
	/// returns.
	/// </summary>
	public class SystemMetrics
	{
        public SystemMetrics()
        {
        }
		/// <summary>
		/// Values run densely from 0 to 63 except for aliases, then skip 64 to 66 and 85, so code
		/// should not loop over them as one continuous range.
		/// </summary>
		public static readonly int SM_CXSCREEN				  =  0; 
        public static readonly int SM_CYSCREEN                =  1;
        public static readonly int SM_CXVSCROLL               =  2;
        public static readonly int SM_CYHSCROLL               =  3;
        public static readonly int SM_CYCAPTION               =  4;
        public static readonly int SM_CXBORDER                =  5;
        public static readonly int SM_CYBORDER                =  6;
        public static readonly int SM_CXDLGFRAME              =  7;
        public static readonly int SM_CYDLGFRAME              =  8;
        public static readonly int SM_CYVTHUMB                =  9;
        public static readonly int SM_CXHTHUMB                = 10;
        public static readonly int SM_CXICON                  = 11;
        public static readonly int SM_CYICON                  = 12;
        public static readonly int SM_CXCURSOR                = 13;
        public static readonly int SM_CYCURSOR                = 14;
        public static readonly int SM_CYMENU                  = 15;
        public static readonly int SM_CXFULLSCREEN            = 16;
        public static readonly int SM_CYFULLSCREEN            = 17;
        public static readonly int SM_CYKANJIWINDOW           = 18;
        public static readonly int SM_MOUSEPRESENT            = 19;
        public static readonly int SM_CYVSCROLL               = 20;
        public static readonly int SM_CXHSCROLL               = 21;
        public static readonly int SM_DEBUG                   = 22;
        public static readonly int SM_SWAPBUTTON              = 23;
        public static readonly int SM_RESERVED1               = 24;
        public static readonly int SM_RESERVED2               = 25;
        public static readonly int SM_RESERVED3               = 26;
        public static readonly int SM_RESERVED4               = 27;
        public static readonly int SM_CXMIN                   = 28;
        public static readonly int SM_CYMIN                   = 29;
        public static readonly int SM_CXSIZE                  = 30;
        public static readonly int SM_CYSIZE                  = 31;
        public static readonly int SM_CXFRAME                 = 32;
        public static readonly int SM_CYFRAME                 = 33;
        public static readonly int SM_CXMINTRACK              = 34;
        public static readonly int SM_CYMINTRACK              = 35;
        public static readonly int SM_CXDOUBLECLK             = 36;
        public static readonly int SM_CYDOUBLECLK             = 37;
        public static readonly int SM_CXICONSPACING           = 38;
        public static readonly int SM_CYICONSPACING           = 39;
        public static readonly int SM_MENUDROPALIGNMENT       = 40;
        public static readonly int SM_PENWINDOWS              = 41;
        public static readonly int SM_DBCSENABLED             = 42;
        public static readonly int SM_CMOUSEBUTTONS           = 43;
        /// <summary>
        /// These aliases copy earlier fields instead of repeating numbers, so SM_CXFIXEDFRAME is 7
        /// and SM_CXSIZEFRAME is 32. Static readonly initializers run in textual order, so moving
        /// an alias above its source field would leave the alias at 0.
        /// </summary>
        public static readonly int SM_CXFIXEDFRAME            = SM_CXDLGFRAME;
        public static readonly int SM_CYFIXEDFRAME            = SM_CYDLGFRAME;
        public static readonly int SM_CXSIZEFRAME             = SM_CXFRAME;
        public static readonly int SM_CYSIZEFRAME             = SM_CYFRAME;
        public static readonly int SM_SECURE                  = 44;
        public static readonly int SM_CXEDGE                  = 45;
        public static readonly int SM_CYEDGE                  = 46;
        public static readonly int SM_CXMINSPACING            = 47;
        public static readonly int SM_CYMINSPACING            = 48;
        public static readonly int SM_CXSMICON                = 49;
        public static readonly int SM_CYSMICON                = 50;
        public static readonly int SM_CYSMCAPTION             = 51;
        public static readonly int SM_CXSMSIZE                = 52;
        public static readonly int SM_CYSMSIZE                = 53;
        public static readonly int SM_CXMENUSIZE              = 54;
        public static readonly int SM_CYMENUSIZE              = 55;
        public static readonly int SM_ARRANGE                 = 56;
        public static readonly int SM_CXMINIMIZED             = 57;
        public static readonly int SM_CYMINIMIZED             = 58;
        public static readonly int SM_CXMAXTRACK              = 59;
        public static readonly int SM_CYMAXTRACK              = 60;
        public static readonly int SM_CXMAXIMIZED             = 61;
        public static readonly int SM_CYMAXIMIZED             = 62;
        public static readonly int SM_NETWORK                 = 63;
        public static readonly int SM_CLEANBOOT               = 67;
        public static readonly int SM_CXDRAG                  = 68;
        public static readonly int SM_CYDRAG                  = 69;
        public static readonly int SM_SHOWSOUNDS              = 70;
        public static readonly int SM_CXMENUCHECK             = 71;
        public static readonly int SM_CYMENUCHECK             = 72;
        public static readonly int SM_SLOWMACHINE             = 73;
        public static readonly int SM_MIDEASTENABLED          = 74;
        public static readonly int SM_MOUSEWHEELPRESENT       = 75;
        public static readonly int SM_XVIRTUALSCREEN          = 76;
        public static readonly int SM_YVIRTUALSCREEN          = 77;
        public static readonly int SM_CXVIRTUALSCREEN         = 78;
        public static readonly int SM_CYVIRTUALSCREEN         = 79;
        public static readonly int SM_CMONITORS               = 80;
        public static readonly int SM_SAMEDISPLAYFORMAT       = 81;
        public static readonly int SM_IMMENABLED              = 82;
        public static readonly int SM_CXFOCUSBORDER           = 83;
        public static readonly int SM_CYFOCUSBORDER           = 84;
        public static readonly int SM_TABLETPC                = 86;
	    public static readonly int SM_MEDIACENTER             = 87;
	    public static readonly int SM_STARTER                 = 88;
	    public static readonly int SM_SERVERR2                = 89;
	    public static readonly int SM_CMETRICS                = 90;
	    /// <summary>
	    /// These values sit far outside the dense range. SM_CARETBLINKINGENABLED is written in
	    /// decimal, but 8194 equals 0x2002, the next value after SM_REMOTECONTROL.
	    /// </summary>
	    public static readonly int SM_REMOTESESSION           = 0x1000;
        public static readonly int SM_SHUTTINGDOWN            = 0x2000;
        public static readonly int SM_REMOTECONTROL           = 0x2001;
        public static readonly int SM_CARETBLINKINGENABLED    = 8194;
    }
	#endregion
	#region HotKey modifier constants
	/// <summary>
	/// Being abstract with a protected constructor, the class cannot be created directly and serves
	/// only to hold the flag constants.
	/// </summary>
	public abstract class HotKeyModifiers
    {
        #region Constructor
        protected HotKeyModifiers()
        {}
        #endregion
        /// <summary>
        /// Each modifier is a separate bit, so callers combine them with bitwise OR; for example,
        /// Control | Shift is 0x0006. As const fields, these values are copied into calling
        /// assemblies when those assemblies compile.
        /// </summary>
        public const int Alt      = 0x0001;
        public const int Control  = 0x0002;
        public const int Shift    = 0x0004;
        public const int Win      = 0x0008;
    }
	#endregion
	#region Edit control constants
	/// <summary>
	/// Holds edit and rich edit message numbers together with the text-mode flags used with them.
	/// </summary>
	public abstract class EditControl
    {
        #region Constructor
        protected EditControl()
        {}
        #endregion

        /* Messages */
        public static readonly int EM_CANUNDO = 0xC6;

        /// <summary>
        /// These two messages are typed uint while EM_CANUNDO is int, so whether a caller needs a
        /// cast depends on the parameter type of the send function they pass it to.
        /// </summary>
        public static readonly uint EM_SETTEXTMODE = 0x0459;
        public static readonly uint EM_GETTEXTMODE = 0x45A;
        /// <summary>
        /// The text-mode values are powers of two and can be OR-ed together; for example,
        /// TM_PLAINTEXT | TM_MULTILEVELUNDO | TM_MULTICODEPAGE gives 1 + 8 + 32 = 41.
        /// </summary>
        public static readonly int TM_PLAINTEXT = 1;
        public static readonly int TM_RICHTEXT = 2;
        public static readonly int TM_SINGLELEVELUNDO = 4;
        public static readonly int TM_MULTILEVELUNDO = 8;
        public static readonly int TM_SINGLECODEPAGE = 16;
        public static readonly int TM_MULTICODEPAGE = 32;
    }
	#endregion
}
