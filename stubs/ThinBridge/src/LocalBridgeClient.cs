// Stand-in for the vendor bridge transport (PELMEDEX.ThinBridge): an in-process connection to a message server.
// Requests are answered by IMessageServer.Answer on a pool thread; server events are delivered in order on one thread,
// and a reply's callback runs after the events raised before it have been delivered.
using System;
using System.Collections.Generic;
using System.Threading;
using PELMEDEX.ThinBridge.Interfaces;
using PELMEDEX.ThinBridge.Types;

namespace PELMEDEX.ThinBridge.Interfaces
{
	/// <summary>The server end of a LocalBridgeClient.</summary>
	public interface IMessageServer
	{
		/// <summary>Called once with the client whose requests this server answers; push events with client.Raise.</summary>
		void Attach(LocalBridgeClient p_Client);
		/// <summary>The reply to a request; it starts with the error block (int code, then the text if negative).</summary>
		Message Answer(Message p_Request);
	}
}

namespace PELMEDEX.ThinBridge
{
	public class LocalBridgeClient : IBridgeClient
	{
		readonly IMessageServer m_Server;
		readonly Queue<Message> m_Events = new Queue<Message>();
		bool m_Delivering;
		long m_Raised, m_Delivered;	// events queued, and events handed to the client

		public LocalBridgeClient(IMessageServer p_Server)
		{
			m_Server = p_Server;
			m_Server.Attach(this);
		}

		public event EventHandler<BridgeMessageEventArgs> MessageReceived;

		public Message SendMessage(Message p_Request)
		{
			p_Request.Payload.Reset();
			Message reply = m_Server.Answer(p_Request);
			reply.Payload.Reset();
			return reply;
		}

		public IAsyncResult BeginSendMessage(Message p_Request, AsyncCallback p_Callback, object p_State)
		{
			Func<Message, Message> send = SendMessage;
			// As on one connection, the reply reaches the client after the events the server sent before it.
			AsyncCallback callback = p_Callback == null ? null : new AsyncCallback(r => { AfterEarlierEvents(); p_Callback(r); });
			return send.BeginInvoke(p_Request, callback, p_State);
		}

		void AfterEarlierEvents()
		{
			lock (m_Events)
			{
				long raised = m_Raised;
				// A handler that waits for this reply holds the delivery up: the reply then goes on after a second.
				while (m_Delivered < raised)
					if (!Monitor.Wait(m_Events, 1000)) break;
			}
		}

		public Message EndSendMessage(IAsyncResult p_AsyncResult)
		{
			return ((Func<Message, Message>)((System.Runtime.Remoting.Messaging.AsyncResult)p_AsyncResult).AsyncDelegate).EndInvoke(p_AsyncResult);
		}

		/// <summary>Queues a server event for MessageReceived; events reach the client in the order raised.</summary>
		public void Raise(Message p_Event)
		{
			lock (m_Events)
			{
				m_Events.Enqueue(p_Event);
				m_Raised++;
				if (m_Delivering)
					return;
				m_Delivering = true;
			}
			ThreadPool.QueueUserWorkItem(Deliver);
		}

		void Deliver(object p_Unused)
		{
			while (true)
			{
				Message evt;
				lock (m_Events)
				{
					if (m_Events.Count == 0) { m_Delivering = false; return; }
					evt = m_Events.Dequeue();
				}
				evt.Payload.Reset();
				EventHandler<BridgeMessageEventArgs> h = MessageReceived;
				try { if (h != null) h(this, new BridgeMessageEventArgs(evt)); }
				catch (Exception e) { System.Diagnostics.Trace.WriteLine("ThinBridge event handler failed: " + e); }
				lock (m_Events) { m_Delivered++; Monitor.PulseAll(m_Events); }
			}
		}
	}
}
