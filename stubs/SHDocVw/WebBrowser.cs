// Stand-in for SHDocVw.WebBrowser, the browser's COM interface to one of its windows (IWebBrowser2): the
// members the browser helper objects read. A host (the browser, or an example playing it) implements it.
namespace SHDocVw
{
    public interface WebBrowser
    {
        /// <summary>The browser window's handle.</summary>
        int HWND { get; }

        /// <summary>The window's position and size on the screen.</summary>
        int Left { get; }
        int Top { get; }
        int Width { get; }
        int Height { get; }

        bool Visible { get; }

        /// <summary>The page shown (an HTML document object, reached by late binding).</summary>
        object Document { get; }

        string LocationURL { get; }
    }
}
