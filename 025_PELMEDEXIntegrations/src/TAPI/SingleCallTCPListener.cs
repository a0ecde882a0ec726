/*
 * Serves one TCP connection from the TAPI provider. Each message in either direction is a 4-byte
 * length followed by at most 512 bytes of UTF-16 text with fields split on '^'. A background
 * thread reads requests: MakeCall places a call and remembers its interaction, EndCall disconnects
 * it, and Trace writes to the plugin trace. Queue events for the remembered interaction are pushed
 * back as State messages. Connect must precede Start, and the instance marks itself for deletion
 * when the connection ends.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using PELMEDEX.Integrations.Plugin.TAPIProvider;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Desktop;
using TraceTopics = PELMEDEX.Integrations.Plugin.TAPIProvider.TraceTopics;  // 023 has a TraceTopics in PELMEDEX.ThinClient too

namespace PELMEDEX.Integrations.TAPI
{
	public class SingleCallTCPListener : ITCPListener
	{
		private Socket	m_clientSocket;
		private bool	m_stopClient = false;
		private Thread	m_clientListenerThread;
		/// <summary>
		/// Set when the connection ends, either through Stop or when the listener thread exits;
		/// read by IsMarkedForDeletion.
		/// </summary>
		private bool	m_markedForDeletion = false;
		private static string s_Separator = "^";
		/// <summary>
		/// The one call this connection tracks: set by a successful MakeCall, cleared by EndCall or
		/// when the interaction is removed; a second MakeCall replaces it.
		/// </summary>
		private Interaction m_Interaction;

		// attach handlers for the monitored queue manager
		MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler _OnStateChanged;
		MonitoredQueuesEvents.MonitoredQueueEventHandler _OnInteractionRemoved;

		private static string s_CmdMakeCall = "MakeCall";
		private static string s_CmdEndCall = "EndCall";
		private static string s_CmdState = "State";
		private static string s_CmdTrace = "Trace";

		// attributes that need to be added in interactions that to be watched
		private static string[] s_WatchedAttributes = new string[] { "Eic_State" };

		public void Connect(Socket p_Socket)
		{
			m_clientSocket = p_Socket;
		}

		public void Start()
		{
			if (m_clientSocket != null)
			{
				m_clientListenerThread = new Thread(new ThreadStart(SocketListenerThreadStart));
				m_clientListenerThread.Start();
			}

			TraceTopics.TAPIPlugin.status("TCPListener.Start: Starting Queue Watch");
			
			// listen to events
			MonitoredQueuesEvents.Instance.OnInteractionRemoved += _OnInteractionRemoved;
			MonitoredQueuesEvents.Instance.OnStateChanged += _OnStateChanged;
		}

		public void Stop()
		{
			this.Stop( true );
		}

		private void Stop( bool disposing )
		{
			if (m_clientSocket != null)
			{
				// Closing the socket makes the listener thread's blocked Receive return or throw,
				// so its loop ends; the thread gets one second before it is aborted.
				m_stopClient = true;
				m_clientSocket.Close();
				m_clientListenerThread.Join(1000);
				if (m_clientListenerThread.IsAlive) 
				{
					m_clientListenerThread.Abort();
				}
				m_clientListenerThread = null;
				m_clientSocket = null;

				// we've stopped the service so need to get rid of this instance
				m_markedForDeletion = true;
			}

			// The finalizer passes false, so only an explicit Stop detaches the queue event
			// handlers.
			if( disposing )
			{
				TraceTopics.TAPIPlugin.status("TCPListener.Stop: Stopping Queue Watch");
		
				// remove handlers for the monitored queue manager
				MonitoredQueuesEvents.Instance.OnInteractionRemoved -= _OnInteractionRemoved;
				MonitoredQueuesEvents.Instance.OnStateChanged -= _OnStateChanged;
			}
		}

		/// <summary>
		/// Returns whether this TCPlistener is marked for deletion
		/// </summary>
		public bool IsMarkedForDeletion()
		{
			return m_markedForDeletion;
		}

		public int Port 
		{ 
			get
			{
				int Port = 0;

				IPEndPoint EndPt = m_clientSocket.LocalEndPoint as IPEndPoint;
				if( EndPt != null )
				{
					Port = EndPt.Port;
				}

				return Port;
			}
		}

		/// <summary>
		/// ctor
		/// </summary>
		public SingleCallTCPListener()
		{
			InitializeDelegates();
		}

		/// <summary>
		/// dtor
		/// </summary>
		~SingleCallTCPListener()
		{
			//
			// Cleanup managed code
			//
			Stop( false );
		}

		//
		// implementation

		private void SocketListenerThreadStart()
		{
			System.Threading.Thread.CurrentThread.Name = "TAPI.Listener";

			int recvLen	= 0;
			byte[] lenBytes = new byte[4];
			byte[] recvBytes = new byte[512];
			while (!m_stopClient)
			{
				try  
				{
					// The header is a 4-byte little-endian byte count; a short read of fewer than
					// 4 bytes is completed by further reads.
					recvLen = m_clientSocket.Receive(lenBytes, 0, 4, SocketFlags.None);
					// For example, a first read of 3 bytes leads to one more read of 1 byte; a 0
					// inside the loop means the peer closed.
					while (recvLen > 0 && recvLen < 4)
					{
						int hdrRead = m_clientSocket.Receive(lenBytes, recvLen, 4 - recvLen, SocketFlags.None);
						if (hdrRead <= 0) { recvLen = 0; break; }
						recvLen += hdrRead;
					}
					if (recvLen <= 0) 
					{
						m_stopClient = true;
					}
					else if(recvLen == 4) 
					{
						int length = BitConverter.ToInt32(lenBytes, 0);
						// Lengths outside 0..512, the size of recvBytes (256 UTF-16 characters),
						// end the connection through the ApplicationException handler below.
						if(length < 0) 
						{
							throw new ApplicationException("Invalid Message Length");
						}
						if(length > recvBytes.Length) 
						{
							throw new ApplicationException("Message Too Long");
						}
						// A single Receive may return fewer than length bytes; reads continue until
						// the whole body has arrived.
						recvLen = 0;
						while (recvLen < length)
						{
							int bodyRead = m_clientSocket.Receive(recvBytes, recvLen, length - recvLen, SocketFlags.None);
							if (bodyRead <= 0) { m_stopClient = true; break; }
							recvLen += bodyRead;
						}
						// A zero length skips the body loop and parses an empty message, which
						// matches no command and gets no reply.
						if (recvLen == length)
						{
							ParseReceiveBuffer(recvBytes, recvLen);
						}
					}
				}
				catch (SocketException e)
				{
					TraceTopics.TAPIPlugin.exception(e, "TAPI.SingleCallTCPListener.SocketListenerThreadStart");
					m_stopClient = true;
				}
				catch (ApplicationException e)
				{
					TraceTopics.TAPIPlugin.exception(e, "TAPI.SingleCallTCPListener.SocketListenerThreadStart");
					m_stopClient = true;
				}
			}

			// Set this listener to 'removed' state
			m_markedForDeletion = true;
		}

		private void ParseReceiveBuffer(byte[] byteBuffer, int size)
		{
			string szMsg = Encoding.Unicode.GetString(byteBuffer, 0, size);

			TraceTopics.TAPIPlugin.status("TCPListener.ParseReceiveBuffer: {}", szMsg);

			// Split keeps every field, so parameters has at least one element; fields past those a
			// command reads are ignored, e.g. "Trace^2^a^b" logs only "a".
			string[] parameters = szMsg.Split('^');
			ArrayList parts = new ArrayList();

			if(parameters.Length > 0) 
			{
				if(String.Compare(parameters[0], s_CmdMakeCall, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					parts.Add(parameters[0]);
					// A call is placed only if the connection manager is up and a number was sent;
					// "MakeCall^1234" is answered with the command and the new interaction's
					// WireID, or with "MakeCall^0" if no call was placed.
					if(PELMEDEX.ThinClient.Desktop.ConnManager.Up && parameters.Length >= 2 && 
						PELMEDEX.ThinClient.Desktop.ConnManager.Interactions.MakeCall(parameters[1], null, PELMEDEX.ThinClient.MakeCallParams.UserInitiated, out m_Interaction))
					{
						parts.Add(m_Interaction.WireID.ToString());
					}
					else
					{
						parts.Add("0");
					}
				}
				else if(String.Compare(parameters[0], s_CmdEndCall, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					parts.Add(parameters[0]);
					// EndCall takes no arguments and acts on the tracked interaction; it answers 1
					// after a successful disconnect and 0 otherwise, including when no call is
					// tracked.
					if(PELMEDEX.ThinClient.Desktop.ConnManager.Up && m_Interaction != null && PELMEDEX.ThinClient.Desktop.ConnManager.Interactions.Disconnect(m_Interaction))
					{
						parts.Add("1");
						m_Interaction = null;
					}
					else
					{
						parts.Add("0");
					}
				}
				else if(String.Compare(parameters[0], s_CmdTrace, true, System.Globalization.CultureInfo.InvariantCulture) == 0 && parameters.Length >= 3)
				{
					// handle trace messages, assume we will receive 3 elements
					// elem 0 -> command
					// elem 1 -> trace level
					// elem 2 -> trace message
					int tlev;
					// A level that is not an integer drops the message; Trace never replies
					// because parts stays empty, as it also does for State and unknown commands.
					if (Int32.TryParse(parameters[1], out tlev))
					{
						TraceTopics.TAPIPlugin.note_at_level(tlev, "{}", parameters[2]);
					}
				}

				if(parts.Count > 0) 
				{
					string reply = String.Join(s_Separator, (string[])parts.ToArray(typeof(string)));
					Send(reply);
				}
			}
		}

        /// <summary>
        /// Sends a length-prefixed message to the connected client
        /// </summary>
        /// <param name="p_Message"></param>
		private void Send(string p_Message)
		{				
			TraceTopics.TAPIPlugin.status("TCPListener.Send: {}", p_Message);

			// This 512-byte limit matches the one applied to incoming bodies; e.g. "MakeCall^0" is
			// 10 characters, 20 bytes, sent as a 24-byte frame whose header holds 20.
			int len = Encoding.Unicode.GetByteCount(p_Message);
			if (len > 512)  
			{
				throw new ApplicationException("Message too long");
			}

			// install length header
			byte[] buffer = new byte[len + 4];
			byte[] lb = BitConverter.GetBytes(len);
			lb.CopyTo(buffer, 0);
			Encoding.Unicode.GetBytes(p_Message, 0, p_Message.Length, buffer, lb.Length);

			// send the message
			Socket sock = m_clientSocket;
			// The socket is read once into a local, so a Stop that nulls the field meanwhile does
			// not affect this send; after Stop the message is dropped.
			if (sock == null)
			{
				return;
			}
			// The lock keeps frames from the listener thread and from the queue event handlers
			// from interleaving on the stream.
			lock(sock) 
			{
				sock.Send(buffer);
			}
		}

		private void InitializeDelegates()
		{
			_OnStateChanged = new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(StateChanged);
			_OnInteractionRemoved = new MonitoredQueuesEvents.MonitoredQueueEventHandler(InteractionRemoved);
		}

		private void InteractionRemoved(PELMEDEX.ThinClient.Interaction intc, System.EventArgs e)
		{
			if(m_Interaction == null || m_Interaction.ID != intc.ID)
			{
				return;
			}
			string szNewState = "I";
			TraceTopics.TAPIPlugin.status("TCPListener.InteractionRemoved: Interaction={}, setting state to {}", m_Interaction.WireID, szNewState);
			SendStateMessage(szNewState);
			m_Interaction = null;
		}
		
		private void StateChanged(object sender, MonitoredQueuesEvents.MonitoredQueueAlertingEventArgs e)
		{
			if(m_Interaction == null || m_Interaction.ID != e.Interaction.ID)
			{
				return;
			}

			string szState = null;

			if(PELMEDEX.ThinClient.Desktop.ConnManager.Up)
			{
				// Only the tracked interaction's Eic_State value is forwarded, and nothing is sent
				// while the connection manager is down.
				PELMEDEX.ThinClient.Desktop.ConnManager.Interactions.QueryWatchedAttribute(m_Interaction, "Eic_State", out szState);
				// skip on hold state
				if(szState == "H")
				{
					return;
				}
				TraceTopics.TAPIPlugin.status("TCPListener.StateChanged: Interaction={}, State={}", m_Interaction.WireID, szState);
				SendStateMessage(szState);
			}
		}

		private void SendStateMessage(string state)
		{
			// Messages look like "State^I"; socket errors and an already closed socket are traced
			// and swallowed, so a queue event handler does not throw them.
			string reply = s_CmdState + s_Separator + state;
			try
			{
				Send(reply);
			}
			catch (SocketException e)
			{
				TraceTopics.TAPIPlugin.exception(e, "TAPI.SingleCallTCPListener.SendStateMessage");
			}
			catch (ObjectDisposedException e)
			{
				TraceTopics.TAPIPlugin.exception(e, "TAPI.SingleCallTCPListener.SendStateMessage");
			}
		}
	}   // end class


}
