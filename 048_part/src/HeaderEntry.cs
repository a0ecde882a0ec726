using System;

/// <summary>
/// One name/value entry of a log header.
/// </summary>
public class HeaderEntry : NativeRecord {
  internal HeaderEntry(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}

  public string name() { return string_field(0); }
  public string value() { return string_field(1); }
}
