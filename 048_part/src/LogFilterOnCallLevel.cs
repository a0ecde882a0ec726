/*
 * Native filter on call levels, built empty, from one level, or from a UInt32Vector_t. Each public
 * method forwards to one norsavio_interopPINVOKE entry point and then throws whatever exception
 * that call left pending on this thread. The level list can be read into a caller's vector,
 * replaced, emptied or counted, all through swigCPtr.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Filter that selects messages by their call level (scope depth of the thread).
/// </summary>
public class LogFilterOnCallLevel : ILogFilter {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the pointer converted by LogFilterOnCallLevelUpcast; swigCPtr keeps the
  /// unconverted pointer that this class's own entry points expect.
  /// </summary>
  internal LogFilterOnCallLevel(IntPtr cPtr, bool cMemoryOwn) : base(norsavio_interopPINVOKE.LogFilterOnCallLevelUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogFilterOnCallLevel obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogFilterOnCallLevel() {
    Dispose();
  }

  public override void Dispose() {
    // Runs under the object's lock. Only an owned, non-zero pointer is deleted, and ownership is
    // cleared first, so later calls, including the finalizer's, skip the delete and just reset the
    // handle.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        norsavio_interopPINVOKE.delete_LogFilterOnCallLevel(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The this(...) initializer runs the native constructor before this body, so the pending check
  /// sees any error from that call. If it throws, the wrapper already exists, and its finalizer can
  /// still run Dispose later.
  /// </summary>
  public LogFilterOnCallLevel() : this(norsavio_interopPINVOKE.new_LogFilterOnCallLevel__SWIG_0(), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public LogFilterOnCallLevel(uint callLevel) : this(norsavio_interopPINVOKE.new_LogFilterOnCallLevel__SWIG_1(callLevel), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null vector reaches native code as a zero handle through getCPtr.
  /// </summary>
  public LogFilterOnCallLevel(UInt32Vector_t call_levels) : this(norsavio_interopPINVOKE.new_LogFilterOnCallLevel__SWIG_2(UInt32Vector_t.getCPtr(call_levels)), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The caller supplies the vector that receives the items.
  /// </summary>
  public void get_call_levels(UInt32Vector_t call_levels) {
    norsavio_interopPINVOKE.LogFilterOnCallLevel_get_call_levels(swigCPtr, UInt32Vector_t.getCPtr(call_levels));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void set_call_levels(UInt32Vector_t call_levels) {
    norsavio_interopPINVOKE.LogFilterOnCallLevel_set_call_levels(swigCPtr, UInt32Vector_t.getCPtr(call_levels));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void clear() {
    norsavio_interopPINVOKE.LogFilterOnCallLevel_clear(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint size() {
    uint ret = norsavio_interopPINVOKE.LogFilterOnCallLevel_size(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
