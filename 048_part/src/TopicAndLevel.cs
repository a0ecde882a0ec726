using System;

/// <summary>
/// A topic name with the highest trace level that LogFilterOnTopicLevel lets through for it.
/// </summary>
public class TopicAndLevel : NativeRecord {
  internal TopicAndLevel(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}
  public TopicAndLevel(string topicName, int topicLevel) : base(make((ulong)topicLevel, 0, 0, topicName, null), true) {}

  public string topicName { get { return s(0); } set { s(0, value); } }
  public int topicLevel { get { return (int)u(0); } set { u(0, (ulong)value); } }
}
