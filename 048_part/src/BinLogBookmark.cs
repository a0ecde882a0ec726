using System;

/// <summary>
/// Position of one message: its log source, its index in that log and its timestamp.
/// </summary>
public class BinLogBookmark : NativeRecord {
  internal BinLogBookmark(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}
  public BinLogBookmark() : base(make(0, 0, 0, null, null), true) {}

  public BinLogBookmark clone() {
    return new BinLogBookmark(i3trace_dotnet_reader_interopPINVOKE.Rec_copy(swigCPtr), true);
  }

  public bool equals(BinLogBookmark other) {
    return other != null && uint64_field(0) == other.uint64_field(0) && uint64_field(1) == other.uint64_field(1) && uint64_field(2) == other.uint64_field(2);
  }
}
