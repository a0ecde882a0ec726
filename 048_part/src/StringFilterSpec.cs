using System;

/// <summary>
/// One search string of a LogFilterOnString with its match mode and whether it takes part.
/// </summary>
public class StringFilterSpec : NativeRecord {
  internal StringFilterSpec(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}
  public StringFilterSpec() : this("", LogFilterOnString.EMatchModeFlag.eMatchModeFlag_Default, true) {}
  public StringFilterSpec(string searchString, LogFilterOnString.EMatchModeFlag flags, bool enabled) : base(make((ulong)flags, enabled ? 1UL : 0UL, 0, searchString, null), true) {}

  public string searchString { get { return s(0); } set { s(0, value); } }
  public LogFilterOnString.EMatchModeFlag flags { get { return (LogFilterOnString.EMatchModeFlag)u(0); } set { u(0, (ulong)value); } }
  public bool enabled { get { return u(1) != 0; } set { u(1, value ? 1UL : 0UL); } }
}
