using System;

/// <summary>
/// Definition of a context attribute that messages of a log carry: id, name, value type and display format.
/// </summary>
public class BinLogContextAttribute : NativeRecord {
  internal BinLogContextAttribute(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}

  /// <summary>
  /// False for the empty definition returned for an unknown index or id.
  /// </summary>
  public bool valid() { return uint64_field(2) != 0; }
  public ushort id() { return (ushort)uint64_field(0); }
  public EContextAttributeType type() { return (EContextAttributeType)uint64_field(1); }
  public string name() { return string_field(0); }
  public string description() { return string_field(0); }
  public string display_format() { return string_field(1); }
}
