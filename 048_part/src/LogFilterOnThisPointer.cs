/*
 * Wraps a native log filter that matches on UInt64 values given as this pointers, either a single
 * value or a vector of them. The wrapper owns the native object it constructs and forwards each
 * call with its stored handle. Any native error left pending after a call is turned into a managed
 * exception. Dispose and the finalizer share one path that deletes the native object once.
 */
using System;
using System.Runtime.InteropServices;

public class LogFilterOnThisPointer : ILogFilter {
  /// <summary>
  /// Typed pointer passed to every native call in this class. The base class keeps its own upcast
  /// copy.
  /// </summary>
  private HandleRef swigCPtr;

  internal LogFilterOnThisPointer(IntPtr cPtr, bool cMemoryOwn) : base(norsavio_interopPINVOKE.LogFilterOnThisPointerUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogFilterOnThisPointer obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogFilterOnThisPointer() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      // Deletes only when the handle is non-zero and owned, then drops ownership so a later call
      // from the finalizer does nothing.
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        norsavio_interopPINVOKE.delete_LogFilterOnThisPointer(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public LogFilterOnThisPointer() : this(norsavio_interopPINVOKE.new_LogFilterOnThisPointer__SWIG_0(), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// UInt64 holds a full 64-bit address without truncation.
  /// </summary>
  public LogFilterOnThisPointer(UInt64 thisPointer) : this(norsavio_interopPINVOKE.new_LogFilterOnThisPointer__SWIG_1(thisPointer), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The vector's pointer is all that is passed, and its wrapper keeps ownership.
  /// </summary>
  public LogFilterOnThisPointer(UInt64Vector_t thisPointers) : this(norsavio_interopPINVOKE.new_LogFilterOnThisPointer__SWIG_2(UInt64Vector_t.getCPtr(thisPointers)), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns void, so the values can only come back through the vector the caller passes.
  /// </summary>
  public void get_this_pointers(UInt64Vector_t pointers) {
    norsavio_interopPINVOKE.LogFilterOnThisPointer_get_this_pointers(swigCPtr, UInt64Vector_t.getCPtr(pointers));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void set_this_pointers(UInt64Vector_t pointers) {
    norsavio_interopPINVOKE.LogFilterOnThisPointer_set_this_pointers(swigCPtr, UInt64Vector_t.getCPtr(pointers));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void clear() {
    norsavio_interopPINVOKE.LogFilterOnThisPointer_clear(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint size() {
    uint ret = norsavio_interopPINVOKE.LogFilterOnThisPointer_size(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
