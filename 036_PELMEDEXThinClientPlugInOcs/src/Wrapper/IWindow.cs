/*
 * A window that can be shown, closed, moved and resized, and that exposes its native handle as an
 * int.
 */
namespace PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper
{
    using System.Drawing;

    public interface IWindow
    {
        void Close();

        int Height { get; set; }

        int Left { get; set; }

        void Show();

        int Top { get; set; }

        int Width { get; set; }

        Rectangle Bounds { get; set; }

        int WindowHandle { get; }
    }
}
