using System;

/// <summary>
/// Lets another thread cancel a long seek or scan of a reader: the reader checks the flag as it goes
/// and gives up, returning false, once it is set.
/// </summary>
public class ReaderControl : NativeRecord {
  internal ReaderControl(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}
  public ReaderControl() : base(make(0, 0, 0, null, null), true) {}

  public void cancel_operation() { uint64_field(0, 1); }
  public void reset_cancel_operation() { uint64_field(0, 0); }
  public bool is_cancel_operation_set() { return uint64_field(0) != 0; }
}
