/*
 * Managed wrapper over a native filter on the exception-unwind state of messages. The constructor
 * creates the native object and throws any pending native error, and Dispose deletes that object
 * once under a lock before calling ILogFilter.Dispose.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Filter that selects messages logged while an exception was unwinding the stack.
/// </summary>
public class LogFilterOnInException : ILogFilter {
  private HandleRef swigCPtr;

  /// <summary>
  /// ILogFilter receives the pointer from LogFilterOnInExceptionUpcast, and swigCPtr keeps the
  /// original pointer for this class's own calls.
  /// </summary>
  internal LogFilterOnInException(IntPtr cPtr, bool cMemoryOwn) : base(norsavio_interopPINVOKE.LogFilterOnInExceptionUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogFilterOnInException obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogFilterOnInException() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        norsavio_interopPINVOKE.delete_LogFilterOnInException(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public LogFilterOnInException() : this(norsavio_interopPINVOKE.new_LogFilterOnInException__SWIG_0(), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

}
