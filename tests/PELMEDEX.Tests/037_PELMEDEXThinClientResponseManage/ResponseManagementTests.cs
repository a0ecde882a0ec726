/*
 * Tests response management against a server session logged on as the test user. Target records
 * the responses inserted into it. Ui hands out a UI context built on a WinForms synchronisation
 * context ahead of the desktop locator. Each test instance installs a locator, connects once per
 * process, loads the responses and fills a fresh tree inside a hidden form; Dispose destroys that
 * form and restores the previous locator. The window tests use the singleton
 * ResponseManagementForm instead, and some of them rewrite the server data file to check that
 * additions are followed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.IceLib.People.ResponseManagement;
using PELMEDEX.IceLib.Server;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.ResponseManagement;
using Xunit;

namespace PELMEDEX.Tests.ResponseManagement
{
    /// <summary>A chat or e-mail window that takes responses.</summary>
    class Target : IResponseItemTarget
    {
        /// <summary>
        /// Public so that tests can read back, in order, every item inserted.
        /// </summary>
        public List<ResponseItem> Inserted = new List<ResponseItem>();
        public string ShortName { get { return "Chat"; } }
        public string Description { get { return "Chat with Dan"; } }
        public Image SmallImage { get { return null; } }
        public void InsertResponse(ResponseItem item) { Inserted.Add(item); }
    }

    /// <summary>The client's services, with the UI context of the core module (023) on this thread.</summary>
    class Ui : IServiceLocator
    {
        readonly IServiceLocator _inner = new Desktop.Locator();
        readonly object _ui = new PELMEDEX.ThinClient.Services.UserInterfaceContext(new WindowsFormsSynchronizationContext());
        /// <summary>
        /// Only a request for the UI context's type is answered from _ui; every other service, and
        /// every overload whatever its key or arguments, goes to the desktop locator.
        /// </summary>
        public TService GetInstance<TService>() { return _ui is TService ? (TService)_ui : _inner.GetInstance<TService>(); }
        public TService GetInstance<TService>(System.Collections.IDictionary a) { return GetInstance<TService>(); }
        public TService GetInstance<TService>(string key) { return GetInstance<TService>(); }
        public TService GetInstance<TService>(string key, System.Collections.IDictionary a) { return GetInstance<TService>(); }
        /// <summary>
        /// GetService bypasses _ui entirely.
        /// </summary>
        public object GetService(Type t) { return _inner.GetService(t); }
    }

    /// <summary>Runs 037 as the main client does: alice logged on to the stand-in server, whose data file has a response library.</summary>
    [Collection("Trace")]
    public class ResponseManagementTests : IDisposable
    {
        /// <summary>
        /// Captured when the instance is built and restored in Dispose, so a test that swaps in Ui
        /// leaves no trace for later tests.
        /// </summary>
        readonly IServiceLocator _before = ServiceLocator.Current;
        readonly ResponseTreeView _tree = new ResponseTreeView();
        readonly ResponseManager _manager;

        static ResponseManagementTests()
        {
            // An existing variable is reused, so every class in the process shares one data file;
            // otherwise a copy keeps the shipped file unchanged.
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-responses-" + Guid.NewGuid().ToString("N") + ".xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
        }

        /// <summary>The tree as the window fills it.</summary>
        public ResponseManagementTests()
        {
            ServiceLocator.Initialize(new Desktop.Locator());
            // The session is connected only once per process; later instances reuse it.
            if (!ConnManager.Up)
            {
                var doc = ConnManager.DocSettings;
                doc.WindowsLoginAuthentication = false; doc.Host = "localhost"; doc.Username = "alice"; doc.Password = "alice"; doc.Workstation = "Station1";
                Assert.Equal("", ConnManager.Connect(ConnManagerConnectOptions.Quiet));
            }
            _manager = new ResponseManager(PELMEDEX.IceLib.People.PeopleManager.GetInstance(ConnManager.IceLibSession));
            // Responses must be loaded before the tree is filled, and the root nodes must be
            // created before any document is added.
            _manager.GetAvailableResponses();
            _tree.InitializeNodes();
            _tree.AddOrUpdateUserDocument(_manager.UserDocument);
            foreach (var d in _manager.ServerDocuments) _tree.AddOrUpdateServerDocument(d);
            foreach (var i in _manager.InteractionMessages) _tree.AddOrUpdateInteractionMessage(i);
            _tree.ShowHideInteractionsNode(true);
            // Reading Handle creates the form's and the tree's window handles without showing the
            // form; the string itself is discarded.
            new Form { Controls = { _tree } }.Handle.ToString();
        }

        /// <summary>
        /// FindForm returns the hosting form created in the constructor, whose disposal takes the
        /// tree with it.
        /// </summary>
        public void Dispose() { _tree.FindForm().Dispose(); ServiceLocator.Initialize(_before); }

        /// <summary>
        /// Flattens depth-first, each node before its children, so Node returns the earliest match
        /// when texts repeat.
        /// </summary>
        static IEnumerable<TreeNode> All(TreeNodeCollection n) { return n.Cast<TreeNode>().SelectMany(x => new[] { x }.Concat(All(x.Nodes))); }
        TreeNode Node(string text) { return All(_tree.Nodes).FirstOrDefault(n => n.Text == text); }
        /// <summary>
        /// Reads the node's Tag on every access and throws if no node is named "Hello".
        /// </summary>
        ResponseItem Hello { get { return (ResponseItem)Node("Hello").Tag; } }
        static IEnumerable<Control> Controls(Control c) { return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Controls(x))); }

        [Fact] // job 1: the tree shows the server's libraries with their folders and the interaction's responses
        public void TreeShowsLibraries()
        {
            Assert.Equal("Greetings", Node("Hello").Parent.Text);
            Assert.Equal("Company Responses", Node("Greetings").Parent.Text);
            Assert.NotNull(Node("Please hold"));
        }

        [Fact] // job 4: pinning marks a response as a favourite until unpinned
        public void PinAndUnpin()
        {
            ResponseManagementSettings.Pin(Hello);
            Assert.True(ResponseManagementSettings.IsPinned(Hello));
            ResponseManagementSettings.UnPin(Hello);
            Assert.False(ResponseManagementSettings.IsPinned(Hello));
        }

        [Fact] // job 5: the expanded state of a node is kept by its hash until collapsed
        public void ExpandedState()
        {
            string hash = Hello.ComputeItemHash();
            ResponseManagementSettings.SetExpanded(hash);
            // Saving between setting and reading shows that the expanded state survives a save.
            ResponseManagementSettings.SaveSettings();
            Assert.True(ResponseManagementSettings.IsExpanded(hash));
            ResponseManagementSettings.SetCollapsed(hash);
            Assert.False(ResponseManagementSettings.IsExpanded(hash));
        }

        [Fact] // job 6: the viewer shows the response's text
        public void PreviewShowsText()
        {
            var viewer = new ResponseViewer();
            viewer.ResponseItem = Hello;
            Assert.Contains(Controls(viewer), c => c is TextBox && c.Text == "Hello, how can I help you today?");
        }

        [Fact] // job 7: find in tree selects the item's node
        public void FindInTree()
        {
            _tree.SelectedNode = Node("Please hold");
            _tree.FindAndShowResponseItem(Hello);
            Assert.Same(Hello, _tree.SelectedNode.Tag);
            // A second load yields a different object for the same response. The assertion below
            // shows that the search matches by content, selecting the tree's own item.
            var reloaded = new ResponseManager(PELMEDEX.IceLib.People.PeopleManager.GetInstance(ConnManager.IceLibSession)); // the same response from a second load of its document (as a pinned item is)
            reloaded.GetAvailableResponses();
            _tree.SelectedNode = Node("Please hold");
            _tree.FindAndShowResponseItem(reloaded.ServerDocuments.SelectMany(d => d.ResponseNodes).SelectMany(n => n.ResponseItems).First(i => i.Name == "Hello"));
            Assert.Same(Hello, _tree.SelectedNode.Tag);
        }

        [Fact] // job 8: the item map finds server responses by their hash
        public void ItemMapFindsByHash()
        {
            // Keys are lower-case hashes, and an unknown key gives null rather than an exception.
            Assert.Equal("Hello", ResponseItemMap.Instance[Hello.ComputeItemHash().ToLowerInvariant()].Name);
            Assert.Null(ResponseItemMap.Instance["none"]);
        }

        [Fact] // job 8: the item map, first used while connected, reports a response the administrator adds to the server's library
        public void ItemMapFollowsServerChanges()
        {
            var changed = new List<string>();
            // The list is locked because the change event may be raised on another thread while
            // Until reads it.
            EventHandler<ResponseItemChangedEventArgs> record = (o, e) => { lock (changed) changed.AddRange(e.ResponseItems.Select(i => i.Name)); };
            ResponseItemMap.Instance.ResponseItemChanged += record;
            try
            {
                string file = StandInServer.Instance.DataFile;
                // The new item is inserted right after the existing "Goodbye!" item. If that text
                // is missing, nothing changes and the wait fails. The edit stays in the shared
                // data file, so later tests see it too.
                File.WriteAllText(file, File.ReadAllText(file).Replace("Goodbye!\" />", "Goodbye!\" /><Item type=\"Message\" name=\"Welcome\" value=\"Welcome back!\" />"));
                Assert.True(Until(() => { lock (changed) return changed.Contains("Welcome"); }));
            }
            finally { ResponseItemMap.Instance.ResponseItemChanged -= record; }
        }
        /// <summary>
        /// Polls up to 200 times at 25 ms, pumping messages between polls, and returns one last
        /// check.
        /// </summary>
        static bool Until(Func<bool> done) { for (int i = 0; i < 200 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); } return done(); }
        /// <summary>
        /// Returns c itself if it is a T; otherwise it searches the children depth-first and
        /// returns the first match.
        /// </summary>
        static T Find<T>(Control c) where T : Control { return c as T ?? c.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(x => x != null); }
        static TreeNode In(ResponseTreeView t, string text) { return All(t.Nodes).FirstOrDefault(n => n.Text == text); }
        static void Call(Form f, string method, params object[] args) { f.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, args); }

        [Fact] // jobs 1, 2, 9: the interaction window's action opens the library window; "Insert into" puts the selected response into the window
        public void WindowInsertsIntoTarget()
        {
            var target = new Target();
            var form = ResponseManagementForm.Instance;
            // The UI locator is installed after the singleton is fetched and before the action
            // runs; Dispose puts the previous locator back.
            ServiceLocator.Initialize(new Ui());
            new ResponseManagementAction { ResponseItemTarget = target }.PerformAction();
            var tree = Find<ResponseTreeView>(form);
            Assert.True(Until(() => form.Visible));
            Assert.True(Until(() => In(tree, "Hello") != null));
            // The target is registered before the node is selected; the split button then names it
            // by its ShortName.
            form.Register(target);
            tree.SelectedNode = In(tree, "Hello");
            var button = Find<PELMEDEX.ThinClient.Common.SplitButton>(form);
            Assert.Contains("Chat", button.Text);
            // Calls the private click handler directly, without a real click.
            Call(form, "InsertIntoTargetClicked", button, EventArgs.Empty);
            form.Unregister(target);
            form.Hide();
            Assert.Equal("Hello, how can I help you today?", target.Inserted.Single().Value);
        }

        [Fact] // job 3: a personal response added in the window is saved on the server
        public void PersonalResponseSaved()
        {
            var form = ResponseManagementForm.Instance;
            form.ActivateForm(null);
            var tree = Find<ResponseTreeView>(form);
            Assert.True(Until(() => All(tree.Nodes).Any(n => n.Tag is EditableResponseDocument)));
            // A GUID in the name means the saved file cannot match an item from an earlier run.
            var item = new EditableResponseItem(ResponseItemType.Message, "Mine " + Guid.NewGuid().ToString("N"), "my text");
            ((EditableResponseDocument)All(tree.Nodes).First(n => n.Tag is EditableResponseDocument).Tag).AddResponseItem(item);
            // Calling the change handler directly starts the save; the wait below treats a read
            // that fails, for example while the file is not there yet, as not saved.
            Call(form, "OnUserDocumentChanged", this, EventArgs.Empty);
            form.Hide();
            Assert.True(Until(() => { try { return Encoding.UTF8.GetString(StandInServer.Instance.GetFile("alice", "Responses.xml")).Contains(item.Name); } catch (Exception) { return false; } }));
        }
        [Fact] // job 8: a response the administrator adds to the server's library appears in the open window
        public void WindowFollowsServerChanges()
        {
            var form = ResponseManagementForm.Instance;
            form.ActivateForm(null);
            var tree = Find<ResponseTreeView>(form);
            Assert.True(Until(() => In(tree, "Hello") != null));
            string file = StandInServer.Instance.DataFile;
            // Same insertion as in the item-map test, with another name; the new item must appear
            // in the open window's tree under the same folder.
            File.WriteAllText(file, File.ReadAllText(file).Replace("Goodbye!\" />", "Goodbye!\" /><Item type=\"Message\" name=\"Thanks\" value=\"Thanks!\" />"));
            Assert.True(Until(() => In(tree, "Thanks") != null));
            form.Hide();
            Assert.Equal("Greetings", In(tree, "Thanks").Parent.Text);
        }
    }
}
