// Example host for part 030: plays the browser (Internet Explorer) for the browser helper object. It creates the
// helper object as the browser does from its registration, hands it a browser window (IObjectWithSite.SetSite)
// showing a page, selects text on the page with the mouse over it, and uses the popup's dial menu like a user;
// it prints what the helper object shows. Usage: IEXPLORE.exe "page text" "text to select" [dial]
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using PELMEDEX.Integrations.PlugIn.ClientBHO;

static class Program
{
    /// <summary>The browser window: its page is a text box, reached by the helper object as an HTML document.</summary>
    class Browser : Form, SHDocVw.WebBrowser
    {
        public readonly TextBox Page = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, HideSelection = false };
        public Browser(string text) { Text = "Browser"; ClientSize = new Size(640, 400); StartPosition = FormStartPosition.Manual; Location = new Point(50, 50); Page.Text = text; Controls.Add(Page); }
        int SHDocVw.WebBrowser.HWND { get { return Handle.ToInt32(); } }
        int SHDocVw.WebBrowser.Left { get { return PointToScreen(Point.Empty).X; } }
        int SHDocVw.WebBrowser.Top { get { return PointToScreen(Point.Empty).Y; } }
        int SHDocVw.WebBrowser.Width { get { return ClientSize.Width; } }
        int SHDocVw.WebBrowser.Height { get { return ClientSize.Height; } }
        bool SHDocVw.WebBrowser.Visible { get { return Visible; } }
        object SHDocVw.WebBrowser.Document { get { return new Document { Page = Page }; } }
        string SHDocVw.WebBrowser.LocationURL { get { return "about:example"; } }
    }

    /// <summary>document.selection.createRange(): the selected text and its box in the page.</summary>
    public class Document { internal TextBox Page; public Document selection { get { return this; } } public Document createRange() { return this; }
        public string text { get { return Page.SelectedText; } }
        Point Start { get { return Page.GetPositionFromCharIndex(Page.SelectionStart); } }
        public int boundingLeft { get { return Start.X; } }
        public int boundingTop { get { return Start.Y; } }
        public int boundingWidth { get { return Page.SelectionLength == 0 ? 0 : Math.Max(8, Page.GetPositionFromCharIndex(Page.SelectionStart + Page.SelectionLength - 1).X - Start.X + 8); } }
        public int boundingHeight { get { return Page.SelectionLength == 0 ? 0 : Page.Font.Height; } } }

    static string Describe(Browser b) { var d = (Document)((SHDocVw.WebBrowser)b).Document; var w = (SHDocVw.WebBrowser)b; return string.Format("sel='{0}' box={1},{2},{3},{4} window={5},{6}", d.text, d.boundingLeft, d.boundingTop, d.boundingWidth, d.boundingHeight, w.Left, w.Top); }

    [STAThread]
    static void Main(string[] args)
    {
        ClientBHO.RegisterBrowserHelperObject(typeof(ClientBHO));
        var browser = new Browser(args[0]);
        ClientBHO bho = null;
        int tick = 0;
        var timer = new Timer { Interval = 250 };
        BrowserSelectionPopup popup = null;
        timer.Tick += delegate
        {
            tick++;
            if (tick == 1) { bho = new ClientBHO(); bho.SetSite(browser); popup = (BrowserSelectionPopup)typeof(ClientBHO).GetField("m_popup", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bho); }
            if (tick == 12) // the user selects the text and rests the mouse on it
            {
                int at = args[0].IndexOf(args[1]);
                browser.Page.Select(at, args[1].Length);
                Point p = browser.Page.GetPositionFromCharIndex(at);
                Cursor.Position = browser.Page.PointToScreen(new Point(p.X + 2, p.Y + 2));
            }
            if (tick > 12 && tick % 4 == 0)
                Console.WriteLine("connected={0} popup visible={1} at={2} selected='{3}' mouse={4} browser={5}", bho.ConnectedToClient, popup.Visible, popup.Location, popup.BrowserSelectedText, Cursor.Position, Describe(browser) + " popup=" + popup.Size);
            if (tick == 24 && args.Length > 2 && popup.Visible) // the mouse goes over the popup: its menu opens; the user clicks the dial item
            {
                typeof(BrowserSelectionPopup).GetMethod("ShowPopupMenu", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(popup, null);
                ToolStripItem dial = popup.ContextMenuStrip.Items[0];
                Console.WriteLine("menu: '{0}' enabled={1}", dial.Text, dial.Enabled);
                dial.PerformClick();
            }
            if (tick == 36) { bho.SetSite(null); ClientBHO.UnregisterBrowserHelperObject(typeof(ClientBHO)); Console.WriteLine("browser closed"); browser.Close(); }
        };
        browser.Shown += delegate { timer.Start(); };
        Application.Run(browser);
    }
}
