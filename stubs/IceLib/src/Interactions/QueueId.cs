// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a queue by kind and name; its text ("User:alice") is the stand-in server's queue id.
namespace PELMEDEX.IceLib.Interactions
{
    public class QueueId
    {
        public QueueId(QueueType queueType, string queueName)
        {
            QueueType = queueType;
            QueueName = queueName;
        }

        public QueueType QueueType { get; private set; }
        public string QueueName { get; private set; }

        public override string ToString() { return QueueType + ":" + QueueName; }
    }
}
