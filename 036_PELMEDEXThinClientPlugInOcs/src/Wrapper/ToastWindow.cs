/*
 * Controls an existing toast window through its native handle with Win32 calls, not through a COM
 * window object. Position and size are read with GetWindowRect on every access. Each single-value
 * setter reads the current rectangle and passes the other three values back to MoveWindow
 * unchanged, while Bounds sets all four at once. Closing sends WM_CLOSE through SendMessage, and
 * showing is not supported. The toast type is only stored for callers and does not affect any
 * call.
 */
using System;
using System.Drawing;


namespace PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper
{
    public class ToastWindow
        : IWindow
    {
        /// <summary>
        /// This is the standard Win32 close message.
        /// </summary>
        private const uint WM_CLOSE = 0x0010;

        private ToastWindowType m_ToastWindowType;
        /// <summary>
        /// Zero means no window; GetWindowRect and Close check for it.
        /// </summary>
        private IntPtr m_Handle = IntPtr.Zero;
        
        public ToastWindow(IntPtr handle)
        {
            m_Handle = handle;
        }

        public ToastWindow(IntPtr handle, ToastWindowType toastWindowType) : this(handle)
        {
            m_ToastWindowType = toastWindowType;
        }

        public ToastWindowType ToastWindowType
        {
            get { return m_ToastWindowType; }
            set { m_ToastWindowType = value; }
        }

        private PELMEDEX.Interop.Windows.RECT GetWindowRect()
        {
            // With no handle, an all-zero RECT is returned, so the getters read 0 without calling
            // into Win32.
            if (m_Handle == IntPtr.Zero)
            {
                return new PELMEDEX.Interop.Windows.RECT();
            }
            PELMEDEX.Interop.Windows.RECT rect = new PELMEDEX.Interop.Windows.RECT();
            PELMEDEX.Interop.Windows.Win32.GetWindowRect(m_Handle, ref rect);
            return rect;
        }

        public void Close()
        {
            using (TraceTopics.OcsPlugin.scope())
            {
                try
                {
                    if (m_Handle != IntPtr.Zero)
                    {
                        // SendMessage waits until the window procedure has handled the message
                        // before Close continues.
                        PELMEDEX.Interop.Windows.Win32.SendMessage(
                            m_Handle,
                            WM_CLOSE,
                            IntPtr.Zero,
                            IntPtr.Zero);
                    }
                    else
                    {
                        TraceTopics.OcsPlugin.status("Close() no-op, window handle is not set: {}", m_Handle);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while closing is traced and swallowed, so Close does not throw.
                    TraceTopics.OcsPlugin.exception(ex);
                }
            }
        }

        public int Height
        {
            get
            {
                return GetWindowRect().cy;
            }
            set
            {
                PELMEDEX.Interop.Windows.RECT rect = GetWindowRect();
                // Passing true asks Windows to repaint after the move. Only the height argument
                // changes: setting 200 sends (x, y, cx, 200).
                PELMEDEX.Interop.Windows.Win32.MoveWindow(
                    m_Handle,
                    rect.x,
                    rect.y,
                    rect.cx,
                    value,
                    true);
            }
        }

        public int Left
        {
            get
            {
                return GetWindowRect().x;
            }
            set
            {
                PELMEDEX.Interop.Windows.RECT rect = GetWindowRect();
                // Setting Left to 100 sends (100, y, cx, cy), keeping the other three values from
                // the current rectangle.
                PELMEDEX.Interop.Windows.Win32.MoveWindow(
                    m_Handle,
                    value,
                    rect.y,
                    rect.cx,
                    rect.cy,
                    true);
            }
        }

        public void Show()
        {
            // Showing is not available for toast windows; any call throws NotSupportedException.
            throw new NotSupportedException();
        }

        public int Top
        {
            get
            {
                return GetWindowRect().y;
            }
            set
            {
                PELMEDEX.Interop.Windows.RECT rect = GetWindowRect();
                PELMEDEX.Interop.Windows.Win32.MoveWindow(
                    m_Handle,
                    rect.x,
                    value,
                    rect.cx,
                    rect.cy,
                    true);
            }
        }

        public int Width
        {
            get
            {
                return GetWindowRect().cx;
            }
            set
            {
                PELMEDEX.Interop.Windows.RECT rect = GetWindowRect();
                PELMEDEX.Interop.Windows.Win32.MoveWindow(
                    m_Handle,
                    rect.x,
                    rect.y,
                    value,
                    rect.cy,
                    true);
            }
        }

        public Rectangle Bounds
        {
            get
            {
                PELMEDEX.Interop.Windows.RECT rect = GetWindowRect();
                return new Rectangle(rect.x,
                                         rect.y,
                                         rect.cx,
                                         rect.cy);
            }
            set
            {
                // Unlike the single-value setters, no current rectangle is read; all four values
                // come from the argument.
                PELMEDEX.Interop.Windows.Win32.MoveWindow(
                    m_Handle,
                    value.X,
                    value.Y,
                    value.Width,
                    value.Height,
                    true);
            }
        }

        public int WindowHandle
        {
            get
            {
                // The pointer-sized handle is narrowed to int, matching Window.WindowHandle, which
                // is also int.
                return m_Handle.ToInt32();
            }
        }
    }
}
