/*
 * Wraps a native list whose elements come back as NestedErrorInfo objects, in the same ownership
 * pattern. The HandleRef holds the pointer, and swigCMemOwn decides whether disposal deletes it.
 * SWIGPendingException is checked after each native call so that queued native errors are
 * rethrown.
 */
using System;
using System.Runtime.InteropServices;

public class NestedErrorInfoList : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal NestedErrorInfoList(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(NestedErrorInfoList obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NestedErrorInfoList() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        ixvazo_interopPINVOKE.delete_NestedErrorInfoList(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  public uint size() {
    uint ret = ixvazo_interopPINVOKE.NestedErrorInfoList_size(swigCPtr);
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public NestedErrorInfo get_at(uint index) {
    // Each call wraps the native result in a new NestedErrorInfo flagged as owner, so disposing or
    // finalizing that wrapper deletes the native object it received.
    NestedErrorInfo ret = new NestedErrorInfo(ixvazo_interopPINVOKE.NestedErrorInfoList_get_at(swigCPtr, index), true);
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public NestedErrorInfoList() : this(ixvazo_interopPINVOKE.new_NestedErrorInfoList(), true) {
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

}
