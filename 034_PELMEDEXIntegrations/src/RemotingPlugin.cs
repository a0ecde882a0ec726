/*
 * Exposes this thin client to other local processes through .NET Remoting. Initialize hooks the
 * assembly resolver and registers a loopback TCP channel on a free port with a
 * full-deserialization binary formatter. It then marshals a RemoteSession under the app name and
 * subscribes to ConnManager. The connection callbacks marshal the live Session, build URLs for
 * both objects and pass them to RemoteSessionEvents. When a subscriber activates after a
 * connection is already up, those URLs are sent to it on its own. RemoteSession is the remoted
 * object: its UI requests are re-posted onto the PrimeForm thread, and its queue watches are kept
 * in a table keyed per callback and queue, which is cleared when the connection is killed.
 */
using System;
using System.Threading;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Plugins;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.Integrations.RemotingPluginTracing;
using TraceTopics = PELMEDEX.Integrations.RemotingPluginTracing.TraceTopics;  // 023 has a TraceTopics in PELMEDEX.ThinClient too

namespace PELMEDEX.Integrations
{
	//--------------------------------------------------------------------------
	/// <summary>
	/// Class used to define the plugin
	/// </summary>
	public class RemotingPlugin : APluginTransition, IDisposable, IConnManagerCallback, ISubscriberEvents
	{
        /// <summary>
        /// Used as the URI under which RemoteSession marshals itself, and exposed through AppName.
        /// </summary>
        private static string s_AppName = "ThinClient";
		private static string s_WinSta = PELMEDEX.ThinClient.WTSHelper.GetWindowStationName();
		/// <summary>
		/// Created in InitializeRemoting; GetUrl depends on it, so Initialize must run before any
		/// URL is built.
		/// </summary>
		private TcpChannel m_TcpChannel = null;
		private RemoteSession m_RemoteSession = null;
		private Session m_Session = null;
		/// <summary>
		/// Both URL fields are non-null only between a successful NewConn and ConnKilled;
		/// OnSubscriberActivated uses that to decide whether to send OnNewConn to a new subscriber.
		/// </summary>
		private string m_SessionUrl = null;
		private string m_RemoteSessionUrl = null;
		private RemoteSessionEvents m_RemoteSessionEvents;

		//--------------------------------------------------------------------------
		/// <summary>
		/// Constructor
		/// </summary>
		public RemotingPlugin()
		  : base()
		{
			// Created in the constructor so that Dispose and the callbacks can reach it even
			// before Initialize has run.
			m_RemoteSessionEvents = new RemoteSessionEvents(this);
		}

		#region IDisposable Members
		//--------------------------------------------------------------------------
		/// <summary>
		/// Cleanup plugin resources
		/// </summary>
		public void Dispose()
		{
			// Dispose of the plugin resources
			Dispose(true);

			// Tell the framework to not bother calling the destructor 
			GC.SuppressFinalize(this);
		}

		//--------------------------------------------------------------------------
		/// <summary>
		/// Cleanup plugin resources
		/// </summary>
		/// <param name="disposing"></param>
		private void Dispose(bool disposing)
		{
			// Only the events object is released here; the channel and the marshalled
			// RemoteSession are left as they are.
			if (disposing)
			{
				m_RemoteSessionEvents.Dispose();
			}
		}
		#endregion IDisposable Members

		#region IConnManagerCallback Members
		//--------------------------------------------------------------------------
		/// <summary>
		/// Session has connected
		/// </summary>
		public void NewConn()
		{
			try
			{
				// The cast throws if the connection is some other type; that exception, like any
				// other in this method, is only traced.
				m_Session = (Session) ConnManager.Connection;
				// Publishes the live session under a per-session URI, e.g. session id 42 gives
				// "Session_42".
				ObjRef Ref = RemotingServices.Marshal(m_Session, "Session_" + m_Session.GetSessionID());
				m_SessionUrl = GetUrl(Ref.URI);

				// Needs m_RemoteSession from Initialize; without it the resulting exception is
				// traced and m_RemoteSessionUrl stays null.
				m_RemoteSessionUrl = GetUrl(m_RemoteSession.GetUri());

				// Sends both URLs to the subscribers that are active now; later ones get them from
				// OnSubscriberActivated.
				m_RemoteSessionEvents.OnNewConn(m_RemoteSessionUrl, m_SessionUrl);
			}
			catch (Exception exception)
			{
				// Exceptions are swallowed here, so a failure part way through can leave
				// m_SessionUrl set while m_RemoteSessionUrl is null, and later activations then
				// skip OnNewConn.
				TraceTopics.RemotingPlugin.exception(exception, "NewConn");
			}
		}


		//--------------------------------------------------------------------------
		/// <summary>
		/// Connected to the host
		/// </summary>
		public void ConnUp()
		{
			try
			{
				// Forwards the connection-up notice to the subscribers; failures are traced only.
				m_RemoteSessionEvents.OnConnUp();
			}
			catch (Exception exception)
			{
				TraceTopics.RemotingPlugin.exception(exception, "ConnUp");
			}
		}


		//--------------------------------------------------------------------------
		/// <summary>
		/// The connection with the host was lost
		/// </summary>
		public void ConnDown()
		{
			try
			{
				// Forwards the connection-down notice; the stored URLs are kept, since only
				// ConnKilled clears them.
				m_RemoteSessionEvents.OnConnDown();
			}
			catch (Exception exception)
			{
				TraceTopics.RemotingPlugin.exception(exception, "ConnDown");
			}
		}

		//--------------------------------------------------------------------------
		/// <summary>
		/// The connct manager kill the session
		/// </summary>
		public void ConnKilled()
		{
			try
			{
				// Cleared before notifying, so a subscriber activated from now on is not sent the
				// old session's URLs.
				m_Session = null;
				m_SessionUrl = null;
				m_RemoteSessionUrl = null;

				m_RemoteSessionEvents.OnConnKilled();

				// Empties the watch table, so a later QueueStartWatch for the same callback and
				// queue builds a new adapter.
				m_RemoteSession.ClearWatchers();
			}
			catch (Exception exception)
			{
				TraceTopics.RemotingPlugin.exception(exception, "ConnKilled");
			}
		}
		#endregion IConnManagerCallback Members

		#region ISubscriberEvents Members
		//--------------------------------------------------------------------------
		/// <summary>
		/// The specified subscriber was activated.  It is ready for events.
		/// </summary>
		/// <param name="Subscriber">Subscriber for which to raise the event.</param>
		public void OnSubscriberActivated(EventSubscription Subscriber)
		{
			// The scope trace wraps the whole method, including the null check.
			using (ScopeTrace scope = TraceTopics.RemotingPlugin.scope("RemotingPlugin.OnSubscriberActivated"))
			{
				if (Subscriber == null)
				{
					TraceTopics.RemotingPlugin.warning("The Subscriber parameter was null.  Probably not what the caller intended.  Throwing ArgumentNullException.");
					// Thrown outside any try, so the exception reaches the caller that raised the
					// activation.
					throw new ArgumentNullException();
				}

				TraceTopics.RemotingPlugin.note("RemoteSessionUrl={},SessionUrl={}", m_RemoteSessionUrl, m_SessionUrl);

				//
				// If the session is already connected, the newly activated
				// subscriber is sent the OnNewConn notification now, since
				// before its activation it could not receive it.
				//
				if (m_RemoteSessionUrl != null && m_SessionUrl != null)
				{
					try
					{
						TraceTopics.RemotingPlugin.note("Sending OnNewConn event to {}", Subscriber.ToString());
						// This overload targets only the newly activated subscriber, not all of
						// them.
						m_RemoteSessionEvents.OnNewConn(m_RemoteSessionUrl, m_SessionUrl, Subscriber);
					}
					catch (Exception exception)
					{
						TraceTopics.RemotingPlugin.exception(exception, "RemotingPlugin.OnSubscriberActivated");
					}
				}
				else
				{
					TraceTopics.RemotingPlugin.note("Not sending OnNewConn: RemoteSessionUrl={}, SessionUrl={}", m_RemoteSessionUrl, m_SessionUrl);
				}
			}
		}

		//--------------------------------------------------------------------------
		/// <summary>
		/// The specified subscriber was deactivated.  It is no longer ready to
		/// receive events.
		/// </summary>
		/// <param name="Subscription">Subscriber for which to raise the event.</param>
		public void OnSubscriberDeactivated(EventSubscription Subscription)
		{
		}
		#endregion ISubscriberEvents Members


		#region APluginTransition Members

		/// <summary>
		/// Plugin will be initialized
		/// </summary>
		public override void Initialize()
		{
            // Order matters: the resolver and channel must exist before RemoteSession marshals
            // itself and before GetUrl is called.
            InitializeRemoting();

			//make a RemoteSession object and marshal via the tcp channel
			m_RemoteSession = new RemoteSession(s_AppName);
			// RemoteSession's constructor has already marshalled it, so its URL can be built and
			// traced at once.
			TraceTopics.RemotingPlugin.note("Marshalled RemoteSession as {}", GetUrl(m_RemoteSession.GetUri()));

			//subscribe to remote client and host desktop events
			Subscribe();
		}

		#endregion

		#region Public Methods

		//--------------------------------------------------------------------------
		/// <summary>
		/// Initialize remoting
		/// </summary>
		private void InitializeRemoting()
		{
			//set our assembly resolving event
			//need to resolve our assembly types from a different plugin
			AppDomain domain = Thread.GetDomain();
			// The handler is static and added on every InitializeRemoting call; each call adds one
			// more subscription to the domain.
			domain.AssemblyResolve += new ResolveEventHandler(RemoteAssemblyResolver.ResolveAssemblyHandler);

			//set up our BinaryServerFormatterSinkProvider
			//set our Client Object Serialization level as Full
			Hashtable properties = new Hashtable();
			// With the Full level the server formatter accepts object references in parameters,
			// such as the IRemoteQueueWatchEvents callback passed to QueueStartWatch.
			properties["typeFilterLevel"] = "Full";
			BinaryServerFormatterSinkProvider formatterProvider = new BinaryServerFormatterSinkProvider(properties, null);

			//set up our TCPServerTransport with the BinaryServerFormatterSinkProvider
			Hashtable tcpProperties = new Hashtable();
			// Port 0 lets the system pick a free port, so URLs must always come from GetUrl rather
			// than a fixed number.
			tcpProperties.Add("port", "0"); //0 is used to set to a free port
			tcpProperties.Add("machineName", "localhost");
			tcpProperties.Add("bindTo", "127.0.0.1"); //listen on the loopback interface only
			tcpProperties.Add("name", "thinclientremotingplugin");
			// The client sink provider is null, so only the server side uses the binary formatter
			// configured above.
			m_TcpChannel = new TcpChannel(tcpProperties, null, formatterProvider);

			//no need to register as well known, we marshal via the channel
			ChannelServices.RegisterChannel(m_TcpChannel);
		}

		//--------------------------------------------------------------------------
		/// <summary>
		/// Subscribe to client events
		/// </summary>
		public void Subscribe()
		{
			//subscribe to remote client and host desktop events
			TraceTopics.RemotingPlugin.always("RemotingPlugin Subscribing to ConnManager events");
			// Registers this object for the IConnManagerCallback notifications NewConn, ConnUp,
			// ConnDown and ConnKilled.
			ConnManager.Subscribe(this);
			TraceTopics.RemotingPlugin.always("RemotingPlugin Subscribing to RemoteClient events");
		}

        /// <summary>
        /// Lets other code find the URI that RemoteSession is marshalled under.
        /// </summary>
        public static string AppName
        {
            get { return s_AppName; }
        }

		//--------------------------------------------------------------------------
		/// <summary>
		/// Returns the plugin URL for a given URI
		/// </summary>
		/// <param name="Uri">plugin URI server it is marshalled to</param>
		/// <returns>plugin URL for a given URI</returns>
		private string GetUrl(string Uri)
		{
			//user the TCPChannel GetULR from an URI
			return m_TcpChannel.GetUrlsForUri(Uri)[0];
		}
		#endregion Public Methods

	} //end public class RemotingPlugin

    /////////////////////////////////////////////////////////////////////////////////////////////
    //// object reference classes
    /// 
    /// The remote session class to be marshalled
    //    Inherits from marshall by ref so we can marshal this class by reference
    /// 
    /// 
    //
    public class RemoteSession : MarshalByRefObject, IRemoteSession, IDisposable
    {
        #region Member Varaibles
        /// <summary>
        /// Maps a key from QueueWatchAdapter.GetAdapterKey(callback, queue) to its adapter, so
        /// there is at most one adapter per callback and queue pair.
        /// </summary>
        private Hashtable m_QueueWatchAdapters = new Hashtable();
        /// <summary>
        /// Set once by the constructor's Marshal call and read through GetUri.
        /// </summary>
        private string m_Uri = null;
        #endregion

        #region Delegates
        //delegate types
        public delegate void ChangeStatusDelegate();
        /// <summary>
        /// Each delegate matches the signature of its method, so that method can queue itself onto
        /// the PrimeForm thread through BeginInvoke.
        /// </summary>
        public delegate void PopClientDelegate();
        public delegate void TransferDelegate(long ID);
        public delegate void RequestHelpDelegate(long ID);
        public delegate void ShowDialpadDelegate();
        #endregion

        #region Constructors

        //--------------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="AppName">app name to marshal it to</param>
        internal RemoteSession(string AppName)
        {
            //remotely drop ourselfs...marshal by ref
            ObjRef Ref = RemotingServices.Marshal(this, AppName);

            // Kept so the plugin can turn it into a full channel URL.
            m_Uri = Ref.URI;
        }

		/// <summary>
		/// The finalizer also reaches Dispose(false), which still disconnects the object.
		/// </summary>
		~RemoteSession()
		{
			Dispose(false);
		}

		#endregion

		#region IDisposable Members
		//--------------------------------------------------------------------------
		/// <summary>
		/// Cleanup plugin resources
		/// </summary>
		public void Dispose()
		{
			// Dispose of the plugin resources
			Dispose(true);

			// Tell the framework to not bother calling the destructor 
			GC.SuppressFinalize(this);
		}

		//--------------------------------------------------------------------------
		/// <summary>
		/// Cleanup plugin resources
		/// </summary>
		/// <param name="disposing"></param>
		private void Dispose(bool disposing)
		{
			// Runs for both disposing values and stops remote callers from reaching this instance.
			RemotingServices.Disconnect(this);
		}
		#endregion IDisposable Members

		#region Methods
		//--------------------------------------------------------------------------
		/// <summary>
		/// Returns the URI of the RemoteSession so we can get the plugin URL
		/// </summary>
		/// <returns>remote session URI</returns>
		internal string GetUri()
        {
            // Returns the URI captured at construction; it is only null if Marshal threw in the
            // constructor.
            return m_Uri;
        }


        //--------------------------------------------------------------------------
        /// <summary>
        /// Disable lifetime services so we can control its lifetime
        /// </summary>
        /// <returns>null to disable lifetime services</returns>
        public override Object InitializeLifetimeService()
        {
            // A null lease means the object never expires on its own; it stays reachable until
            // Disconnect in Dispose.
            return null;
        }
        #endregion Methods

        #region IRemoteSession Members
        //--------------------------------------------------------------------------
        /// <summary>
        /// Brings the client to the top of the Z order
        /// </summary>
        public void PopClient()
        {
            // Remoting calls arrive on channel threads. When the call is not on the form's thread,
            // the same method is posted to that thread and this call returns at once, so the
            // remote caller never sees the UI work's result or exceptions.
            if (PrimeForm.Form.InvokeRequired)
            {
                PopClientDelegate popClient = new PopClientDelegate(this.PopClient);
                object[] arguments = new object[] {};//The parameters I'm passing 

                // BeginInvoke is asynchronous; the queued call re-enters PopClient on the UI
                // thread, where InvokeRequired is false.
                PrimeForm.Form.BeginInvoke(popClient, arguments);    //Call on the PrimeForm thread

                return;
            }

            try
            {
                TraceTopics.RemotingPlugin.always("RemoteSession.PopClient");

                PrimeForm ThePrimeForm = PrimeForm.Form;
                // Pop is skipped when no PrimeForm instance exists at that point.
                if (ThePrimeForm != null)
                {
                    ThePrimeForm.Pop();
                }
            }
            catch (Exception exception)
            {
				TraceTopics.RemotingPlugin.exception(exception, "RemoteSession.PopClient");
            }
        }


        //--------------------------------------------------------------------------
        /// <summary>
        /// Shows the transfer dialog
        /// </summary>
        public void Transfer(long ID)
        {
            // Traced on the calling thread and again at the start of the UI-thread work, so one
            // remote Transfer call shows up twice in the trace.
            TraceTopics.RemotingPlugin.always("Transfer: {}", ID);

            if (PrimeForm.Form.InvokeRequired)
            {
                TransferDelegate transfer = new TransferDelegate(this.Transfer);
                object[] arguments = new object[]{ID};//The parameters I'm passing 

                PrimeForm.Form.BeginInvoke(transfer, arguments);    //Call on the PrimeForm thread

                return;
            }

            try
            {
                TraceTopics.RemotingPlugin.always("Transfer: {}", ID);
                // Builds a client Interaction from the remote caller's id; the id is not checked
                // here.
                PELMEDEX.ThinClient.Interaction OurInteraction = new PELMEDEX.ThinClient.Interaction(ID);
                // Opens the transfer form with no owner and an empty string, then makes it topmost
                // so it shows above the calling application.
                PELMEDEX.ThinClient.Interactions.TransferForm Xfer = PELMEDEX.ThinClient.Interactions.TransferForm.ShowTransferForm(null, OurInteraction, string.Empty);
                Xfer.TopMost = true;
            }
            catch (Exception exception)
            {
				TraceTopics.RemotingPlugin.exception(exception, "RemoteSession.Transfer");
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Shows the dial pad
        /// </summary>
        public void ShowDialpad()
        {
            // Same thread hand-off as PopClient, with no arguments to carry.
            if (PrimeForm.Form.InvokeRequired)
            {
                ShowDialpadDelegate showDialpad = new ShowDialpadDelegate(this.ShowDialpad);
                object[] arguments = new object[] { };//The parameters I'm passing 

                PrimeForm.Form.BeginInvoke(showDialpad, arguments);    //Call on the PrimeForm thread

                return;
            }

            try
            {
                PELMEDEX.ThinClient.Interactions.IDialPadService dialPadService = null;
                // The SIPSoftphone setting chooses the service: softphone dialing when true,
                // ICDialPadService otherwise.
                if (PELMEDEX.ThinClient.Desktop.ConnManager.DocSettings.SIPSoftphone)
                {
                    dialPadService = new PELMEDEX.ThinClient.Interactions.SoftPhoneDialPadService();
                }
                else
                {
                    dialPadService = new PELMEDEX.ThinClient.Interactions.ICDialPadService();
                }

                // The dial pad comes from DialPad.Instance with the chosen service and is then
                // shown topmost.
                PELMEDEX.ThinClient.Interactions.DialPad OutboundDialPad = PELMEDEX.ThinClient.Interactions.DialPad.Instance(dialPadService);
                OutboundDialPad.Show();
                OutboundDialPad.TopMost = true;
            }
            catch (Exception exception)
            {
				TraceTopics.RemotingPlugin.exception(exception, "RemoteSession.Transfer");
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Shows the request help dialog box
        /// </summary>
        public void RequestHelp(long ID)
        {
            TraceTopics.RemotingPlugin.always("RequestHelp: {}", ID);

            // Same thread hand-off as Transfer, carrying the id in the argument array.
            if (PrimeForm.Form.InvokeRequired)
            {
                RequestHelpDelegate requestHelp = new RequestHelpDelegate(this.RequestHelp);
                object[] arguments = new object[] {ID};//The parameters I'm passing 

                PrimeForm.Form.BeginInvoke(requestHelp, arguments);    //Call on the PrimeForm thread

                return;
            }

            try
            {
                TraceTopics.RemotingPlugin.always("RequestHelp: {}", ID);
                PELMEDEX.ThinClient.Interaction OurInteraction = new PELMEDEX.ThinClient.Interaction(ID);
                // Shows the request-help form for an Interaction built from the caller's id.
                PELMEDEX.ThinClient.Interactions.RequestHelp.ShowCommonForm(OurInteraction);
            }
            catch (Exception exception)
            {
				TraceTopics.RemotingPlugin.exception(exception, "RemoteSession.Transfer");
            }
        }
        //--------------------------------------------------------------------------
        /// <summary>
        /// Shows the change status dialog box
        /// </summary>
        public void ChangeStatus()
        {
            TraceTopics.RemotingPlugin.always("ChangeStatus");

            // Same thread hand-off as PopClient, with no arguments to carry.
            if (PrimeForm.Form.InvokeRequired)
            {
                ChangeStatusDelegate changeStatus = new ChangeStatusDelegate(this.ChangeStatus);
                object[] arguments = new object[] { };

                PrimeForm.Form.BeginInvoke(changeStatus, arguments);    //Call on the PrimeForm thread

                return;
            }

            try
            {
                // The current ConnManager user is passed as both SetStatusForm arguments, so the
                // form edits that user's own status.
                string User = PELMEDEX.ThinClient.Desktop.ConnManager.User;
				PELMEDEX.ThinClient.Status.SetStatusForm SetStatus = new PELMEDEX.ThinClient.Status.SetStatusForm(User, User);
                SetStatus.Show();
                SetStatus.TopMost = true;
            }
            catch (Exception exception)
            {
				TraceTopics.RemotingPlugin.exception(exception, "RemoteSession.ChangeStatus");
            }
        }
        #region Queue Watcher portions of the Remote Interface

        //--------------------------------------------------------------------------
        /// <summary>
        /// Start watching a queue
        ///		throws ApplicationException if there is no session or it is not up
        /// </summary>
        public void QueueStartWatch(IRemoteQueueWatchEvents Callback, string ScopedQueueName,
                                        string[] WatchedAttributes)
        {
            // The same callback and queue name always give the same key, and so the same table
            // entry.
            string AdapterKey = QueueWatchAdapter.GetAdapterKey(Callback, ScopedQueueName);
			TraceTopics.RemotingPlugin.note("RemoteSession.QueueStartWatch: AdapterKey={}", AdapterKey);

            //get the session and make sure it is open
            Session Session = (Session)ConnManager.Connection;
            // These checks throw ApplicationException back to the remote caller before the table
            // is touched.
            if (null == Session)
            {
                throw new ApplicationException("No Session");
            }

            if (true != Session.IsConnectionUp())
            {
                throw new ApplicationException("Session is not up");
            }

            //create a new adapter if the watcher does not exist
            //call start on the watcher
            QueueWatchAdapter Adapter;
            // A repeated start for an existing key reuses the first adapter, which keeps the
            // WatchedAttributes it was created with; the new array is ignored.
            if (false == m_QueueWatchAdapters.ContainsKey(AdapterKey))
            {
                Adapter = new QueueWatchAdapter(Callback, ScopedQueueName, WatchedAttributes);
                m_QueueWatchAdapters.Add(AdapterKey, Adapter);
            }
            else
            {
                Adapter = m_QueueWatchAdapters[AdapterKey] as QueueWatchAdapter;
            }
            // Start runs on every call, new or reused adapter, against the current Session.
            Adapter.Start(Session);
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Stops watching a queue
        /// </summary>
        /// <param name="Callback">callback the queue was watched for</param>
        /// <param name="ScopedQueueName">queue to stop watching</param>
        public void QueueStopWatch(IRemoteQueueWatchEvents Callback, string ScopedQueueName)
        {
            string AdapterKey = QueueWatchAdapter.GetAdapterKey(Callback, ScopedQueueName);
			TraceTopics.RemotingPlugin.note("RemoteSession.QueueStopWatch: AdapterKey={}", AdapterKey);

            QueueWatchAdapter existingQueueWatchAdapter;
            try
            {
                // The Hashtable indexer gives null for an unknown key, so stopping a watch that
                // was never started does nothing.
                existingQueueWatchAdapter = m_QueueWatchAdapters[AdapterKey] as QueueWatchAdapter;
                if (existingQueueWatchAdapter != null)
                {
                    existingQueueWatchAdapter.Stop();
                    // Removed only after Stop returns; if Stop throws, the entry stays in the
                    // table and the exception is traced.
                    m_QueueWatchAdapters.Remove(AdapterKey);
                }
            }
            catch (Exception exception)
            {
				TraceTopics.RemotingPlugin.exception(exception, "RemoteSession.QueueStopWatch: AdapterKey={}", AdapterKey);
            }
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Clears all watchers to prepare for the next app
        /// </summary>
        public void ClearWatchers()
        {
            // Drops every adapter at once; called by the plugin's ConnKilled.
            m_QueueWatchAdapters.Clear();
        }

        #endregion //Queue Watcher portions of the Remote Interface

        //--------------------------------------------------------------------------
        /// <summary>
        /// Gets a value from the Server
        /// </summary>
        /// <param name="parameterName"> The parameter name</param>
        /// <param name="parameterValue">The out param to the params value</param>
        /// <returns>True if it existed</returns>
        public bool GetServerParameter(string parameterName, out string parameterValue)
        {
            // These defaults, an empty string and false, are what the caller gets if the lookup
            // throws.
            parameterValue = string.Empty;
            bool result = false;

            try
            {
                TraceTopics.RemotingPlugin.always("GetServerParameter: {}", parameterName);
                // The lookup sets both the out value and the result; the remote caller sees
                // exactly what ServerParameters returned.
                result = PELMEDEX.ThinClient.Desktop.ConnManager.ServerParameters.GetServerParameter(parameterName, out parameterValue);
            }
            catch (Exception exception)
            {
				TraceTopics.RemotingPlugin.exception(exception, "RemoteSession.GetServerParameter: {}", parameterName);
            }

            // Returns false when the lookup threw, even if parameterValue had already been
            // changed.
            return result;
        }
        #endregion IRemoteSession Members
    } //end public class RemoteSession : MarshalByRefObject, IRemoteSession
}
