using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using PELMEDEX.IceLib.Server;
using PELMEDEX.Integrations.Plugin.TAPIProvider;
using PELMEDEX.Integrations.TAPI;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Plugins;
using Xunit;

namespace PELMEDEX.Tests.TapiProvider
{
    /// <summary>A socket listener of the generic server that answers each line with its upper case.</summary>
    public class UpperListener : ITCPListener
    {
        public static int Stopped;
        Socket _socket;
        Thread _thread;
        public void Connect(Socket s) { _socket = s; }
        public void Start()
        {
            _thread = new Thread(() =>
            {
                var b = new byte[64];
                try { for (int n; (n = _socket.Receive(b)) > 0; ) _socket.Send(Encoding.ASCII.GetBytes(Encoding.ASCII.GetString(b, 0, n).ToUpperInvariant())); }
                catch (SocketException) { }
            });
            _thread.Start();
        }
        public void Stop() { Interlocked.Increment(ref Stopped); _socket.Close(); }
        public bool IsMarkedForDeletion() { return false; }
        public int Port { get { return 0; } }
    }

    [ComImport, Guid("00000010-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IRot { void Register(); void Revoke(); void IsRunning(); void GetObject(); void NoteChangeTime(); void GetTimeOfLastChange(); void EnumRunning(out IEnumMon e); }

    [ComImport, Guid("00000102-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IEnumMon { [PreserveSig] int Next(int count, out IMoniker moniker, IntPtr fetched); }

    /// <summary>The TAPI service provider's end of the local socket: length-prefixed UTF-16 "cmd^arg" messages.</summary>
    class Provider : IDisposable
    {
        readonly TcpClient _client;
        public Provider(int port) { _client = new TcpClient("localhost", port); _client.ReceiveTimeout = 5000; }
        public void Send(string m)
        {
            byte[] body = Encoding.Unicode.GetBytes(m);
            _client.GetStream().Write(BitConverter.GetBytes(body.Length).Concat(body).ToArray(), 0, body.Length + 4);
        }
        /// <summary>Writes the message in three pieces with pauses, as a stream may deliver it.</summary>
        public void SendInPieces(string m)
        {
            byte[] b = BitConverter.GetBytes(Encoding.Unicode.GetByteCount(m)).Concat(Encoding.Unicode.GetBytes(m)).ToArray();
            foreach (int[] piece in new[] { new[] { 0, 2 }, new[] { 2, 6 }, new[] { 8, b.Length - 8 } })
            {
                _client.GetStream().Write(b, piece[0], piece[1]);
                _client.GetStream().Flush();
                Thread.Sleep(200);
            }
        }
        public string Receive()
        {
            byte[] len = Read(4);
            return Encoding.Unicode.GetString(Read(BitConverter.ToInt32(len, 0)));
        }
        byte[] Read(int n)
        {
            var b = new byte[n];
            for (int got = 0; got < n; ) { int r = _client.GetStream().Read(b, got, n - got); if (r <= 0) throw new IOException("closed"); got += r; }
            return b;
        }
        public void Dispose() { _client.Close(); }
    }

    [Collection("Trace")]
    public class TapiProviderTests
    {
        static TapiProviderTests()
        {
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-tapi-" + Guid.NewGuid().ToString("N") + ".xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
            if (ServiceLocator.Current == null) ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator());
            PELMEDEX.Tests.Desktop.DesktopTests.Connect();
            MonitoredQueuesEvents.Instance.ToString(); // the client's watch of alice's queue, as the main form starts it
            PluginManager.Instance().LoadPlugins();
        }

        static T Plugin<T>() where T : class
        {
            return PluginManager.Instance().GetObjectsByType(typeof(T)).OfType<T>().Single(o => o.GetType().Namespace == "PELMEDEX.Integrations.Plugin.TAPIProvider");
        }

        static int Port(TAPIMain main)
        {
            var server = (TCPServer)typeof(TAPIMain).GetField("m_server", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
            return server == null ? 0 : server.GetPort();
        }

        static bool Until(Func<bool> done) { for (int i = 0; i < 200 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); } return done(); }

        const string Key = @"SOFTWARE\Interactive Intelligence\InteractionClient";

        [Fact] // job 1: the plug-in's start opens the bridge on a local port, its shutdown closes it
        public void StartOpensBridgeAndShutdownClosesIt()
        {
            var main = (TAPIMain)Plugin<APluginTransition>();
            main.Initialize();
            int port = Port(main);
            Assert.NotEqual(0, port);
            using (new TcpClient("localhost", port)) { }
            main.Shutdown();
            Assert.Throws<SocketException>(() => new TcpClient("localhost", port));
        }

        [Fact] // jobs 2 and 3: a dial request places the call, its state changes are pushed back, hanging up disconnects it
        public void DialRequestPlacesCallAndReportsItsStates()
        {
            var main = (TAPIMain)Plugin<APluginTransition>();
            main.Initialize();
            try
            {
                using (var tsp = new Provider(Port(main)))
                {
                    tsp.Send("Trace^60^lineMakeCall");   // traced, no reply
                    tsp.Send("MakeCall^5550177");
                    // state messages come from the queue-event thread: the new call's "C" may come before the reply
                    string reply;
                    while ((reply = tsp.Receive()).StartsWith("State^")) { }
                    Assert.StartsWith("MakeCall^", reply);
                    long id = long.Parse(reply.Split('^')[1]);
                    Assert.Equal("5550177", StandInServer.Instance.Find(id).Attributes["Eic_RemoteAddress"]);
                    StandInServer.Instance.Pickup(id, "alice");
                    Assert.Equal("State^C", tsp.Receive());   // (sent again for each change of the connected call)
                    tsp.Send("EndCall");
                    // the listener stops following the call once EndCall succeeds: "State^I" comes only if its event is first
                    while ((reply = tsp.Receive()).StartsWith("State^")) { }
                    Assert.Equal("EndCall^1", reply);
                    Assert.Equal("I", StandInServer.Instance.Find(id).State);
                }
            }
            finally { main.Shutdown(); }
        }

        [Fact] // job 2: a request that arrives in pieces is read whole and answered, and the next one still is
        public void RequestArrivingInPiecesIsAnswered()
        {
            var main = (TAPIMain)Plugin<APluginTransition>();
            main.Initialize();
            try
            {
                using (var tsp = new Provider(Port(main)))
                {
                    tsp.SendInPieces("EndCall");   // no call placed through this connection: "EndCall^0"
                    Assert.Equal("EndCall^0", tsp.Receive());
                    tsp.Send("EndCall");
                    Assert.Equal("EndCall^0", tsp.Receive());
                }
            }
            finally { main.Shutdown(); }
        }

        [Fact] // job 4: install and uninstall run the assembly's installers; the installed state is the provider id in HKLM
        public void InstallRunsInstallersAndInstalledStateIsReadFromRegistry()
        {
            int id = 0; bool error = false;
            TAPIMain.InstallTSP();   // the assembly has no installer that registers the provider: nothing changes
            Assert.False(TSPInstaller.IsInstalled(ref id, ref error));
            TAPIMain.UninstallTSP();
            using (var key = Registry.LocalMachine.CreateSubKey(Key)) key.SetValue("TAPILineProvider", 7);
            try { Assert.True(TSPInstaller.IsInstalled(ref id, ref error)); Assert.Equal(7, id); }
            finally { using (var key = Registry.LocalMachine.CreateSubKey(Key)) key.DeleteValue("TAPILineProvider"); }
            Assert.False(TSPInstaller.IsInstalled(ref id, ref error));
            Assert.False(error);
        }

        [Fact] // job 5: the settings page is registered with its icons and shows whether the provider is installed
        public void SettingsPageShowsProviderState()
        {
            Type t = typeof(ConfigPlugIn).Assembly.GetType("PELMEDEX.ThinClient.Config.DataHelper.RegistrationManager");
            var cfg = (ISettingConfiguration2)Activator.CreateInstance(t, BindingFlags.Public | BindingFlags.Instance, null, new object[] { false }, null);
            Plugin<ConfigPlugIn>().RegisterPages(cfg);
            Func<TAPIPage, string> state = p => ((Label)typeof(TAPIPage).GetField("InstallationState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p)).Text;
            using (var page = new TAPIPage()) Assert.Equal("The TAPI provider is not installed.", state(page));
            using (var key = Registry.LocalMachine.CreateSubKey(Key)) key.SetValue("TAPILineProvider", 3);
            try { using (var page = new TAPIPage()) Assert.Equal("The TAPI provider is installed (provider ID 3).", state(page)); }
            finally { using (var key = Registry.LocalMachine.CreateSubKey(Key)) key.DeleteValue("TAPILineProvider"); }
        }

        [Fact] // job 6: the generic socket server hands each accepted connection to a new listener and stops them all
        public void SocketServerServesEachConnectionWithItsListener()
        {
            var server = new TCPServer(typeof(UpperListener));
            server.StartServer();
            int stopped = UpperListener.Stopped;
            using (var a = new TcpClient("localhost", server.GetPort()))
            using (var b = new TcpClient("localhost", server.GetPort()))
            {
                foreach (var c in new[] { a, b })
                {
                    c.GetStream().Write(Encoding.ASCII.GetBytes("dial"), 0, 4);
                    var buf = new byte[4];
                    Assert.Equal(4, c.GetStream().Read(buf, 0, 4));
                    Assert.Equal("DIAL", Encoding.ASCII.GetString(buf));
                }
                server.StopServer();
                Assert.Equal(stopped + 2, UpperListener.Stopped);
            }
            Assert.Throws<ArgumentException>(() => new TCPServer(typeof(string)));
        }

        [DllImport("ole32.dll")]
        static extern int GetRunningObjectTable(uint reserved, out IRot rot);

        /// <summary>The display names in the Running Object Table, as the provider reads them.</summary>
        static string[] Rot()
        {
            IRot rot; IEnumMon e; IMoniker m; string name;
            GetRunningObjectTable(0, out rot);
            rot.EnumRunning(out e);
            var names = new System.Collections.Generic.List<string>();
            while (e.Next(1, out m, IntPtr.Zero) == 0) { m.GetDisplayName(null, null, out name); names.Add(name); }
            return names.ToArray();
        }

        [Fact] // job 7: the started bridge is found in the ROT under its port and the client's session, until shutdown
        public void BridgeIsRegisteredInTheRotWithPortAndSession()
        {
            var main = (TAPIMain)Plugin<APluginTransition>();
            main.Initialize();
            string name = "!PELMEDEX TAPI SP.1:" + Port(main) + ":" + System.Diagnostics.Process.GetCurrentProcess().SessionId;
            Assert.Contains(name, Rot());
            main.Shutdown();
            Assert.DoesNotContain(name, Rot());
        }
    }
}
