/*
 * Wraps a native filter that holds one trust level. It is created and owned through the native
 * constructors, and it is read and written with get_trust_level and set_trust_level. Each call
 * rethrows any exception the native side left pending after it returns. Disposal deletes the
 * native object only while this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

public class LogFilterOnTrustLevel : ILogFilter {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base holds the upcast pointer, and swigCPtr keeps the original for the trust-level
  /// functions.
  /// </summary>
  internal LogFilterOnTrustLevel(IntPtr cPtr, bool cMemoryOwn) : base(i3trace_dotnet_reader_interopPINVOKE.LogFilterOnTrustLevelUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogFilterOnTrustLevel obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogFilterOnTrustLevel() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      // Dropping ownership before the delete keeps a repeated Dispose or the finalizer from
      // deleting twice.
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_LogFilterOnTrustLevel(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public LogFilterOnTrustLevel() : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOnTrustLevel__SWIG_0(), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// trustLevel is a byte, so values run from 0 to 255.
  /// </summary>
  public LogFilterOnTrustLevel(byte trustLevel) : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOnTrustLevel__SWIG_1(trustLevel), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Reads the level from the native object each time, with no copy kept here.
  /// </summary>
  public byte get_trust_level() {
    byte ret = i3trace_dotnet_reader_interopPINVOKE.LogFilterOnTrustLevel_get_trust_level(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void set_trust_level(byte level) {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOnTrustLevel_set_trust_level(swigCPtr, level);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

}
