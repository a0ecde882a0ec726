/*
 * Wraps a Communicator COM window and exposes its position, size, handle and open state,
 * forwarding each read and write straight to the COM object. CenterOn places the window around a
 * point using its current size.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper
{
    /// <summary>
    /// Represents window object to manipulate
    /// </summary>
    public class Window
        : IWindow
    {
        public Window(
            CommunicatorAPI.IMessengerWindow internalWindow)
        {
            m_InternalWindow = internalWindow;
        }

        internal CommunicatorAPI.IMessengerWindow InternalWindow
        {
            get { return m_InternalWindow; }
        }

        public void Close()
        {
            InternalWindow.Close();
        }

        public int Height
        {
            get { return InternalWindow.Height; }
            set { InternalWindow.Height = value; }
        }

        public int WindowHandle
        {
            get { return InternalWindow.HWND; }
        }

        public bool IsClosed
        {
            get { return InternalWindow.IsClosed; }
        }

        public int Left
        {
            get { return InternalWindow.Left; }
            set { InternalWindow.Left = value; }
        }

        public void Show()
        {
            InternalWindow.Show();
        }

        public int Top
        {
            get { return InternalWindow.Top; }
            set { InternalWindow.Top = value; }
        }

        public int Width
        {
            get { return InternalWindow.Width; }
            set { InternalWindow.Width = value; }
        }

        public System.Drawing.Rectangle Bounds
        {
            get
            {
                return new System.Drawing.Rectangle(
                    InternalWindow.Left,
                    InternalWindow.Top,
                    InternalWindow.Width,
                    InternalWindow.Height);
            }
            set
            {
                // These are four separate COM writes in the order left, top, width, height, so the
                // window can be moved before it is resized.
                InternalWindow.Left = value.X;
                InternalWindow.Top = value.Y;
                InternalWindow.Width = value.Width;
                InternalWindow.Height = value.Height;
            }
        }

        public void CenterOn(int x, int y)
        {
            // Example: a window of width 301 and height 200 centered on (100, 500) gets halfWidth
            // 150 from integer division. Left becomes max(-50, 0) = 0 and Top becomes 400. The
            // clamp at 0 keeps the window from going past the left or top edge, so near an edge it
            // is no longer exactly centered.
            int halfWidth = (Width / 2);
            int halfHeight = (Height / 2);
            Left = Math.Max(x - halfWidth, 0);
            Top = Math.Max(y - halfHeight, 0);
        }

        private CommunicatorAPI.IMessengerWindow m_InternalWindow;
    }
}
