using System;

/// <summary>
/// Time of a message plus its sequence number, which orders messages written in the same instant.
/// </summary>
public class MessageTimestamp : NativeRecord {
  internal MessageTimestamp(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}
  public MessageTimestamp() : this(0UL, 0) {}
  public MessageTimestamp(ulong timeValue) : this(timeValue, 0) {}
  public MessageTimestamp(ulong timeValue, uint sequenceId) : base(make(timeValue, sequenceId, 0, null, null), true) {}
  public MessageTimestamp(AbsoluteTime time) : this(time.m_TimeValue, 0) {}
  public MessageTimestamp(AbsoluteTime time, uint sequenceId) : this(time.m_TimeValue, sequenceId) {}
  public MessageTimestamp(MessageTimestamp other) : base(i3trace_dotnet_reader_interopPINVOKE.Rec_copy(getCPtr(other)), true) {}

  /// <summary>
  /// The time part, read and written in place: the result refers to this timestamp's own storage.
  /// </summary>
  public AbsoluteTime m_time {
    get { AbsoluteTime t = new AbsoluteTime(swigCPtr.Handle, false); t.m_owner = this; return t; }
    set { uint64_field(0, value.m_TimeValue); }
  }

  public uint m_sequenceId {
    get { return (uint)uint64_field(1); }
    set { uint64_field(1, value); }
  }

  /// <summary>
  /// Orders by time, then by sequence number: negative, zero or positive.
  /// </summary>
  public int compare(MessageTimestamp other) {
    return i3trace_dotnet_reader_interopPINVOKE.MessageTimestamp_compare(swigCPtr, getCPtr(other));
  }
  public bool is_less_than(MessageTimestamp other) { return compare(other) < 0; }
  public bool is_greater_than(MessageTimestamp other) { return compare(other) > 0; }
  public bool is_equal_to(MessageTimestamp other) { return compare(other) == 0; }
}
