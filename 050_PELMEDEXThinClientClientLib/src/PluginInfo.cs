using System;
using System.Security.Permissions;

using PELMEDEX.IceLib.Connection;


namespace PELMEDEX.ThinClient.ClientLib
{
	/// <summary>
	/// Provides plugin information for the client.
	/// </summary>
	public class PluginInfo
	{
		/// <summary>
		/// Provides a delegate to call the <see cref="GetPluginsXMLAsync"/> method asynchronously.
		/// </summary>
		/// <param name="pluginInfo"></param>
		private delegate void GetPluginsXMLAsyncDelegate(PluginInfo pluginInfo);

		/// <summary>
		/// One static delegate is shared by every instance; the instance travels as the argument,
		/// so BeginInvoke and EndInvoke must use this same delegate.
		/// </summary>
		private static GetPluginsXMLAsyncDelegate _getPluginsXMLAsyncDelegate = new GetPluginsXMLAsyncDelegate(GetPluginsXMLAsync);

		private PELMEDEX.IceLib.Connection.Session _Session;
		private String _PluginsXML = String.Empty;
		private object _SyncRoot = new object();

		private PluginInfo()
		{
			//Just to prevent default ctor use
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PluginInfo"/> class.
		/// </summary>
		/// <param name="session">The session.</param>
		public PluginInfo(PELMEDEX.IceLib.Connection.Session session)
		{
			_Session = session;
		}

		/// <summary>
		/// Gets the plugins XML.
		/// </summary>
		/// <value>The plugins XML.</value>
		public String PluginsXML
		{
			get
			{
				lock (_SyncRoot)
				{
					// Reads and writes of the XML both take _SyncRoot, so a caller never sees a
					// half-swapped value while a fetch completes on another thread.
					return (String)_PluginsXML.Clone();
				}
			}
		}

		/// <summary>
		/// Provides an asynchronous method to call the <see cref="GetPluginsXML"/> method.
		/// </summary>
		/// <param name="pluginInfo"></param>
		private static void GetPluginsXMLAsync(PluginInfo pluginInfo)
		{
			using (global::ScopeTrace scope = TraceTopics.ThinClient.scope("PluginInfo.GetPluginsXMLAsync"))
			{
				try
				{
					pluginInfo.GetPluginsXMLImpl();
				}
				catch (Exception e)
				{
					TraceTopics.ThinClient.exception(e);
					throw;
				}
			}
		}

		/// <summary>
		/// Gets the plugins XML from the client session.
		/// </summary>
		public void GetPluginsXML()
		{
			using (global::ScopeTrace scope = TraceTopics.ThinClient.scope("PluginInfo.GetPluginsXML"))
			{
				try
				{
					// The synchronous call is built on the async pair and blocks in
					// EndGetPluginsXML; any exception from the worker is rethrown there.
					IAsyncResult result = BeginGetPluginsXML(null, null);

					if (result != null)
						EndGetPluginsXML(result);
				}
				catch (Exception e)
				{
					TraceTopics.ThinClient.exception(e);
					throw;
				}
			}
		}

		/// <summary>
		/// Begins an asynchronous operation to get the plugins XML from the client session.
		/// </summary>
		/// <param name="callback">The callback.</param>
		/// <param name="state">The state.</param>
		/// <returns></returns>
		public IAsyncResult BeginGetPluginsXML(AsyncCallback callback, object state)
		{
			using (global::ScopeTrace scope = TraceTopics.ThinClient.scope("PluginInfo.BeginGetPluginsXML"))
			{
				try
				{
					return _getPluginsXMLAsyncDelegate.BeginInvoke(this, callback, state);
				}
				catch (Exception e)
				{
					TraceTopics.ThinClient.exception(e);
					throw;
				}
			}
		}

		/// <summary>
		/// Ends an asynchronous operation to get the plugins XML from the client session.
		/// </summary>
		/// <param name="asyncResult">The async result.</param>
		public void EndGetPluginsXML(IAsyncResult asyncResult)
		{
			using (global::ScopeTrace scope = TraceTopics.ThinClient.scope("PluginInfo.EndGetPluginsXML"))
			{
				try
				{
					if (asyncResult == null)
						throw new ArgumentNullException("asyncResult");

					_getPluginsXMLAsyncDelegate.EndInvoke(asyncResult);
				}
				catch (Exception e)
				{
					TraceTopics.ThinClient.exception(e);
					throw;
				}
			}
		}

		private void GetPluginsXMLImpl()
		{
			using (global::ScopeTrace scope = TraceTopics.ThinClient.scope("PluginInfo.GetPluginsXMLImpl"))
			{
				try
				{
					String pluginXML = String.Empty;

					PELMEDEX.ThinBridge.Message sendMessage = _Session.CreateMessage((long)150);
					// The request carries one boolean after message id 150; the reply holds an
					// error block and then the XML string, read in that order.
					sendMessage.Payload.Writer.Write(false);
					PELMEDEX.ThinBridge.Message receiveMessage = _Session.SendMessage(sendMessage);

					PELMEDEX.ThinBridge.NotifierReader reader = receiveMessage.Payload.Reader;

					// This must run before ReadString, since an error reply has no XML to read; on
					// error the stored XML is left unchanged.
					PELMEDEX.IceLib.Internal.StreamErrorInformation.ReadAndThrowIfError(reader);
					pluginXML = reader.ReadString();

					lock (_SyncRoot)
					{
						// Only a reply that reads cleanly replaces the cached XML, which stays
						// String.Empty until the first such reply.
						_PluginsXML = (String)pluginXML.Clone();
					}

					TraceTopics.ThinClient.status("Got plugins XML:\n{}", pluginXML);
				}
				catch (Exception e)
				{
					TraceTopics.ThinClient.exception(e);
					throw;
				}
			}
		}
	}
}
