using PELMEDEX.ThinClient;

namespace PELMEDEX.Integrations
{
	/// <summary>
	/// The client session that the remoting plug-in of the main client publishes on localhost: other
	/// processes (the integrations) bring the client forward, open its dialogs, watch its queues and
	/// read server parameters through it.
	/// </summary>
	public interface IRemoteSession
	{
		/// <summary>Brings the client to the top of the Z order.</summary>
		void PopClient();

		/// <summary>Shows the transfer dialog for the interaction with this id.</summary>
		void Transfer(long ID);

		/// <summary>Shows the dial pad.</summary>
		void ShowDialpad();

		/// <summary>Shows the request-help dialog for the interaction with this id.</summary>
		void RequestHelp(long ID);

		/// <summary>Shows the change-status dialog of the logged-on user.</summary>
		void ChangeStatus();

		/// <summary>
		/// Starts watching a queue for the callback; the attributes are the ones the callback reads.
		/// Throws when the client has no session or the session is down.
		/// </summary>
		void QueueStartWatch(IRemoteQueueWatchEvents Callback, string ScopedQueueName, string[] WatchedAttributes);

		/// <summary>Stops the watch that the callback started on the queue.</summary>
		void QueueStopWatch(IRemoteQueueWatchEvents Callback, string ScopedQueueName);

		/// <summary>Forgets every queue watch.</summary>
		void ClearWatchers();

		/// <summary>Reads a server parameter; false when the server has none of that name.</summary>
		bool GetServerParameter(string parameterName, out string parameterValue);
	}
}
