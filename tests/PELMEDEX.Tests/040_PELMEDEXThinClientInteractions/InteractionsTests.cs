using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ninject.Core;
using PELMEDEX.IceLib.Server;
using PELMEDEX.Windows.Forms.SpellCheck;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Interactions;
using Xunit;

namespace PELMEDEX.Tests.Interactions
{
    /// <summary>The client's kernel as 022 builds it: core (023), desktop (027) and interactions (040) modules over ConnManager's session.</summary>
    class Services : IServiceLocator
    {
        public static readonly Services Instance = new Services();
        readonly IServiceLocator _inner;
        Services()
        {
            Globals.UISynchronizationContext = new WindowsFormsSynchronizationContext();
            var kernel = new StandardKernel(new CoreModule(this, Desktop.Locator.Session), new DesktopModule(), new InteractionsModule());
            kernel.Options.ImplicitSelfBinding = true; // as 023's bootstrapper sets it
            _inner = new NinjectServiceLocator(kernel);
        }
        public T GetInstance<T>() { return _inner.GetInstance<T>(); }
        public T GetInstance<T>(IDictionary a) { return _inner.GetInstance<T>(a); }
        public T GetInstance<T>(string k) { return _inner.GetInstance<T>(k); }
        public T GetInstance<T>(string k, IDictionary a) { return _inner.GetInstance<T>(k, a); }
        public object GetService(Type t) { return _inner.GetService(t); }
    }

    /// <summary>Runs 040 as the main client does: alice logged on through ConnManager to the stand-in server (a copy of the default data file).</summary>
    [Collection("Trace")]
    public partial class InteractionsTests : IDisposable
    {
        readonly IServiceLocator _before = ServiceLocator.Current;

        static InteractionsTests()
        {
            if (Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA") == null)
            {
                string copy = Path.Combine(Path.GetTempPath(), "pelmedex-interactions-" + Guid.NewGuid().ToString("N") + ".xml");
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "ServerData.xml"), copy);
                Environment.SetEnvironmentVariable("PELMEDEX_SERVER_DATA", copy);
            }
        }

        public InteractionsTests()
        {
            ServiceLocator.Initialize(Services.Instance);
            if (PrimeForm.Form == null) new Desktop.Prime();
            if (!ConnManager.Up || ConnManager.User != "alice")
            {
                if (ConnManager.Up) ConnManager.Disconnect();
                var doc = ConnManager.DocSettings;
                doc.WindowsLoginAuthentication = false; doc.Host = "localhost"; doc.Username = "alice"; doc.Password = "alice"; doc.Workstation = "Station1";
                Assert.Equal("", ConnManager.Connect(ConnManagerConnectOptions.Quiet));
            }
        }

        public void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is PrimeForm)).ToList()) f.Close();
            ServiceLocator.Initialize(_before);
        }

        static bool Until(Func<bool> done) { for (int i = 0; i < 200 && !done(); i++) { Application.DoEvents(); Thread.Sleep(25); } return done(); }
        static ServerInteraction Incoming(InteractionKind kind, string queue, string from, params string[] attrs)
        {
            var a = new Dictionary<string, string> { { "Eic_RemoteName", from }, { "Eic_RemoteTn", "+1 317 555 0199" } };
            for (int i = 0; i + 1 < attrs.Length; i += 2) a[attrs[i]] = attrs[i + 1];
            return StandInServer.Instance.CreateInteraction(kind, queue, a);
        }
        /// <summary>Adds an element to the server's data file (as a person would) and waits for the server to re-read it.</summary>
        static void AddToFile(string list, string xml)
        {
            string file = Environment.GetEnvironmentVariable("PELMEDEX_SERVER_DATA");
            var doc = System.Xml.Linq.XDocument.Load(file);
            var parent = doc.Root.Element(list) ?? new System.Xml.Linq.XElement(list);
            if (parent.Parent == null) doc.Root.Add(parent);
            parent.Add(System.Xml.Linq.XElement.Parse(xml));
            doc.Save(file);
        }
        /// <summary>An interaction that arrives through the data file.</summary>
        static ServerInteraction FromFile(string xml)
        {
            string key = Guid.NewGuid().ToString("N");
            AddToFile("Interactions", xml.Replace("<Interaction ", "<Interaction id='" + key + "' "));
            ServerInteraction found = null;
            Assert.True(Until(() => (found = StandInServer.Instance.QueueContents("User:alice").FirstOrDefault(i => i[StandInServer.FileKeyAttribute] == key)) != null));
            return found;
        }
        /// <summary>The client's interaction once its watch has the call's capabilities (the actions read them when bound, as to a listed call), in the given state when one is given.</summary>
        static Interaction Listed(ServerInteraction call, string state = null)
        {
            var i = new Interaction(call.Id); string caps, now;
            Assert.True(Until(() => ConnManager.Interactions.QueryWatchedAttribute(i, "Eic_Capabilities", out caps)
                && (state == null || ConnManager.Interactions.QueryWatchedAttribute(i, "Eic_State", out now) && now == state)));
            return i;
        }
        static T Named<T>(Control root, string name) where T : Control { return (T)root.Controls.Find(name, true).Single(); }
        /// <summary>The window's part (a control of 040's internal type) and its members.</summary>
        static IEnumerable<Control> All(Control root) { return new[] { root }.Concat(root.Controls.Cast<Control>().SelectMany(All)); }
        static Control Part(Control root, string type) { return All(root).First(c => c.GetType().Name == type); }
        static object Get(object o, string property) { return o.GetType().GetProperty(property).GetValue(o, null); }
        static IEnumerable<ThinClient.Common.Action> Actions(Control root) { return All(root).OfType<ThinClient.Common.ActionsToolStrip>().SelectMany(t => t.Actions.Cast<ThinClient.Common.Action>()); }
        /// <summary>A queue page, watching, with the interaction selected; gives the page's action of the given type.</summary>
        static ThinClient.Common.Action Act(QueueControl page, ServerInteraction si, string action)
        {
            var lv = page.Controls.OfType<QueueListView>().Single();
            Assert.True(Until(() => lv.SetSelectedItem(new Interaction(si.Id))));
            var all = page.Controls.OfType<ThinClient.Common.ActionsToolStrip>().Single().Actions.Cast<ThinClient.Common.Action>();
            return all.Single(a => a.GetType().Name == action);
        }
        static QueueControl Page(QueueControl page)
        {
            new Form { Controls = { page } }.Show();
            page.InitializeControl();
            page.Controls.OfType<QueueListView>().Single().SetUp();
            return page;
        }

        [Fact] // job 1 and 2: My Interactions lists the alerting call; its toolbar picks it up, holds it and disconnects it
        public void MyInteractionsListsACallWhoseToolbarActionsControlIt()
        {
            var page = Page(new MyInteractions());
            ServerInteraction call = Incoming(InteractionKind.Call, "User:alice", "Hal Hill");
            Act(page, call, "PickupInteractionAction").PerformAction();
            Assert.True(Until(() => call.State == "C"));
            var lv = page.Controls.OfType<QueueListView>().Single(); // the State column shows the server's wording
            QueueListItem item = lv.Items.OfType<QueueListItem>().Single(i => i.ID.ID == call.Id);
            Assert.True(Until(() => item.GetSubitemValue(lv.Columns.OfType<QueueColumn>().Single(c => c.Attribute == "Eic_CallStateString")) == "Connected"));
            var hold = Act(page, call, "HoldInteractionAction");
            Assert.True(Until(() => hold.Enabled));
            hold.PerformAction();
            Assert.True(Until(() => call.State == "H"));
            Assert.True(Until(() => hold.Checked));
            Act(page, call, "DisconnectInteractionAction").PerformAction();
            Assert.True(Until(() => call.IsDisconnected));
        }
            [Fact] // job 3: a monitored-queue action parks the selected call on the monitored user's queue
        public void MonitoredQueueParkPutsTheCallOnTheWatchedUsersQueue()
        {
            ServerInteraction call = Incoming(InteractionKind.Call, "User:alice", "Ida Ink");
            StandInServer.Instance.Pickup(call.Id, "alice");
            var asm = typeof(QueueControl).Assembly;
            var park = (ThinClient.Common.Action)Activator.CreateInstance(asm.GetType("PELMEDEX.ThinClient.Interactions.MonitoredQueueParkAction"), true);
            var actions = new ThinClient.Common.ActionCollection { park };
            Internal("MonitoredQueueAction", "SetMonitoredQueue", actions, new MonitoredQueue { QueueType = MonitoredQueueType.User, QueueName = "bob" }, true);
            Internal("MonitoredQueueValidInteractionAction", "SetInteraction", actions, Listed(call, "C")); // the picked-up call: its state events come on another object
            Assert.True(Until(() => park.Enabled));
            park.PerformAction();
            Assert.True(Until(() => call.State == "P" && call.Queues.Contains("User:bob")));
            // a ringing call may be sent on to the monitored queue (the server's transfer bit), not parked
            ServerInteraction ringing = Incoming(InteractionKind.Call, "User:alice", "Jon Jay");
            var transfer = (ThinClient.Common.Action)Activator.CreateInstance(asm.GetType("PELMEDEX.ThinClient.Interactions.MonitoredQueueTransferDefaultAction"), true);
            var parkRinging = (ThinClient.Common.Action)Activator.CreateInstance(asm.GetType("PELMEDEX.ThinClient.Interactions.MonitoredQueueParkAction"), true);
            actions = new ThinClient.Common.ActionCollection { transfer, parkRinging };
            Internal("MonitoredQueueAction", "SetMonitoredQueue", actions, new MonitoredQueue { QueueType = MonitoredQueueType.User, QueueName = "bob" }, true);
            Internal("MonitoredQueueValidInteractionAction", "SetInteraction", actions, Listed(ringing));
            Assert.True(Until(() => transfer.Enabled));
            Assert.False(parkRinging.Enabled);
            transfer.PerformAction();
            Assert.True(Until(() => ringing.Queues.Contains("User:bob") && !ringing.Queues.Contains("User:alice")));
        }
        [Fact] // job 3: on bob's queue page alice listens to and then coaches bob's connected call
        public void ListenAndCoachOnAnotherUsersConnectedCall()
        {
            StandInServer.Instance.SetSetting("alice", "Show Coach Button", "Yes");
            var page = Page(new QueueControl("User Queue:bob", ""));
            ServerInteraction call = Incoming(InteractionKind.Call, "User:bob", "Sam Super", "Eic_State", "C");
            var listen = Act(page, call, "ListenInteractionAction");
            Assert.True(Until(() => listen.Enabled), "listen enabled");
            listen.PerformAction();
            Assert.True(Until(() => call["Eic_Monitors"] == "alice" && listen.Checked), "listening: " + call["Eic_Monitors"] + " " + listen.Checked);
            var coach = Act(page, call, "CoachInteractionAction");
            Assert.True(Until(() => coach.Enabled), "coach enabled");
            coach.PerformAction();
            Assert.True(Until(() => call["Eic_Monitors"] == "alice:Coach" && coach.Checked), "coaching: " + call["Eic_Monitors"] + " " + coach.Checked);
        }
        [Fact] // job 6: a properties window closed while the connection is down no longer listens to the monitored queues
        public void PropertiesWindowClosedOfflineLeavesNoQueueHandlers()
        {
            ServerInteraction call = Incoming(InteractionKind.Call, "User:alice", "Pat Page");
            PropertiesForm.ShowCommonForm(new Interaction(call.Id), "User:alice");
            var form = Application.OpenForms.OfType<PropertiesForm>().Single();
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            Func<int> handlers = () => (((Delegate)typeof(MonitoredQueuesEvents).GetField("OnUpdatedInboundInteraction", flags).GetValue(MonitoredQueuesEvents.Instance))
                ?.GetInvocationList() ?? new Delegate[0]).Count(d => d.Target != null && d.Target.GetType().Name == "PropertiesFormActionManager" && d.Target.GetType().GetField("_form", flags).GetValue(d.Target) == form);
            Assert.Equal(1, handlers());
            ConnManager.Disconnect();
            form.Close();
            Assert.Equal(0, handlers());
        }
        [Fact] // job 3: a queue added to the monitored list shows on My Interactions' first shown panel as a button with its name and activity image
        public void MonitoredQueueButtonShowsItsNameAndImageWhenThePanelFirstShows()
        {
            MonitoredQueuesEvents.Instance.ToString(); // the client's watch of alice's queue, as the main form starts it
            Assert.True(Until(() => MonitoredQueuesData.Instance.MyInteractions != null));
            var page = Page(new MyInteractions());
            try
            {
                MonitoredQueuesData.Instance.CreateMonitoredQueue(MonitoredQueueType.Workgroup, "Sales"); // as Apply on Options > Monitored Queues
                QueueActivityRadioButton sales = null;
                Assert.True(Until(() => (sales = All(page).OfType<QueueActivityRadioButton>().FirstOrDefault(b => b.MonitoredQueue.QueueName == "Sales")) != null && sales.Visible));
                Application.DoEvents();
                Assert.Equal("Sales", sales.Text);
                Assert.NotNull(sales.Image);
            }
            finally
            {
                foreach (var q in MonitoredQueuesData.Instance.GetMonitoredQueues().Where(q => q.QueueName == "Sales")) MonitoredQueuesData.Instance.SetActivation(q, false);
            }
        }
        [Fact] // job 1: Park in Orbit (a blank orbit name is refused) lists the call with its orbit on the Parked Calls page until it is picked up there
        public void ParkInOrbitShowsTheCallOnTheParkedCallsPageUntilPickedUp()
        {
            var orbits = Page(new OrbitQueue());
            var mine = Page(new MyInteractions());
            ServerInteraction call = Incoming(InteractionKind.Call, "User:alice", "Ola Orb", "Eic_State", "C");
            bool blankRefused = false;
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == "OrbitPark" && x.Visible);
                if (f == null) return;
                timer.Stop();
                var ok = (Button)f.AcceptButton;
                f.Controls.OfType<TextBox>().Single().Text = "  ";
                blankRefused = !ok.Enabled;
                f.Controls.OfType<TextBox>().Single().Text = "701";
                ok.PerformClick();
            };
            var park = Act(mine, call, "OrbitParkInteractionAction");
            Assert.True(Until(() => park.Enabled));   // enabled once the call's capabilities have reached the page
            timer.Start();
            park.PerformAction();
            timer.Dispose();
            Assert.True(blankRefused);
            Assert.True(Until(() => call.State == "P" && call.Queues.Contains("Orbit:alice")));
            var lv = orbits.Controls.OfType<QueueListView>().Single();
            var orbit = lv.Columns.OfType<QueueColumn>().Single(c => c.Attribute == "Eic_OrbitName");
            Assert.True(Until(() => lv.Items.OfType<QueueListItem>().Any(i => i.ID.ID == call.Id && i.GetSubitemValue(orbit) == "701")));
            Act(orbits, call, "PickupInteractionAction").PerformAction();
            Assert.True(Until(() => call.State == "C" && !lv.Items.OfType<QueueListItem>().Any(i => i.ID.ID == call.Id)));
        }
        static object Internal(string type, string method, params object[] args)
        {
            return typeof(QueueControl).Assembly.GetType("PELMEDEX.ThinClient.Interactions." + type)
                .GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public).Invoke(null, args);
        }

        [Fact] // job 4: a consult call to bob, then Transfer Now hands the caller over to bob and ends the consult
        public void ConsultThenTransferHandsTheCallerToTheConsultedUser()
        {
            ServerInteraction call = Incoming(InteractionKind.Call, "User:alice", "Jay Jones");
            StandInServer.Instance.Pickup(call.Id, "alice");
            var mgr = PELMEDEX.IceLib.Interactions.InteractionsManager.GetInstance(ConnManager.IceLibSession);
            using (var t = new TransferActions(mgr.CreateInteraction(new PELMEDEX.IceLib.Interactions.InteractionId(call.Id.ToString())), "System Queue:alice"))
            {
                t.MakeConsultCall("1002");
                Assert.True(Until(() => t.ConsultInteraction != null));
                var consult = StandInServer.Instance.Find(t.ConsultInteraction.InteractionId.Id);
                t.TransferNow();
                Assert.True(Until(() => call.Queues.Contains("User:bob") && consult.IsDisconnected));
                Assert.True(t.ConsultTransferred);
            }
        }

        [Fact] // job 4: with Mute on Transfer, a second consult call mutes the caller again, as the first did
        public void SecondConsultCallMutesTheCallerAgain()
        {
            StandInServer.Instance.SetSetting("alice", UserSettings.MUTE_ON_TRANSFER, "Yes");
            try
            {
                string mute = null;
                Assert.True(Until(() => ConnManager.UserSettings.UserSettingsGetValue(UserSettings.MUTE_ON_TRANSFER, out mute) && mute == "Yes"));
                ServerInteraction call = Incoming(InteractionKind.Call, "User:alice", "Max Mute");
                StandInServer.Instance.Pickup(call.Id, "alice");
                var mgr = PELMEDEX.IceLib.Interactions.InteractionsManager.GetInstance(ConnManager.IceLibSession);
                using (var t = new TransferActions(mgr.CreateInteraction(new PELMEDEX.IceLib.Interactions.InteractionId(call.Id.ToString())), "System Queue:alice"))
                {
                    t.MakeConsultCall("1002");
                    Assert.True(Until(() => t.ConsultInteraction != null && call.Muted));
                    t.DisconnectConsultCall();
                    Assert.True(Until(() => !call.Muted));
                    t.MakeConsultCall("1002");
                    Assert.True(Until(() => t.ConsultInteraction != null));
                    Assert.True(Until(() => call.Muted));
                    t.DisconnectConsultCall();
                }
            }
            finally { StandInServer.Instance.SetSetting("alice", UserSettings.MUTE_ON_TRANSFER, null); }
        }

        [Fact] // job 5: the dial pad service sends the digits to the connected call and stops when it ends
        public void DialPadServicePlaysDigitsOnTheConnectedCall()
        {
            using (var pad = new ICDialPadService())
            {
                foreach (var live in StandInServer.Instance.QueueContents("User:alice")) StandInServer.Instance.Disconnect(live.Id); // other tests' calls
                pad.NewConn();
                Assert.True(Until(() => !pad.ActiveConnection));
                Assert.False(pad.SendDigits('1'));
                ServerInteraction call = StandInServer.Instance.MakeCall("alice", "+1 317 555 0177");
                Assert.True(Until(() => pad.ActiveConnection));
                Assert.True(pad.SendDigits('4', '2'));
                Assert.True(Until(() => call["Eic_PlayedDigits"] == "42"));
                pad.Disconnect();
                Assert.True(Until(() => call.IsDisconnected && !pad.ActiveConnection));
            }
        }

        [Fact] // job 5: digits added to the make-call panel (as Outlook's recent calls add them) are dialled, not its blank entry
        public void MakeCallPanelDialsTheDigitsAddedToIt()
        {
            var panel = new MakeCallPanel();
            new Form { Controls = { panel } }.Show();
            panel.NewConn();                                   // its recent numbers, after the blank entry
            panel.AddDigits("+1 317 555 0166");
            panel.MakeCall(null);
            ServerInteraction call = null;
            Assert.True(Until(() => (call = StandInServer.Instance.QueueContents("User:alice").FirstOrDefault(i => i["Eic_RemoteTn"] == "+1 317 555 0166")) != null));
            StandInServer.Instance.Disconnect(call.Id);
        }

        [Fact] // job 6: the chat window shows what the visitor writes and sends the agent's answer
        public void ChatWindowShowsTheVisitorsTextAndSendsTheAnswer()
        {
            ServerInteraction chat = FromFile("<Interaction type='Chat' queue='User:alice' remoteName='Ned North'><Text>Where is my parcel?</Text></Interaction>");
            StandInServer.Instance.Pickup(chat.Id, "alice");
            var form = InteractionForm.ShowCommonForm(new Interaction(chat.Id), "System Queue:alice");
            Assert.True(Until(() => Named<RichTextBox>(form, "_rtbConversation").Text.Contains("Where is my parcel?")));
            Named<RichTextBox>(form, "_rtbNewText").Text = "It arrives today.";
            Named<Button>(form, "_btAddText").PerformClick();
            Assert.True(Until(() => StandInServer.Instance.ChatTranscript(chat.Id).Any(t => t.UserId == "alice" && t.Text == "It arrives today.")));
        }

        [Fact] // job 7: the reply to an e-mail is spell-checked when sent: the misspelt word is changed, then the reply goes out
        public void EmailReplyIsSpellCheckedThenSent()
        {
            string dic = Path.Combine(Services.Instance.GetInstance<IApplicationConfiguration>().InstallDirectory, "pelmedex-interactions-test.dic");
            File.WriteAllLines(dic, new[] { "your", "invoice", "is", "attached" });
            try
            {
                ServerInteraction mail = FromFile("<Interaction type='Email' queue='User:alice' remoteName='Olga Oak' remoteAddress='olga@oak.example' subject='Invoice' emailTo='Alice &lt;alice@localhost&gt;' emailBody='Where is my invoice?' />");
                StandInServer.Instance.Pickup(mail.Id, "alice");
                var form = InteractionForm.ShowCommonForm(new Interaction(mail.Id), "System Queue:alice");
                var send = Actions(form).Single(a => a.ID == "SEND_EMAIL");
                Assert.True(Until(() => send.Enabled)); // the reply is ready
                var text = (IEmailTextControl)Get(Part(form, "EmailForm"), "ActiveTextControl");
                text.Body = "Your invioce is attached";
                send.PerformAction();
                SpellCheckForm check = null;
                Assert.True(Until(() => (check = Application.OpenForms.OfType<SpellCheckForm>().FirstOrDefault()) != null && check.Visible));
                All(check).OfType<Button>().Single(b => b.Text == "&Change").PerformClick();
                ServerInteraction reply = null;
                Assert.True(Until(() => (reply = StandInServer.Instance.Data.Interactions.ToArray().FirstOrDefault(i => i["Eic_EmailInReplyTo"] == mail.Id.ToString())) != null));
                Assert.Contains("Your invoice is attached", reply[StandInServer.EmailBody]);
            }
            finally { File.Delete(dic); }
        }

        [Fact] // job 8: when alice's call from a wrap-up workgroup ends, the wrap-up form asks for a code and sets it on the call
        public void WrapupFormSetsTheChosenCodeWhenAWorkgroupCallEnds()
        {
            using (new WrapupCodeDisconnectWatcher())
            {
                PrimeForm.Form.Handle.ToString(); // the main window that the form is shown from, on a UI thread as the client's
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                MonitoredQueuesEvents.Instance.ToString(); // the client's watch of alice's queue, as the main form starts it
                Assert.True(Until(() => MonitoredQueuesData.Instance.MyInteractions != null));
                ServerInteraction call = Incoming(InteractionKind.Call, "Workgroup:Sales", "Pam Pike");
                StandInServer.Instance.Pickup(call.Id, "alice");
                StandInServer.Instance.Disconnect(call.Id);
                WrapupCodeForm form = null;
                Assert.True(Until(() => (form = Application.OpenForms.OfType<WrapupCodeForm>().FirstOrDefault()) != null));
                var codes = Named<ComboBox>(form, "_cbCode");
                Assert.True(Until(() => codes.Items.OfType<PELMEDEX.IceLib.People.WrapUpCode>().Count() == 3));
                codes.SelectedItem = codes.Items.OfType<PELMEDEX.IceLib.People.WrapUpCode>().Single(c => c.Id == "NoSale");
                Named<Button>(form, "_btOk").PerformClick();
                Assert.True(Until(() => call["Eic_WrapUpCode"] == "NoSale" && call.Queues.Count == 0));
            }
        }

        [Fact] // job 9: a connected call naming a screen pop pops it with the parsed pop data; a licensed pop is refused
        public void ScreenPopMonitorPopsNamedPopsWithParsedData()
        {
            var popped = new List<IDictionary<string, string>>();
            var pop = new NamedPop { Name = "Crm", Popped = popped };
            var service = Services.Instance.GetInstance<PELMEDEX.InteractionClient.AddIn.IScreenPopService>();
            service.Add(pop); service.Add(new LicensedPop { Name = "Paid", Popped = popped });
            var monitor = Services.Instance.GetInstance<IScreenPopMonitor>();
            monitor.Start();
            try
            {
                Incoming(InteractionKind.Call, "User:alice", "Kim Kay", "Eic_ScreenPopName", "Paid");
                ServerInteraction call = Incoming(InteractionKind.Call, "User:alice", "Kim Kay", "Eic_ScreenPopName", "Crm", "Eic_ScreenPopData", @"Account = 42 | Note=a\|b");
                Assert.True(Until(() => { lock (popped) return popped.Count > 0; }));
                Assert.Equal("42", popped[0]["account"]);
                Assert.Equal("a|b", popped[0]["Note"]);
                Assert.Equal("Kim Kay", popped[0]["Eic_RemoteName"]);
                Assert.Single(popped);
            }
            finally { monitor.Stop(); service.Remove(pop); }
        }

        [Fact] // job 9: pop data naming an attribute twice (in any case) still pops, with the last value given
        public void ScreenPopDataWithARepeatedNameStillPops()
        {
            var popped = new List<IDictionary<string, string>>();
            var pop = new NamedPop { Name = "Twice", Popped = popped };
            var service = Services.Instance.GetInstance<PELMEDEX.InteractionClient.AddIn.IScreenPopService>();
            service.Add(pop);
            var monitor = Services.Instance.GetInstance<IScreenPopMonitor>();
            monitor.Start();
            try
            {
                Incoming(InteractionKind.Call, "User:alice", "Ray Repeat", "Eic_ScreenPopName", "Twice", "Eic_ScreenPopData", "Account=42|account=43");
                Assert.True(Until(() => { lock (popped) return popped.Count > 0; }));
                Assert.Equal("43", popped[0]["Account"]);
            }
            finally { monitor.Stop(); service.Remove(pop); }
        }

        [Fact] // job 10: the server's custom buttons come onto the queue page's toolbar
        public void CustomButtonsFromTheServerAppearOnTheToolbar()
        {
            var page = Page(new MyInteractions());
            var bar = page.Controls.OfType<ThinClient.Common.ActionsToolStrip>().Single();
            Assert.True(Until(() => bar.GetShownButtons().Contains("CUSTOM_BUTTON_Escalate")));
        }

        [Fact] // job 11: alice asks a supervisor for help on her call; the supervisor's answer (from the data file) shows in the help window
        public void RequestHelpSendsTheProblemAndShowsTheSupervisorsAnswer()
        {
            ServerInteraction call = Incoming(InteractionKind.Call, "User:alice", "Quinn Quill");
            StandInServer.Instance.Pickup(call.Id, "alice");
            RequestHelp.ShowCommonForm(new Interaction(call.Id));
            var form = Application.OpenForms.OfType<RequestHelp>().Single();
            var send = Named<Button>(form, "_btOK").Bounds; // Send and Cancel lay in the cut-off part, under the description box
            Assert.True(form.ClientRectangle.Contains(send) && !send.IntersectsWith(Named<TextBox>(form, "_textDescription").Bounds), send.ToString());
            Named<TextBox>(form, "_textDescription").Text = "Caller wants a refund";
            Named<Button>(form, "_btOK").PerformClick();
            Assert.False(Named<TextBox>(form, "ResponseTextBox").Bounds.IntersectsWith(Named<Button>(form, "CloseButton").Bounds)); // grown over Close
            Assert.True(Until(() => call["Eic_HelpRequested"] == "alice: Caller wants a refund"));
            AddToFile("HelpResponses", "<HelpResponse user='alice' supervisor='carol' willHelp='true' text='On my way' />");
            Assert.True(Until(() => All(form).OfType<ThinClient.Interactions.Assistance.SupervisorResponseComboBox>()
                .Any(c => c.Items.OfType<ThinClient.Interactions.Assistance.SupervisorResponseItem>().Any(i => i.WillHelp && i.Response == "On my way"))));
        }

        [Fact] // job 12: a call from a directory contact's number offers that contact; resolving to it names the caller on the server
        public void ContactResolutionResolvesACallerToTheMatchingContact()
        {
            Page(new MyInteractions());
            ServerInteraction call = Incoming(InteractionKind.Call, "User:alice", "", "Eic_RemoteTn", "+1 317 555 0101");
            var resolution = new ContactResolutionManager(new Interaction(call.Id));
            Assert.True(Until(() => { resolution.UpdateInteraction(null); return resolution.PublicCount == 1; }));
            resolution.Resolve(resolution.PublicRwpInfo[0]);
            Assert.True(Until(() => resolution.IsResolved && call["Eic_RemoteName"] == "Dan Doe"));
        }

        [Fact] // job 12: with two contacts on the caller's number the row's drop-down lists both; the pick names the caller; the strip goes with the queue
        public void ContactResolutionDropDownPicksOneOfTwoMatchesAndLeavesWithTheQueue()
        {
            string tn = "+1 317 555 0" + new Random().Next(300, 999);
            StandInServer.Instance.UpdateContacts("Customers", new[] { "Ida", "Ivo" }.Select(n => new ServerContact { Fields = { { "FirstName", n }, { "LastName", "Inn" }, { "BusinessPhone", tn } } }));
            var page = Page(new MyInteractions());
            var lv = page.Controls.OfType<QueueListView>().Single();
            ServerInteraction call = Incoming(InteractionKind.Call, "User:alice", "", "Eic_RemoteTn", tn), other = Incoming(InteractionKind.Call, "User:alice", "", "Eic_RemoteTn", tn);
            ToolStripDropDownButton button = null;
            Assert.True(Until(() => { var i = lv.Items.OfType<QueueListItem>().FirstOrDefault(x => x.ID.ID == call.Id); button = i == null || i.ContactToolstrip == null ? null : (ToolStripDropDownButton)i.ContactToolstrip.Items[0]; return button != null && button.DropDownItems.Count == 2; }));
            Assert.Equal(ToolStripItemPlacement.Main, button.Placement); // Mono moved it to the overflow: an empty 38x18 box opened
            ToolStripItem second = button.DropDownItems[1];
            second.PerformClick();
            Assert.True(Until(() => call["Eic_RemoteName"] == second.Text), call["Eic_RemoteName"] + " / " + second.Text);
            Assert.True(Until(() => lv.Controls.OfType<ContactResolutionToolStrip>().Count() == 1)); // the other call's
            lv.TearDown(); // as a switch to another queue does
            Assert.Empty(lv.Controls.OfType<ContactResolutionToolStrip>());
        }

        [Fact] // job 13: the add-in API's watched interaction reads, writes and reports changes of the server's attributes
        public void AddInWatchedInteractionFollowsTheServer()
        {
            ServerInteraction call = Incoming(InteractionKind.Call, "User:alice", "Lee Lane");
            var service = Services.Instance.GetInstance<PELMEDEX.InteractionClient.AddIn.IInteractionService>();
            using (var w = service.GetInteraction(call.Id.ToString(), new[] { "Eic_RemoteName", "Eic_State", "Eic_Note" }))
            {
                int changed = 0;
                w.InteractionChanged += (o, e) => changed++;
                Assert.Equal("Lee Lane", w.GetAttribute("Eic_RemoteName"));
                w.SetAttribute("Eic_Note", "VIP");
                Assert.True(Until(() => call["Eic_Note"] == "VIP"));
                StandInServer.Instance.Pickup(call.Id, "alice");
                Assert.True(Until(() => changed > 0 && w["Eic_State"] == "C"));
            }
        }
        [Fact] // job 14: the activity indicator of bob's queue follows his call: alerting, active, held, and idle again
        public void QueueActivityMonitorFollowsTheWatchedQueuesCall()
        {
            foreach (var left in StandInServer.Instance.QueueContents("User:bob")) StandInServer.Instance.Disconnect(left.Id); // other tests' calls
            using (var monitor = new QueueActivityMonitor { Queue = "User Queue:bob" })
            {
                ServerInteraction call = Incoming(InteractionKind.Call, "User:bob", "Rita Rose");
                Assert.True(Until(() => monitor.Alerting && monitor.Image == monitor.AlertingOnImage));
                StandInServer.Instance.Pickup(call.Id, "bob");
                Assert.True(Until(() => monitor.Activity && !monitor.Alerting));
                StandInServer.Instance.Hold(call.Id, true);
                Assert.True(Until(() => monitor.Held));
                StandInServer.Instance.Disconnect(call.Id);
                Assert.True(Until(() => !monitor.Activity && !monitor.Held && monitor.Image == monitor.InactiveImage));
            }
        }
        [Fact] // job 10: a call classified 911 raises the emergency alert for a user allowed that classification, until it ends
        public void EmergencyCallAlertFollowsAllowedClassificationCalls()
        {
            StandInServer.Instance.SetSetting("alice", "AllowedClassificationList", "911");
            var alerts = EmergencyCallAlertProvider.Instance;
            int before = alerts.GetEmergencyCallCount();
            Incoming(InteractionKind.Call, "Workgroup:Support", "Val Vine", "Eic_CallClassification", "000");
            ServerInteraction call = Incoming(InteractionKind.Call, "Workgroup:Support", "Una Urn", "Eic_CallClassification", "911", "Eic_StationQueueNames", "Station2");
            Assert.True(Until(() => alerts.GetEmergencyCallCount() == before + 1 && Application.OpenForms.OfType<EmergencyCallAlertForm>().Any(f => f.Visible)));
            Assert.Contains("Una Urn", alerts.GetCurrentCall().RemoteNumber);
            Assert.True(DateTime.Now - alerts.GetCurrentCall().InitiationTime < TimeSpan.FromMinutes(5)); // the form's Duration counts from the call's start
            StandInServer.Instance.Disconnect(call.Id);
            Assert.True(Until(() => alerts.GetEmergencyCallCount() == before));
        }

        [Fact] // job 10: a call below its requested security level alerts on My Interactions; the alert closes when the caller hangs up
        public void SecurityViolationAlertsAndClosesWhenTheCallEnds()
        {
            var page = Page(new MyInteractions());
            ServerInteraction call = Incoming(InteractionKind.Call, "User:alice", "Wes West", "Eic_SecurityLevelActual", "0");
            var lv = page.Controls.OfType<QueueListView>().Single();
            Assert.True(Until(() => lv.SetSelectedItem(new Interaction(call.Id))));
            string shown = null;
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (o, e) =>
            {
                var alert = Application.OpenForms.OfType<CallSecurityAlertForm>().FirstOrDefault(f => f.Visible);
                if (alert == null || shown != null) return;
                shown = string.Join(" ", All(alert).Select(c => c.Text));
                StandInServer.Instance.Disconnect(call.Id); // closes the modal alert
            };
            timer.Start();
            try
            {
                StandInServer.Instance.SetAttribute(call.Id, "Eic_SecurityLevelViolation", "Line not encrypted");
                Assert.True(Until(() => shown != null), "alert");
                Assert.True(Until(() => call.IsDisconnected), "disc");
                Assert.Contains("Line not encrypted", shown);
                Assert.True(Until(() => !Application.OpenForms.OfType<CallSecurityAlertForm>().Any(f => f.Visible)));
            }
            finally { timer.Dispose(); }
        }

        [Fact] // job 12: the launch-process action hands its interaction to the process-automation listeners
        public void LaunchProcessActionRaisesTheEventWithItsInteraction()
        {
            var broker = Services.Instance.GetInstance<ThinClient.Services.IEventBroker>();
            var got = new List<AssociateProcessEventArgs>();
            EventHandler<EventArgs> h = (o, e) => got.Add((AssociateProcessEventArgs)e);
            broker.Subscribe(ThinClient.ClientHelpers.Events.ProcessAutomation.LaunchProcess, h);
            try
            {
                ServerInteraction call = Incoming(InteractionKind.Call, "User:alice", "Xia Xu");
                var launch = (ThinClient.Common.Action)Activator.CreateInstance(typeof(QueueControl).Assembly.GetType("PELMEDEX.ThinClient.Interactions.LaunchProcessAction"), true);
                launch.GetType().GetMethod("SetInteractionAndQueue").Invoke(launch, new object[] { new Interaction(call.Id), "System Queue:alice" });
                launch.PerformAction();
                Assert.Equal(call.Id, Assert.Single(got).Interaction.ID);
            }
            finally { broker.Unsubscribe(ThinClient.ClientHelpers.Events.ProcessAutomation.LaunchProcess, h); }
        }

        [Fact] // job 14: a chat the server answers for alice (auto-answer) opens its interaction window
        public void AutoAnsweredChatOpensItsInteractionWindow()
        {
            var alice = StandInServer.Instance.FindUser("alice");
            using (new ActionParasite())
            {
                alice.AutoAnswer = true;
                try
                {
                    ServerInteraction chat = Incoming(InteractionKind.Chat, "User:alice", "Yan Yew");
                    Assert.True(Until(() => chat.State == "C" && Application.OpenForms.OfType<InteractionForm>().Any(f =>
                        ((Interaction)typeof(InteractionForm).GetField("_interactionClientLib", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(f)).ID == chat.Id)));
                }
                finally { alice.AutoAnswer = false; }
            }
        }

        [Fact] // job 14: queued list updates of one interaction are batched: the first marks it added, later ones merge their attributes
        public void UpdateBatchingMergesQueuedRequestsOfAnInteraction()
        {
            object batches = Activator.CreateInstance(typeof(QueueControl).Assembly.GetType("PELMEDEX.ThinClient.Interactions.InteractionUpdateQueueController"), true);
            Func<string[], bool> enqueue = names => (bool)batches.GetType().GetMethod("Enqueue").Invoke(batches, new object[] { 7L, names });
            Func<bool, object[]> dequeue = aggregate => { var a = new object[] { 7L, aggregate, null, null, null, null }; a[0] = batches.GetType().GetMethod("Dequeue").Invoke(batches, a); return a; };
            Assert.True(enqueue(new[] { "Eic_State", "Eic_RemoteName" }));
            Assert.False(enqueue(new[] { "Eic_RemoteName", "Eic_Note" }));
            Assert.False(enqueue(null));
            object[] merged = dequeue(true);
            Assert.True((bool)merged[0]);
            Assert.True((bool)merged[2]);
            Assert.Equal(new[] { "Eic_State", "Eic_RemoteName", "Eic_Note" }, (string[])merged[3]);
            Assert.Equal(0, (int)merged[5]);
            Assert.False((bool)dequeue(true)[0]); // nothing left
            enqueue(new[] { "Eic_State" }); enqueue(new[] { "Eic_Note" });
            object[] one = dequeue(false);
            Assert.False((bool)one[2]);
            Assert.Equal(new[] { "Eic_State" }, (string[])one[3]);
            Assert.Equal(1, (int)one[5]);
        }
    }

    class NamedPop : PELMEDEX.InteractionClient.AddIn.IScreenPop
    {
        public List<IDictionary<string, string>> Popped;
        public string Name { get; set; }
        public IEnumerable<string> AdditionalAttributes { get { return new[] { "Eic_RemoteName", "Account" }; } }
        public void Pop(IDictionary<string, string> attributes) { lock (Popped) Popped.Add(attributes); }   // (on the monitor's thread)
    }

    [PELMEDEX.ThinClient.Attributes.RequiredLicense("I3_FEATURE_SCREENPOP")]
    class LicensedPop : NamedPop { }
}
