// Stand-in for the vendor bridge connection (PELMEDEX.ThinBridge.IBridgeClient): sends requests, gets replies, receives server events.
using System;
using PELMEDEX.ThinBridge.Types;

namespace PELMEDEX.ThinBridge
{
	public interface IBridgeClient
	{
		/// <summary>Sends a request and waits for its reply.</summary>
		Message SendMessage(Message p_Request);
		IAsyncResult BeginSendMessage(Message p_Request, AsyncCallback p_Callback, object p_State);
		Message EndSendMessage(IAsyncResult p_AsyncResult);
		/// <summary>Server events pushed to this client.</summary>
		event EventHandler<BridgeMessageEventArgs> MessageReceived;
	}
}

namespace PELMEDEX.ThinBridge.Types
{
	public class BridgeMessageEventArgs : System.EventArgs
	{
		public BridgeMessageEventArgs(Message p_Message) { Message = p_Message; }
		public Message Message { get; private set; }
	}
}
