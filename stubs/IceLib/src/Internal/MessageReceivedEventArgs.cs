// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a raw bridge message pushed by the server.
using System;
using PELMEDEX.ThinBridge;

namespace PELMEDEX.IceLib.Internal
{
    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(Message message) { Message = message; }
        public Message Message { get; private set; }
    }
}
