using System;

/// <summary>
/// A named value of a LogProperties set.
/// </summary>
public class Property : NativeRecord {
  internal Property(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}
  public Property(string name, string value) : base(make(0, 0, 0, name, value), true) {}

  public string name() { return string_field(0); }
  public string value() { return string_field(1); }
}
