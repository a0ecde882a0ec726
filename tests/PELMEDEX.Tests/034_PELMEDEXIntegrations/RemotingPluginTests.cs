using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.IceLib.Server;
using PELMEDEX.Integrations;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Plugins;
using Xunit;

namespace PELMEDEX.Tests.RemotingPlugin
{
    /// <summary>The main window as the remote session sees it: counts the times it is brought forward.</summary>
    class PopPrime : PrimeForm { public int Pops; public override void Pop() { Pops++; } }

    /// <summary>A remote queue watcher, as an integration's process has one.</summary>
    class Watcher : MarshalByRefObject, IRemoteQueueWatchEvents
    {
        public readonly List<string> Added = new List<string>();
        public int Buttons = -1;
        public bool Gone;   // its process has ended: under Mono the call then throws RemotingException
        public void OnInteractionAdded(Interaction i, string q, string[] a, InteractionDetails d) { lock (Added) Added.Add(d.Name + "/" + d.ObjectType + "/" + d.State); if (Gone) throw new RemotingException("Connection refused"); }
        public void OnInteractionModified(Interaction i, string q, string[] a, InteractionDetails d) { }
        public void OnInteractionRemoved(Interaction i, string q) { }
        public void OnConferenceItemAdded(Interaction i, string q, Interaction c, int id, InteractionDetails d) { }
        public void OnConferenceItemModified(Interaction i, string q, Interaction c, int id, string[] a, InteractionDetails d) { }
        public void OnConferenceItemRemoved(Interaction i, string q, Interaction c, int id, InteractionDetails d) { }
        public void OnQueueLostRights(string q) { }
        public void OnQueueVisibilityChange(int buttons) { Buttons = buttons; }
    }

    [Collection("Trace")]
    public class RemotingPluginTests
    {
        static readonly PopPrime Prime;
        static readonly APluginTransition Started;

        static RemotingPluginTests()
        {
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-remoting-" + Guid.NewGuid().ToString("N") + ".xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
            if (ServiceLocator.Current == null) ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator());
            Prime = new PopPrime();
            Assert.NotEqual(IntPtr.Zero, Prime.Handle);   // the main window's handle, as the client has it: the remote calls are marshalled to it
            PELMEDEX.Tests.Desktop.DesktopTests.Connect();
            PluginManager.Instance().LoadPlugins();
            Started = PluginManager.Instance().GetObjectsByType(typeof(APluginTransition)).OfType<APluginTransition>().Single(o => o.GetType().Namespace == "PELMEDEX.Integrations");
            Started.Initialize();
            ((IConnManagerCallback)Started).NewConn();   // the client's connection, as the connection manager reports it
        }

        static bool Until(Func<bool> done) { for (int i = 0; i < 400 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); } return done(); }

        static TcpChannel Channel { get { return (TcpChannel)ChannelServices.GetChannel("thinclientremotingplugin"); } }

        /// <summary>The remote session, as a subscriber of the session events gets it (job 2), with the client session's URL.</summary>
        static IRemoteSession Subscribe(out string sessionUrl)
        {
            string remote = null, session = null;
            var events = new RemoteSessionEvents();
            string mine = Channel.GetUrlsForUri("ThinClient")[0];   // (a client running beside the tests answers too)
            events.NewConn += (r, s) => { if (r == mine) { remote = r; session = s; } };
            using (new EventMonitor(Channel, events, typeof(RemoteSessionEvents), "test"))
                Assert.True(Until(() => remote != null));   // the client sends the new subscriber the connection at once
            sessionUrl = session;
            return (IRemoteSession)Activator.GetObject(typeof(IRemoteSession), remote);
        }

        static IRemoteSession Session { get { string s; return Subscribe(out s); } }

        static T Shown<T>() where T : Form { T f = null; Until(() => (f = Application.OpenForms.OfType<T>().LastOrDefault()) != null); return f; }

        static long Call(string name)
        {
            return StandInServer.Instance.CreateInteraction(InteractionKind.Call, "User:alice", new Dictionary<string, string> { { "Eic_RemoteName", name } }).Id;
        }

        [Fact] // job 1: the plug-in's start opens the remoting channel on localhost and marshals the remote session
        public void StartOpensLocalhostChannelWithRemoteSession()
        {
            string url = Channel.GetUrlsForUri("ThinClient")[0];
            Assert.StartsWith("tcp://localhost:", url);
            Assert.IsAssignableFrom<IRemoteSession>(RemotingServices.Connect(typeof(IRemoteSession), url));
            var listeners = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Where(e => e.Port == new Uri(url).Port).ToList();
            Assert.NotEmpty(listeners);
            Assert.All(listeners, e => Assert.True(System.Net.IPAddress.IsLoopback(e.Address)));   // it listens for this computer only
        }

        [Fact] // job 2: a subscriber of the session events is sent the remote session and the client's ClientLib session
        public void SubscriberIsSentRemoteAndClientSession()
        {
            string sessionUrl;
            Assert.NotNull(Subscribe(out sessionUrl));
            var session = (PELMEDEX.ThinClient.ClientLib.Session)Activator.GetObject(typeof(PELMEDEX.ThinClient.ClientLib.Session), sessionUrl);
            Assert.Equal("alice", session.UserId);
        }

        [Fact] // job 3: PopClient brings the main window forward
        public void PopClientBringsMainWindowForward()
        {
            int before = Prime.Pops;
            Session.PopClient();
            Assert.True(Until(() => Prime.Pops == before + 1));
        }

        [Fact] // job 4: Transfer opens the transfer dialog for the interaction
        public void TransferOpensDialogForInteraction()
        {
            long id = Call("Hal Hill");
            Session.Transfer(id);
            using (var form = Shown<PELMEDEX.ThinClient.Interactions.TransferForm>())
            {
                Assert.True(form.TopMost);
                Assert.Contains(form.Controls.Cast<Control>().SelectMany(All), c => c.Text == "Hal Hill");
            }
        }

        static IEnumerable<Control> All(Control c) { return new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(All)); }

        [Fact] // job 5: ShowDialpad shows the dial pad on top
        public void ShowDialpadShowsDialPad()
        {
            Session.ShowDialpad();
            var pad = Shown<PELMEDEX.ThinClient.Interactions.DialPad>();
            Assert.True(pad.Visible && pad.TopMost);
            pad.Close();
        }

        [Fact] // job 6: RequestHelp opens the help request form for the interaction
        public void RequestHelpOpensFormForInteraction()
        {
            long id = Call("Ida Ink");
            Session.RequestHelp(id);
            using (var form = Shown<PELMEDEX.ThinClient.Interactions.RequestHelp>()) Assert.True(form.Visible);
        }

        [Fact] // job 7: ChangeStatus opens the set-status dialog of the logged-on user
        public void ChangeStatusOpensSetStatusDialog()
        {
            Session.ChangeStatus();
            using (var form = Shown<PELMEDEX.ThinClient.Status.SetStatusForm>())
            {
                Assert.True(form.TopMost);
                Assert.Contains(form.Controls.Cast<Control>().SelectMany(All), c => c.Text.Contains("alice") || c.Text.Contains("Alice"));
            }
        }

        [Fact] // job 8: a remote watcher of a queue gets its interactions, new ones, and the buttons alice may use
        public void QueueWatchForwardsInteractionsAndButtons()
        {
            var session = Session;
            var watcher = new Watcher();
            session.QueueStartWatch(watcher, "Workgroup Queue:Sales", new[] { "Eic_RemoteName" });
            Func<string, bool> added = s => { lock (watcher.Added) return watcher.Added.Contains(s); };   // (events come on the server's threads)
            Assert.True(Until(() => added("Dan Doe/Call/O")));
            Assert.Equal(0x1fbe, watcher.Buttons);  // all but coach (ServerData.xml)
            StandInServer.Instance.CreateInteraction(InteractionKind.Call, "Workgroup:Sales", new Dictionary<string, string> { { "Eic_RemoteName", "Jo Jones" } });
            Assert.True(Until(() => added("Jo Jones/Call/O")));
            watcher.Gone = true;   // a watcher that is gone is dropped at its first failed call
            StandInServer.Instance.CreateInteraction(InteractionKind.Call, "Workgroup:Sales", new Dictionary<string, string> { { "Eic_RemoteName", "Al Gone" } });
            Assert.True(Until(() => added("Al Gone/Call/O")));
            StandInServer.Instance.CreateInteraction(InteractionKind.Call, "Workgroup:Sales", new Dictionary<string, string> { { "Eic_RemoteName", "Bo Gone" } });
            Thread.Sleep(1000);
            Assert.False(added("Bo Gone/Call/O"));
            session.QueueStopWatch(watcher, "Workgroup Queue:Sales");
        }

        [Fact] // job 9: server parameters are read through the remote session
        public void ServerParametersAreRead()
        {
            string value;
            Assert.True(Session.GetServerParameter("ClientPageSuspendDelay", out value));
            Assert.Equal("30", value);
            Assert.False(Session.GetServerParameter("No Such Parameter", out value));
        }
    }
}
