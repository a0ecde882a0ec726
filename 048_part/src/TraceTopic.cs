using System;

/// <summary>
/// A trace topic of a log, filled in by ILogReader.topic_at_idx and topic_for_hash.
/// </summary>
public class TraceTopic : NativeRecord {
  internal TraceTopic(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}
  public TraceTopic() : base(make(0, 0, 0, "", ""), true) {}

  public string subsystem_name() { return s(0); }
  public string topic_name() { return s(1); }
  public uint topic_hash() { return (uint)u(0); }
  public byte topic_level() { return (byte)u(1); }
}
