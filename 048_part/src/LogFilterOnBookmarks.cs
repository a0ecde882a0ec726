/*
 * Managed wrapper over a native bookmark filter. The constructor creates the native object and
 * rethrows a pending native error, and Dispose deletes the object once under a lock before calling
 * ILogFilter.Dispose.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Filter that selects the messages that carry a persisted bookmark of the reader.
/// </summary>
public class LogFilterOnBookmarks : ILogFilter {
  private HandleRef swigCPtr;

  internal LogFilterOnBookmarks(IntPtr cPtr, bool cMemoryOwn) : base(norsavio_interopPINVOKE.LogFilterOnBookmarksUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogFilterOnBookmarks obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogFilterOnBookmarks() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      // Only an owned, non-zero pointer is deleted. The flag is cleared first, so a repeated call
      // or the finalizer skips the delete.
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        norsavio_interopPINVOKE.delete_LogFilterOnBookmarks(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public LogFilterOnBookmarks() : this(norsavio_interopPINVOKE.new_LogFilterOnBookmarks__SWIG_0(), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

}
