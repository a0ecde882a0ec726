using System;

/// <summary>
/// A point in time: nanoseconds since 1970-01-01 UTC.
/// </summary>
public class AbsoluteTime : NativeRecord {
  internal AbsoluteTime(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}
  public AbsoluteTime() : this(0UL) {}
  public AbsoluteTime(ulong timeValue) : base(make(timeValue, 0, 0, null, null), true) {}

  public ulong m_TimeValue {
    get { return uint64_field(0); }
    set { uint64_field(0, value); }
  }

  /// <summary>
  /// The same instant as a Windows FILETIME (100 ns units since 1601-01-01 UTC).
  /// </summary>
  public ulong as_filetime_value() {
    return i3trace_dotnet_reader_interopPINVOKE.AbsoluteTime_as_filetime_value(swigCPtr);
  }
}
