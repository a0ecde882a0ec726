using System.Net.Sockets;
namespace PELMEDEX.Integrations.TAPI
{
	/// <summary>
	/// Interface for all classes implements listener logic for TCPServer.
	/// After accepting socket TCPServer creates intanse of TCP listener
	/// and starts handling new socket using this object.
	/// </summary>
	public interface ITCPListener
	{
		/// <summary>
		/// Assigns an accepted socket with to hte current tcp listener.
		/// </summary>
		/// <param name="p_Socket">An accepted socket.</param>
		void Connect(Socket p_Socket);

		/// <summary>
		/// Begins the 'Thread of Existence' of this object.
		/// </summary>
		void Start();

		/// <summary>
		/// Stops the existence of the listener.
		/// </summary>
		void Stop();

		/// <summary>
		/// Determines if a listener has finished up and is ready to be deleted from the list of listeners.
		/// </summary>
		/// <returns>The Server is ready to be deleted.</returns>
		bool IsMarkedForDeletion();

		/// <summary>
		/// The port bound to the server, useful for figuring out where we are listening
		/// in the case that the port was set to "any port available."
		/// </summary>
        int Port { get; }
	}
}
