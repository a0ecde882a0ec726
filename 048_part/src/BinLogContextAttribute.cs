using System;

/// <summary>
/// Definition of a context attribute that messages of a log carry: id, name, value type and display format.
/// </summary>
public class BinLogContextAttribute : NativeRecord {
  internal BinLogContextAttribute(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}

  /// <summary>
  /// False for the empty definition returned for an unknown index or id.
  /// </summary>
  public bool valid() { return u(2) != 0; }
  public ushort id() { return (ushort)u(0); }
  public EContextAttributeType type() { return (EContextAttributeType)u(1); }
  public string name() { return s(0); }
  public string description() { return s(0); }
  public string display_format() { return s(1); }
}
