/*
 * Tests event publishing between processes: remoting listeners, subscription files, their stored
 * form, the subscription monitor and session ids. An EventSubscriber writes a subscription file
 * under the event's folder and holds it open. SubscriptionMonitor.GetSubscribers and a running
 * monitor read that folder to find subscribers. EventMonitor combines these steps for a listener
 * published on a remoting channel. Each test removes what it creates so later tests find the
 * folders empty.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using PELMEDEX.ThinClient;
using Xunit;

namespace PELMEDEX.Tests.RemotingEvents
{
    /// <summary>
    /// The fixed GUID is the interface's GUID, which the tests use as the event id when looking up
    /// subscribers.
    /// </summary>
    [Guid("6C1E0B7A-5F0D-4C55-9C61-3B7C2E10A0F1")]
    public interface ITestEvent { string Ping(string text); }

    /// <summary>
    /// Deriving from MarshalByRefObject lets remoting reach this listener by reference through its
    /// object URL.
    /// </summary>
    public class TestListener : MarshalByRefObject, ITestEvent
    {
        public string Ping(string text) { return "pong " + text; }
    }

    class Watcher : ISubscriberEvents
    {
        /// <summary>
        /// Each callback stores the subscription and signals its own event, so a test can wait for
        /// activation and deactivation separately.
        /// </summary>
        public readonly AutoResetEvent Activated = new AutoResetEvent(false), Deactivated = new AutoResetEvent(false);
        public EventSubscription Last;
        public void OnSubscriberActivated(EventSubscription s) { Last = s; Activated.Set(); }
        public void OnSubscriberDeactivated(EventSubscription s) { Last = s; Deactivated.Set(); }
    }

    public class RemotingEventsTests
    {
        [Fact]
        public void ListenerIsPublishedAndReachableThroughItsSubscription()
        {
            // Port 0 lets the system pick a free port, and the unique name keeps this channel from
            // clashing with any other registered channel.
            var props = new Hashtable { { "port", 0 }, { "bindTo", "127.0.0.1" }, { "machineName", "127.0.0.1" }, { "name", "pmx" + Guid.NewGuid().ToString("N") } };
            var channel = new TcpChannel(props, null, null);
            ChannelServices.RegisterChannel(channel, false);
            try
            {
                // EventMonitor publishes the listener on the channel and registers a subscription
                // under the interface's GUID; disposing it removes that subscription.
                using (new EventMonitor(channel, new TestListener(), typeof(ITestEvent), "test"))
                {
                    EventSubscription sub = SubscriptionMonitor.GetSubscribers(typeof(ITestEvent).GUID).Single();
                    Assert.Equal("test", sub.SubscriptionName);
                    // The proxy is built from the subscription's ObjectURL, so a reply here shows
                    // the published URL really reaches the listener.
                    var remote = (ITestEvent)Activator.GetObject(typeof(ITestEvent), sub.ObjectURL);
                    Assert.Equal("pong 1", remote.Ping("1"));
                }
                Assert.Empty(SubscriptionMonitor.GetSubscribers(typeof(ITestEvent).GUID));
            }
            finally { ChannelServices.UnregisterChannel(channel); }
        }

        [Fact]
        public void SubscriptionFileIsHeldWhileTheSubscriberLives()
        {
            var sub = EventSubscription.NewEventSubscription(null, Guid.NewGuid(), "tcp://127.0.0.1:1/x");
            string file = Path.Combine(EventSubscriber.GetSubscriptionPath(sub.EventID), EventSubscriber.GetSubscriptionFileName(sub.SubscriptionID));
            using (new EventSubscriber(sub))
            {
                // While the subscriber lives, the subscription file cannot be opened for read and
                // write, even with full sharing.
                Assert.Throws<IOException>(() => File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite).Dispose());
                Assert.Equal(sub.SubscriptionID, SubscriptionMonitor.GetSubscribers(sub.EventID).Single().SubscriptionID);
            }
            // Disposing the subscriber deletes its file.
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void SubscriptionsAreStoredAndLoadedBack()
        {
            // An empty event id is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => EventSubscription.NewEventSubscription("x", Guid.Empty, "tcp://h/x"));
            var sub = EventSubscription.NewEventSubscription("name", Guid.NewGuid(), "tcp://127.0.0.1:9/x");
            var mem = new MemoryStream();
            var w = new StreamWriter(mem);
            sub.Store(w);
            // The writer is flushed and the stream rewound before loading, or Load would find no
            // data.
            w.Flush();
            mem.Position = 0;
            var back = new EventSubscription();
            back.Load(new StreamReader(mem));
            Assert.Equal(new object[] { "name", sub.SubscriptionID, sub.EventID, "tcp://127.0.0.1:9/x" },
                         new object[] { back.SubscriptionName, back.SubscriptionID, back.EventID, back.ObjectURL });
        }

        [Fact]
        public void MonitorSeesSubscribersComeAndGo()
        {
            Guid eventId = Guid.NewGuid();
            string damaged = Path.Combine(EventSubscriber.GetSubscriptionPath(eventId), "0bad.sub");
            // The damaged file sits in the same event folder, so the monitor must skip it and
            // still report the valid subscriber.
            File.WriteAllText(damaged, "not a subscription");   // a damaged file beside the good ones is passed over
            var watcher = new Watcher();
            using (var monitor = new SubscriptionMonitor(watcher, new[] { eventId }))
            {
                var sub = EventSubscription.NewEventSubscription("s", eventId, "tcp://127.0.0.1:1/x");
                using (new EventSubscriber(sub))
                {
                    // The waits allow up to ten seconds because the monitor reports changes in the
                    // folder asynchronously.
                    Assert.True(watcher.Activated.WaitOne(10000));
                    Assert.Equal(sub.SubscriptionID, monitor.GetCurrentSubscribers(eventId).Single().SubscriptionID);
                }
                Assert.True(watcher.Deactivated.WaitOne(10000));
                Assert.Empty(monitor.GetCurrentSubscribers(eventId));
            }
            // The damaged file is removed so that later runs find the event folder as they expect.
            File.Delete(damaged);
        }

        [Fact]
        public void SessionsAreToldApartBySessionId()
        {
            string old = Environment.GetEnvironmentVariable("XDG_SESSION_ID");
            try
            {
                // The session id is read from XDG_SESSION_ID; the old value is restored in finally
                // so other tests see the environment unchanged.
                Environment.SetEnvironmentVariable("XDG_SESSION_ID", "7");
                Assert.Equal(7, WTSHelper.GetSessionID());
                Assert.False(string.IsNullOrEmpty(WTSHelper.GetWindowStationName()));
            }
            finally { Environment.SetEnvironmentVariable("XDG_SESSION_ID", old); }
        }
    }
}
