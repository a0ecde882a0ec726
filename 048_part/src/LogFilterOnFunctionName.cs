/*
 * Native filter on function names, created empty, from one name, or from a StringVector_t. After
 * each native call every public member checks for an exception the call left pending and throws
 * it. The name list can be read into a caller's vector, replaced, emptied or counted, always
 * through swigCPtr.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Filter that selects messages by the name of the function that logged them.
/// </summary>
public class LogFilterOnFunctionName : ILogFilter {
  private HandleRef swigCPtr;

  /// <summary>
  /// The pointer converted by LogFilterOnFunctionNameUpcast goes to ILogFilter; swigCPtr holds the
  /// unconverted pointer used by this class's entry points.
  /// </summary>
  internal LogFilterOnFunctionName(IntPtr cPtr, bool cMemoryOwn) : base(norsavio_interopPINVOKE.LogFilterOnFunctionNameUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogFilterOnFunctionName obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogFilterOnFunctionName() {
    Dispose();
  }

  public override void Dispose() {
    // Only an owned, non-zero pointer is deleted, and ownership is cleared before deleting, so
    // repeated Dispose calls and the later finalizer do nothing but reset the handle.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        norsavio_interopPINVOKE.delete_LogFilterOnFunctionName(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public LogFilterOnFunctionName() : this(norsavio_interopPINVOKE.new_LogFilterOnFunctionName__SWIG_0(), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The name is marshaled as a string copy for the call. As with the other constructors, the
  /// pending check runs only after the native object has been created and wrapped.
  /// </summary>
  public LogFilterOnFunctionName(string functionName) : this(norsavio_interopPINVOKE.new_LogFilterOnFunctionName__SWIG_1(functionName), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null vector is passed as the zero handle that getCPtr returns for null.
  /// </summary>
  public LogFilterOnFunctionName(StringVector_t function_names) : this(norsavio_interopPINVOKE.new_LogFilterOnFunctionName__SWIG_2(StringVector_t.getCPtr(function_names)), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The caller supplies the vector that receives the items.
  /// </summary>
  public void get_function_names(StringVector_t function_names) {
    norsavio_interopPINVOKE.LogFilterOnFunctionName_get_function_names(swigCPtr, StringVector_t.getCPtr(function_names));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void set_function_names(StringVector_t function_names) {
    norsavio_interopPINVOKE.LogFilterOnFunctionName_set_function_names(swigCPtr, StringVector_t.getCPtr(function_names));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void clear() {
    norsavio_interopPINVOKE.LogFilterOnFunctionName_clear(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint size() {
    uint ret = norsavio_interopPINVOKE.LogFilterOnFunctionName_size(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
