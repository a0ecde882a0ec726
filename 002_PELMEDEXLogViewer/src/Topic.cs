namespace PELMEDEX.LogViewer
{
    /// <summary>A trace topic of the open log: subsystem, topic name and the hash messages carry.</summary>
    public class Topic
    {
        public string Subsystem;
        public string TopicName;
        public uint Hash;

        public Topic(string subsystem, string topicName, uint hash)
        {
            Subsystem = subsystem;
            TopicName = topicName;
            Hash = hash;
        }
    }
}
