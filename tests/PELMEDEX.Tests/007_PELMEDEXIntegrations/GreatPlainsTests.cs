/*
 * Tests the GreatPlains call-control add-in against client pieces running in this process. Host
 * plays the accounting application: it records every script the add-in asks it to run, prefixed
 * with the current product name, and answers product-name token lookups by writing into the
 * handler's ProductName field. The tests then pump messages and poll Host.Saw until the expected
 * script shows up. The static constructor must finish first, because the tests need its isolated
 * data folder, server data copy, service locator, connection, prime form and remoting plug-in
 * before anything can dial or pop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.Integrations;
using PELMEDEX.Integrations.GreatPlains;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Desktop;
using Xunit;

namespace PELMEDEX.Tests.GreatPlains007
{
    /// <summary>The accounting application's side: the late-bound object it hands the add-in, running the add-in's script.</summary>
    public class Host
    {
        static readonly Dictionary<int, string> Products = new Dictionary<int, string> { { 0, "Microsoft Dynamics GP" }, { 4363, "Minevel Call Control" } };
        public readonly List<string> Scripts = new List<string>();
        public string Product = "";
        object m_Handler;
        public void SetParamHandler(object handler) { m_Handler = handler; }
        public string CurrentProduct { get { return Product; } set { Product = value; } }
        /// <summary>
        /// A script holding the product token is answered and never recorded; every other script is
        /// recorded and returns 0. SetParamHandler must already have been called with an object
        /// that has a public ProductName field, or the reflection lookup fails.
        /// </summary>
        public short ExecuteSanscript(string script, ref string error)
        {
            const string token = "Utility_SubstituteTokens(\"@PROD";
            int at = script.IndexOf(token);
            if (at >= 0) // OLE_SetProperty("ProductName", ...@PROD<n>@...): the product's name goes to the parameter handler
            {
                // The id runs from the end of the token to the next '@'. For "...@PROD4363@..."
                // the substring is "4363", which becomes "Minevel Call Control". Text that is not
                // a number makes int.Parse throw.
                int id = int.Parse(script.Substring(at + token.Length, script.IndexOf('@', at + token.Length) - at - token.Length));
                if (!Products.ContainsKey(id)) { error = "unknown product " + id; return 1; }
                m_Handler.GetType().GetField("ProductName").SetValue(m_Handler, Products[id]);
                return 0;
            }
            // Every access to Scripts takes the same lock, so Saw can read the list while the
            // add-in is adding to it.
            lock (Scripts) Scripts.Add(Product + ": " + script);
            return 0;
        }
        /// <summary>
        /// MoveToField answers 1 while SetDataValue and ExecuteSanscript answer 0. The add-in
        /// receives these values as the host's return codes.
        /// </summary>
        public short MoveToField(string field) { lock (Scripts) Scripts.Add(Product + ": move " + field); return 1; }
        public short SetDataValue(string field, string value) { lock (Scripts) Scripts.Add(Product + ": set " + field + " = " + value); return 0; }
        public bool Saw(string part) { lock (Scripts) return Scripts.Any(s => s.Contains(part)); }
    }

    /// <summary>
    /// Counts pops instead of showing anything, so a test can detect a pop as a rise in Pops.
    /// </summary>
    class PoppedPrime : PrimeForm { public int Pops; public override void Pop() { Pops++; } }

    /// <summary>The add-in against the client's pieces in this process (alice on the stand-in server, 034's remoting plug-in on localhost).</summary>
    [Collection("Trace")]
    public class GreatPlainsTests
    {
        /// <summary>
        /// Shared by every test in the class. The tests compare Pops with the value read just
        /// before acting, never with zero.
        /// </summary>
        static readonly PoppedPrime Prime;

        static GreatPlainsTests()
        {
            // Each run gets its own client data folder under the temp path, so files the client
            // writes there start empty.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "pelmedex-007-" + Guid.NewGuid().ToString("N")));
            // The shipped ServerData.xml is copied only when no earlier test class has set the
            // variable. That way every class in the process shares one editable data file.
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-007-" + Guid.NewGuid().ToString("N") + ".xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(PELMEDEX.IceLib.Server.StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
            // The locator is initialized only once per process, whichever test class gets here
            // first.
            if (ServiceLocator.Current == null) ServiceLocator.Initialize(new PELMEDEX.Tests.Desktop.Locator());
            PELMEDEX.Tests.Desktop.DesktopTests.Connect();
            Prime = new PoppedPrime();
            // Reading Handle creates the prime form's window on this thread, which is the thread
            // that later pumps messages in Until.
            Assert.NotEqual(IntPtr.Zero, Prime.Handle);
            var remoting = new PELMEDEX.Integrations.RemotingPlugin();
            remoting.Initialize();
            remoting.NewConn();
        }

        /// <summary>
        /// Polls up to 500 times, 20 ms apart, and pumps messages on each pass so work marshalled
        /// to this thread can run. It returns a fresh done(), so a condition that turns true on the
        /// last pass still counts.
        /// </summary>
        static bool Until(Func<bool> done) { for (int i = 0; i < 500 && !done(); i++) { Application.DoEvents(); Thread.Sleep(20); } return done(); }

        static Interaction Dial(string number)
        {
            Interaction call;
            // MakeCall must report success. The returned interaction is what tests later pass to
            // SetAttribute.
            Assert.True(ConnManager.Interactions.MakeCall(number, null, MakeCallParams.UserInitiated, out call));
            return call;
        }

        [Fact] // jobs 1, 2, 3, 6: the host attaches its callback; the licence is refused, which the host is shown; client commands and the current call's attributes still work
        public void HostAttachesIsToldNotLicensedRunsCommandsAndReadsCall()
        {
            var host = new Host();
            var control = new CallControl();
            control.RegisterCallback(host);
            Assert.True(Until(() => host.Saw("COMMAND_PROP_DISPLAY_NAME, \"Not licensed\"")));
            Assert.True(host.Saw("Minevel Call Control: disable command PELMEDEX_Login_Info of form Command_PELMEDEX"));

            // Pops is read before acting because earlier tests may already have raised it.
            int pops = Prime.Pops;
            control.PerformAction(CallControlBase.CommandPopClient);
            Assert.True(Until(() => Prime.Pops == pops + 1));

            // A random number keeps this call's remote number apart from calls placed by other
            // tests on the same connection.
            string number = "555" + new Random().Next(1000, 9999);
            Dial(number);
            Assert.True(Until(() => control.QueryCurrentCallAttribute("Eic_RemoteTn") == number));
        }

        [Fact] // jobs 4, 5 (from behind the licence): the licensed handler mirrors the caller into the host and pops the card list an interaction names
        public void LicensedHandlerMirrorsCallerAndPopsCardList()
        {
            var host = new Host();
            // The implementation type is looked up by name and created with nonPublic set to true.
            // This lets the test bypass the licence check that CallControl applies.
            Type implType = typeof(CallControl).Assembly.GetType("PELMEDEX.Integrations.GreatPlains.GreatPlainsCallControlImpl");
            var impl = (ICallControlImpl)Activator.CreateInstance(implType, true);
            implType.GetMethod("RegisterCallback").Invoke(impl, new object[] { host });
            using (var control = new CallControlBase(impl))
            {
                Assert.True(Until(() => control.CurrentlyConnected));
                Assert.True(Until(() => host.Saw("enable command PELMEDEX_Login_Info")));
                string number = "555" + new Random().Next(1000, 9999);
                Interaction call = Dial(number);
                Assert.True(Until(() => host.Saw("call PELMEDEX_SetCallerID, \"" + number)));
                // The card list and the find text are set before Eic_PopApplication, and the
                // scripts are awaited only after all three are set.
                ConnManager.Interactions.SetAttribute(call, "Eic_GreatPlainsCardList", "RM_Customer_Maintenance");
                ConnManager.Interactions.SetAttribute(call, "Eic_GreatPlainsListFindText", "Dan Doe");
                ConnManager.Interactions.SetAttribute(call, "Eic_PopApplication", "GreatPlains");
                Assert.True(Until(() => host.Saw("Microsoft Dynamics GP: 'Find Text' of window 'CardList' of form 'syCardList' = \"Dan Doe\";")));
                Assert.True(host.Saw("call OpenList of form 'syCardList', resourceid(form 'RM_Customer_Maintenance'), 0;"));
            }
        }

        [Fact] // job 7: the client's assemblies resolve by simple name when the add-in runs in the host's process
        public void ResolverFindsClientAssemblies()
        {
            MethodInfo resolve = typeof(CallControl).Assembly.GetType("PELMEDEX.Integrations.RemoteAssemblyResolver").GetMethod("ResolveAssemblyHandler");
            // The requested name carries a version number, yet the test expects the already-loaded
            // ClientLib assembly back, so the resolver must match on the simple name. The sender
            // is passed as null.
            var found = (Assembly)resolve.Invoke(null, new object[] { null, new ResolveEventArgs("PELMEDEX.ThinClient.ClientLib, Version=1.2.3.4") });
            Assert.Same(typeof(PELMEDEX.ThinClient.ClientLib.Session).Assembly, found);
        }
    }
}
