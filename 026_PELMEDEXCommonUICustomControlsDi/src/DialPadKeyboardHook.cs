using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;

namespace PELMEDEX.Common.UI.CustomControls.DialPad
{
    /// <summary>
    /// Provides shared windows hook functionality for the
    /// top window.
    /// </summary>
    internal class DialPadKeyboardHook
    {
        #region F I E L D S

        private nint _Hook;
        /// <summary>
        /// The delegate is kept in a field while the hook is installed. Native code holds only a
        /// function pointer, so a delegate reachable from nothing could be collected and the next
        /// callback would land in freed code.
        /// </summary>
        private HookProc _HookProc;
        /// <summary>
        /// WH_KEYBOARD with a thread id is a thread-local hook: only keystrokes reaching the
        /// calling thread's message queue call OnKeyboardHook.
        /// </summary>
        private const int WH_KEYBOARD = 2;
        /// <summary>
        /// Only HC_ACTION is handled, but every code, handled or not, still goes to CallNextHookEx
        /// so later hooks in the chain see the keystroke.
        /// </summary>
        private const int HC_ACTION = 0;
        private const int VK_SHIFT = 0x10;
        private const int VK_CONTROL = 0x11;
        private const int VK_MENU = 0x12;

        #endregion
        #region E V E N T S

        public event System.Windows.Forms.KeyEventHandler OnKeyUp;
        public event System.Windows.Forms.KeyEventHandler OnKeyDown;

        #endregion

        #region C O N S T R U C T O R

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DialPadKeyboardHook()
        {
        }

        #endregion
        #region D L L   I M P O R T S

        /// <summary>
        /// Installs the lpfn hook procedure into a hook chain.
        /// </summary>
        /// <param name="idHook">Specifies the type of hook procedure to be 
        /// installed.</param>
        /// <param name="lpfn">Pointer to the hook procedure.</param>
        /// <param name="hInstance">Handle to the DLL containing the hook procedure
        /// pointed to by the lpfn.</param>
        /// <param name="threadId">Specifies the thread with which the hook 
        /// procedure is to be associated.</param>
        [DllImport("user32.dll",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.StdCall)]
        static extern nint SetWindowsHookEx(int idHook, HookProc lpfn,
            nint hInstance, int threadId);

        /// <summary>
        /// Removes a hook procedure installed in a hook chain by the 
        /// SetWindowsHookEx function.
        /// </summary>
        /// <param name="hHook">Handle to the hook to be removed.</param>
        [DllImport("user32.dll",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.StdCall)]
        static extern int UnhookWindowsHookEx(nint hHook);

        /// <summary>
        /// Passes the hook information to the next hook procedure in the 
        /// current hook chain.
        /// </summary>
        /// <param name="idHook">Ignored.</param>
        /// <param name="nCode">Hook code passed to the current hook 
        /// procedure.</param>
        /// <param name="wParam">Wparam value passed to the current hook 
        /// procedure.</param>
        /// <param name="lParam">Lparam value passed to the current hook 
        /// procedure.</param>
        [DllImport("user32.dll",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.StdCall)]
        static extern int CallNextHookEx(nint idHook, int nCode,
            nint wParam, nint lParam);

        /// <summary>
        /// The GetCurrentThreadId function retrieves the thread identifier 
        /// of the calling thread.
        /// </summary>
        [DllImport("kernel32.dll", 
            CharSet=CharSet.Unicode,
            CallingConvention=CallingConvention.StdCall)]
        static extern int GetCurrentThreadId();

        /// <summary>
        /// Determines whether a keyboard key is up or down at the time 
        /// the function is called, and whether the key was pressed after 
        /// a previous call to GetAsyncKeyState.
        /// </summary>
        /// <param name="vKey">Specifies one of 256 possible virtual-key codes.</param>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern short GetAsyncKeyState(int vKey);
        #endregion
            
        #region M E T H O D S

        /// <summary>
        /// Sets the hook.
        /// </summary>
        public void SetHook()
        {
            _HookProc = new HookProc(OnKeyboardHook);
            // Get the current app instance for hooking.
            Assembly curAssembly = Assembly.GetExecutingAssembly();
            // Must run on the thread whose keyboard input is wanted, since GetCurrentThreadId ties
            // the hook to the caller.
            try { _Hook = SetWindowsHookEx(WH_KEYBOARD,
                _HookProc,
                Marshal.GetHINSTANCE(curAssembly.GetLoadedModules()[0]),
                GetCurrentThreadId()); }
            catch (TypeLoadException) { } // no user32/kernel32 off Windows (Mono): IsSet stays false
        }

        public bool IsSet { get { return _Hook != 0; } }

        /// <summary>
        /// Unsets the hook.
        /// </summary>
        public void UnsetHook()
        {
            // Until this runs, the hook keeps calling OnKeyboardHook on this instance.
            if (_Hook != 0) UnhookWindowsHookEx(_Hook);
        }

        /// <summary>
        /// Handler for the keyboard hook.
        /// </summary>
        /// <param name="nCode">Hook code passed from lower level hook callers.</param>
        /// <param name="wParam">Wparam value passed from lower level hook callers.</param>
        /// <param name="lParam">Lparam value passed from the lower level hook callers.</param>
        /// <returns>Value returned by the next hook procedure in the chain.</returns>
        private int OnKeyboardHook(int nCode, nint wParam, nint lParam)
        {
            // Only process if the code is HC_ACTION.
            if (nCode == DialPadKeyboardHook.HC_ACTION)
            {
                // Convert parameters into usable values.
                int keyData = (int)wParam;
                // wParam holds the virtual-key code. lParam bit 31 is the transition state: 1
                // while the key is being released, 0 while it is pressed. The int cast keeps the
                // low 32 bits, where that bit lives.
                int lPara = (int)lParam;
                int iKeyState = 0;
                // The unsigned shift leaves just bit 31, so iKeyState is always 0 or 1. Example:
                // 0xC0000001 gives 1, key up.
                iKeyState = (int)((uint)lPara >> 31);
                // Modifiers come from GetAsyncKeyState, whose bit 15 (0x8000) is set while the key
                // is down at the moment of the call. That can differ from its state when the
                // message was posted.
                Keys keyCode = (Keys)keyData;

                // Add the modifiers.
                if ((DialPadKeyboardHook.GetAsyncKeyState(DialPadKeyboardHook.VK_SHIFT) & 0x8000) != 0)
                {
                    keyCode = keyCode | Keys.Shift;
                }
                if ((DialPadKeyboardHook.GetAsyncKeyState(DialPadKeyboardHook.VK_CONTROL) & 0x8000) != 0)
                {
                    keyCode = keyCode | Keys.Control;
                }
                if ((DialPadKeyboardHook.GetAsyncKeyState(DialPadKeyboardHook.VK_MENU) & 0x8000) != 0)
                {
                    keyCode = keyCode | Keys.Alt;
                }

                // Raise the appropriate events.
                KeyEventArgs keyArgs = new KeyEventArgs(keyCode);
                // Auto-repeat messages of a held key have bit 31 clear, so each repeat raises
                // OnKeyDown again.
                if ((iKeyState & 1) > 0)
                {
                    if (OnKeyUp != null)
                    {
                        OnKeyUp(this, keyArgs);
                    }
                }
                else if (iKeyState == 0)
                {
                    if (OnKeyDown != null)
                    {
                        OnKeyDown(this, keyArgs);
                    }
                }
            }

            // Pass the hook information to the next hook procedure.
            return CallNextHookEx(_Hook, nCode, wParam, lParam);
        }
        #endregion
    }
}
