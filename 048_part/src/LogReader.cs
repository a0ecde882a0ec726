/*
 * Reader for a log file, derived from the ILogReader wrapper class. The native pointer is held
 * twice: the base gets a converted pointer from LogReaderUpcast, while this class keeps the raw
 * pointer for its own native calls. An instance is built from a LogReaderContext, and open_log,
 * close, is_open and filename act on the native reader through the kept handle. The list of
 * registered sources is static and needs no instance.
 */
using System;
using System.Runtime.InteropServices;

public class LogReader : ILogReader {
  /// <summary>
  /// Handle of the derived native type, kept apart from the base's handle to the upcast pointer.
  /// The ownership flag is not declared here; it is inherited from the base.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The upcast has to be ready before the base constructor runs, so it is computed inline in the
  /// base call. cMemoryOwn goes to the base, which holds the ownership flag.
  /// </summary>
  internal LogReader(IntPtr cPtr, bool cMemoryOwn) : base(i3trace_dotnet_reader_interopPINVOKE.LogReaderUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogReader obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogReader() {
    Dispose();
  }

  /// <summary>
  /// Deletes through the derived delete entry point, clearing the inherited ownership flag first.
  /// It then resets this handle and calls base.Dispose last, so the flag is already false when the
  /// base runs.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_LogReader(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The context's handle is passed to the native constructor, and a null context is sent as a zero
  /// pointer.
  /// </summary>
  public LogReader(LogReaderContext context) : this(i3trace_dotnet_reader_interopPINVOKE.new_LogReader(LogReaderContext.getCPtr(context)), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void open_log(string filename, LogProperties properties) {
    // properties may be null and is then passed as a zero pointer. Any exception recorded by the
    // native open is thrown here, right after the call.
    i3trace_dotnet_reader_interopPINVOKE.LogReader_open_log(swigCPtr, filename, LogProperties.getCPtr(properties));
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void close() {
    i3trace_dotnet_reader_interopPINVOKE.LogReader_close(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool is_open() {
    bool ret = i3trace_dotnet_reader_interopPINVOKE.LogReader_is_open(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string filename() {
    string ret = i3trace_dotnet_reader_interopPINVOKE.LogReader_filename(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static BinLogSourceDefVector_t registered_sources() {
    // Static, so no reader instance or handle is involved. The returned vector wrapper gets true
    // as its ownership argument.
    BinLogSourceDefVector_t ret = new BinLogSourceDefVector_t(i3trace_dotnet_reader_interopPINVOKE.LogReader_registered_sources(), true);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
