using System;

/// <summary>
/// The value of a context attribute active on a message; ToString gives its text.
/// </summary>
public class BinLogContextValue : NativeRecord {
  internal BinLogContextValue(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}

  public override string ToString() { return string_field(0); }
  public string string_value() { return string_field(0); }
  public string uuid_value() { return string_field(0); }
  public ulong uint64_value() { return uint64_field(0); }
}
