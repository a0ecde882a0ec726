/*
 * Wraps a native collection of error records reached through ixvazo_interopPINVOKE. The pointer
 * sits in a HandleRef, and swigCMemOwn decides whether Dispose or the finalizer deletes the native
 * object. Each native call is followed by a SWIGPendingException check that rethrows any error the
 * native side queued.
 */
using System;
using System.Runtime.InteropServices;


public class NestedErrorInfo : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal NestedErrorInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(NestedErrorInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NestedErrorInfo() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // Clearing the ownership flag before deleting keeps a second Dispose, such as the finalizer
      // after an explicit call, from deleting twice; non-owning wrappers only drop the pointer.
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        ixvazo_interopPINVOKE.delete_NestedErrorInfo(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  public uint size() {
    uint ret = ixvazo_interopPINVOKE.NestedErrorInfo_size(swigCPtr);
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ErrorInfo get_at(uint index) {
    ErrorInfo ret = new ErrorInfo(ixvazo_interopPINVOKE.NestedErrorInfo_get_at(swigCPtr, index), true);
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public NestedErrorInfo() : this(ixvazo_interopPINVOKE.new_NestedErrorInfo(), true) {
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

}
