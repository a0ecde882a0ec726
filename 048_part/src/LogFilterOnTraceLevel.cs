/*
 * Wraps a native filter that holds one trace level. Construction creates the owned native object,
 * and trace_level reads or writes the level through native calls. Each call rethrows any exception
 * the native side left pending. Dispose frees the native object only while this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

public class LogFilterOnTraceLevel : ILogFilter {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base keeps the upcast pointer, and swigCPtr keeps the original one used by the trace-level
  /// functions.
  /// </summary>
  internal LogFilterOnTraceLevel(IntPtr cPtr, bool cMemoryOwn) : base(i3trace_dotnet_reader_interopPINVOKE.LogFilterOnTraceLevelUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogFilterOnTraceLevel obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogFilterOnTraceLevel() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      // Clearing ownership first makes the delete run at most once across Dispose and the
      // finalizer.
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_LogFilterOnTraceLevel(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public LogFilterOnTraceLevel() : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOnTraceLevel__SWIG_0(), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A byte limits the level to 0 to 255.
  /// </summary>
  public LogFilterOnTraceLevel(byte traceLevel) : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOnTraceLevel__SWIG_1(traceLevel), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The value is not cached, so every get and set crosses into native code.
  /// </summary>
  public byte trace_level { get {
    byte ret = i3trace_dotnet_reader_interopPINVOKE.LogFilterOnTraceLevel_get_trace_level(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  set {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOnTraceLevel_set_trace_level(swigCPtr, value);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  } }

}
