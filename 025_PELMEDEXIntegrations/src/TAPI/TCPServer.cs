using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections;
using PELMEDEX.Integrations.Plugin.TAPIProvider;

namespace PELMEDEX.Integrations.TAPI
{
	/// <summary>
	/// Implements a simple TCP socket server.
	/// </summary>
	public class TCPServer : IDisposable
	{
		public static IPAddress DEFAULT_SERVER = IPAddress.Parse("127.0.0.1");		/// Default server name or ip
		/// <summary>
		/// Port 0 lets the system pick a free port once the listener starts; GetPort returns the
		/// real one.
		/// </summary>
		public static int DEFAULT_PORT = 0;											/// Default server port
		public static IPEndPoint DEFAULT_IP_END_POINT = new IPEndPoint(DEFAULT_SERVER, DEFAULT_PORT);	/// Default endpoint of server

		private System.Type m_ListenerType;						/// Type of TCP listener used
		private TcpListener m_server;							/// TCP server used to accept connections
		private bool m_stopServer;                              /// Signals server to stop working
		private bool m_stopPurging;								/// Signals purging thread to stop working
		private Thread m_serverThread;							/// Handles accepting new TCP connections
		private Thread m_purgingThread;							/// Handles removal of inactive socket listeners
		private ArrayList m_socketListenersList;				/// Stores the list of ITCPListeners that are currently active
		private ManualResetEvent m_eventPurgeStopSleeping = new ManualResetEvent (false);  // used to wake purge thread when shutting down

		#region Public Methods

		public TCPServer(System.Type p_ListenerType)
		{
			this.Init(p_ListenerType, TCPServer.DEFAULT_IP_END_POINT);
		}

		public TCPServer(System.Type p_ListenerType, IPAddress p_Address)
		{
			this.Init(p_ListenerType, new IPEndPoint (p_Address, DEFAULT_PORT));
		}

		public TCPServer(System.Type p_ListenerType, int p_Port)
		{
			this.Init(p_ListenerType, new IPEndPoint(DEFAULT_SERVER, p_Port));
		}

		public TCPServer(System.Type p_ListenerType, IPAddress p_Address, int p_Port)
		{
			this.Init(p_ListenerType, new IPEndPoint(p_Address, p_Port));
		}

		public TCPServer(System.Type p_ListenerType, IPEndPoint p_EndPoint)
		{
			this.Init(p_ListenerType, p_EndPoint);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~TCPServer()
		{
			Dispose(false);
		}

		private void Dispose(bool disposing)
		{
			// From the finalizer, disposing is false, so nothing is traced while the trace objects
			// may already be finalized.
			this.StopServer(disposing);
		}

		/// <summary>
		/// Get the port that the server is actually listening on, useful in cases where the server was
		/// 'default' constructed and it, the LocalEndpoint.Port is 0 and a valid port is then returned
		/// using this function (when the server is actually listening)
		/// </summary>
		/// <returns>Server listening port</returns>
		public int GetPort()
		{
			// Stays 0 when construction of the TcpListener failed and m_server is null.
			int Port = 0;

			if (null != this.m_server)
			{
				// LocalEndpoint reports the assigned port only after Start; before that it still
				// holds the port given to the constructor, possibly 0.
				IPEndPoint IPEndPt = this.m_server.LocalEndpoint as IPEndPoint;
				Port = IPEndPt.Port;
			}

			return Port;
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Initialize all vars and prepares server socket
		/// </summary>
		/// <param name="p_ListenerType">Type of TCP listener used</param>
        /// <param name="p_EndPoint">The endpoint of the TCP server</param>
        private void Init(System.Type p_ListenerType, IPEndPoint p_EndPoint)
        {
            TraceTopics.TAPIPlugin.status("Initializing Listening Endpoint: Port={}", p_EndPoint.Port);

            if(null == p_ListenerType)
            {
                throw new ArgumentNullException("p_ListenerType");
            }
            else
            {
                Type TCPListInterface = typeof(ITCPListener);
                if(!TCPListInterface.IsAssignableFrom(p_ListenerType))
                {
                    throw new ArgumentException("Not ITCPListener implementation", "p_ListenerType");
                }
            }

            try
            {
                this.m_ListenerType = p_ListenerType;
                // On failure m_server stays null, which makes StartServer and StopServer do
                // nothing instead of throwing.
                this.m_server = new TcpListener(p_EndPoint);
            }
            catch(Exception e)
            {
                TraceTopics.TAPIPlugin.exception(e, "TAPI.TCPServer.Init");
                this.m_server = null;
            }
        }

		/// <summary>
		/// Signal the server to start listening for incoming connections
		/// </summary>
		public void StartServer()
		{
			if(null != this.m_server)
			{
                TraceTopics.TAPIPlugin.status("TAPI.TCPServer.StartServer");

				// The list is created here, so the accept and purge threads must not start before
				// it exists; both lock on this same instance.
				this.m_socketListenersList = new ArrayList();
				this.m_server.Start();

				this.m_serverThread = new Thread(new ThreadStart(this.ServerThreadStart));
				this.m_serverThread.Start();
                
				this.m_purgingThread = new Thread(new ThreadStart(this.PurgingThreadStart));
				// Purging is housekeeping and should not compete with the threads serving
				// connections.
				this.m_purgingThread.Priority = ThreadPriority.Lowest;
				this.m_purgingThread.Start();
			}
		}

		/// <summary>
		/// Signal server to stop working, and releases all sockets
		/// </summary>
		public void StopServer()
		{
			this.StopServer(true);
		}

		/// <summary>
		/// Implements the main logic of stopping server.
		/// </summary>
		private void StopServer(bool canTrace)
		{
			if (canTrace)
			{
                TraceTopics.TAPIPlugin.status("TCPServer.StopServer called");
			}

			// StartServer is not required first: with m_server set but never started,
			// m_serverThread is null and the NullReferenceException is caught and traced below.
			if (null != this.m_server)
			{
				try
				{
					this.m_stopServer = true;
					this.m_server.Stop();

					// Stopping the listener makes a blocked AcceptSocket throw a SocketException,
					// which ends the accept loop; the join gives it one second before the thread
					// is aborted.
					this.m_serverThread.Join(1000);
					if (this.m_serverThread.IsAlive)
					{
						if (canTrace)
						{
                            TraceTopics.TAPIPlugin.note("TCPServer.StopServer: ServerThread still alive, abort it");
						}
						this.m_serverThread.Abort();
					}

					this.m_serverThread = null;

					// the purging thread sleeps for 10 seconds or so.  we want to wake it up
					// right now, so it has the chance to shutdown
					this.m_stopPurging = true;
					// The purge loop waits up to 10 seconds on this event, so setting it lets the
					// thread see m_stopPurging within the one-second join instead of being
					// aborted.
					m_eventPurgeStopSleeping.Set();

					this.m_purgingThread.Join(1000);
					if (this.m_purgingThread.IsAlive)
					{
						if (canTrace)
						{
                            TraceTopics.TAPIPlugin.note("TCPServer.StopServer: PurgeThread still alive, abort it");
						}
						this.m_purgingThread.Abort();
					}

					this.m_purgingThread = null;
					this.m_server = null;
					// Runs after both worker threads are stopped, so nothing else is touching the
					// listener list while it is emptied and set to null.
					this.StopAllSocketListeners();
				}
				catch(Exception e)
				{
					if (canTrace)
					{
                        TraceTopics.TAPIPlugin.exception(e, "TCPServer.StopServer");
					}
				}
			}
		}

		/// <summary>
		/// Stop all active listener sockets.
		/// </summary>
		private void StopAllSocketListeners()
		{
			foreach(ITCPListener TCPListener in this.m_socketListenersList)
			{
                TraceTAPIPluginTopic trace = TraceTopics.TAPIPlugin;
				trace.note("TCPServer.StopAllSocketListeners: Stopping socket {} on port {}",
					TCPListener.GetHashCode(), TCPListener.Port);
				TCPListener.Stop();
			}
			this.m_socketListenersList.Clear();
			this.m_socketListenersList = null;
		}

		/// <summary>
		/// Handles listening for socket connections
		/// </summary>
		private void ServerThreadStart()
		{
			using (ScopeTrace trace = TraceTopics.TAPIPlugin.scope("TAPI.TCPServer.ServerThreadStart"))
			{
				Thread.CurrentThread.Name = "TAPI.Server";
				Socket ClientSocket = null;
				ITCPListener TCPListener = null;

				while (!this.m_stopServer)
				{
					try
					{
						ClientSocket = this.m_server.AcceptSocket();
						// The type was checked in Init to implement ITCPListener; it also needs a
						// public parameterless constructor, or CreateInstance throws an exception
						// that this catch does not handle and the thread ends.
						TCPListener = (ITCPListener)Activator.CreateInstance(this.m_ListenerType);
						TCPListener.Connect(ClientSocket);

                        TraceTopics.TAPIPlugin.status("Creating Listener: {} on port {}", TCPListener.GetHashCode(), TCPListener.Port);

                        // Added before Start so the purge thread can see and remove a listener
                        // that finishes right away.
                        lock (this.m_socketListenersList)
						{
							this.m_socketListenersList.Add(TCPListener);
						}

						TCPListener.Start();
					}
					catch (SocketException e)
					{
                        TraceTopics.TAPIPlugin.exception(e, "TAPI.TCPServer.ServerThreadStart");

                        // make sure we stop running.
                        this.m_stopServer = true;
					}
				}
			}
		}

		/// <summary>
		/// Runs continuously in order to remove inactive ITCP listeners so that we are not just
		/// endlessly accumulating the socket listeners that aren't being used anymore.
		/// </summary>
		private void PurgingThreadStart ()
		{
			using (ScopeTrace trace = TraceTopics.TAPIPlugin.scope("TAPI.TCPServer.PurgeThreadStart"))
			{
				Thread.CurrentThread.Name = "TAPI.Purge";
				ArrayList ListenersToDelete;
				int i;

				while (!this.m_stopPurging)
				{
					ListenersToDelete = new ArrayList();

					// Holding the lock while stopping listeners keeps the accept thread from
					// adding to the list during enumeration.
					lock (this.m_socketListenersList)
					{
						foreach (ITCPListener TCPListener in this.m_socketListenersList)
						{
							if (TCPListener.IsMarkedForDeletion ())
							{
								TraceTopics.TAPIPlugin.status
									("Stopping Listener: {}", TCPListener.GetHashCode());

								ListenersToDelete.Add (TCPListener);  // flag for removal from collection
								TCPListener.Stop ();
							}
						}

						// in order to NOT screw up the loop that enumerates the Listeners, we
						// saved which ones to remove then removed them in a 2nd step.  now we
						// go do that..
						for (i = 0; i < ListenersToDelete.Count; i++)
						{
							// since we're guaranteed of uniqueness, ignore return value
							this.m_socketListenersList.Remove (ListenersToDelete[i]);
						}
					}
					ListenersToDelete = null;

					// wait for 10 seconds -- we can be awaken by setting the event.   we don't really want to
					// exit the loop for this, so we will check for the stop flag when waking up
					this.m_eventPurgeStopSleeping.WaitOne (10000, true);
				}
			}
		}
		#endregion Private Methods

	}
}
