using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Docking
{
	/// <summary>
	/// Watches a window for activation and deactivation.
	/// </summary>
    internal class WindowActivateWatcher : NativeWindow , IDisposable
    {
        /// <summary>
        /// a simple delegate to watch for activation changes
        /// </summary>
        public delegate void ActivationChangedDelegate(bool WindowIsActive);

        /// <summary>
        /// Specifies the callback delegate to be called when the window is
        /// activated or deactivated.
        /// </summary>
        ActivationChangedDelegate m_activationChangedHandler;
        /// <summary>
        /// Adds or removes ActivationChangedDelegate callback handlers
        /// </summary>
        public event ActivationChangedDelegate ActivationChanged
        {
            // Synchronized locks on this instance, so concurrent add and remove do not lose
            // handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_activationChangedHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_activationChangedHandler -= value;
            }
        }

        /// <summary>
        /// The handle to the underlying window to watch.
        /// </summary>
        IntPtr m_watchHandle = IntPtr.Zero;
        
        /// <summary>
        /// Basic constructor that takes a form as an argument.
        /// </summary>
		public WindowActivateWatcher(Form form)
		{
            // A null form leaves the watcher without a handle; it then never raises
            // ActivationChanged.
            if (form != null)
            {
                // Reading Handle creates the window if it does not exist yet.
                InitializeForHandle(form.Handle);
            }
		}
        /// <summary>
        /// creator with a Control and a flag.  If the control 
        /// specified isn't the parent form, then walk up the chain
        /// until the parent is found if the flag is true.
        /// </summary>
        /// <param name="ctrl">Control to watch for activation state change</param>
        /// <param name="WalkUpTheChain"></param>
        public WindowActivateWatcher(Control ctrl, bool WalkUpTheChain)
        {
            if (ctrl != null)
            {
                if (WalkUpTheChain)
                {
                    // Stops at the first enclosing Form, or at the topmost parent if none of the
                    // ancestors is a Form.
                    while( ctrl.Parent != null)
                    {
                        ctrl = ctrl.Parent;
                        if (ctrl is Form)
                            break;
                    }
                }
                // With WalkUpTheChain false, the control itself is watched.
                InitializeForHandle(ctrl.Handle);
            }
        }

        /// <summary>
        /// Default construct to watch a given HWND
        /// </summary>
        /// <param name="WindowHandleToWatch"></param>
        public WindowActivateWatcher(IntPtr WindowHandleToWatch)
        {
            InitializeForHandle(WindowHandleToWatch);
        }

        /// <summary>
        /// Helper method to wrap creating watcher specifically around
        /// a window handle.
        /// </summary>
        /// <param name="WindowHandleToWatch"></param>
        private void InitializeForHandle(IntPtr WindowHandleToWatch)
        {
            // A zero handle is ignored, leaving the watcher inert and Dispose a no-op.
            if (WindowHandleToWatch != IntPtr.Zero)
            {
                m_watchHandle = WindowHandleToWatch;
                // Subclasses the window so its messages pass through WndProc below.
                base.AssignHandle(WindowHandleToWatch);
            }
        }

        /// <summary>
        /// overrided version of WndProc to intercept WM_ACTIVATE messages.
        /// When that message is seen, it will call the watch delegate .
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
		{
            // The window handles the message first, so callbacks see the new activation state
            // already applied.
            base.WndProc (ref m);
			const int WM_ACTIVATE = 6;

            //
            // Is the window no longer active?
            //
            if (m.Msg == WM_ACTIVATE)
            {
                if (this.m_activationChangedHandler != null)
                {
                    // A zero low word of WParam means deactivation; any other value is reported as active.
                    if ((m.WParam.ToInt64() & 0xFFFF) == 0)
                    {
                        this.m_activationChangedHandler(false);
                    }
                    else
                    {
                        this.m_activationChangedHandler(true);
                    }
                }		
            }
		}

        /// <summary>
        /// Implement explicit Dispose interface method, which simply calls
        /// our ReleaseHandle method if the window is being watched.
        /// </summary>
        public void Dispose()
        {
            // Releasing only when a handle was assigned makes repeated Dispose calls harmless.
            if (m_watchHandle != IntPtr.Zero)
            {
                base.ReleaseHandle();
                m_watchHandle = IntPtr.Zero;
            }
        }

    }
}
