/*
 * Managed wrapper over a native filter that lets every message through. The constructor creates
 * the native object and throws any pending native error, and Dispose deletes it once before
 * handing over to ILogFilter.Dispose.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Filter that matches every message.
/// </summary>
public class LogFilterNoop : ILogFilter {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class gets the pointer returned by the Upcast entry point, while swigCPtr keeps the
  /// original for this class's own calls.
  /// </summary>
  internal LogFilterNoop(IntPtr cPtr, bool cMemoryOwn) : base(norsavio_interopPINVOKE.LogFilterNoopUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogFilterNoop obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogFilterNoop() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        norsavio_interopPINVOKE.delete_LogFilterNoop(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public LogFilterNoop() : this(norsavio_interopPINVOKE.new_LogFilterNoop__SWIG_0(), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

}
