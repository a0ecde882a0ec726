/*
 * Wraps a native log filter built from one or more UInt64 thread ids. Public constructors own the
 * native object, Dispose deletes it once, and each native call is followed by a rethrow of any
 * pending native exception.
 */
using System;
using System.Runtime.InteropServices;

public class LogFilterOnThreadId : ILogFilter {
  /// <summary>
  /// Handle in this class's own type. HandleRef keeps the wrapper alive for the length of each
  /// native call.
  /// </summary>
  private HandleRef swigCPtr;

  internal LogFilterOnThreadId(IntPtr cPtr, bool cMemoryOwn) : base(norsavio_interopPINVOKE.LogFilterOnThreadIdUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogFilterOnThreadId obj) {
    // A null argument becomes a zero handle instead of a null dereference.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogFilterOnThreadId() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      // Clearing swigCMemOwn before the delete makes any repeated Dispose skip it.
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        norsavio_interopPINVOKE.delete_LogFilterOnThreadId(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public LogFilterOnThreadId() : this(norsavio_interopPINVOKE.new_LogFilterOnThreadId__SWIG_0(), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public LogFilterOnThreadId(UInt64 threadId) : this(norsavio_interopPINVOKE.new_LogFilterOnThreadId__SWIG_1(threadId), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes only the vector's pointer. The caller's UInt64Vector_t keeps ownership and must still
  /// be disposed.
  /// </summary>
  public LogFilterOnThreadId(UInt64Vector_t threadIds) : this(norsavio_interopPINVOKE.new_LogFilterOnThreadId__SWIG_2(UInt64Vector_t.getCPtr(threadIds)), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// With a void return, the ids reach the caller only through the threadIds vector it supplies.
  /// </summary>
  public void get_thread_ids(UInt64Vector_t threadIds) {
    norsavio_interopPINVOKE.LogFilterOnThreadId_get_thread_ids(swigCPtr, UInt64Vector_t.getCPtr(threadIds));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void set_thread_ids(UInt64Vector_t threadIds) {
    norsavio_interopPINVOKE.LogFilterOnThreadId_set_thread_ids(swigCPtr, UInt64Vector_t.getCPtr(threadIds));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void clear() {
    norsavio_interopPINVOKE.LogFilterOnThreadId_clear(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint size() {
    uint ret = norsavio_interopPINVOKE.LogFilterOnThreadId_size(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
