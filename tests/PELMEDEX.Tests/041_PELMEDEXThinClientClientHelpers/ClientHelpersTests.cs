/*
 * Tests the thin-client helpers without a server. WatchedAttributes is a RealProxy that implements
 * IInteractions by serving only QueryWatchedAttribute from per-interaction dictionaries.
 * IntcHelpers, built on that proxy, is checked for state tests, the required attribute list and
 * wrap-up segment parsing. Further tests cover the Directory phone and contact helpers, presence
 * text in Status, how WatchHelper's state follows a Session connecting and disconnecting, and that
 * every topic name in Events is distinct on an EventBroker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Services;
using Xunit;
using Interaction = PELMEDEX.ThinClient.Interaction;
using DirectoryContact = PELMEDEX.ThinClient.DirectoryContact;

namespace PELMEDEX.Tests.ClientHelpers
{
    /// <summary>Watched attributes per interaction id, answering IInteractions.QueryWatchedAttribute(…, out string).</summary>
    class WatchedAttributes : RealProxy
    {
        /// <summary>
        /// Maps an interaction id to that interaction's attribute names and values.
        /// </summary>
        public readonly Dictionary<long, Dictionary<string, string>> Attrs = new Dictionary<long, Dictionary<string, string>>();
        /// <summary>
        /// The base constructor is given the interface type, so GetTransparentProxy returns an
        /// object that implements IInteractions and routes every call to Invoke.
        /// </summary>
        public WatchedAttributes() : base(typeof(PELMEDEX.ThinClient.IInteractions)) { }
        public PELMEDEX.ThinClient.IInteractions Interactions { get { return (PELMEDEX.ThinClient.IInteractions)GetTransparentProxy(); } }

        /// <summary>
        /// The arguments are read as name, value pairs. For example, Add(1, "Eic_State", "H") gives
        /// Attrs[1]["Eic_State"] == "H". An odd count throws IndexOutOfRangeException on the last
        /// name. A repeated id replaces that id's earlier dictionary.
        /// </summary>
        public Interaction Add(long id, params string[] nameValues)
        {
            var d = Attrs[id] = new Dictionary<string, string>();
            for (int i = 0; i < nameValues.Length; i += 2) d[nameValues[i]] = nameValues[i + 1];
            return new Interaction(id);
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            // Only the overload whose third parameter is an out string is served. Any other member
            // throws NotSupportedException, so a helper calling something unexpected fails at
            // once.
            if (call.MethodName != "QueryWatchedAttribute" || call.MethodBase.GetParameters()[2].ParameterType != typeof(string).MakeByRefType())
                throw new NotSupportedException(call.MethodName);
            string value;
            // The interaction's ID selects the dictionary. An id never added through Add throws
            // KeyNotFoundException, while an unknown attribute name just leads to found being
            // false.
            bool found = Attrs[((Interaction)call.Args[0]).ID].TryGetValue((string)call.Args[1], out value);
            // The return value is found, and the argument array carries the out slot at index 2,
            // set to the value or to "" when the name is missing.
            return new ReturnMessage(found, new[] { call.Args[0], call.Args[1], found ? value : "" }, 3, call.LogicalCallContext, call);
        }
    }

    public class ClientHelpersTests
    {
        [Fact]
        public void InteractionStateTestsReadWatchedAttributes()
        {
            var w = new WatchedAttributes();
            var held = w.Add(1, "Eic_State", "H", "Eic_ObjectType", "Call", "Eic_ConferenceId", "");
            var connected = w.Add(2, "Eic_State", "C", "Eic_ObjectType", "Call", "Eic_ConferenceId", "");
            var alerting = w.Add(3, "Eic_State", "A", "Eic_ObjectType", "Call", "Eic_ConferenceId", "");
            var h = new IntcHelpers(w.Interactions);
            Assert.True(h.IsHeld(held));
            Assert.False(h.IsDisconnected(connected));
            // A held call and a connected call can be conferenced, but a connected call and an
            // alerting one cannot.
            Assert.True(h.CanConference(held, connected));
            Assert.False(h.CanConference(connected, alerting));
        }

        [Fact]
        public void NecessaryAttributesComeFirstThenTheCallers()
        {
            string[] all = IntcHelpers.AddNecessaryAttributes("Custom_Attr");
            // The fixed NecessaryAttributes list comes first, and the caller's names are appended
            // after it, so one extra name gives a length of NecessaryAttributes.Length + 1.
            Assert.Equal(IntcHelpers.NecessaryAttributes.Length + 1, all.Length);
            Assert.Contains("Eic_ParentConferenceId", all);
            Assert.Equal("Custom_Attr", all.Last());
        }

        [Fact]
        public void WrapupSegmentsAreParsedFromThePipeList()
        {
            var w = new WatchedAttributes();
            // The '|' splits the value into two segments, with fields inside a segment separated
            // by '~'. The first segment gives interaction 5, workgroup Sales and user alice. The
            // second, "bad~x", has no numeric id.
            var i = w.Add(5, "Eic_WrapupConnectionSegments", "5~c1~d1~Sales~alice|bad~x");
            WrapupSegment[] s = new IntcHelpers(w.Interactions).GetConnectionWrapupSegments(i);
            Assert.Equal(2, s.Length);
            Assert.Equal(new Interaction(5), s[0].Interaction);
            Assert.Equal("Sales", s[0].WorkgroupId);
            Assert.Equal("alice", s[0].UserId);
            Assert.True(s[1].IsEmpty); // a non-numeric id leaves the whole segment empty
        }

        [Fact]
        public void PhoneAndContactHelpers()
        {
            string baseNo, ext; bool auto;
            Directory.SeparateExtension("3175551234/^88", out baseNo, out ext, out auto);
            // "3175551234/^88" splits into the base "3175551234" and the extension "88", and the
            // auto flag comes back true.
            Assert.Equal(new object[] { "3175551234", "88", true }, new object[] { baseNo, ext, auto });
            // With auto false, the base and the extension are joined by '^', as in "555^9".
            Assert.Equal("555^9", Directory.BuildWholeNumber("555", "9", false));
            // Only the first line of a multi-line number is used for display.
            Assert.Equal("(317) 555-1234", Directory.GetDisplayPhoneNumber("(317) 555-1234\n+13175551234"));
            var c = new DirectoryContact { FIRSTNAME = "Ann", LASTNAME = "Lee", BUS_PHONE = "1001", MOBILE = "2002", PRIMARY_NO = ContactPrimaryNoValues.MOBILE_PHONE };
            // PRIMARY_NO set to MOBILE_PHONE makes the mobile number the default even though a
            // business phone is present.
            Assert.Equal("2002", Directory.GetDefaultNumber(c));
            Assert.Equal("Ann Lee", Directory.GetContactIdentifier(c));
        }

        [Fact]
        public void ContactWithAnEmptyUserIdIsNamedByItsPhoneNumber()
        {
            var c = new DirectoryContact { USERID = "", BUS_PHONE = "3175551234" };
            // With USERID empty, the identifier falls back to the business phone.
            Assert.Equal("3175551234", Directory.GetContactIdentifier(c));
        }

        [Fact]
        public void PresenceTextAndAvailability()
        {
            var s = new UserStatus { UserId = "bob", LoggedIn = true, ForwardNumber = "555", Notes = "back soon", StatusMessageDetails = new StatusMessageDetails() };
            // Forward number and notes are joined with two spaces between them, and a null status
            // gives a fixed fallback text.
            Assert.Equal("at 555  back soon", Status.StatusDetailsLong(s));
            Assert.Equal("No status details", Status.StatusDetailsLong(null));
            Assert.True(Status.IsUserAvailable("bob", s));
            // Do-not-disturb alone makes a logged-in user unavailable.
            s.StatusMessageDetails.IsDoNotDisturbStatus = true;
            Assert.False(Status.IsUserAvailable("bob", s));
        }

        [Fact]
        public void WatchesFollowTheConnection()
        {
            var session = new Session();
            var helper = new WatchHelper(session);
            int stops = 0;
            helper.StartWatching += (o, e) => { };
            helper.StopWatching += (o, e) => stops++;
            helper.WatchesEnabled = true;
            // Enabling watches while the session is down leaves them Stopped; they start only once
            // the session connects.
            Assert.Equal(WatchHelper.WatchStateEnum.Stopped, helper.WatchState);
            session.Connect(new SessionSettings(), new HostSettings(), new ICAuthSettings("alice", "alice"), new StationlessSettings());
            Assert.Equal(WatchHelper.WatchStateEnum.Starting, helper.WatchState);
            // WatchStarted is called directly with no error and no cancel, as the completion of
            // the asynchronous start, which moves the state from Starting to Watching.
            helper.WatchStarted(this, new AsyncCompletedEventArgs(null, false, null));
            Assert.Equal(WatchHelper.WatchStateEnum.Watching, helper.WatchState);
            session.Disconnect();
            // Disconnecting raises StopWatching exactly once and returns the state to Stopped.
            Assert.Equal(1, stops);
            Assert.Equal(WatchHelper.WatchStateEnum.Stopped, helper.WatchState);
            session.Connect(new SessionSettings(), new HostSettings(), new ICAuthSettings("alice", "alice"), new StationlessSettings());
            Assert.Equal(WatchHelper.WatchStateEnum.Starting, helper.WatchState); // the same session back up starts the watches again
        }

        [Fact]
        public void EventTopicNamesAreDistinctOnTheBroker()
        {
            // Every public static property of every type nested in Events is read as a topic name
            // string.
            string[] names = typeof(Events).GetNestedTypes().SelectMany(t => t.GetProperties(BindingFlags.Public | BindingFlags.Static))
                .Select(p => (string)p.GetValue(null)).ToArray();
            // Names are compared ignoring case, so two topics that differ only in case also fail
            // the test.
            Assert.Equal(names.Length, names.Distinct(StringComparer.OrdinalIgnoreCase).Count());
            var broker = new EventBroker();
            var got = new List<string>();
            // Every topic gets a handler that records its own name, so a raise shows which
            // subscribers it reached.
            foreach (string n in names) { string name = n; broker.Subscribe(name, (o, e) => got.Add(name)); }
            broker.Raise(Events.Interactions.DragDrop, this, EventArgs.Empty);
            // Raising DragDrop must reach only the DragDrop subscriber, which proves topics are
            // not shared or matched loosely.
            Assert.Equal(new[] { Events.Interactions.DragDrop }, got);
        }
    }
}
