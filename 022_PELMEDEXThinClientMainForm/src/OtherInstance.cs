using System;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.IO; // for IOException

namespace PELMEDEX.ThinClient.MainForm
{
	/// <summary>
	/// Determines whether there is another InteractionClient already running.
	/// Will make InteractionClient unique on the machine.
	/// </summary>
	class OtherInstance : ISingleInstanceChecker
	{
		/// <summary>
		/// Used as the machine-wide mutex name, so every instance must use exactly this string to
		/// see one another.
		/// </summary>
		private const string _Guid = "{E1B6D27B-015E-4fd1-9993-D7B06D5D8A91}";

		public OtherInstance()
		{
			_SingleInstanceLock = new CrossProcessLock(_Guid);
		}

		myRemoteObject _Remote;
		readonly CrossProcessLock _SingleInstanceLock;
		
		/// <summary>
		/// Determines whether this is the only instance of IC on the machine.
		/// </summary>
		/// <remarks>
		/// This method uses a global mutex to maintain singleness.
		/// </remarks>
		public bool InstanceRunning()
		{
			// initial check to see if there's already an instance of IC running
			if (false == _SingleInstanceLock.IsFirstInstance)
			{
				TraceTopics.ThinClient.status("We are not the first instance");
				if (null == _Remote)
				{
					TraceTopics.ThinClient.status("We aren't the first instance, creating a remote reference");
					_Remote = CreateObject();
				}
			}
			// True only when the mutex is held elsewhere and the first instance answered the ping.
			// If the mutex is taken but the ping fails, this launch carries on as though it were
			// alone.
			bool instanceRunning = false == _SingleInstanceLock.IsFirstInstance && null != _Remote;
			TraceTopics.ThinClient.status("InstanceRunning? {}", instanceRunning);
			return instanceRunning;
		}

		/// <summary>
		/// Sends another file name to the first instance.
		/// </summary>
		/// <param name="file">Name of file to send to first instance.</param>
		public void PassFileName(string file)
		{
			if (null == _Remote)
			{
				TraceTopics.ThinClient.error("_Remote is unexpectedly null");
				return;
			}
			_Remote.FileName(file);
		}

		/// <summary>
		/// Maximizes first instance of IC to the foreground, if minimized.
		/// </summary>
		public void PopOtherInstance()
		{
			if (null == _Remote)
			{
				TraceTopics.ThinClient.error("_Remote is unexpectedly null");
				return;
			}
			_Remote.PopOtherInstance();
		}

		/// <summary>
		/// Creates the reference to a remote instance of 'myRemoteObject'.
		/// </summary>
		/// <returns></returns>
		private static myRemoteObject CreateObject()
		{
			TraceTopics.ThinClient.status("Attempting to create a reference to the remote object");
			myRemoteObject remote;
			try
			{
				// This client channel is unregistered after the ping so that a later CreateObject
				// can register again. An exception thrown before that leaves it registered.
				TcpChannel channel = new TcpChannel();

				// register an authenticated channel and do not register for listening
				ChannelServices.RegisterChannel(channel, true);

				// creates the remote object
				remote = (myRemoteObject)Activator.GetObject
					(Type.GetType(typeof(myRemoteObject).FullName),
					"tcp://localhost:7856/" + myRemoteObject.InteractionClientString);

				//Results in a ping being sent... a round trip to the other IC instance.  Checks that remote is alive
				remote.IExist();

				ChannelServices.UnregisterChannel(channel);
			}
			catch (System.Runtime.Remoting.RemotingException remotingException)
			{
				TraceTopics.ThinClient.exception(remotingException);
				remote = null;
			}
			catch (System.Net.Sockets.SocketException socketException)  //happens when the other IC instance is not running.
			{
				TraceTopics.ThinClient.exception(socketException);
				remote = null;
			}

			return remote;
		}

		/// <summary>
		/// Called from the FIRST instance of IC to setup watching for any other IC instances that may be launched.
		/// </summary>
		public void WatchForOtherInstances()
		{
			TraceTopics.ThinClient.status("Watching for other instances");

			try
			{
				// create a new channel to listen on, accepting authenticated local callers only
				System.Collections.IDictionary channelProperties = new System.Collections.Hashtable();
				// This port must match the one in the URL used by CreateObject.
				channelProperties["port"] = 7856;
				channelProperties["rejectRemoteRequests"] = true;
				channelProperties["secure"] = true;
				channelProperties["impersonate"] = false;
				BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
				// Low filter level limits which types the server will deserialize from callers.
				serverProvider.TypeFilterLevel = TypeFilterLevel.Low;
				// Create the listening channel; it is registered with ChannelServices below.
				TcpChannel channel = new TcpChannel(channelProperties, null, serverProvider);

				// register a remote object to provide IPC using My remote
				RemotingConfiguration.RegisterWellKnownServiceType(
					Type.GetType(typeof(myRemoteObject).FullName),
					myRemoteObject.InteractionClientString,
					WellKnownObjectMode.SingleCall);
				// Registered after the object, so a runtime that refuses the secured registration
				// still publishes it.
				ChannelServices.RegisterChannel(channel, true);
			}
			catch (Exception e)
			{
				TraceTopics.ThinClient.exception(e);
			}
		}

		public void Dispose()
		{
			if (null != _SingleInstanceLock)
			{
				_SingleInstanceLock.Dispose();
			}
		}
	}
}
