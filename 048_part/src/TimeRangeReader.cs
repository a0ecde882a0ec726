/*
 * Native reader wrapper configured with a source reader and two timestamps. The source goes both
 * to native code and to m_source. The timestamps are read and written by index, 0 for begin and 1
 * for end. The constructor and the source setter rethrow a pending native error.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Passes on only the messages of its source whose time lies between begin_timestamp and
/// end_timestamp (both included).
/// </summary>
public class TimeRangeReader : ILogReader {
  private HandleRef swigCPtr;
  /// <summary>
  /// Holds the managed source wrapper, so it stays reachable, and its finalizer cannot run, while
  /// this reader is reachable. The getter returns this field and reads nothing back from native
  /// code.
  /// </summary>
  private ILogReader m_source;

  /// <summary>
  /// The Upcast call takes the raw pointer because it runs in the base initializer, before swigCPtr
  /// has been set.
  /// </summary>
  internal TimeRangeReader(IntPtr cPtr, bool cMemoryOwn) : base(i3trace_dotnet_reader_interopPINVOKE.TimeRangeReaderUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(TimeRangeReader obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TimeRangeReader() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_TimeRangeReader(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public TimeRangeReader() : this(i3trace_dotnet_reader_interopPINVOKE.new_TimeRangeReader(), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public ILogReader source {
    get { return m_source; }
    set {
      // Assigned before the native call, so if that call leaves an error, the field already holds
      // the new source.
      m_source = value;
      i3trace_dotnet_reader_interopPINVOKE.TimeRangeReader_set_source(swigCPtr, ILogReader.getCPtr(value));
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    }
  }

  public MessageTimestamp begin_timestamp {
    // Each read builds a new MessageTimestamp wrapper with ownership set. Index 0 is the begin
    // timestamp.
    get { return new MessageTimestamp(i3trace_dotnet_reader_interopPINVOKE.TimeRangeReader_timestamp(swigCPtr, 0), true); }
    set { i3trace_dotnet_reader_interopPINVOKE.TimeRangeReader_set_timestamp(swigCPtr, 0, MessageTimestamp.getCPtr(value)); }
  }

  public MessageTimestamp end_timestamp {
    get { return new MessageTimestamp(i3trace_dotnet_reader_interopPINVOKE.TimeRangeReader_timestamp(swigCPtr, 1), true); }
    set { i3trace_dotnet_reader_interopPINVOKE.TimeRangeReader_set_timestamp(swigCPtr, 1, MessageTimestamp.getCPtr(value)); }
  }
}
