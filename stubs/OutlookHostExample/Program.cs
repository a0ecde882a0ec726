// Example host for part 043: plays Outlook. It opens the Outlook stand-in's application over a mail-store data file
// (PELMEDEX_OUTLOOK_DATA or OutlookData.xml), shows its explorer (folders, the add-in's command bars as tool strips,
// the folder's items or its web view), loads the add-in through its entry points (OnConnection/OnStartupComplete, or
// Startup(sender, args, parms) with "-loader"), and shuts it down through OnBeginShutdown/OnDisconnection.
// COM is played by a class table built from the add-in's [ProgId]/[Guid] attributes (what regasm would register).
// Commands, one per line on stdin: click <tag> | open <contact name> | newcontact <FullName>;<BusinessPhone> |
// options | folder <name> | bars | closeinspectors | quit
// Usage: OutlookHostExample.exe [-loader]
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Office.Core;
using PELMEDEX.Integrations.MSOutlook.Runtime;

static class Program
{
    static Outlook9.Application s_app;
    static OCRuntime s_addIn;
    static Form s_main;
    static ToolStripPanel s_bars;
    static TreeView s_folders;
    static Panel s_view;
    static string s_barsShown = "", s_viewShown = "", s_treeShown = "";
    static readonly Dictionary<string, Type> s_classes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

    /// <summary>The loader's host object that Startup finds through GetHost.</summary>
    public class Host { public object GetApplicationObject() { return s_app; } }
    public class Loader { public object GetHost() { return new Host(); } }

    [STAThread]
    static void Main(string[] args)
    {
        // The add-in's classes are looked up in this process by their own ProgId and Guid
        // attributes, where Outlook would create them through COM from the registry entries regasm
        // writes.
        foreach (Type t in typeof(OCRuntime).Assembly.GetTypes())
        {
            foreach (ProgIdAttribute p in t.GetCustomAttributes(typeof(ProgIdAttribute), false)) s_classes[p.Value] = t;
            foreach (GuidAttribute g in t.GetCustomAttributes(typeof(GuidAttribute), false)) s_classes["{" + g.Value + "}"] = t;
        }
        s_app = new Outlook9.Application();
        Outlook9.Explorer exp = s_app.ActiveExplorer();
        s_main = new Form { Text = exp.Caption, Size = new Size(1100, 760) };
        s_view = new Panel { Dock = DockStyle.Fill };
        s_folders = new TreeView { Dock = DockStyle.Left, Width = 180 };
        s_bars = new ToolStripPanel { Dock = DockStyle.Top };
        s_main.Controls.Add(s_view); s_main.Controls.Add(s_folders); s_main.Controls.Add(s_bars);
        s_folders.AfterSelect += (s, e) => exp.SelectFolder((Outlook9.MAPIFolder)e.Node.Tag);
        s_main.Activated += (s, e) => exp.ActivateWindow();
        s_main.FormClosing += (s, e) => Shutdown();
        // The window is rebuilt by polling every half second, where Outlook redraws its bars and
        // views as they change.
        var refresh = new Timer { Interval = 500 };
        refresh.Tick += (s, e) => Render(s_app.Explorers.Count > 0 ? s_app.Explorers.Item(1) : null);
        s_main.Load += delegate
        {
            s_addIn = new OCRuntime();
            Array custom = new object[0];
            if (Array.IndexOf(args, "-loader") >= 0) s_addIn.Startup(new Loader(), new string[0], new string[0]);
            else { s_addIn.OnConnection(s_app, Extensibility.ext_ConnectMode.ext_cm_Startup, null, ref custom); s_addIn.OnStartupComplete(ref custom); }
            exp.ActivateWindow();
            refresh.Start();
            new System.Threading.Thread(ReadCommands) { IsBackground = true }.Start();
        };
        Application.Run(s_main);
        Environment.Exit(0);
    }

    static string Names(Outlook9.Folders folders)
    {
        string s = "";
        foreach (Outlook9.MAPIFolder f in folders) s += f.Name + "(" + Names(f.Folders) + ")";
        return s;
    }

    static void AddFolders(TreeNodeCollection nodes, Outlook9.Folders folders)
    {
        foreach (Outlook9.MAPIFolder f in folders) { TreeNode n = nodes.Add(f.Name); n.Tag = f; AddFolders(n.Nodes, f.Folders); }
    }

    /// <summary>Shows the explorer's command bars and its folder (items, or the web view's control).</summary>
    static void Render(Outlook9.Explorer exp)
    {
        if (exp == null) return;
        string bars = "";
        foreach (CommandBar b in exp.CommandBars) if (b.Visible) { bars += b.Name + "|"; foreach (CommandBarControl c in b.Controls) bars += c.Caption + c.Enabled + (c is CommandBarPopup ? ((CommandBarPopup)c).Controls.Count.ToString() : "") + ","; }
        if (bars != s_barsShown)
        {
            s_barsShown = bars;
            s_bars.Controls.Clear();
            foreach (CommandBar b in exp.CommandBars)
                if (b.Visible && b.Controls.Count > 0) { var ts = new ToolStrip(); AddControls(ts.Items, b.Controls); s_bars.Join(ts); }
        }
        string tree = Names(s_app.GetNamespace("MAPI").Folders);
        if (tree != s_treeShown) { s_treeShown = tree; s_folders.Nodes.Clear(); AddFolders(s_folders.Nodes, s_app.GetNamespace("MAPI").Folders); s_folders.ExpandAll(); }
        Outlook9.MAPIFolder f = exp.CurrentFolder;
        string view = f == null ? "" : f.EntryID + f.WebViewOn + f.WebViewURL + f.Items.Count;
        if (view == s_viewShown) return;
        s_viewShown = view;
        s_main.Text = exp.Caption;
        s_view.Controls.Clear();
        // Only the first clsid in the web-view page is read, and an instance of that class fills
        // the whole view; Outlook instead shows the page in a browser, which creates the page's
        // objects where the page places them.
        Match m = f.WebViewOn && f.WebViewURL != null ? Regex.Match(System.IO.File.ReadAllText(new Uri(f.WebViewURL).LocalPath), "classid=\"clsid:([^\"]+)\"") : Match.Empty;
        if (m.Success) { var ctl = (Control)Activator.CreateInstance(s_classes["{" + m.Groups[1].Value + "}"]); ctl.Dock = DockStyle.Fill; s_view.Controls.Add(ctl); return; }
        var list = new ListBox { Dock = DockStyle.Fill };
        foreach (object item in f.Items) list.Items.Add(item is Outlook9.ContactItem ? ((Outlook9.ContactItem)item).FullName + "  " + ((Outlook9.ContactItem)item).BusinessTelephoneNumber : item.ToString());
        s_view.Controls.Add(list);
    }

    static void AddControls(ToolStripItemCollection items, CommandBarControls ctrls)
    {
        foreach (CommandBarControl c in ctrls)
        {
            if (!c.Visible) continue;
            // Controls that are neither popups nor buttons appear only as labels, not as the
            // editable boxes Outlook draws.
            if (c is CommandBarPopup) { var dd = new ToolStripDropDownButton(c.Caption) { Enabled = c.Enabled }; AddControls(dd.DropDownItems, ((CommandBarPopup)c).Controls); items.Add(dd); }
            else if (c is CommandBarButton) { var b = (CommandBarButton)c; var tb = new ToolStripButton(b.Caption ?? b.Tag) { Enabled = b.Enabled, Checked = b.State == MsoButtonState.msoButtonDown }; if (b.Face != null) tb.Image = b.Face; tb.Click += (s, e) => b.Execute(); items.Add(tb); }
            else items.Add(new ToolStripLabel(c.Caption));
        }
    }

    static CommandBarControl Find(CommandBarControls ctrls, string tag)
    {
        foreach (CommandBarControl c in ctrls)
        {
            if (c.Tag == tag || c.Caption == tag) return c;
            CommandBarControl sub = c is CommandBarPopup ? Find(((CommandBarPopup)c).Controls, tag) : null;
            if (sub != null) return sub;
        }
        return null;
    }

    static void ReadCommands()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string cmd = line.Trim();
            s_main.Invoke(new MethodInvoker(() => { try { Run(cmd); } catch (Exception e) { Console.WriteLine("! " + e); } }));
        }
    }

    static void Run(string line)
    {
        int sp = line.IndexOf(' ');
        string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1);
        Outlook9.Explorer exp = s_app.ActiveExplorer();
        Outlook9.NameSpace mapi = s_app.GetNamespace("MAPI");
        switch (cmd)
        {
            case "click":
                foreach (CommandBar b in exp.CommandBars)
                {
                    var c = Find(b.Controls, arg) as CommandBarButton;
                    if (c != null) { Console.WriteLine("clicked " + c.Caption + " (enabled " + c.Enabled + ")"); c.Execute(); return; }
                }
                Console.WriteLine("no control " + arg);
                break;
            case "open":
                foreach (Outlook9.ContactItem ci in mapi.GetDefaultFolder(Outlook9.OlDefaultFolders.olFolderContacts).Items)
                    if (ci.FullName == arg) { ci.Display(false); Console.WriteLine("inspector open on " + arg + "; inspectors " + s_app.Inspectors.Count); }
                break;
            case "newcontact":
                var doc = new System.Xml.XmlDocument();
                var el = doc.CreateElement("Contact");
                string[] parts = arg.Split(';');
                el.SetAttribute("FullName", parts[0]);
                if (parts.Length > 1) el.SetAttribute("BusinessPhone", parts[1]);
                doc.AppendChild(el);
                object helper = Activator.CreateInstance(s_classes["MinevelOutlookClient.ContactHelper"]);
                Console.WriteLine("CreateNewOutlookContact: " + helper.GetType().InvokeMember("CreateNewOutlookContact", BindingFlags.InvokeMethod, null, helper, new object[] { doc }));
                break;
            case "options":
                Outlook9.PropertyPages pages = s_app.ShowOptionsPages();
                var dlg = new Form { Text = "Options", Size = new Size(460, 500) };
                var tabs = new TabControl { Dock = DockStyle.Fill };
                foreach (var p in pages.Pages)
                {
                    var tab = new TabPage(p.Value);
                    var page = (Control)Activator.CreateInstance(s_classes[(string)p.Key]);
                    page.Dock = DockStyle.Fill; tab.Controls.Add(page); tabs.TabPages.Add(tab);
                    Console.WriteLine("options page '" + p.Value + "' = " + page.GetType().Name);
                }
                dlg.Controls.Add(tabs);
                dlg.Show();
                break;
            case "folder":
                foreach (TreeNode n in s_folders.Nodes) foreach (TreeNode c in n.Nodes) if (c.Text == arg) s_folders.SelectedNode = c;
                foreach (TreeNode n in s_folders.Nodes) if (n.Text == arg) s_folders.SelectedNode = n;
                break;
            case "bars":
                foreach (CommandBar b in exp.CommandBars) { Console.WriteLine("bar " + b.Name + (b.Visible ? "" : " (hidden)")); Dump(b.Controls, "  "); }
                break;
            case "closeinspectors":
                while (s_app.Inspectors.Count > 0) s_app.Inspectors.Item(1).CloseWindow();
                Console.WriteLine("inspectors closed");
                break;
            case "quit":
                s_main.Close();
                break;
        }
    }

    static void Dump(CommandBarControls ctrls, string indent)
    {
        foreach (CommandBarControl c in ctrls)
        {
            Console.WriteLine(indent + c.Caption + " [" + c.Tag + "]" + (c.Enabled ? "" : " disabled") + (c is CommandBarButton && ((CommandBarButton)c).State == MsoButtonState.msoButtonDown ? " (down)" : "") + (c.Parameter != null ? " -> " + c.Parameter : ""));
            if (c is CommandBarPopup) Dump(((CommandBarPopup)c).Controls, indent + "  ");
        }
    }

    static void Shutdown()
    {
        if (s_addIn == null) return;
        Array custom = new object[0];
        s_addIn.OnBeginShutdown(ref custom);
        s_addIn.OnDisconnection(Extensibility.ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
        s_addIn = null;
        Console.WriteLine("add-in shut down");
    }
}
