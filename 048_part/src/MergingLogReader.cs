using System;
using System.Runtime.InteropServices;

/// <summary>
/// Reads several logs as one, in timestamp order. Each source keeps its own time offset
/// (log_time_offsets), on top of which this reader's own offset applies.
/// </summary>
public class MergingLogReader : ILogReader {
  private HandleRef swigCPtr;
  private ILogReaderVector_t m_sources;

  internal MergingLogReader(IntPtr cPtr, bool cMemoryOwn) : base(i3trace_dotnet_reader_interopPINVOKE.MergingLogReaderUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(MergingLogReader obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~MergingLogReader() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_MergingLogReader(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public MergingLogReader() : this(i3trace_dotnet_reader_interopPINVOKE.new_MergingLogReader(), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The readers merged; setting it replaces them all.
  /// </summary>
  public ILogReaderVector_t sources {
    get { return m_sources; }
    set {
      m_sources = value;
      i3trace_dotnet_reader_interopPINVOKE.MergingLogReader_set_sources(swigCPtr, ILogReaderVector_t.getCPtr(value));
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    }
  }

  /// <summary>
  /// One offset per source, in the order of sources.
  /// </summary>
  public RelativeTimeVector_t log_time_offsets {
    get {
      RelativeTimeVector_t ret = new RelativeTimeVector_t(i3trace_dotnet_reader_interopPINVOKE.MergingLogReader_get_log_time_offsets(swigCPtr), true);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    set {
      i3trace_dotnet_reader_interopPINVOKE.MergingLogReader_set_log_time_offsets(swigCPtr, RelativeTimeVector_t.getCPtr(value));
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    }
  }

  /// <summary>
  /// Closes every source log.
  /// </summary>
  public void close() {
    i3trace_dotnet_reader_interopPINVOKE.MergingLogReader_close(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }
}
