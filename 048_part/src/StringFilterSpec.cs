using System;

/// <summary>
/// One search string of a LogFilterOnString with its match mode and whether it takes part.
/// </summary>
public class StringFilterSpec : NativeRecord {
  internal StringFilterSpec(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}
  public StringFilterSpec() : this("", LogFilterOnString.EMatchModeFlag.eMatchModeFlag_Default, true) {}
  public StringFilterSpec(string searchString, LogFilterOnString.EMatchModeFlag flags, bool enabled) : base(make((ulong)flags, enabled ? 1UL : 0UL, 0, searchString, null), true) {}

  public string searchString { get { return string_field(0); } set { string_field(0, value); } }
  public LogFilterOnString.EMatchModeFlag flags { get { return (LogFilterOnString.EMatchModeFlag)uint64_field(0); } set { uint64_field(0, (ulong)value); } }
  public bool enabled { get { return uint64_field(1) != 0; } set { uint64_field(1, value ? 1UL : 0UL); } }
}
