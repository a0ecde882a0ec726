using System;
using System.Runtime.InteropServices;
using PELMEDEX.ThinClient;

namespace PELMEDEX.Integrations
{
	/// <summary>
	/// The connection events of the client's remote session. In the client (made with the plug-in as
	/// listener) it watches the subscriptions of this event (052 SubscriptionMonitor) and sends each event
	/// to every subscriber. In a subscribing process (made without a listener and published with an
	/// 052 EventMonitor under typeof(RemoteSessionEvents)) it raises the events below.
	/// </summary>
	[Guid("2B0F6F2E-8C1D-4E8B-9B0A-4D3C5E6F7A81")]
	public class RemoteSessionEvents : MarshalByRefObject, IDisposable
	{
		private static readonly Guid s_EventID = typeof(RemoteSessionEvents).GUID;
		private SubscriptionMonitor m_Monitor;

		/// <summary>The client session is up: the URLs of its IRemoteSession and of its ClientLib session.</summary>
		public event Action<string, string> NewConn;
		public event Action ConnUp;
		public event Action ConnDown;
		public event Action ConnKilled;

		/// <summary>A subscriber's listener.</summary>
		public RemoteSessionEvents()
		{
		}

		/// <summary>The client's sender; the listener hears of subscribers that come and go.</summary>
		public RemoteSessionEvents(ISubscriberEvents Listener)
		{
			m_Monitor = new SubscriptionMonitor(Listener, new Guid[] { s_EventID });
		}

		public void Dispose()
		{
			if (m_Monitor != null)
			{
				m_Monitor.Dispose();
				m_Monitor = null;
			}
		}

		/// <summary>A listener lives as long as its subscription.</summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		public void OnNewConn(string RemoteSessionUrl, string SessionUrl)
		{
			if (m_Monitor == null)
			{
				Action<string, string> handler = NewConn;
				if (handler != null) handler(RemoteSessionUrl, SessionUrl);
				return;
			}
			SendToAll(delegate(RemoteSessionEvents target) { target.OnNewConn(RemoteSessionUrl, SessionUrl); });
		}

		/// <summary>Sends the new connection to one subscriber (one that came after the connection).</summary>
		public void OnNewConn(string RemoteSessionUrl, string SessionUrl, EventSubscription Subscriber)
		{
			Send(Subscriber, delegate(RemoteSessionEvents target) { target.OnNewConn(RemoteSessionUrl, SessionUrl); });
		}

		public void OnConnUp()
		{
			if (m_Monitor == null) { Raise(ConnUp); return; }
			SendToAll(delegate(RemoteSessionEvents target) { target.OnConnUp(); });
		}

		public void OnConnDown()
		{
			if (m_Monitor == null) { Raise(ConnDown); return; }
			SendToAll(delegate(RemoteSessionEvents target) { target.OnConnDown(); });
		}

		public void OnConnKilled()
		{
			if (m_Monitor == null) { Raise(ConnKilled); return; }
			SendToAll(delegate(RemoteSessionEvents target) { target.OnConnKilled(); });
		}

		private static void Raise(Action handler)
		{
			if (handler != null) handler();
		}

		private void SendToAll(Action<RemoteSessionEvents> call)
		{
			foreach (EventSubscription subscriber in m_Monitor.GetCurrentSubscribers(s_EventID))
			{
				Send(subscriber, call);
			}
		}

		/// <summary>
		/// Calls the subscriber's listener; one that no longer answers is dropped from the subscriptions
		/// (its file too).
		/// </summary>
		private void Send(EventSubscription Subscriber, Action<RemoteSessionEvents> call)
		{
			try
			{
				call((RemoteSessionEvents)Activator.GetObject(typeof(RemoteSessionEvents), Subscriber.ObjectURL));
			}
			catch (Exception ex)
			{
				if (m_Monitor != null) m_Monitor.BadSubscriber(Subscriber, ex);
			}
		}
	}
}
