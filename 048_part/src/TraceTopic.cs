using System;

/// <summary>
/// A trace topic of a log, filled in by ILogReader.topic_at_idx and topic_for_hash.
/// </summary>
public class TraceTopic : NativeRecord {
  internal TraceTopic(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}
  public TraceTopic() : base(make(0, 0, 0, "", ""), true) {}

  public string subsystem_name() { return string_field(0); }
  public string topic_name() { return string_field(1); }
  public uint topic_hash() { return (uint)uint64_field(0); }
  public byte topic_level() { return (byte)uint64_field(1); }
}
