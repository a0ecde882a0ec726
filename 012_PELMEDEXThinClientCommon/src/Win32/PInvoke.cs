/*
 * Gives the client one call path for window, hot-key, menu, thread, desktop and Terminal Services
 * functions by branching every wrapper on IsWindows. On Windows each wrapper forwards to its
 * native import; elsewhere the window calls find the managed Control behind the handle and imitate
 * the effect through WinForms members. Calls with no managed counterpart return false or zero off
 * Windows, so callers must treat those as ordinary results. The desktop calls differ: off Windows
 * they still reach native code, bound to libdesktop.so.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common.Win32
{
	/// <summary>
	/// User32 and Terminal Services calls. On Windows they go to the system DLLs; elsewhere (Mono)
	/// user32 does not exist, so the window calls act on the managed control behind the handle.
	/// </summary>
	public static class PInvoke
	{
		/// <summary>
		/// Read once at type initialization; P/Invoke resolves an entry point only on its first
		/// call, so the user32 imports stay unbound off Windows as long as every call passes this
		/// check.
		/// </summary>
		private static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

		public const int WM_SETREDRAW = 0x000B, WM_QUERYENDSESSION = 0x0011, WM_SETCURSOR = 0x0020, WM_SYSCOMMAND = 0x0112, WM_HOTKEY = 0x0312;
		public const int WMMOUSEACTIVATE_ACTIVATE = 1, WMMOUSEACTIVATE_ACTIVATEANDEAT = 2;
		public const int SW_HIDE = 0, SW_SHOWNOACTIVATE = 4;
		/// <summary>
		/// The zero handle that names the local server for WTSQuerySessionInformation's hServer
		/// argument.
		/// </summary>
		public static readonly IntPtr WTS_CURRENT_SERVER_HANDLE = IntPtr.Zero;

		/// <summary>
		/// Tested by the fallback in SetWindowPos: a set SWP_NOZORDER, SWP_NOMOVE or SWP_NOSIZE bit
		/// skips that part; the show, hide and activate bits are not applied off Windows.
		/// </summary>
		[Flags]
		public enum SetWindowPosFlags : uint { SWP_NOSIZE = 0x0001, SWP_NOMOVE = 0x0002, SWP_NOZORDER = 0x0004, SWP_NOACTIVATE = 0x0010, SWP_SHOWWINDOW = 0x0040, SWP_HIDEWINDOW = 0x0080 }

		public enum ShowCmdFlags : uint { SW_HIDE = 0, SW_SHOWNORMAL = 1, SW_SHOWMINIMIZED = 2, SW_SHOWMAXIMIZED = 3, SW_SHOWNOACTIVATE = 4, SW_SHOW = 5, SW_MINIMIZE = 6, SW_SHOWNA = 8, SW_RESTORE = 9 }

		/// <summary>
		/// Values are implicit from 0 and passed straight to the native call, so the members must
		/// stay in this order.
		/// </summary>
		public enum WTS_INFO_CLASS
		{
			WTSInitialProgram, WTSApplicationName, WTSWorkingDirectory, WTSOEMId, WTSSessionId, WTSUserName, WTSWinStationName,
			WTSDomainName, WTSConnectState, WTSClientBuildNumber, WTSClientName, WTSClientDirectory, WTSClientProductId,
			WTSClientHardwareId, WTSClientAddress, WTSClientDisplay, WTSClientProtocolType
		}

		[DllImport("user32.dll", EntryPoint = "SendMessage")] static extern IntPtr NativeSendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
		/// <summary>
		/// This import passes the HDITEM by reference so the header control can read and fill it in
		/// place.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SendMessage")] static extern IntPtr NativeSendMessage(IntPtr hWnd, int msg, int wParam, ref HDITEM lParam);
		[DllImport("user32.dll", EntryPoint = "PostMessage")] static extern bool NativePostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
		[DllImport("user32.dll", EntryPoint = "SetWindowPos")] static extern bool NativeSetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);
		[DllImport("user32.dll", EntryPoint = "ShowWindow")] static extern bool NativeShowWindow(IntPtr hWnd, int nCmdShow);
		[DllImport("user32.dll", EntryPoint = "RegisterHotKey")] static extern bool NativeRegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);
		[DllImport("user32.dll", EntryPoint = "UnregisterHotKey")] static extern bool NativeUnregisterHotKey(IntPtr hWnd, int id);
		[DllImport("user32.dll", EntryPoint = "GetSystemMenu")] static extern IntPtr NativeGetSystemMenu(IntPtr hWnd, bool bRevert);
		[DllImport("user32.dll", EntryPoint = "AppendMenu", CharSet = CharSet.Auto)] static extern bool NativeAppendMenu(IntPtr hMenu, int uFlags, int uIDNewItem, string lpNewItem);
		[DllImport("user32.dll", EntryPoint = "GetForegroundWindow")] static extern IntPtr NativeGetForegroundWindow();
		[DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId")] static extern uint NativeGetWindowThreadProcessId(IntPtr hWnd, IntPtr lpdwProcessId);
		[DllImport("kernel32.dll", EntryPoint = "GetCurrentThreadId")] static extern uint NativeGetCurrentThreadId();
		[DllImport("user32.dll", EntryPoint = "AttachThreadInput")] static extern bool NativeAttachThreadInput(uint idAttach, uint idAttachTo, bool fAttach);
		[DllImport("user32.dll", EntryPoint = "BringWindowToTop")] static extern bool NativeBringWindowToTop(IntPtr hWnd);

		/// <summary>
		/// These two have no platform branch and call wtsapi32.dll directly; a buffer returned
		/// through ppBuffer is released with WTSFreeMemory.
		/// </summary>
		[DllImport("wtsapi32.dll")]
		public static extern bool WTSQuerySessionInformation(IntPtr hServer, int sessionId, WTS_INFO_CLASS wtsInfoClass, out IntPtr ppBuffer, out uint pBytesReturned);
		[DllImport("wtsapi32.dll")]
		public static extern void WTSFreeMemory(IntPtr pMemory);

		public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
		{
			if (IsWindows) return NativeSendMessage(hWnd, msg, wParam, lParam);
			// Without user32 the edit commands go to the text control behind the handle; other
			// messages (list-view header, redraw) have no managed counterpart and answer zero.
			Control c = Control.FromHandle(hWnd);
			TextBoxBase t = c as TextBoxBase;
			ComboBox cb = c as ComboBox;
			// A handle not owned by a managed control makes both casts null, so every message is
			// then a no-op.
			switch ((WMessages)msg)
			{
				case WMessages.WM_PASTE: if (t != null) t.Paste(); else if (cb != null) cb.SelectedText = Clipboard.GetText(); break;
				// Clipboard.SetText rejects an empty string, which is why combo-box copy and cut
				// run only with a non-empty selection.
				case WMessages.WM_COPY: if (t != null) t.Copy(); else if (cb != null && cb.SelectionLength > 0) Clipboard.SetText(cb.SelectedText); break;
				case WMessages.WM_CUT: if (t != null) t.Cut(); else if (cb != null && cb.SelectionLength > 0) { Clipboard.SetText(cb.SelectedText); cb.SelectedText = string.Empty; } break;
				case WMessages.WM_CLEAR: if (t != null) t.SelectedText = string.Empty; else if (cb != null) cb.SelectedText = string.Empty; break;
				// Undo has no ComboBox branch, so off Windows it does nothing for a combo box.
				case WMessages.WM_UNDO: if (t != null) t.Undo(); break;
			}
			return IntPtr.Zero;
		}

		public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
		{
			// Widens both ints to IntPtr and reuses the general overload, so its fallback applies
			// as well.
			return SendMessage(hWnd, msg, new IntPtr(wParam), new IntPtr(lParam));
		}

		public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, ref HDITEM lParam)
		{
			// Off Windows header messages return zero and leave lParam untouched.
			return IsWindows ? NativeSendMessage(hWnd, msg, wParam, ref lParam) : IntPtr.Zero;
		}

		public static bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
		{
			// Off Windows nothing is posted; && keeps the native import from being called there
			// and yields false.
			return IsWindows && NativePostMessage(hWnd, msg, wParam, lParam);
		}

		public static bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags)
		{
			if (IsWindows) return NativeSetWindowPos(hWnd, hWndInsertAfter, x, y, cx, cy, flags);
			Control c = Control.FromHandle(hWnd);
			if (c == null) return false;
			Form f = c as Form;
			// TopMost exists only on Form, so only a form gets its topmost state changed; other
			// controls just get the z-order step below.
			if (f != null && (flags & (uint)SetWindowPosFlags.SWP_NOZORDER) == 0)
			{
				if (hWndInsertAfter == Constants.HWND_TOPMOST) f.TopMost = true;
				else if (hWndInsertAfter == Constants.HWND_NOTOPMOST) f.TopMost = false;
			}
			// As in user32, HWND_TOP and HWND_TOPMOST also put the window on top of the z-order.
			if ((flags & (uint)SetWindowPosFlags.SWP_NOZORDER) == 0 && (hWndInsertAfter == Constants.HWND_TOPMOST || hWndInsertAfter == Constants.HWND_TOP)) c.BringToFront();
			// Example: SWP_NOSIZE | SWP_NOZORDER with x 10 and y 20 leaves size and z-order alone
			// and only moves the control to (10, 20).
			if ((flags & (uint)SetWindowPosFlags.SWP_NOMOVE) == 0) c.Location = new System.Drawing.Point(x, y);
			if ((flags & (uint)SetWindowPosFlags.SWP_NOSIZE) == 0) c.Size = new System.Drawing.Size(cx, cy);
			// True here only means a managed control owned the handle.
			return true;
		}

		public static bool ShowWindow(IntPtr hWnd, int nCmdShow)
		{
			if (IsWindows) return NativeShowWindow(hWnd, nCmdShow);
			Control c = Control.FromHandle(hWnd);
			if (c == null) return false;
			// Returns the previous visibility, like user32's nonzero-if-previously-visible result;
			// any command except SW_HIDE, minimize and maximize included, just sets Visible to
			// true.
			bool wasVisible = c.Visible;
			c.Visible = nCmdShow != SW_HIDE;
			return wasVisible;
		}

		public static bool ShowWindow(IntPtr hWnd, uint nCmdShow)
		{
			// Lets ShowCmdFlags values, which are uint, be passed.
			return ShowWindow(hWnd, (int)nCmdShow);
		}

		public static bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk)
		{
			// Hot keys exist only on Windows; elsewhere registration reports failure.
			return IsWindows && NativeRegisterHotKey(hWnd, id, fsModifiers, vk);
		}

		public static bool UnregisterHotKey(IntPtr hWnd, int id)
		{
			return IsWindows && NativeUnregisterHotKey(hWnd, id);
		}

		public static IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert)
		{
			// Off Windows there is no system menu; the zero handle says so, and AppendMenu returns
			// false there in any case.
			return IsWindows ? NativeGetSystemMenu(hWnd, bRevert) : IntPtr.Zero;
		}

		public static bool AppendMenu(IntPtr hMenu, int uFlags, int uIDNewItem, string lpNewItem)
		{
			return IsWindows && NativeAppendMenu(hMenu, uFlags, uIDNewItem, lpNewItem);
		}

		public static IntPtr GetForegroundWindow()
		{
			if (IsWindows) return NativeGetForegroundWindow();
			// Off Windows the application's active form takes the place of the foreground window;
			// zero when none is active.
			Form f = Form.ActiveForm;
			return f != null ? f.Handle : IntPtr.Zero;
		}

		/// <summary>Off Windows every window of this process runs on the UI thread, so that thread's id is returned.</summary>
		public static uint GetWindowThreadProcessId(IntPtr hWnd, IntPtr lpdwProcessId)
		{
			// lpdwProcessId is not written off Windows, and a zero handle gives thread id 0.
			return IsWindows ? NativeGetWindowThreadProcessId(hWnd, lpdwProcessId) : (hWnd == IntPtr.Zero ? 0 : GetCurrentThreadId());
		}

		public static uint GetCurrentThreadId()
		{
			// Uses the managed thread id off Windows so it compares equal to what
			// GetWindowThreadProcessId returns there.
			return IsWindows ? NativeGetCurrentThreadId() : (uint)Thread.CurrentThread.ManagedThreadId;
		}

		public static bool AttachThreadInput(uint idAttach, uint idAttachTo, bool fAttach)
		{
			// Thread input cannot be attached off Windows; false is returned without any call.
			return IsWindows && NativeAttachThreadInput(idAttach, idAttachTo, fAttach);
		}

		[DllImport("user32.dll", EntryPoint = "IsIconic")] static extern bool NativeIsIconic(IntPtr hWnd);
		[DllImport("user32.dll", EntryPoint = "SetForegroundWindow")] static extern bool NativeSetForegroundWindow(IntPtr hWnd);

		public static bool IsIconic(IntPtr hWnd)
		{
			if (IsWindows) return NativeIsIconic(hWnd);
			// Only a Form can be minimized here, so any other control or unknown handle counts as
			// not iconic.
			Form f = Control.FromHandle(hWnd) as Form;
			return f != null && f.WindowState == FormWindowState.Minimized;
		}

		public static bool SetForegroundWindow(IntPtr hWnd)
		{
			if (IsWindows) return NativeSetForegroundWindow(hWnd);
			Form f = Control.FromHandle(hWnd) as Form;
			if (f == null) return false;
			// Activate focuses the form within this application; false means no managed Form owns
			// the handle.
			f.Activate();
			return true;
		}

		public static bool BringWindowToTop(IntPtr hWnd)
		{
			if (IsWindows) return NativeBringWindowToTop(hWnd);
			Control c = Control.FromHandle(hWnd);
			if (c == null) return false;
			// Off Windows the control moves to the front of the z-order; false means no control
			// owns the handle.
			c.BringToFront();
			return true;
		}

		[Flags] public enum ACCESS_TYPE : uint { DESKTOP_SWITCHDESKTOP = 0x0100 }
		[DllImport("user32.dll", EntryPoint = "OpenDesktop", CharSet = CharSet.Unicode)] static extern IntPtr NativeOpenDesktop(string lpszDesktop, uint dwFlags, bool fInherit, ACCESS_TYPE dwDesiredAccess);
		[DllImport("user32.dll", EntryPoint = "SwitchDesktop")] static extern bool NativeSwitchDesktop(IntPtr hDesktop);
		[DllImport("user32.dll", EntryPoint = "CloseDesktop")] static extern bool NativeCloseDesktop(IntPtr hDesktop);
		// Off Windows the desktop (screen saver, lock) is the stand-in stubs/native/desktop.
		[DllImport("libdesktop.so", EntryPoint = "OpenDesktop")] static extern IntPtr StandInOpenDesktop(string lpszDesktop, uint dwFlags, bool fInherit, ACCESS_TYPE dwDesiredAccess);
		[DllImport("libdesktop.so", EntryPoint = "SwitchDesktop")] static extern bool StandInSwitchDesktop(IntPtr hDesktop);
		[DllImport("libdesktop.so", EntryPoint = "CloseDesktop")] static extern bool StandInCloseDesktop(IntPtr hDesktop);

		public static IntPtr OpenDesktop(string lpszDesktop, uint dwFlags, bool fInherit, ACCESS_TYPE dwDesiredAccess)
		{
			// The returned handle is later passed to SwitchDesktop, which needs
			// DESKTOP_SWITCHDESKTOP access, and released with CloseDesktop.
			return IsWindows ? NativeOpenDesktop(lpszDesktop, dwFlags, fInherit, dwDesiredAccess) : StandInOpenDesktop(lpszDesktop, dwFlags, fInherit, dwDesiredAccess);
		}

		/// <summary>Fails while the workstation is locked (the secure desktop owns input).</summary>
		public static bool SwitchDesktop(IntPtr hDesktop)
		{
			return IsWindows ? NativeSwitchDesktop(hDesktop) : StandInSwitchDesktop(hDesktop);
		}

		public static bool CloseDesktop(IntPtr hDesktop)
		{
			return IsWindows ? NativeCloseDesktop(hDesktop) : StandInCloseDesktop(hDesktop);
		}
	}
}
