using System;

/// <summary>
/// A topic name with the highest trace level that LogFilterOnTopicLevel lets through for it.
/// </summary>
public class TopicAndLevel : NativeRecord {
  internal TopicAndLevel(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}
  public TopicAndLevel(string topicName, int topicLevel) : base(make((ulong)topicLevel, 0, 0, topicName, null), true) {}

  public string topicName { get { return string_field(0); } set { string_field(0, value); } }
  public int topicLevel { get { return (int)uint64_field(0); } set { uint64_field(0, (ulong)value); } }
}
