using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

using PELMEDEX.Windows.Forms;

namespace PELMEDEX.Voicemail.Player
{
	/// <summary>
	/// This HChangeNotifyEventID value indicates that some file-type 
	/// association has changed. The dwItem1 and dwItem2 parameters 
	/// must be NULL. This event should also be sent when a drive is 
	/// mapped or unmapped (that is, for a drive letter being added to, 
	/// or removed from, the system). 
	/// </summary>
	public enum HChangeNotifyEventID
	{
		/// <summary>
		/// This value must match the shell's own constant, because it is passed unchanged to
		/// SHChangeNotify.
		/// </summary>
		SHCNE_ASSOCCHANGED          = 0x8000000,
	}

	/// <summary>
	/// Flags that indicate the meaning of the dwItem1 and dwItem2 parameters. 
	/// The uFlags parameter must be one of the following values.
	/// </summary>
	[Flags]
	public enum HChangeNotifyFlags
	{
		/// <summary>
		/// Values up to SHCNF_TYPE form a type field that is not a bit set: SHCNF_PATHW is 5, not
		/// PATHA with PRINTERA. Only FLUSH and FLUSHNOWAIT are separate bits to combine with a
		/// type.
		/// </summary>
		SHCNF_IDLIST                = 0x0000,
		SHCNF_PATHA                 = 0x0001,
		SHCNF_PRINTERA              = 0x0002,
		SHCNF_DWORD                 = 0x0003,
		SHCNF_PATHW                 = 0x0005,
		SHCNF_PRINTERW              = 0x0006,
		SHCNF_TYPE                  = 0x00FF,
		SHCNF_FLUSH                 = 0x1000,
		SHCNF_FLUSHNOWAIT           = 0x2000
	}

	/// <summary>
	/// Summary description for Win32.
	/// </summary>
	public sealed class Win32
	{
		/// <summary>
		/// return foreground window
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr GetForegroundWindow();

		/// <summary>
		/// get process id of window
		/// </summary>
		[DllImport("user32.dll",SetLastError=true)]
		public static extern uint GetWindowThreadProcessId(IntPtr hWnd, IntPtr lpdwProcessId);

		/// <summary>
		/// get current thread id
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern uint GetCurrentThreadId();

		/// <summary>
		/// attach or detach thread input
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, bool fAttach);

		/// <summary>
		/// bring this window to front
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool BringWindowToTop(IntPtr hWnd);

		/// <summary>
		/// SHChangeNotify is the Microsoft Win32 function that receives notifications of events that affect the system 
		/// state, such as a change in the Windows configuration, in the file associations, or in the drive settings.
		/// </summary>
		[DllImport("shell32.dll")]
		extern private static void SHChangeNotify(HChangeNotifyEventID wEventId, HChangeNotifyFlags uFlags,
			IntPtr dwItem1, IntPtr dwItem2);

		/// <summary>
		/// Fills lpPoint with the cursor position in screen coordinates and returns false on
		/// failure.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool GetCursorPos(out Point lpPoint);

		/// <summary>
		/// This Function is used to refresh the computer's file associations
		/// </summary>
		public static void RefreshAssociations()
		{
			// SHCNE_ASSOCCHANGED requires both item pointers to be null, and SHCNF_IDLIST is the
			// flag value that goes with them.
			Win32.SHChangeNotify(HChangeNotifyEventID.SHCNE_ASSOCCHANGED, HChangeNotifyFlags.SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);
		}
	}
}
