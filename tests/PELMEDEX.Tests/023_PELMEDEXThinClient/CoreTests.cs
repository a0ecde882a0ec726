/*
 * Exercises the client core's composition and services in isolation. A lazily built locator boots
 * the Ninject-based client from a temp load path into which this test assembly is copied, so
 * TestModule is discovered and its ITypeFilter binding is the one the kernel resolves. Other tests
 * run the add-in finder, validator and loader against copies of this assembly and of one without
 * an add-in version. Further tests check the screen-pop registry, the event broker's name matching
 * and re-entrancy, connection state, reminders, UI context dispatch, the install directory, trace
 * output and the swappable clock.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Ninject.Core;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.InteractionClient.AddIn;
using PELMEDEX.Reflection.InterfacePluginModel;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.AddIn;
using PELMEDEX.ThinClient.Services;
using Xunit;

// The test assembly doubles as an add-in of the client's add-in API version.
[assembly: AddInVersion("1.0")]

namespace PELMEDEX.Tests.Core
{
    /// <summary>
    /// Lets every type through except IKernel; the lookup test checks that the add-in service
    /// provider gives null for IKernel.
    /// </summary>
    public class AllowAllButKernel : ITypeFilter
    {
        public bool Allow(Type type) { return type != typeof(IKernel); }
    }

    /// <summary>Found by the bootstrapper's module discovery when this assembly sits in the load path.</summary>
    public class TestModule : StandardModule
    {
        /// <summary>
        /// The module's only binding, ITypeFilter to AllowAllButKernel, is what the bootstrap test
        /// reads back.
        /// </summary>
        public override void Load() { Bind<ITypeFilter>().To<AllowAllButKernel>(); }
    }

    public class TestAddIn : IAddIn
    {
        /// <summary>
        /// Stores the provider it is given in the app domain's data, where the add-in test reads it
        /// after loading.
        /// </summary>
        public void Load(IServiceProvider sp) { AppDomain.CurrentDomain.SetData("TestAddIn.Provider", sp); }
        /// <summary>
        /// Sets a flag in the app domain's data that the add-in test reads after unloading.
        /// </summary>
        public void Unload() { AppDomain.CurrentDomain.SetData("TestAddIn.Unloaded", true); }
    }

    /// <summary>AddinValidator's own version check, run in this domain: the test host's default domain, whose
    /// setup the validator's child domain copies, does not sit in the client's folder as the client's does.</summary>
    class InProcessValidator : IAddinValidator
    {
        public string[] Validate(System.Collections.Generic.IList<string> files)
        {
            // The nested validator is private, so it is reached through reflection. It is built
            // with the file list and the required version 1.0, which matches this assembly's
            // AddInVersion attribute.
            Type t = typeof(AddinValidator).GetNestedType("AddInVersionValidator", System.Reflection.BindingFlags.NonPublic);
            object v = Activator.CreateInstance(t, files.ToArray(), new Version(1, 0));
            t.GetMethod("Validate").Invoke(v, null);
            // After Validate, Files holds the files that passed; the add-in test expects only the
            // copy of this assembly.
            return (string[])t.GetProperty("Files").GetValue(v);
        }
    }

    class FixedInstallDir : IApplicationConfiguration
    {
        /// <summary>
        /// Settable so that the loader can be pointed at the temp folder.
        /// </summary>
        public string InstallDirectory { get; set; }
    }

    class NamedPop : IScreenPop
    {
        /// <summary>
        /// The screen-pop test leaves Name null on one instance to check that adding it is refused.
        /// </summary>
        public string Name { get; set; }
        public System.Collections.Generic.IEnumerable<string> AdditionalAttributes { get { return null; } }
        public void Pop(System.Collections.Generic.IDictionary<string, string> attributes) { }
    }

    class Subscriber
    {
        public int Calls;
        /// <summary>
        /// The attribute ties this private handler to the event name; the broker test raises the
        /// event with different casing and expects one call.
        /// </summary>
        [SubscribesToEvent("event:Test.Ping")]
        void OnPing(object sender, EventArgs e) { Calls++; }
    }

    class CancelSubscriber
    {
        /// <summary>
        /// Sets Cancel on the given args, so the raiser can see that the handler ran.
        /// </summary>
        [SubscribesToEvent("event:Test.Cancel")]
        void OnCancel(object sender, System.ComponentModel.CancelEventArgs e) { e.Cancel = true; }
    }

    [Collection("Trace")]
    public class CoreTests
    {
        /// <summary>
        /// One temp folder per test run, shared by the locator and the add-in test.
        /// </summary>
        static readonly string Temp = Path.Combine(Path.GetTempPath(), "pmxcore_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Lazy, so bootstrapping happens once, on first use by any test, and every later test
        /// shares the same locator.
        /// </summary>
        static readonly Lazy<IServiceLocator> Locator = new Lazy<IServiceLocator>(() =>
        {
            Directory.CreateDirectory(Temp);
            // Named as the client's test-modules assembly, with D added when CoreUtilities reports
            // a debug build, so that module discovery in Temp picks it up.
            string name = "PELMEDEX.ThinClient.TestModules" + (CoreUtilities.IsDebugVersion ? "D" : "") + ".dll";
            File.Copy(typeof(CoreTests).Assembly.Location, Path.Combine(Temp, name));
            Bootstrapper.Bootstrap(Temp);
            // Bootstrap sets ServiceLocator.Current, and that is what the lazy value returns.
            return ServiceLocator.Current;
        });

        [Fact]
        public void BootstrapLoadsModulesFromTheLoadPath()
        {
            Assert.Equal("AllowAllButKernel", Locator.Value.GetInstance<ITypeFilter>().GetType().Name);
        }

        [Fact]
        public void ServiceLookupSwallowsFailuresAndHonoursKeys()
        {
            // Nothing is bound to IDisposable, so the lookup returns null instead of throwing.
            Assert.Null(Locator.Value.GetInstance<IDisposable>());
            // The AddIn key gives the add-in provider, while an unkeyed IServiceProvider lookup
            // gives the locator itself.
            Assert.IsType<AddInServiceProvider>(Locator.Value.GetInstance<IServiceProvider>("AddIn"));
            Assert.Same(Locator.Value, Locator.Value.GetInstance<IServiceProvider>());
            Assert.Null(Locator.Value.GetInstance<IServiceProvider>("AddIn").GetService(typeof(IKernel)));
        }

        [Fact]
        public void CoreBindingsGiveSingletonsAndTheSession()
        {
            var l = Locator.Value;
            // The broker is a singleton, the file system is made fresh on each lookup, and the
            // kernel is one instance.
            Assert.Same(l.GetInstance<IEventBroker>(), l.GetInstance<IEventBroker>());
            Assert.NotSame(l.GetInstance<IFileSystem>(), l.GetInstance<IFileSystem>());
            Assert.NotNull(l.GetInstance<Session>());
            Assert.IsType<IceLibConnectionState>(l.GetInstance<IConnectionState>());
            Assert.Same(l.GetInstance<IKernel>(), l.GetInstance<IKernel>());
        }

        [Fact]
        public void AddInsAreValidatedLoadedAndUnloaded()
        {
            string addIns = Path.Combine(Temp, "AddIns");
            Directory.CreateDirectory(addIns);
            // Two candidates are copied in: this assembly, which carries AddInVersion 1.0, and
            // Guard's assembly as NoVersion.dll; the finder must keep only the first.
            File.Copy(typeof(CoreTests).Assembly.Location, Path.Combine(addIns, "TestAddIns.dll"), true);
            File.Copy(typeof(Guard).Assembly.Location, Path.Combine(addIns, "NoVersion.dll"), true);
            Assert.True(new AddinValidator().IsValidationRequired());
            var finder = new AddInFinder(new FileSystem(), new InProcessValidator());
            Assert.Equal(new[] { "TestAddIns.dll" }, finder.Find(addIns).Select(Path.GetFileName).ToArray());
            // The loader takes its install folder from FixedInstallDir, which is the temp folder
            // holding the AddIns subfolder.
            var loader = new AddInLoader(Locator.Value, new PluginManager<IAddIn>(), finder, new FixedInstallDir { InstallDirectory = Temp });
            loader.Load();
            Assert.IsType<AddInServiceProvider>(AppDomain.CurrentDomain.GetData("TestAddIn.Provider"));
            loader.Unload();
            Assert.Equal(true, AppDomain.CurrentDomain.GetData("TestAddIn.Unloaded"));
        }

        [Fact]
        public void ScreenPopRegistryIsByNameIgnoringCase()
        {
            var service = new ScreenPopService();
            var pop = new NamedPop { Name = "Crm" };
            service.Add(pop);
            // Lookup ignores case, so CRM finds Crm and adding crm counts as a duplicate; a pop
            // with no name is refused with InvalidOperationException.
            Assert.Same(pop, service["CRM"]);
            Assert.Throws<DuplicateNameException>(() => service.Add(new NamedPop { Name = "crm" }));
            Assert.Throws<InvalidOperationException>(() => service.Add(new NamedPop()));
            Assert.True(service.Remove(pop));
            // After removal the indexer gives null rather than throwing.
            Assert.Null(service["Crm"]);
        }

        [Fact]
        public void EventBrokerRoutesByNameToAttributedMethods()
        {
            var broker = new EventBroker();
            var s = new Subscriber();
            broker.Subscribe(s);
            // The name is matched ignoring case; after Unsubscribe the second raise reaches no
            // handler, so Calls ends at 1.
            broker.Raise("EVENT:test.ping", this, EventArgs.Empty);
            broker.Unsubscribe(s);
            broker.Raise("event:Test.Ping", this, EventArgs.Empty);
            Assert.Equal(1, s.Calls);
        }

        [Fact] // job 6: an attributed method may take a subclass of EventArgs
        public void EventBrokerRoutesToAttributedMethodsTakingDerivedArgs()
        {
            var broker = new EventBroker();
            var s = new CancelSubscriber();
            broker.Subscribe(s);
            var args = new System.ComponentModel.CancelEventArgs();
            broker.Raise("event:Test.Cancel", this, args);
            Assert.True(args.Cancel);
            broker.Unsubscribe(s);
            args = new System.ComponentModel.CancelEventArgs();
            broker.Raise("event:Test.Cancel", this, args);
            Assert.False(args.Cancel);
        }

        [Fact] // job 6: a handler may unsubscribe itself while the event is raised
        public void EventBrokerHandlerCanUnsubscribeWhileRaised()
        {
            var broker = new EventBroker();
            int calls = 0;
            Exception failed = null;
            EventHandler<EventArgs> once = null;
            // The handler removes itself during the first raise; the second raise then finds no
            // handler, so calls stays at 1.
            once = (o, e) => { calls++; broker.Unsubscribe("event:Test.Once", once); };
            broker.Subscribe("event:Test.Once", once);
            // Raising on a background thread with a 5 s join makes a deadlock in the broker fail
            // the test instead of hanging it.
            var t = new Thread(() =>
            {
                try { broker.Raise("event:Test.Once", this, EventArgs.Empty); broker.Raise("event:Test.Once", this, EventArgs.Empty); }
                catch (Exception ex) { failed = ex; }
            }) { IsBackground = true };
            t.Start();
            Assert.True(t.Join(5000), "Raise hung");
            Assert.Null(failed);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void ConnectionStateFollowsTheIceLibSession()
        {
            var session = new Session();
            using (var state = new IceLibConnectionState(session))
            {
                int changes = 0;
                state.ConnectionStateChanged += (o, e) => changes++;
                Assert.Equal(PELMEDEX.ThinClient.Services.ConnectionState.Down, state.ConnectionState);
                // Connecting as bob with stationless settings must already have moved the state to
                // Up when it is read on the next line.
                session.Connect(new SessionSettings(), new HostSettings(), new ICAuthSettings("bob", "bob"), new StationlessSettings());
                Assert.Equal(PELMEDEX.ThinClient.Services.ConnectionState.Up, state.ConnectionState);
                session.Disconnect();
                Assert.Equal(PELMEDEX.ThinClient.Services.ConnectionState.Down, state.ConnectionState);
                // At least two changes are counted: one to Up and one back to Down.
                Assert.True(changes >= 2);
            }
        }

        [Fact]
        public void ReminderSnoozeMovesRemindTimeAndNotifies()
        {
            var remindOn = new DateTime(2024, 1, 1, 9, 0, 0);
            int changed = 0, snoozed = 0, dismissed = 0;
            // Due one hour after remindOn; the two null arguments are passed as given, and the
            // last two delegates count snooze and dismiss calls.
            var r = new Reminder("r1", "Call back", remindOn.AddHours(1), remindOn, null, null, x => snoozed++, x => dismissed++);
            r.ReminderChanged += (o, e) => changed++;
            r.Snooze(TimeSpan.FromMinutes(10));
            r.Dismiss();
            // Snoozing for 10 minutes moves RemindOn to 10 minutes after the original remind time,
            // so 9:00 becomes 9:10; Dismiss leaves it there.
            Assert.Equal(remindOn.AddMinutes(10), r.RemindOn);
            Assert.Equal(new[] { 1, 1, 1 }, new[] { changed, snoozed, dismissed });
        }

        [Fact]
        public void UserInterfaceContextRunsOnTheGivenContextOrThePool()
        {
            string seen = null;
            // With a real context, ExecuteAndBlock runs the action before it returns, so seen is
            // already set.
            new UserInterfaceContext(new SynchronizationContext()).ExecuteAndBlock<string>(s => seen = s, "sent");
            Assert.Equal("sent", seen);
            var done = new ManualResetEvent(false);
            bool pooled = false;
            // With no context, Execute queues the action to the thread pool; the event and the
            // flag confirm that it ran there.
            new UserInterfaceContext(null).Execute<object>(s => { pooled = Thread.CurrentThread.IsThreadPoolThread; done.Set(); }, null);
            Assert.True(done.WaitOne(5000) && pooled);
        }

        [Fact]
        public void InstallDirectoryIsTheProgramFolderWithoutRegistryEntry()
        {
            // With no registry entry, the install directory is the folder of the assembly that
            // holds ApplicationConfiguration.
            Assert.Equal(Path.GetDirectoryName(typeof(ApplicationConfiguration).Assembly.Location), new ApplicationConfiguration().InstallDirectory);
        }

        [Fact]
        public void TraceTopicsWriteToTheTraceLog()
        {
            TraceTopics.Desktop.always("core topic test {}", 42);
            string[][] lines;
            // The sink file is opened with ReadWrite sharing so that reading works while the trace
            // writer may still have it open.
            using (var s = new FileStream(ixvazo_interop.get_current_sink_filename(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                lines = new StreamReader(s).ReadToEnd().Split('\n').Select(l => l.Split('\t')).ToArray();
            // Finds the last message record (M) whose field 13 is the format string; its field 4
            // must then match a topic record (T) named Desktop.
            string[] msg = lines.Last(f => f[0] == "M" && f.Length > 13 && f[13] == "core topic test {}");
            Assert.Contains(lines, f => f[0] == "T" && f[1] == msg[4] && f[2] == "Desktop");
        }

        [Fact]
        public void SystemTimeSourceCanBeSwapped()
        {
            var fixedTime = new DateTime(2020, 2, 2);
            // Source replaces the clock; Reset puts the real clock back so that other tests see
            // actual time.
            SystemTime.Source = () => fixedTime;
            Assert.Equal(fixedTime, SystemTime.Now);
            SystemTime.Reset();
            Assert.NotEqual(fixedTime, SystemTime.Now);
            Assert.True(CoreUtilities.IsDebugAssembly(null));
        }
    }
}
