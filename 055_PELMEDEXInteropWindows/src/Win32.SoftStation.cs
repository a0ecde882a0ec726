/*
 * Each public wrapper calls user32, kernel32 or shell32 when IsWindows is true. Otherwise it finds
 * this process's own Form, Control or NativeWindow behind the handle and acts on that object,
 * returning zero or false when the handle belongs to none. The setupapi and cfgmgr32 imports,
 * GetDlgItem and SetWindowText are called directly and have no Forms path. Off Windows, timers are
 * Windows Forms timers kept in the shared _Timers table keyed by handle and ID. SetTimer and
 * KillTimer must therefore get the same pair, and ticks arrive only through a running Forms
 * message loop.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace PELMEDEX.Interop.Windows
{
    /// <summary>Window, hook, device and computer-name calls of the SIP soft station. Off Windows (no user32/setupapi)
    /// the calls on a start-up path do the same over Windows Forms; device enumeration is Windows-only.</summary>
    public static partial class Win32
    {
        /// <summary>
        /// INVALID_HANDLE_VALUE is an int, so compare a SetupDiGetClassDevs result with
        /// (IntPtr)INVALID_HANDLE_VALUE.
        /// </summary>
        public const int WM_DEVICECHANGE = 0x0219, HCBT_ACTIVATE = 5, INVALID_HANDLE_VALUE = -1, MAX_DEVICE_ID_LEN = 200;
        /// <summary>
        /// Event codes that arrive in wParam of WM_DEVICECHANGE; for arrival and removal events
        /// lParam points at a DEV_BROADCAST_HDR.
        /// </summary>
        public const int DBT_DEVNODES_CHANGED = 0x0007, DBT_CONFIGMGPRIVATE = 0x7FFF, DBT_DEVICEARRIVAL = 0x8000, DBT_DEVICEQUERYREMOVE = 0x8001,
            DBT_DEVICEQUERYREMOVEFAILED = 0x8002, DBT_DEVICEREMOVECOMPLETE = 0x8004, DBT_DEVICETYPESPECIFIC = 0x8005, DBT_CUSTOMEVENT = 0x8006;
        /// <summary>
        /// Values of dbch_devicetype; DBT_DEVTYP_DEVICEINTERFACE means the header starts a
        /// DEV_BROADCAST_DEVICEINTERFACE, so lParam can be read as that struct.
        /// </summary>
        public const uint DBT_DEVTYP_OEM = 0, DBT_DEVTYP_DEVNODE = 1, DBT_DEVTYP_VOLUME = 2, DBT_DEVTYP_PORT = 3, DBT_DEVTYP_NET = 4,
            DBT_DEVTYP_DEVICEINTERFACE = 5, DBT_DEVTYP_HANDLE = 6;
        public const string USB_COMPOSITE_DEVICE = "usbccgp";

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")] static extern int NativeGetWindowLong(int hWnd, int nIndex);
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")] static extern int NativeSetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")] static extern bool NativeSetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint = "GetDesktopWindow")] static extern IntPtr NativeGetDesktopWindow();
        [DllImport("user32.dll", EntryPoint = "AnimateWindow")] static extern bool NativeAnimateWindow(IntPtr hWnd, int dwTime, uint dwFlags);
        [DllImport("user32.dll", EntryPoint = "GetSystemMenu")] static extern IntPtr NativeGetSystemMenu(IntPtr hWnd, bool bRevert);
        [DllImport("user32.dll", EntryPoint = "EnableMenuItem")] static extern int NativeEnableMenuItem(IntPtr hMenu, SysCommands uIDEnableItem, uint uEnable);
        /// <summary>
        /// The native side keeps only a pointer to lpfn, so the caller must hold a reference to the
        /// delegate until UnhookWindowsHookEx; otherwise the garbage collector can free it while
        /// the hook is live.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowsHookEx")] static extern IntPtr NativeSetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);
        [DllImport("user32.dll", EntryPoint = "UnhookWindowsHookEx")] static extern bool NativeUnhookWindowsHookEx(IntPtr hhk);
        [DllImport("user32.dll", EntryPoint = "CallNextHookEx")] static extern IntPtr NativeCallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);
        [DllImport("kernel32.dll", EntryPoint = "GetCurrentThreadId")] static extern uint NativeGetCurrentThreadId();
        /// <summary>
        /// lpnSize goes in as the buffer capacity in characters and comes back as the name length
        /// without the terminating null; if the buffer is too small the call fails and lpnSize
        /// holds the required size.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetComputerNameExW", CharSet = CharSet.Unicode)] static extern bool NativeGetComputerNameEx(COMPUTER_NAME_FORMAT f, StringBuilder lpBuffer, ref uint lpnSize);
        [DllImport("shell32.dll", EntryPoint = "SHAppBarMessage")] static extern IntPtr NativeSHAppBarMessage(uint dwMessage, ref APPBARDATA pData);
        [DllImport("user32.dll", EntryPoint = "FlashWindowEx")] static extern bool NativeFlashWindowEx(ref FLASHWINFO pwfi);
        /// <summary>
        /// With lpTimerFunc zero the timer posts WM_TIMER to hWnd, which is the only form the
        /// SetTimer fallback reproduces.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetTimer")] static extern IntPtr NativeSetTimer(IntPtr hWnd, uint nIDEvent, uint uElapse, IntPtr lpTimerFunc);
        [DllImport("user32.dll", EntryPoint = "KillTimer")] static extern bool NativeKillTimer(IntPtr hWnd, uint uIDEvent);
        /// <summary>
        /// filter points at unmanaged memory holding a filled DEV_BROADCAST_DEVICEINTERFACE; a zero
        /// return means nothing was registered.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "RegisterDeviceNotificationW")] static extern IntPtr NativeRegisterDeviceNotification(IntPtr hRecipient, IntPtr filter, uint flags);
        [DllImport("user32.dll", EntryPoint = "UnregisterDeviceNotification")] static extern bool NativeUnregisterDeviceNotification(IntPtr handle);

        /// <summary>
        /// Called directly in every case: these two have no Forms path.
        /// </summary>
        [DllImport("user32.dll")] public static extern IntPtr GetDlgItem(IntPtr hDlg, int nIDDlgItem);
        [DllImport("user32.dll", CharSet = CharSet.Unicode)] public static extern bool SetWindowText(IntPtr hWnd, string lpString);
        [DllImport("user32.dll", EntryPoint = "SendMessage")] static extern IntPtr NativeSendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
        /// <summary>Off Windows only WM_CLOSE (0x0010) to a form is done (the form is closed); other messages give zero.</summary>
        public static IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam)
        {
            if (IsWindows) return NativeSendMessage(hWnd, Msg, wParam, lParam);
            // Control.FromHandle finds only this process's controls, and the cast keeps only
            // forms, so messages to child controls or foreign windows do nothing.
            Form form = Control.FromHandle(hWnd) as Form;
            // Close raises FormClosing, whose handlers may cancel it; zero is returned either way.
            if (Msg == 0x0010 && form != null) form.Close();
            return IntPtr.Zero;
        }
        /// <summary>
        /// Fails with INVALID_HANDLE_VALUE; a returned set must be released with
        /// SetupDiDestroyDeviceInfoList when enumeration is done.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Unicode)] public static extern IntPtr SetupDiGetClassDevs(ref Guid ClassGuid, string Enumerator, IntPtr hwndParent, DIGCF Flags);
        /// <summary>
        /// Returns nonzero while MemberIndex is in range, so enumeration counts up from 0 until it
        /// returns zero; DeviceInfoData.cbSize must hold the struct size first.
        /// </summary>
        [DllImport("setupapi.dll")] public static extern int SetupDiEnumDeviceInfo(IntPtr DeviceInfoSet, uint MemberIndex, ref SP_DEVINFO_DATA DeviceInfoData);
        /// <summary>
        /// A buffer that is too small makes the call fail and puts the needed length in characters
        /// into RequiredSize, so a caller can query once and retry.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Unicode)] public static extern int SetupDiGetDeviceInstanceId(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, StringBuilder DeviceInstanceId, uint DeviceInstanceIdSize, ref uint RequiredSize);
        /// <summary>
        /// PropertyBuffer is unmanaged memory the caller allocates and frees; RequiredSize reports
        /// the needed size in bytes.
        /// </summary>
        [DllImport("setupapi.dll")] public static extern int SetupDiGetDeviceRegistryPropertyW(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, SPDRP Property, ref uint PropertyRegDataType, IntPtr PropertyBuffer, uint PropertyBufferSize, ref uint RequiredSize);
        [DllImport("setupapi.dll", CharSet = CharSet.Unicode)] public static extern int SetupDiOpenDeviceInfoW(IntPtr DeviceInfoSet, string DeviceInstanceId, IntPtr hwndParent, DIOD OpenFlags, ref SP_DEVINFO_DATA DeviceInfoData);
        [DllImport("setupapi.dll")] public static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);
        /// <summary>
        /// CM_Get_Child and CM_Get_Sibling walk the device tree from a DevInst and return 0
        /// (CR_SUCCESS) when a node is found; a sibling walk ends at the first nonzero result.
        /// </summary>
        [DllImport("cfgmgr32.dll")] public static extern int CM_Get_Child(out uint pdnDevInst, uint dnDevInst, int ulFlags);
        [DllImport("cfgmgr32.dll")] public static extern int CM_Get_Sibling(out uint pdnDevInst, uint dnDevInst, int ulFlags);
        /// <summary>
        /// The reported size excludes the terminating null, so the buffer for CM_Get_Device_ID
        /// needs one character more.
        /// </summary>
        [DllImport("cfgmgr32.dll")] public static extern int CM_Get_Device_ID_Size(out uint pulLen, uint dnDevInst, int ulFlags);
        [DllImport("cfgmgr32.dll", CharSet = CharSet.Unicode)] public static extern int CM_Get_Device_ID(uint dnDevInst, StringBuilder Buffer, uint BufferLen, int ulFlags);
        /// <summary>
        /// The list is a run of null-terminated IDs ended by an extra null and sized in characters,
        /// so Buffer must hold twice that many bytes.
        /// </summary>
        [DllImport("cfgmgr32.dll", CharSet = CharSet.Unicode)] public static extern int CM_Get_Device_ID_List_Size(out uint pulLen, string pszFilter, CM_GETIDLIST ulFlags);
        [DllImport("cfgmgr32.dll", CharSet = CharSet.Unicode)] public static extern int CM_Get_Device_ID_List(string pszFilter, IntPtr Buffer, uint BufferLen, CM_GETIDLIST ulFlags);

        public static int GetWindowLong(int hWnd, int nIndex) { return IsWindows ? NativeGetWindowLong(hWnd, nIndex) : 0; }
        public static int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong) { return IsWindows ? NativeSetWindowLong(hWnd, nIndex, dwNewLong) : 0; }
        public static IntPtr GetDesktopWindow() { return IsWindows ? NativeGetDesktopWindow() : IntPtr.Zero; }
        public static IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert) { return IsWindows ? NativeGetSystemMenu(hWnd, bRevert) : IntPtr.Zero; }
        /// <summary>
        /// -1 is what the native call returns for a menu item that does not exist.
        /// </summary>
        public static int EnableMenuItem(IntPtr hMenu, SysCommands item, uint uEnable) { return IsWindows ? NativeEnableMenuItem(hMenu, item, uEnable) : -1; }
        /// <summary>
        /// Off Windows AppDomain.GetCurrentThreadId gives the caller's operating-system thread ID.
        /// </summary>
        public static uint GetCurrentThreadId() { return IsWindows ? NativeGetCurrentThreadId() : (uint)AppDomain.GetCurrentThreadId(); }
        /// <summary>Off Windows no hook is set (handle zero), so the hooked message box keeps its own buttons.</summary>
        public static IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId) { return IsWindows ? NativeSetWindowsHookEx(idHook, lpfn, hMod, dwThreadId) : IntPtr.Zero; }
        /// <summary>
        /// Off Windows no hook was ever set, so unhooking reports success.
        /// </summary>
        public static bool UnhookWindowsHookEx(IntPtr hhk) { return IsWindows ? NativeUnhookWindowsHookEx(hhk) : true; }
        public static IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam) { return IsWindows ? NativeCallNextHookEx(hhk, nCode, wParam, lParam) : IntPtr.Zero; }
        /// <summary>
        /// Off Windows no device notifications are registered, so the handle is zero.
        /// </summary>
        public static IntPtr RegisterDeviceNotificationW(IntPtr hRecipient, IntPtr filter, uint flags) { return IsWindows ? NativeRegisterDeviceNotification(hRecipient, filter, flags) : IntPtr.Zero; }
        public static bool UnregisterDeviceNotification(IntPtr handle) { return IsWindows ? NativeUnregisterDeviceNotification(handle) : true; }
        /// <summary>
        /// The &amp;&amp; skips the native call off Windows, where the result is always false and
        /// nothing flashes.
        /// </summary>
        public static bool FlashWindowEx(ref FLASHWINFO pwfi) { return IsWindows && NativeFlashWindowEx(ref pwfi); }

        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            if (IsWindows) return NativeSetForegroundWindow(hWnd);
            Form f = Control.FromHandle(hWnd) as Form;
            if (f != null) f.Activate();
            // The result says whether a form was found, not whether it became the active window.
            return f != null;
        }

        /// <summary>Off Windows the DNS names come from System.Net.Dns.</summary>
        public static bool GetComputerNameEx(COMPUTER_NAME_FORMAT nameType, StringBuilder lpBuffer, ref uint lpnSize)
        {
            if (IsWindows) return NativeGetComputerNameEx(nameType, lpBuffer, ref lpnSize);
            // Both names start as the host name, and only the fully qualified kind asks DNS for
            // more.
            string host = System.Net.Dns.GetHostName(), name = host;
            // A resolver failure keeps the plain host name; any other exception reaches the
            // caller.
            try { if (nameType == COMPUTER_NAME_FORMAT.ComputerNameDnsFullyQualified) name = System.Net.Dns.GetHostEntry(host).HostName; } catch (System.Net.Sockets.SocketException) { }
            // The incoming lpnSize is not checked: the buffer is replaced and lpnSize becomes the
            // name's length.
            lpBuffer.Length = 0;
            lpBuffer.Append(name);
            lpnSize = (uint)name.Length;
            return true;
        }

        /// <summary>
        /// Casts the enum and goes through the uint overload, so both overloads share one fallback.
        /// </summary>
        public static IntPtr SHAppBarMessage(ABMsg dwMessage, ref APPBARDATA pData) { return SHAppBarMessage((uint)dwMessage, ref pData); }

        /// <summary>Off Windows ABM_GETTASKBARPOS gives the strip between the primary screen's bounds and its working area (empty at the bottom edge when there is none).</summary>
        public static IntPtr SHAppBarMessage(uint dwMessage, ref APPBARDATA pData)
        {
            if (IsWindows) return NativeSHAppBarMessage(dwMessage, ref pData);
            // Other messages return zero and leave pData as it was.
            if (dwMessage != (uint)ABMsg.ABM_GETTASKBARPOS) return IntPtr.Zero;
            Rectangle b = Screen.PrimaryScreen.Bounds, w = Screen.PrimaryScreen.WorkingArea;
            // The first edge where the working area is inset wins, tested in the order top, left,
            // right, else bottom. Example: bounds 0,0,1920,1080 with working area 0,0,1920,1040
            // fail the first three tests and give the strip from 0,1040 to 1920,1080.
            Rectangle bar = w.Top > b.Top ? Rectangle.FromLTRB(b.Left, b.Top, b.Right, w.Top) : w.Left > b.Left ? Rectangle.FromLTRB(b.Left, b.Top, w.Left, b.Bottom)
                : w.Right < b.Right ? Rectangle.FromLTRB(w.Right, b.Top, b.Right, b.Bottom) : Rectangle.FromLTRB(b.Left, w.Bottom, b.Right, b.Bottom);
            // RECT receives edges, not a size: cx is the right edge and cy the bottom.
            pData.rc = new RECT { x = bar.Left, y = bar.Top, cx = bar.Right, cy = bar.Bottom };
            // Nonzero tells the caller the rectangle was filled.
            return (IntPtr)1;
        }

                /// <summary>Off Windows the window is shown or hidden at once.</summary>
        public static bool AnimateWindow(IntPtr hWnd, int dwTime, uint dwFlags)
        {
            if (IsWindows) return NativeAnimateWindow(hWnd, dwTime, dwFlags);
            Control c = Control.FromHandle(hWnd);
            if (c == null) return false;
            // dwTime and every flag except AW_HIDE are ignored: with AW_HIDE set the control is
            // hidden, otherwise it is shown.
            c.Visible = (dwFlags & AnimateWindowFlags.AW_HIDE) == 0;
            return true;
        }

        /// <summary>
        /// One Windows Forms timer per window handle and timer ID, the same pair that identifies a
        /// native timer; filled only off Windows.
        /// </summary>
        static readonly Dictionary<KeyValuePair<IntPtr, uint>, Timer> _Timers = new Dictionary<KeyValuePair<IntPtr, uint>, Timer>();

        /// <summary>Off Windows a Forms timer delivers WM_TIMER to the NativeWindow of the handle.</summary>
        public static IntPtr SetTimer(IntPtr hWnd, uint nIDEvent, uint uElapse, IntPtr lpTimerFunc)
        {
            if (IsWindows) return NativeSetTimer(hWnd, nIDEvent, uElapse, lpTimerFunc);
            // As with a native timer reusing an ID, an existing timer for this window and ID is
            // replaced.
            KillTimer(hWnd, nIDEvent);
            NativeWindow window = NativeWindow.FromHandle(hWnd);
            // Only a handle with a NativeWindow in this process can receive the message; any other
            // gets zero and no timer.
            if (window == null) return IntPtr.Zero;
            // uElapse must be at least 1, because the Forms timer rejects a zero Interval.
            Timer t = new Timer { Interval = (int)uElapse };
            // WndProc is protected, so reflection reaches it, and each tick passes through the
            // window's own message handling the way a real WM_TIMER would.
            System.Reflection.MethodInfo wndProc = typeof(NativeWindow).GetMethod("WndProc", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // wParam carries the timer ID as in a native WM_TIMER, so the window's handler can
            // tell timers apart.
            t.Tick += (s, e) => wndProc.Invoke(window, new object[] { Message.Create(hWnd, 0x0113, (IntPtr)(long)nIDEvent, IntPtr.Zero) });
            _Timers[new KeyValuePair<IntPtr, uint>(hWnd, nIDEvent)] = t;
            t.Start();
            // The ID is returned, as the native call does for a timer bound to a window.
            return (IntPtr)(long)nIDEvent;
        }

        public static bool KillTimer(IntPtr hWnd, uint uIDEvent)
        {
            if (IsWindows) return NativeKillTimer(hWnd, uIDEvent);
            Timer t;
            var key = new KeyValuePair<IntPtr, uint>(hWnd, uIDEvent);
            // False when no timer exists for this pair, for example after a second KillTimer.
            if (!_Timers.TryGetValue(key, out t)) return false;
            // Dispose stops the timer before its entry leaves the table.
            t.Dispose();
            _Timers.Remove(key);
            return true;
        }
    }
}
