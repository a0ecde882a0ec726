// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): a server event: the change, the queue it happened on (interactions) and the item.
using System;

namespace PELMEDEX.IceLib.Server
{
    public class ServerEventArgs : EventArgs
    {
        public ServerEventArgs(ServerChange change, string queueId, object item)
        {
            Change = change;
            QueueId = queueId;
            Item = item;
        }

        public ServerChange Change { get; private set; }
        public string QueueId { get; private set; }
        public object Item { get; private set; }

        public override string ToString() { return Change + " " + QueueId + " " + Item; }
    }
}
