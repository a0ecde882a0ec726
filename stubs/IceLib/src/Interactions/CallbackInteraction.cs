// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a customer's request to be called back: the number to call, the message,
// and whether the callback reached the customer.
using System.ComponentModel;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Interactions
{
    public class CallbackInteraction : Interaction
    {
        public CallbackInteraction(InteractionsManager manager, InteractionId id) : base(manager, id) { }

        /// <summary>The number to call back; the remote address when the request names none.</summary>
        public string CallbackPhone { get { string s = GetWatchedStringAttribute(CallbackInteractionAttributeName.CallbackPhone); return s.Length > 0 ? s : RemoteAddress; } }
        public string CallbackMessage { get { return GetWatchedStringAttribute(CallbackInteractionAttributeName.CallbackMessage); } }

        /// <summary>Records the outcome of the callback: reached (true) or not.</summary>
        public void SetCompletionAsync(bool success, AsyncCompletedEventHandler completed, object userState)
        {
            Run(() => StandInServer.Instance.SetCallbackCompletion(InteractionId.Id, success), completed, userState);
        }
    }
}
