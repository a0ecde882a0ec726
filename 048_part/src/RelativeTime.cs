using System;

/// <summary>
/// A signed time span in nanoseconds, used for the time offset of a log.
/// </summary>
public class RelativeTime : NativeRecord {
  internal RelativeTime(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}

  public static RelativeTime milliseconds(long ms) {
    return new RelativeTime(make((ulong)(ms * 1000000L), 0, 0, null, null), true);
  }

  public long as_msec() {
    return (long)uint64_field(0) / 1000000L;
  }
}
