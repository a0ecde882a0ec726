/*
 * Wraps a native log filter defined by an attribute name and one or more attribute values, and
 * forwards each call to norsavio_interopPINVOKE with the stored pointer. Public constructors
 * create and own the native object, which Dispose or the finalizer deletes at most once. After
 * every native call, any pending native exception is rethrown as a managed one.
 */
using System;
using System.Runtime.InteropServices;

public class LogFilterOnStringContextAttribute : ILogFilter {
  /// <summary>
  /// Kept in the derived type for this class's calls, while the base class received the pointer
  /// converted by LogFilterOnStringContextAttributeUpcast.
  /// </summary>
  private HandleRef swigCPtr;

  internal LogFilterOnStringContextAttribute(IntPtr cPtr, bool cMemoryOwn) : base(norsavio_interopPINVOKE.LogFilterOnStringContextAttributeUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogFilterOnStringContextAttribute obj) {
    // A null wrapper yields a zero handle rather than a NullReferenceException.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogFilterOnStringContextAttribute() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      // Deletion needs both a live handle and ownership. Ownership is reset first, so calling
      // Dispose again, or having the finalizer run after it, does nothing more.
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        norsavio_interopPINVOKE.delete_LogFilterOnStringContextAttribute(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public LogFilterOnStringContextAttribute() : this(norsavio_interopPINVOKE.new_LogFilterOnStringContextAttribute__SWIG_0(), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public LogFilterOnStringContextAttribute(string attributeName, string attributeValue) : this(norsavio_interopPINVOKE.new_LogFilterOnStringContextAttribute__SWIG_1(attributeName, attributeValue), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Only the pointer of attributeValues is passed. The vector stays owned by its own wrapper and
  /// the caller still disposes it.
  /// </summary>
  public LogFilterOnStringContextAttribute(string attributeName, StringVector_t attributeValues) : this(norsavio_interopPINVOKE.new_LogFilterOnStringContextAttribute__SWIG_2(attributeName, StringVector_t.getCPtr(attributeValues)), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public string get_attribute_name() {
    string ret = norsavio_interopPINVOKE.LogFilterOnStringContextAttribute_get_attribute_name(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void set_attribute_name(string name) {
    norsavio_interopPINVOKE.LogFilterOnStringContextAttribute_set_attribute_name(swigCPtr, name);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns void, so the values can only arrive through the vector the caller supplies, which must
  /// already be created.
  /// </summary>
  public void get_attribute_values(StringVector_t attributeValues) {
    norsavio_interopPINVOKE.LogFilterOnStringContextAttribute_get_attribute_values(swigCPtr, StringVector_t.getCPtr(attributeValues));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void set_attribute_values(StringVector_t attributeValues) {
    norsavio_interopPINVOKE.LogFilterOnStringContextAttribute_set_attribute_values(swigCPtr, StringVector_t.getCPtr(attributeValues));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

}
