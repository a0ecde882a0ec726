using System;

/// <summary>
/// The value of a context attribute active on a message; ToString gives its text.
/// </summary>
public class BinLogContextValue : NativeRecord {
  internal BinLogContextValue(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}

  public override string ToString() { return s(0); }
  public string string_value() { return s(0); }
  public string uuid_value() { return s(0); }
  public ulong uint64_value() { return u(0); }
}
